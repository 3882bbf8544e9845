/*
 * Writes each device state change reported by the library to the console as device id and new
 * state, and on closing unregisters itself from the owner's Core through DisconnectCore.
 */
using System;
using System.Windows.Forms;
using morpho.mbop.api;

namespace MorphoFPLib
{
    public class clsDeviceStateListener : DeviceStateListener
    {
        private FPMorpho objTPMorphoFP;
        public clsDeviceStateListener(FPMorpho newClassTPMorphoFP)
        {
            objTPMorphoFP = newClassTPMorphoFP;
        }
        public void StateChanged(string i__DeviceID, morpho.mbop.api.DeviceState i__DeviceState)
        {
            Console.WriteLine("Device " + i__DeviceID + " state changed -> " + i__DeviceState);
        }
        public void Closing()
        {
            objTPMorphoFP.DisconnectCore();
        }
    }
}
