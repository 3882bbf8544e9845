// Stand-in for the scanner maker's SDK (morpho.mbop.api) and its device: one acquisition on
// one scanner. Its work is done while the caller polls GetAcquisitionState, on the caller's
// thread: live frames of the platen image for about a second, then one capture per active
// finger, cut from the platen as that finger's vertical strip. Not the maker's code; see README.md.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace morpho.mbop.api
{
    public class Acquisition
    {
        private const long LIVE_PERIOD_MS = 100;
        private const long CAPTURE_AFTER_MS = 1000;

        private Core m_Core;
        private AcquisitionDescriptor m_Descriptor;
        private string m_DeviceID;
        private Image m_Platen;
        private AcquisitionState m_State = AcquisitionState.WAITING;
        private AcquisitionInformation m_Information = AcquisitionInformation.WAITING_ACQUISITION;
        private Stopwatch m_Clock = new Stopwatch();
        private long m_NextLive;
        private List<BiometricData> m_Captures = new List<BiometricData>();
        private List<AcquisitionStateListener> m_StateListeners = new List<AcquisitionStateListener>();
        private List<LiveListener> m_LiveListeners = new List<LiveListener>();
        private List<ItemStateListener> m_ItemListeners = new List<ItemStateListener>();

        internal Acquisition(Core i__Core, AcquisitionDescriptor i__Descriptor, string i__DeviceID, Image i__Platen)
        {
            m_Core = i__Core;
            m_Descriptor = i__Descriptor;
            m_DeviceID = i__DeviceID;
            m_Platen = i__Platen;
        }
        public void StartOrContinue()
        {
            if (m_State != AcquisitionState.WAITING) return;
            m_State = AcquisitionState.BUSY;
            m_Information = AcquisitionInformation.ACQUISITION_PROCESSING;
            m_Clock.Start();
            m_Core.Log(LogLevel.INFO, "Acquisition started on device " + m_DeviceID);
            m_Core.DeviceStateChanged(m_DeviceID, DeviceState.BUSY);
        }
        public AcquisitionState GetAcquisitionState()
        {
            if (m_State == AcquisitionState.BUSY)
            {
                long elapsed = m_Clock.ElapsedMilliseconds;
                if (elapsed >= CAPTURE_AFTER_MS) this.Capture();
                else if (elapsed >= m_NextLive)
                {
                    m_NextLive = elapsed + LIVE_PERIOD_MS;
                    foreach (LiveListener listener in m_LiveListeners.ToArray()) listener.Live(m_Descriptor, m_Platen, new LiveData());
                }
            }
            return m_State;
        }
        public AcquisitionInformation GetAcquisitionInformation()
        {
            return m_Information;
        }
        public void Abort()
        {
            if (m_State != AcquisitionState.WAITING && m_State != AcquisitionState.BUSY) return;
            m_Information = AcquisitionInformation.ACQUISITION_ABORTED;
            this.End(AcquisitionState.ABORTED);
        }
        /// <summary>
        /// The captures whose finger i__Descriptor activates, in capture order.
        /// </summary>
        public BiometricData[] GetBestCaptures(AcquisitionDescriptor i__Descriptor)
        {
            return m_Captures.Where(c => i__Descriptor.IsActive(c.m_Item)).ToArray();
        }
        public bool HasCaptures(AcquisitionDescriptor i__Descriptor)
        {
            return GetBestCaptures(i__Descriptor).Length > 0;
        }
        public void RegisterAcquisitionStateListener(AcquisitionStateListener i__Listener)
        {
            m_StateListeners.Add(i__Listener);
        }
        public void UnregisterAcquisitionStateListener(AcquisitionStateListener i__Listener)
        {
            m_StateListeners.Remove(i__Listener);
        }
        public void RegisterLiveListener(LiveListener i__Listener)
        {
            m_LiveListeners.Add(i__Listener);
        }
        public void UnregisterLiveListener(LiveListener i__Listener)
        {
            m_LiveListeners.Remove(i__Listener);
        }
        public void RegisterItemStateListener(ItemStateListener i__Listener)
        {
            m_ItemListeners.Add(i__Listener);
        }
        public void UnregisterItemStateListener(ItemStateListener i__Listener)
        {
            m_ItemListeners.Remove(i__Listener);
        }
        /// <summary>
        /// Tells the acquisition-state, then live, then item listeners that it is closing, and drops them.
        /// </summary>
        public void Close()
        {
            foreach (AcquisitionStateListener listener in m_StateListeners.ToArray()) listener.Closing();
            foreach (LiveListener listener in m_LiveListeners.ToArray()) listener.Closing();
            foreach (ItemStateListener listener in m_ItemListeners.ToArray()) listener.Closing();
            m_StateListeners.Clear();
            m_LiveListeners.Clear();
            m_ItemListeners.Clear();
        }
        private void Capture()
        {
            BiometricItemType[] fingers = m_Descriptor.m_Fingers;
            for (int i = 0; i < fingers.Length; i++)
                if (m_Descriptor.IsActive(fingers[i])) m_Captures.Add(new BiometricData(fingers[i], m_Platen.Strip(i, fingers.Length)));

            if (m_Captures.Count > 0)
            {
                List<ItemStateData> items = m_Captures.Select(c => new ItemStateData()).ToList();
                foreach (ItemStateListener listener in m_ItemListeners.ToArray()) listener.StateChanged(items);
                m_Information = AcquisitionInformation.ACQUISITION_COMPLETED;
            }
            else m_Information = AcquisitionInformation.CONTROL_INVALID_NUMBER_OF_FINGERS;
            this.End(AcquisitionState.FINISHED);
        }
        private void End(AcquisitionState i__State)
        {
            m_State = i__State;
            m_Clock.Stop();
            m_Core.Log(LogLevel.INFO, "Acquisition " + i__State.ToString().ToLower() + " on device " + m_DeviceID);
            m_Core.DeviceStateChanged(m_DeviceID, DeviceState.READY);
            foreach (AcquisitionStateListener listener in m_StateListeners.ToArray()) listener.StateChanged(i__State);
        }
    }
}
