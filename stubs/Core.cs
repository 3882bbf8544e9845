// Stand-in for the scanner maker's SDK (morpho.mbop.api) and its device: the Core reads its
// parameters from the config and declares one scanner for each sensor.<ID>.platen key, whose
// value is the image file lying on that scanner's glass. Not the maker's code; see README.md.
using System;
using System.Collections.Generic;
using System.Text;

namespace morpho.mbop.api
{
    public class Core
    {
        private LogListener m_LogListener;
        private LogLevel m_LogLevel;
        private Dictionary<string, string> m_Parameters = new Dictionary<string, string>();
        private List<string> m_Devices = new List<string>();
        private List<DeviceStateListener> m_DeviceListeners = new List<DeviceStateListener>();
        private bool m_Closed;

        /// <summary>
        /// i__Config is the text of MorphoBOP_Config.dat: one key=value a line, each set as a parameter.
        /// </summary>
        public Core(LogListener i__LogListener, LogLevel i__LogLevel, byte[] i__Config)
        {
            m_LogListener = i__LogListener;
            m_LogLevel = i__LogLevel;
            foreach (string line in Encoding.UTF8.GetString(i__Config).Split('\n'))
            {
                int equal = line.IndexOf('=');
                if (equal > 0) SetParameter(line.Substring(0, equal).Trim(), line.Substring(equal + 1).Trim());
            }
            Log(LogLevel.INFO, "Core opened, " + m_Devices.Count + " device(s)");
        }
        /// <summary>
        /// The scanner ids in config order; null once the Core is closed.
        /// </summary>
        public string[] GetDevicesList()
        {
            return m_Closed ? null : m_Devices.ToArray();
        }
        public void SetParameter(string i__Name, string i__Value)
        {
            m_Parameters[i__Name] = i__Value;
            string[] parts = i__Name.Split('.');
            if (parts.Length == 3 && parts[0] == "sensor" && parts[2] == "platen" && !m_Devices.Contains(parts[1]))
                m_Devices.Add(parts[1]);
            Log(LogLevel.DEBUG, "Parameter " + i__Name + " set to " + i__Value);
        }
        public Acquisition CreateAcquisition(AcquisitionDescriptor i__Descriptor, string i__DeviceID)
        {
            if (m_Closed) throw new InvalidOperationException("The core is closed");
            if (i__Descriptor == null) throw new ArgumentNullException("i__Descriptor");
            if (!m_Devices.Contains(i__DeviceID)) throw new ArgumentException("Unknown device " + i__DeviceID, "i__DeviceID");
            return new Acquisition(this, i__Descriptor, i__DeviceID, Image.FromFile(m_Parameters["sensor." + i__DeviceID + ".platen"]));
        }
        public void RegisterDeviceStateListener(DeviceStateListener i__Listener)
        {
            m_DeviceListeners.Add(i__Listener);
        }
        public void UnregisterDeviceStateListener(DeviceStateListener i__Listener)
        {
            m_DeviceListeners.Remove(i__Listener);
        }
        public void CloseDevice(string i__DeviceID)
        {
            Log(LogLevel.INFO, "Device " + i__DeviceID + " closed");
            DeviceStateChanged(i__DeviceID, DeviceState.CLOSED);
        }
        /// <summary>
        /// Tells each device listener that the Core is closing, then closes it; a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (m_Closed) return;
            foreach (DeviceStateListener listener in m_DeviceListeners.ToArray()) listener.Closing();
            m_Closed = true;
            Log(LogLevel.INFO, "Core closed");
        }
        internal void DeviceStateChanged(string i__DeviceID, DeviceState i__State)
        {
            foreach (DeviceStateListener listener in m_DeviceListeners.ToArray()) listener.StateChanged(i__DeviceID, i__State);
        }
        internal void Log(LogLevel i__Level, string i__Message)
        {
            if (i__Level >= m_LogLevel) m_LogListener.ShowMessage(i__Level, i__Message);
        }
    }
}
