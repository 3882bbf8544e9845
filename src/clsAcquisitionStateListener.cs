/*
 * Receives acquisition state changes for one FPMorpho and acts on two of them: FINISHED makes the
 * owner copy its best capture into finishedImageBuf through updateImgResults, and ABORTED pumps
 * pending window messages. WAITING, BUSY and INVALID return without action. When the library
 * closes the listener, the owner's DisconnectAcquisition unregisters it.
 */
using System.Windows.Forms;
using morpho.mbop.api;

namespace MorphoFPLib
{
    public class clsAcquisitionStateListener : AcquisitionStateListener
    {
        private FPMorpho objTPMorphoFP;
        private string acqInformation = string.Empty;//variable que guarda el mensaje a mostrar
        public clsAcquisitionStateListener(FPMorpho newClassTPMorphoFP)
        {
            objTPMorphoFP = newClassTPMorphoFP;
        }
        public void StateChanged(AcquisitionState i__State)
        {
            if (i__State == AcquisitionState.FINISHED)
            {
                objTPMorphoFP.updateImgResults(ref objTPMorphoFP.finishedImageBuf);
            }
            else if (i__State == AcquisitionState.WAITING)
            {

                return;
            }
            else if (i__State == AcquisitionState.BUSY)
            {
                return;
            }
            else if (i__State == AcquisitionState.INVALID)
            {
                return;
            }
            else if (i__State == AcquisitionState.ABORTED)
            {
                Application.DoEvents();
            }
        }
        public void Closing()
        {
            objTPMorphoFP.DisconnectAcquisition();
        }
    }
}
