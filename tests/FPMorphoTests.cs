/*
 * Tests FPMorpho against the stub scanner SDK. Each test gets a new instance whose constructor
 * makes a temporary folder current and fills it with a config naming scanner 7 and a gradient
 * platen image; Dispose restores the old folder and deletes the temporary one. Message boxes
 * raised during a call are answered by Answering's timer, capture buffers are decoded by StripOf,
 * and console output is caught by ConsoleOf.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net.Appender;
using MorphoFPLib;
using Xunit;

// Each test makes its own folder current, so none may run beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MorphoFPLib.Tests
{
    public class FPMorphoTests : IDisposable
    {
        /// <summary>
        /// The stub Core declares one scanner for each sensor.&lt;ID&gt;.platen key, so this gives
        /// scanner "7", whose glass holds platen.bmp.
        /// </summary>
        private const string CONFIG = "sensor.7.platen=platen.bmp\n";
        /// <summary>
        /// Ten flags in the order right thumb to little, then left thumb to little; only index 4,
        /// the right little finger, is off.
        /// </summary>
        private static readonly bool[] RIGHT_LITTLE_OFF = { true, true, true, true, false, true, true, true, true, true };
        private string m_OldDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random folder
        /// under the temp path.
        /// </summary>
        private string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private PictureBox m_PicBox = new PictureBox();
        private Form m_Form = new Form();

        /// <summary>
        /// Makes a folder current with the config and a 200x10 platen whose grey value at x is x.
        /// </summary>
        public FPMorphoTests()
        {
            Directory.CreateDirectory(m_Dir);
            Directory.SetCurrentDirectory(m_Dir);
            File.WriteAllText("MorphoBOP_Config.dat", CONFIG);
            using (Bitmap bMap = new Bitmap(200, 10))
            {
                // With grey equal to x, a strip's first pixel tells where the strip starts: a
                // 200-wide platen cut in four gives strips that start at 0, 50, 100 and 150.
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 10; y++) bMap.SetPixel(x, y, Color.FromArgb(x, x, x));
                bMap.Save("platen.bmp", ImageFormat.Bmp);
            }
            m_Form.Controls.Add(m_PicBox);
        }
        public void Dispose()
        {
            // The old folder is made current first because Windows cannot delete the current
            // folder.
            Directory.SetCurrentDirectory(m_OldDir);
            Directory.Delete(m_Dir, true);
        }
        private FPMorpho NewFP()
        {
            return new FPMorpho(m_PicBox, m_Form);
        }
        /// <summary>
        /// Runs i__Action while a timer answers each message box with i__Button; gives the boxes' captions.
        /// </summary>
        private static List<string> Answering(string i__Button, Action i__Action)
        {
            List<string> captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it also runs inside the modal loop
            // of a box shown by i__Action and can click that box's button.
            Timer objTimer = new Timer { Interval = 50 };
            objTimer.Tick += (s, e) =>
            {
                // ToArray takes a snapshot so that a box closing during the loop does not disturb
                // the enumeration.
                foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                    foreach (Button button in box.Controls.OfType<Button>().Where(b => b.Text == i__Button))
                    {
                        captions.Add(box.Text);
                        button.PerformClick();
                    }
            };
            objTimer.Start();
            // Stopping the timer in finally keeps it from clicking the boxes of later tests when
            // i__Action throws.
            try { i__Action(); }
            finally { objTimer.Stop(); }
            return captions;
        }
        /// <summary>
        /// Width of the BMP and its first pixel's grey, which is where its strip starts on the platen.
        /// </summary>
        private static int[] StripOf(byte[] i__Bmp)
        {
            // The buffer must be a whole BMP file, which starts with the "BM" signature.
            Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(i__Bmp, 0, 2));
            using (Bitmap bMap = new Bitmap(new MemoryStream(i__Bmp)))
                return new[] { bMap.Width, bMap.GetPixel(0, 0).R };
        }
        private static string ConsoleOf(Action i__Action)
        {
            TextWriter old = Console.Out;
            StringWriter objWriter = new StringWriter();
            Console.SetOut(objWriter);
            try { i__Action(); }
            finally { Console.SetOut(old); }
            return objWriter.ToString();
        }

        [Fact]
        public void InitAgileTP_ReadsTheConfig_OrLogsWhyNot()
        {
            FPMorpho objFP = NewFP();
            Assert.Equal(0, objFP.InitAgileTP());

            MemoryAppender objAppender = new MemoryAppender();
            // The MemoryAppender is attached to the repository of FPMorpho's assembly so that its
            // log events can be inspected.
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(FPMorpho).Assembly), objAppender);
            File.Delete("MorphoBOP_Config.dat");
            Assert.Equal(-1, objFP.InitAgileTP());
            // The failure logs exactly one event, from the logger named "File", carrying the
            // FileNotFoundException.
            log4net.Core.LoggingEvent error = Assert.Single(objAppender.GetEvents());
            Assert.Equal("File", error.LoggerName);
            Assert.IsType<FileNotFoundException>(error.ExceptionObject);

            // The Core closed by the failure is not kept: once the config is back, a new one is opened.
            File.WriteAllText("MorphoBOP_Config.dat", CONFIG);
            Assert.Equal(new[] { "Calibrate Platen", "Calibrate Platen" }, Answering("OK", () => objFP.CalibrationAgileTP()));
        }

        [Fact]
        public void StartCapture_ShowsLiveFrames_AndKeepsTheLastActiveFinger()
        {
            FPMorpho objFP = NewFP();
            // Starting at -2 shows that the assignment inside Answering really ran.
            int result = -2;
            List<string> boxes = Answering("OK", () => result = objFP.StartCapture(0, RIGHT_LITTLE_OFF));

            Assert.Equal(0, result);
            // The live frame put the whole 200-wide platen in the picture box, not one finger's
            // strip.
            Assert.Equal(200, m_PicBox.Image.Width);
            Assert.Equal("Acquisition finished", objFP.errorMessage);
            // A width of 50 means the platen was cut into four strips. With the right little
            // finger off, the kept strip starts at grey 100, which makes it the third of the four.
            Assert.Equal(new[] { 50, 100 }, StripOf(objFP.finishedImageBuf));
            // The item listener's box with the number of fingers, then its Closing let the acquisition go.
            Assert.Single(boxes);
            Assert.Null(objFP.acquisition);

            Answering("OK", () => result = objFP.StartCapture(2, null));
            Assert.Equal(0, result);
            // A 100-wide strip that starts at 100 is the second of two, so with null every finger
            // of slap type 2 was active and the last one was kept.
            Assert.Equal(new[] { 100, 100 }, StripOf(objFP.finishedImageBuf));
        }

        [Fact]
        public void StartCapture_ReportsNoScannerNoDescriptorAndNoFinger()
        {
            File.WriteAllText("MorphoBOP_Config.dat", "");
            FPMorpho objNoScanner = NewFP();
            // An empty config declares no scanner, and StartCapture reports that as 301.
            Assert.Equal(301, objNoScanner.StartCapture(0, RIGHT_LITTLE_OFF));

            // Once a scanner is there, the Core closed by the failed capture is not reused.
            File.WriteAllText("MorphoBOP_Config.dat", CONFIG);
            Assert.Equal(new[] { "Calibrate Platen", "Calibrate Platen" }, Answering("OK", () => objNoScanner.CalibrationAgileTP()));
            Assert.Equal(302, NewFP().StartCapture(5, RIGHT_LITTLE_OFF));

            FPMorpho objFP = NewFP();
            // With all ten flags false the stub finds no active finger and ends with
            // CONTROL_INVALID_NUMBER_OF_FINGERS. StartCapture still returns 0 and leaves no image
            // buffer.
            Assert.Equal(0, objFP.StartCapture(0, new bool[10]));
            Assert.Equal("Error, invalid number of fingers", objFP.errorMessage);
            Assert.Null(objFP.finishedImageBuf);
        }

        [Fact]
        public void StopCapture_DuringACapture_CancelsIt()
        {
            FPMorpho objFP = NewFP();
            // At 300 ms the tick falls in the live phase, before the stub captures at 1000 ms. The
            // timer stops itself first so that StopCapture is called only once.
            Timer objStop = new Timer { Interval = 300 };
            objStop.Tick += (s, e) => { objStop.Stop(); objFP.StopCapture(); };
            objStop.Start();
            int result = -2;
            Answering("OK", () => result = objFP.StartCapture(0, RIGHT_LITTLE_OFF));

            Assert.Equal(0, result);
            Assert.Equal("Acquisition cancelled", objFP.errorMessage);
            Assert.Null(objFP.finishedImageBuf);
        }

        [Fact]
        public void CalibrationAgileTP_AsksToCleanThePlaten_OrShowsTheError()
        {
            // OK on the first box leads to a second box, while Cancel stops after one.
            Assert.Equal(new[] { "Calibrate Platen", "Calibrate Platen" }, Answering("OK", () => NewFP().CalibrationAgileTP()));
            Assert.Equal(new[] { "Calibrate Platen" }, Answering("Cancel", () => NewFP().CalibrationAgileTP()));

            File.Delete("MorphoBOP_Config.dat");
            // Without a config, calibration shows a single error box instead.
            Assert.Equal(new[] { "Calibration Error" }, Answering("OK", () => NewFP().CalibrationAgileTP()));
        }

        [Fact]
        public void ValidMessages_MapsCodesToPrompts()
        {
            FPMorpho objFP = NewFP();
            Assert.Equal("Acquisition finished", objFP.validMessages("ACQUISITION_COMPLETED"));
            Assert.Equal("Please put your left hand", objFP.validMessages("WAITING_LEFT_SLAP"));
            // An unknown code gives a single space.
            Assert.Equal(" ", objFP.validMessages("NO_SUCH_CODE"));
        }

        [Fact]
        public void DeviceDisconnect_AndUnInit_CloseTheDeviceAndTheCore()
        {
            FPMorpho objFP = NewFP();
            objFP.InitAgileTP();
            Answering("Cancel", () => objFP.CalibrationAgileTP());

            // The test passes only if the stub Core's log lines, here from CloseDevice and then
            // Close, reach Console.Out while the action runs.
            Assert.Contains("Device 7 closed", ConsoleOf(() => objFP.deviceDisconnect()));
            Assert.Contains("Core closed", ConsoleOf(() => objFP.UnInitAgileTP()));
        }
    }
}
