/*
 * Drives a fingerprint scanner through the morpho.mbop.api Core and Acquisition objects for a
 * WinForms host, one capture at a time. InitAgileTP builds the Core from a configuration file;
 * CalibrationAgileTP and StartCapture create it on demand, pick the first listed device and set
 * the same capture parameters. StartCapture builds a descriptor from a slap type and an optional
 * per-finger mapping, registers four listeners, starts the acquisition and pumps window messages
 * until the state reads FINISHED or ABORTED. On FINISHED the acquisition state listener calls
 * updateImgResults to store the best image in finishedImageBuf, while live frames go to the
 * constructor's PictureBox. UnInitAgileTP and the Disconnect methods unregister listeners and
 * close the Core.
 */
using System;
using System.Linq;
using morpho.mbop.api;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

//FPMorpho Component
//This component interace with the morpho's api.
namespace MorphoFPLib
{
    public class FPMorpho

    {
        #region " Delegates "

        /// <summary>
        /// Takes no arguments, so handlers read results such as finishedImageBuf and
        /// fpCaptureComplete from this instance.
        /// </summary>
        public delegate void FPCapturedHandler();

        #endregion

        #region " Objects "

        private PictureBox ImageBox;
        /// <summary>
        /// Shared by every method here; null means InitAgileTP has not run yet or a failure dropped
        /// the Core, and CalibrationAgileTP and StartCapture then call InitAgileTP on demand.
        /// </summary>
        private Core core;
        private string[] deviceList;
        /// <summary>
        /// First entry of the latest device list, used in the per-device parameter keys, in
        /// CreateAcquisition and in deviceDisconnect; an empty list leaves it at its earlier value,
        /// or null if none was ever found.
        /// </summary>
        private string selectedDevice;
        private AcquisitionDescriptor acqDesc;
        /// <summary>
        /// DisconnectItem sets this to null, after which StopCapture and DisconnectLive do nothing.
        /// </summary>
        public Acquisition acquisition;
        /// <summary>
        /// Holds raw pixels when OnFPCaptureCompletion fills it but a whole BMP file when
        /// updateImgResults fills it; either way only the last image in the best-capture list
        /// remains.
        /// </summary>
        public byte[] finishedImageBuf;
        /// <summary>
        /// Takes 303 (calibration found no devices), 301 (capture found no devices), 302 (no
        /// descriptor) or -1 (failure with no code yet); no method here sets it back to 0, so a
        /// code from an earlier call reaches later return values.
        /// </summary>
        private int customErrorCode;
        private clsLiveListener LiveListener;
        private clsAcquisitionStateListener listener;
        private clsDeviceStateListener deviceListener;
        private clsItemStateListener itemListener;
        private clsLogListener logListener;
        #endregion

        #region " Properties "

        /// <summary>
        /// Emptied when StartCapture begins and set at its end to the validMessages text for the
        /// acquisition's final information, which is a single space for any status not listed
        /// there.
        /// </summary>
        public string errorMessage { get; set; }
        #endregion

        #region " Event fields "

        public event FPCapturedHandler FPCaptured;

        #endregion

        #region " Event methods "

        #endregion

        #region " Public constructors "

        /// <summary>
        /// Only stores the controls and hooks FPCaptured to OnFPCaptureCompletion; the Core is
        /// created later by InitAgileTP, called directly or through CalibrationAgileTP or
        /// StartCapture.
        /// </summary>
        public FPMorpho(PictureBox imgBox, Form frm1)
        {
            ImageBox = imgBox;
            frm = frm1;
            this.FPCaptured += OnFPCaptureCompletion;
        }

        #endregion

        #region " Public methods "

        /// <summary>
        /// Needs acquisition and acqDesc from StartCapture. After setting the completion flag it
        /// copies the raw pixel bytes of each best capture that has an image into finishedImageBuf;
        /// with several captures each overwrites the one before, so the buffer ends with the last.
        /// </summary>
        protected void OnFPCaptureCompletion()
        {
            this.fpCaptureComplete = true;

            if (this.acquisition.HasCaptures(acqDesc))
            {
                BiometricData[] bDatas = this.acquisition.GetBestCaptures(acqDesc);
                if (bDatas != null && bDatas.Length > 0)
                {
                    foreach (BiometricData bData in bDatas)
                    {
                        if (bData.HasImage())
                        {
                            finishedImageBuf = bData.GetImage().GetPixels();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the whole configuration file, resolved against the process's current directory,
        /// and builds the Core from those bytes, with library log messages printed by a new
        /// clsLogListener. On success it returns customErrorCode, which is 0 only if no earlier
        /// call set a code. A missing file or a Core failure ends in the catch, which turns a 0
        /// code into -1 and returns it.
        /// </summary>
        public int InitAgileTP()
        {
            try
            {
                this.logListener = new clsLogListener();
                FileStream objFS = new FileStream("MorphoBOP_Config.dat", FileMode.Open, FileAccess.Read);
                byte[] objByte = new byte[objFS.Length];

                objFS.Read(objByte, 0, (int)(objFS.Length));
                objFS.Close();

                core = new Core(this.logListener, LogLevel.DEBUG, objByte);

                return customErrorCode;
            }
            catch (Exception eError)
            {
                // A Core that was already created is closed on failure and let go, so the next
                // "core == null" check starts a new one.
                if (core != null) core.Close();
                core = null;

                if (customErrorCode == 0) customErrorCode = -1;

                Logger.LogError("Error in MorphoFPLib.FPMprpho.InitAgileTP()", eError);

                return customErrorCode;
            }
        }
        /// <summary>
        /// If InitAgileTP fails, core stays null and GetDevicesList throws, which the catch reports
        /// in an error box and the log. Otherwise it configures the first device just as
        /// StartCapture does and asks the user to clean the platen; Cancel, or closing the box,
        /// returns with no further message.
        /// </summary>
        public void CalibrationAgileTP()
        {
            try
            {
                if (core == null) this.InitAgileTP();

                deviceList = core.GetDevicesList();

                //verify if there is some devices
                if (deviceList.Length == 0) customErrorCode = 303;
                else
                {
                    //get the first device
                    selectedDevice = deviceList[0];

                    // Set the right parameters to use the device
                    core.SetParameter("sensor." + selectedDevice + ".ui.buzzer", "AUTO");
                    core.SetParameter("sensor." + selectedDevice + ".capture.mode", "AUTO");

                    core.SetParameter("sensor." + selectedDevice + ".capture.resolution", "500");

                    core.SetParameter("system.auto_continue", "1");
                    core.SetParameter("system.auto_recapture", "0");

                    // Add parameters to tell the system we want faster captures (at the expense of quality)
                    core.SetParameter("control.speed_vs_quality", "FAVOR_SPEED");
                    core.SetParameter("control.fte_vs_quality", "STANDARD");
                }                                

                if (MessageBox.Show("Thoroughly clean and cover the scanner platen.", "Calibrate Platen", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    MessageBox.Show("Calibration completed successfully!\n\nPress OK to continue.", "Calibrate Platen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception eError)
            {
                // Unlike the catch blocks in InitAgileTP and StartCapture, this one leaves the
                // Core as it is.
                MessageBox.Show("Platen Calibration Failed (" + eError.Message + ")\n\nPlease re-calibrate.", "Calibration Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Logger.LogError("Error in MorphoFPLib.FPMprpho.CalibrationAgileTP()", eError);
            }
        }
        /// <summary>
        /// Blocks the caller until one acquisition ends, while still pumping window messages.
        /// slapType 0-10 is accepted when dfcMapping is null; with a mapping only 0-2 yield a
        /// descriptor. A normal exit returns 0 whether the acquisition finished or was aborted, so
        /// callers read errorMessage and finishedImageBuf for the outcome. Any exception closes the
        /// Core and returns the stored code, or -1.
        /// </summary>
        public int StartCapture(int slapType, bool[] dfcMapping)
        {
            // Retrieve the devices list
            try
            {
                errorMessage = "";
                // When InitAgileTP fails, core is still null and the next line throws into the
                // catch, which returns the nonzero code InitAgileTP left.
                if (core == null) this.InitAgileTP();

                deviceList = core.GetDevicesList();

                // If the list is null, the Core is closed and rebuilt once and the device list fetched again.
                if (deviceList == null)
                {
                    core.Close();
                    this.InitAgileTP();
                    deviceList = core.GetDevicesList();
                }
                //verify if there is some devices
                if (deviceList.Length == 0) customErrorCode = 301;
                else
                {
                    //get the first device
                    selectedDevice = deviceList[0];


                    // Set the right parameters to use the device
                    core.SetParameter("sensor." + selectedDevice + ".ui.buzzer", "AUTO");
                    // Per-device keys are "sensor." + device id + setting name, so a first device
                    // listed as DEV1 gets sensor.DEV1.capture.mode; these values repeat those in
                    // CalibrationAgileTP, so keep the two in step.
                    core.SetParameter("sensor." + selectedDevice + ".capture.mode", "AUTO");

                    core.SetParameter("sensor." + selectedDevice + ".capture.resolution", "500");

                    core.SetParameter("system.auto_continue", "1");
                    core.SetParameter("system.auto_recapture", "0");

                    // Add parameters to tell the system we want faster captures (at the expense of quality)
                    core.SetParameter("control.speed_vs_quality", "FAVOR_SPEED");
                    core.SetParameter("control.fte_vs_quality", "STANDARD");
                }
                //get acquisition descriptor
                acqDesc = this.GetAcquisitionDescriptor(slapType, dfcMapping);
                // GetAcquisitionDescriptor returns null when dfcMapping is given with a slapType
                // other than 0, 1 or 2; 302 is then the code the catch returns if a later step
                // throws.
                if (acqDesc == null) customErrorCode = 302;
                // Create the acquisition object (to pilot all the online acquisition process)
                acquisition = core.CreateAcquisition(acqDesc, selectedDevice);

                // Register our listeners to intercept the different acquisition workflow notifications
                deviceListener = new clsDeviceStateListener(this);
                // New listeners are created and registered on each call, before StartOrContinue,
                // so notifications from the start of the acquisition have receivers; the device
                // listener goes on the Core, the other three on this acquisition.
                core.RegisterDeviceStateListener(deviceListener);

                listener = new clsAcquisitionStateListener(this);
                acquisition.RegisterAcquisitionStateListener(listener);

                LiveListener = new clsLiveListener(this.ImageBox);
                acquisition.RegisterLiveListener(LiveListener);

                itemListener = new clsItemStateListener(this);
                acquisition.RegisterItemStateListener(itemListener);

                // Launch the Acquisition
                acquisition.StartOrContinue();

                // polling loop, until the end of the acquisition
                finishedImageBuf = null;

                
                AcquisitionState acquisitionState = AcquisitionState.WAITING;
                while (true)
                {
                    // Lets the form repaint, show live frames and handle clicks, including one
                    // that calls StopCapture; the loop ends once the polled state reads FINISHED
                    // or ABORTED.
                    System.Windows.Forms.Application.DoEvents();
                    
                    acquisitionState = acquisition.GetAcquisitionState();

                    if (acquisitionState == AcquisitionState.FINISHED || acquisitionState == AcquisitionState.ABORTED)
                        break;
                }

                // Read before Close, while the acquisition object is still open.
                errorMessage = this.validMessages(acquisition.GetAcquisitionInformation().ToString());
                acquisition.Close();

                return 0;
            }
            catch (Exception eError)
            {
                // The Core is closed and let go, so the next call starts a new one.
                if (core != null) core.Close();
                core = null;

                Logger.LogError("Error in MorphoFPLib.FPMprpho.startCapture()", eError);

                if (customErrorCode != 0) return customErrorCode;
                else return -1;
            }
        }
        /// <summary>
        /// Maps status codes to prompt text by exact, case-sensitive match, so "WAITING_RIGHT_SLAP"
        /// becomes "Please put your right hand"; anything unlisted, an empty string included,
        /// becomes a single space, and a null argument throws NullReferenceException on the first
        /// Equals.
        /// </summary>
        public string validMessages(string message)
        {
            if (message.Equals("WAITING_ACQUISITION")) message = "Please launch the acquisition";
            else if (message.Equals("WAITING_RIGHT_SLAP")) message = "Please put your right hand";
            else if (message.Equals("WAITING_LEFT_SLAP")) message = "Please put your left hand";
            else if (message.Equals("WAITING_SLAP_THUMBS")) message = "Please put both thumbs";
            else if (message.Equals("WAITING_SLAP_FOREFINGERS")) message = "Please put both index fingers";
            else if (message.Equals("WAITING_SLAP_OTHER")) message = "Please put your fingers";

            else if (message.Equals("WAITING_ROLLED_LEFT_THUMB")) message = "Please put your left thumb";
            else if (message.Equals("WAITING_ROLLED_RIGHT_THUMB")) message = "Please put your right thumb";
            else if (message.Equals("WAITING_ROLLED_LEFT_FOREFINGER")) message = "Please put your left index";
            else if (message.Equals("WAITING_ROLLED_RIGHT_FOREFINGER")) message = "Please put your right index";
            else if (message.Equals("WAITING_ROLLED_LEFT_MIDDLE")) message = "Please put your left middle";
            else if (message.Equals("WAITING_ROLLED_RIGHT_MIDDLE")) message = "Please put your right middle";
            else if (message.Equals("WAITING_ROLLED_LEFT_RING")) message = "Please put your left ring";
            else if (message.Equals("WAITING_ROLLED_RIGHT_RING")) message = "Please put your right ring";
            else if (message.Equals("WAITING_ROLLED_LEFT_LITTLE")) message = "Please put your left little";
            else if (message.Equals("WAITING_ROLLED_RIGHT_LITTLE")) message = "Please put your right little";

            else if (message.Equals("WAITING_PALM_LEFT")) message = "Please put your left palm";
            else if (message.Equals("WAITING_PALM_WRITER_LEFT")) message = "Please put your left writer palm";
            else if (message.Equals("WAITING_PALM_UPPER_LEFT")) message = "Please put your left upper palm";
            else if (message.Equals("WAITING_PALM_LOWER_LEFT")) message = "Please put your left lower palm";

            else if (message.Equals("WAITING_PALM_RIGHT")) message = "Please put your right palm";
            else if (message.Equals("WAITING_PALM_WRITER_RIGHT")) message = "Please put your right writer palm";
            else if (message.Equals("WAITING_PALM_UPPER_RIGHT")) message = "Please put your right upper palm";
            else if (message.Equals("WAITING_PALM_LOWER_RIGHT")) message = "Please put your right lower palm";

            else if (message.Equals("WAITING_HAND_LEFT")) message = "Please put your left hand";
            else if (message.Equals("WAITING_HAND_RIGHT")) message = "Please put your right hand";

            else if (message.Equals("ACQUISITION_PROCESSING")) message = "Please wait...";
            else if (message.Equals("ACQUISITION_COMPLETED")) message = "Acquisition finished";
            else if (message.Equals("ACQUISITION_ABORTED")) message = "Acquisition cancelled";

            else if (message.Equals("CONTROL_BAD_ROLLED")) message = "Error, bad rolled";
            else if (message.Equals("CONTROL_DUPLICATE_FINGERS")) message = "Error, some fingers are duplicated";
            else if (message.Equals("CONTROL_INVERTED_HAND")) message = "Error, inverted hands";
            else if (message.Equals("CONTROL_INCONSISTENCY")) message = "Error, invalid capture";
            else if (message.Equals("CONTROL_INVALID_NUMBER_OF_FINGERS")) message = "Error, invalid number of fingers";
            else if (message.Equals("CONTROL_TOO_DARK")) message = "Error, press less harder";
            else if (message.Equals("CONTROL_TOO_BRIGHT")) message = "Error, press harder or humidify your fingers";
            else if (message.Equals("CONTROL_LOW_QUALITY")) message = "Error, insufficient quality";
            else message = " ";

            return message;
        }
        public int ErrorNumber(string message)
        {
            int error = 0;
            if (message.Equals("WAITING_ACQUISITION")) message = "Please launch the acquisition";
            else if (message.Equals("WAITING_RIGHT_SLAP")) message = "Please put your right hand";
            else if (message.Equals("WAITING_LEFT_SLAP")) message = "Please put your left hand";
            else if (message.Equals("WAITING_SLAP_THUMBS")) message = "Please put both thumbs";
            else if (message.Equals("WAITING_SLAP_FOREFINGERS")) message = "Please put both index fingers";
            else if (message.Equals("WAITING_SLAP_OTHER")) message = "Please put your fingers";

            else if (message.Equals("ACQUISITION_PROCESSING")) message = "Please wait...";
            else if (message.Equals("ACQUISITION_COMPLETED")) message = "Acquisition finished";
            else if (message.Equals("ACQUISITION_ABORTED")) message = "Acquisition cancelled";

            else if (message.Equals("CONTROL_DUPLICATE_FINGERS")) message = "Error, some fingers are duplicated";
            else if (message.Equals("CONTROL_INVERTED_HAND")) message = "Error, inverted hands";
            else if (message.Equals("CONTROL_INCONSISTENCY")) message = "Error, invalid capture";
            else if (message.Equals("CONTROL_INVALID_NUMBER_OF_FINGERS")) message = "Error, invalid number of fingers";
            else if (message.Equals("CONTROL_TOO_DARK")) message = "Error, press less harder";
            else if (message.Equals("CONTROL_TOO_BRIGHT")) message = "Error, press harder or humidify your fingers";
            else if (message.Equals("CONTROL_LOW_QUALITY")) message = "Error, insufficient quality";
            else message = " ";

            return error;
        }
        /// <summary>
        /// Without a mapping the descriptor comes from GetAcquisitionType with its items left at
        /// their defaults. With a mapping only 0 (right four), 1 (left four) and 2 (both thumbs)
        /// are built, each finger active when its flag is true; any other slapType returns null.
        /// </summary>
        private AcquisitionDescriptor GetAcquisitionDescriptor(int slapType, bool[] dfcMapping)
        {
            AcquisitionDescriptor acqDesc = null;

            if (dfcMapping != null)
            {
                // Mapping layout: index 0 right thumb, 1-4 right index to little, 5 left thumb,
                // 6-9 left index to little, so slapType 0 needs at least 5 entries, 2 needs 6 and
                // 1 needs 10, or indexing throws. Example: slapType 0 with {true, true, false,
                // true, true} activates right index, ring and little and deactivates the middle
                // finger.
                if (slapType == 0)
                {
                    acqDesc = new AcquisitionDescriptor(AcquisitionType.SLAP_RIGHT_FOUR);
                    //right four - We need also to disable bad fingers here...
                    if (dfcMapping[1] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_INDEX, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_INDEX, true);

                    if (dfcMapping[2] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_MIDDLE, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_MIDDLE, true);

                    if (dfcMapping[3] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_RING, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_RING, true);

                    if (dfcMapping[4] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_LITTLE, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_LITTLE, true);
                }
                else if (slapType == 1)
                {
                    acqDesc = new AcquisitionDescriptor(AcquisitionType.SLAP_LEFT_FOUR);
                    //left four - We need also to disable bad fingers here...
                    if (dfcMapping[6] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_INDEX, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_INDEX, true);

                    if (dfcMapping[7] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_MIDDLE, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_MIDDLE, true);

                    if (dfcMapping[8] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_RING, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_RING, true);

                    if (dfcMapping[9] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_LITTLE, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_LITTLE, true);
                }
                else if (slapType == 2)
                {
                    acqDesc = new AcquisitionDescriptor(AcquisitionType.SLAP_BOTH_THUMBS);
                    //both thumbs
                    if (dfcMapping[0] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_THUMB, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_RIGHT_THUMB, true);

                    if (dfcMapping[5] == false) acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_THUMB, false);
                    else acqDesc.SetItemActivation(BiometricItemType.FINGER_LEFT_THUMB, true);
                }
            }
            else
            {
                // An unknown slapType makes GetAcquisitionType throw, so this branch never returns
                // null.
                acqDesc = new AcquisitionDescriptor(this.GetAcquisitionType(slapType));

            }
            return acqDesc;
        }
        /// <summary>
        /// Can run from a click handler during StartCapture's polling loop, since DoEvents
        /// dispatches the click; before any capture, or after DisconnectItem, it does nothing.
        /// </summary>
        public void StopCapture()
        {
            if (acquisition != null) acquisition.Abort();
        }

        /// <summary>
        /// Unregisters the acquisition state and live listeners, then the device listener, then
        /// closes the Core; exceptions are logged, not thrown.
        /// </summary>
        public void UnInitAgileTP()
        {
            try
            {
                if (acquisition != null)
                {
                    this.DisconnectAcquisition();
                    this.DisconnectLive();
                }
                if (core != null)
                {
                    this.DisconnectCore();
                    core.Close();
                }
            }
            catch (Exception eError)
            {
                Logger.LogError("Error in MorphoFPLib.FPMprpho.UnInit()", eError);
            }
        }
        /// <summary>
        /// Needs core and selectedDevice from an earlier CalibrationAgileTP or StartCapture; with
        /// core null it throws NullReferenceException.
        /// </summary>
        public void deviceDisconnect()
        {
            core.CloseDevice(selectedDevice);
        }
        public void DisconnectLive()
        {
            if (acquisition != null) acquisition.UnregisterLiveListener(LiveListener);
        }
        public void DisconnectCore()
        {
            if (core != null) core.UnregisterDeviceStateListener(deviceListener);
        }
        /// <summary>
        /// Reached from clsItemStateListener.Closing; the item listener is unregistered while
        /// acquisition is still set, then the reference is dropped and the Core's device listener
        /// unregistered.
        /// </summary>
        public void DisconnectItem()
        {
            this.acquisition.UnregisterItemStateListener(itemListener);
            this.acquisition = null;
            this.DisconnectCore();
        }
        /// <summary>
        /// Has no null check; UnInitAgileTP calls it only after testing acquisition, and
        /// clsAcquisitionStateListener.Closing calls it directly.
        /// </summary>
        public void DisconnectAcquisition()
        {
            this.acquisition.UnregisterAcquisitionStateListener(listener);
        }
        /// <summary>
        /// The number picks a name, then the enum values are scanned for one whose ToString
        /// matches, so 3 yields SLAP_BOTH_FOREFINGERS. An unmapped number leaves the name empty,
        /// nothing matches and an Exception is thrown.
        /// </summary>
        private AcquisitionType GetAcquisitionType(int slapTypeFP)
        {
            string sAcquisitionType = string.Empty;

            switch (slapTypeFP)
            {
                case 0:
                    sAcquisitionType = "SLAP_RIGHT_FOUR";
                    break;
                case 1:
                    sAcquisitionType = "SLAP_LEFT_FOUR";
                    break;

                case 2:
                    sAcquisitionType = "SLAP_BOTH_THUMBS";
                    break;

                case 3:
                    sAcquisitionType = "SLAP_BOTH_FOREFINGERS";
                    break;

                case 4:
                    sAcquisitionType = "SLAP_BOTH_NO_THUMBS";
                    break;

                case 5:
                    sAcquisitionType = "SLAP_ALL";
                    break;

                case 6:
                    sAcquisitionType = "ROLLED_ALL";
                    break;

                case 7:
                    sAcquisitionType = "SLAP_ROLLED_ALL";
                    break;

                case 8:
                    sAcquisitionType = "SLAP_ROLLED_PALM_ALL";
                    break;

                case 9:
                    sAcquisitionType = "SLAP_ROLLED_PALM_STANDARD";
                    break;

                case 10:
                    sAcquisitionType = "HAND";
                    break;
            }

            foreach (AcquisitionType iAcquisitionType in Enum.GetValues(typeof(AcquisitionType)))
            {
                if (sAcquisitionType.Equals(iAcquisitionType.ToString()))
                {
                    return iAcquisitionType;
                }
            }

            throw new Exception("This type of acquisition does not exist");
        }
        /// <summary>
        /// Switches on every BiometricItemType so captures are gathered for all items whatever the
        /// acquisition type, then stores the last best capture with an image as a complete BMP
        /// file. clsAcquisitionStateListener passes the finishedImageBuf field by ref, so the
        /// writes land in the field; with no captures it is left untouched.
        /// </summary>
        public void updateImgResults(ref byte[] finishedImageBuf)
        {
            AcquisitionDescriptor allItems = new AcquisitionDescriptor();
            foreach (BiometricItemType iItemType in Enum.GetValues(typeof(BiometricItemType)))
            {
                allItems.SetItemActivation(iItemType, true);
            }

            if (acquisition.HasCaptures(allItems))
            {
                BiometricData[] bDatas = this.acquisition.GetBestCaptures(allItems);
                if (bDatas != null && bDatas.Length > 0)
                {
                    foreach (BiometricData bData in bDatas)
                    {
                        if (bData.HasImage())
                        {
                            // ToArray returns a new array, so disposing the stream and bitmap
                            // afterwards leaves finishedImageBuf intact.
                            System.Drawing.Bitmap bMap = bData.GetImage().GetDotNetImage();

                            MemoryStream ms = new MemoryStream();

                            bMap.Save(ms, ImageFormat.Bmp);

                            finishedImageBuf = ms.ToArray();
                            ms.Dispose();
                            bMap.Dispose();
                        }
                    }
                }
            }
        }
        #endregion

        #region " View Properties "

        /// <summary>
        /// Is true when the FPCapture event happened.
        /// </summary>
        public bool fpCaptureComplete;

        #endregion
        Form frm;

        #region " Private methods "

        #endregion
    }
}
