using System.Drawing;
using morpho.mbop.api;
using System.Windows.Forms;

namespace MorphoFPLib
{
    /// <summary>
    /// Shows each live frame from the scanner in the picture box handed to the constructor.
    /// </summary>
    public class clsLiveListener : LiveListener
    {
        private FPMorpho objTPMorphoFP;
        public Bitmap ReturnImag;
        private PictureBox m_picBox;
        public clsLiveListener(PictureBox img)
        {
            m_picBox = img;
        }
        /// <summary>
        /// Each call replaces the picture box image, so the box always shows the most recent frame;
        /// the frame this listener showed before is disposed once replaced.
        /// </summary>
        public void Live(AcquisitionDescriptor i__CorrespondingItem, morpho.mbop.api.Image i__Image, LiveData i__LiveData)
        {
            Bitmap objOldFrame = ReturnImag;
            ReturnImag = i__Image.GetDotNetImage();
            m_picBox.Image = ReturnImag;
            if (objOldFrame != null) objOldFrame.Dispose();
        }
        public void Closing()
        {
        }

    }
}
