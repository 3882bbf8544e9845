/*
 * Builds a Windows Forms front end for one FPMorpho object. The constructor lays out the controls
 * in code, creates FPMorpho with the picture box and the form, and wires the events: InitAgileTP
 * runs on Load, the three buttons call calibration, capture and stop, and UnInitAgileTP runs on
 * FormClosed. A capture turns the slap type and the finger string into arguments, then saves and
 * shows the BMP bytes that FPMorpho leaves in finishedImageBuf.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MorphoFPLib;

namespace MorphoFPExample
{
    /// <summary>
    /// A small form that uses FPMorpho; start it in the folder that holds MorphoBOP_Config.dat.
    /// </summary>
    public class frmExample : Form
    {
        private PictureBox picFinger = new PictureBox();
        private NumericUpDown numSlapType = new NumericUpDown();
        private TextBox txtMapping = new TextBox();
        private Label lblStatus = new Label();
        private FPMorpho objFP;

        public frmExample()
        {
            Text = "MorphoFPLib example";
            ClientSize = new Size(440, 320);
            picFinger.SetBounds(10, 10, 420, 210);
            picFinger.SizeMode = PictureBoxSizeMode.Zoom;
            picFinger.BorderStyle = BorderStyle.FixedSingle;
            Label lblSlapType = new Label { Text = "Slap type (0-10)", Bounds = new Rectangle(10, 230, 100, 20) };
            numSlapType.SetBounds(110, 228, 50, 20);
            // Minimum stays at the default 0, so the slap type runs from 0 to 10.
            numSlapType.Maximum = 10;
            Label lblMapping = new Label { Text = "Fingers (R thumb..little, L thumb..little; empty: all)", Bounds = new Rectangle(10, 255, 300, 20) };
            txtMapping.SetBounds(310, 253, 120, 20);
            // Each position follows the label's order, so "1111011111" leaves out the right little
            // finger.
            txtMapping.Text = "1111111111";
            Button btnCalibrate = new Button { Text = "Calibrate", Bounds = new Rectangle(180, 226, 80, 24) };
            Button btnCapture = new Button { Text = "Capture", Bounds = new Rectangle(265, 226, 80, 24) };
            Button btnStop = new Button { Text = "Stop", Bounds = new Rectangle(350, 226, 80, 24) };
            lblStatus.SetBounds(10, 285, 420, 30);
            Controls.AddRange(new Control[] { picFinger, lblSlapType, numSlapType, lblMapping, txtMapping, btnCalibrate, btnCapture, btnStop, lblStatus });

            // One FPMorpho serves every handler below, and Controls.AddRange has already put
            // picFinger on the form when it is handed over.
            objFP = new FPMorpho(picFinger, this);
            Load += (s, e) => lblStatus.Text = "InitAgileTP: " + objFP.InitAgileTP();
            btnCalibrate.Click += (s, e) => objFP.CalibrationAgileTP();
            btnCapture.Click += (s, e) => this.RunCapture();
            btnStop.Click += (s, e) => objFP.StopCapture();
            FormClosed += (s, e) => objFP.UnInitAgileTP();
        }
        private void RunCapture()
        {
            // Each character becomes one entry that is true only for '1', so "1100000000" gives
            // two trues and then eight falses. An empty box passes null, which the label reads as
            // all fingers.
            bool[] dfcMapping = txtMapping.Text.Length == 0 ? null : txtMapping.Text.Select(c => c == '1').ToArray();
            lblStatus.Text = "Capturing...";
            int result = objFP.StartCapture((int)numSlapType.Value, dfcMapping);
            // finishedImageBuf stays null after a capture with no finger, as the tests check; when
            // it is set, it holds a whole BMP file.
            if (objFP.finishedImageBuf != null)
            {
                File.WriteAllBytes("capture.bmp", objFP.finishedImageBuf);
                // The MemoryStream is left open because GDI+ needs a stream-backed Bitmap's stream
                // for the whole life of the Bitmap.
                picFinger.Image = new Bitmap(new MemoryStream(objFP.finishedImageBuf));
            }
            lblStatus.Text = "StartCapture: " + result + "  " + objFP.errorMessage;
        }

        [STAThread]
        static void Main()
        {
            // BasicConfigurator sends log4net output to the console before FPMorpho is created.
            log4net.Config.BasicConfigurator.Configure();
            Application.Run(new frmExample());
        }
    }
}
