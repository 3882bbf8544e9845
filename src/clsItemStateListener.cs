/*
 * Shows a message box with the number of item states in each notification; on closing, the owner's
 * DisconnectItem unregisters it, drops the acquisition and unregisters the device listener.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using morpho.mbop.api;

namespace MorphoFPLib
{
    public class clsItemStateListener : ItemStateListener
    {
        private FPMorpho objTPMorphoFP;
        public clsItemStateListener(FPMorpho newClassTPMorphoFP)
        {
            objTPMorphoFP = newClassTPMorphoFP;
        }

        public void StateChanged(List<ItemStateData> items)
        {
            MessageBox.Show(items.Count.ToString());
        }

        public void Closing()
        {
            objTPMorphoFP.DisconnectItem();
        }
    }
}
