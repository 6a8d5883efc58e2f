// Managers the engine and its dialogs call (missing from the part): the NMEA output ports, the paired
// Bluetooth devices and the search for an external antenna. Lists are kept in XML files in the settings
// folder, written with XmlFormatter like the other managers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using ALRINOR.Zeno.Connections.Bluetooth;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Keeps the NMEA output ports in memory and stores them in NMEAOutputPorts.xml in the folder
    /// given to the constructor. Load replaces the list from the file and Save writes it back, so
    /// changes made through AddSerialPorts or ActivatePort last only once Save is called.
    /// </summary>
    internal class NMEAOutputPortManager
    {
        private const string c_strFile = "NMEAOutputPorts.xml";
        /// <summary>
        /// GetVirtualComPortMapping returns this one name as both the description and the port.
        /// </summary>
        private const string c_strVirtualComPort = "COM9";
        private readonly string m_strSettingsPath;
        private List<INMEALoggingPort> m_lstPorts = new List<INMEALoggingPort>();

        public NMEAOutputPortManager(string strSettingsPath)
        {
            m_strSettingsPath = strSettingsPath;
        }

        /// <summary>
        /// Recomputed on each access from the folder passed to the constructor.
        /// </summary>
        private string FilePath { get { return Path.Combine(m_strSettingsPath, c_strFile); } }

        public int Count { get { return m_lstPorts.Count; } }

        public INMEALoggingPort this[int nIndex] { get { return m_lstPorts[nIndex]; } }

        /// <summary>The ports NMEA sentences are written to: the active ones.</summary>
        public List<INMEALoggingPort> LoggingPorts
        {
            // FindAll returns a new list, so adding to or removing from the result leaves the
            // manager's list unchanged; the port objects in it are the same ones.
            get { return m_lstPorts.FindAll(delegate(INMEALoggingPort p) { return p.Active; }); }
        }

        public INMEALoggingPort QueryPort(string strPortName)
        {
            // Exact, case-sensitive match on PortName. Returns null when none matches, and the
            // first match when several ports share the name.
            return m_lstPorts.Find(delegate(INMEALoggingPort p) { return p.PortName == strPortName; });
        }

        /// <summary>Adds a port for every serial port of the machine that is not listed yet.</summary>
        public void AddSerialPorts()
        {
            foreach (string strPort in SerialPort.GetPortNames())
            {
                // A port already listed is left as it is, so repeated calls add nothing new. For
                // example, with COM1 listed and the machine reporting COM1 and COM3, only COM3 is
                // added.
                if (QueryPort(strPort) == null)
                {
                    NMEAOutputPort port = new NMEAOutputPort(new ComPortConnection(strPort));
                    port.DisplayName = strPort;
                    m_lstPorts.Add(port);
                }
            }
            // String.Compare orders the names as text, not as numbers, so "COM10" sorts before
            // "COM2" because '1' comes before '2'.
            m_lstPorts.Sort(delegate(INMEALoggingPort a, INMEALoggingPort b) { return String.Compare(a.DisplayName, b.DisplayName); });
        }

        /// <summary>The virtual port data download programs read from, and its description.</summary>
        public void GetVirtualComPortMapping(out string strPortDescription, out string strComPort)
        {
            strComPort = c_strVirtualComPort;
            strPortDescription = c_strVirtualComPort;
        }

        /// <summary>Activates the port of the given display name (added when missing).</summary>
        public void ActivatePort(string strPortDescription)
        {
            // The lookup is by DisplayName, unlike QueryPort, which uses PortName. A missing entry
            // is created with the description as both its COM port name and its display name.
            INMEALoggingPort port = m_lstPorts.Find(delegate(INMEALoggingPort p) { return p.DisplayName == strPortDescription; });
            if (port == null)
            {
                port = new NMEAOutputPort(new ComPortConnection(strPortDescription));
                port.DisplayName = strPortDescription;
                m_lstPorts.Add(port);
            }
            // Only this port is switched on; the Active state of every other port is left
            // unchanged.
            port.Active = true;
        }

        public void Load()
        {
            // Clearing first means a missing file leaves an empty list rather than the previous
            // contents.
            m_lstPorts.Clear();
            if (!File.Exists(FilePath)) return;
            using (FileStream file = File.Open(FilePath, FileMode.Open, FileAccess.Read))
            using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateReader(file)))
            {
                // These are the list, element and connection types the formatter is given, so it
                // can read back what Save wrote.
                Type[] types = { typeof(List<NMEAOutputPort>), typeof(NMEAOutputPort), typeof(ComPortConnection) };
                List<NMEAOutputPort> lst = (List<NMEAOutputPort>)formatter.Deserialize("NMEAOutputPorts", types);
                // A null result from the formatter leaves the list empty.
                if (lst != null) m_lstPorts.AddRange(lst.ToArray());
            }
        }

        public void Save()
        {
            List<NMEAOutputPort> lst = new List<NMEAOutputPort>();
            // Only NMEAOutputPort entries are written. Any other INMEALoggingPort in the list is
            // left out of the file, so it is gone after the next Load.
            foreach (INMEALoggingPort p in m_lstPorts)
                if (p is NMEAOutputPort) lst.Add((NMEAOutputPort)p);
            // Creates the settings folder if it doesn't exist, so that File.Create doesn't fail on
            // the first save.
            Directory.CreateDirectory(m_strSettingsPath);
            // File.Create truncates an existing file, so the file holds exactly the current list.
            using (FileStream file = File.Create(FilePath))
            using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateWriter(file)))
            {
                formatter.Serialize("NMEAOutputPorts", lst);
            }
        }
    }

    /// <summary>
    /// The Bluetooth devices paired with this machine: phones/modems (dial-up networking) and radios
    /// (serial port service).
    /// </summary>
    internal class PairedBluetoothDevicesManager
    {
        private const string c_strFile = "PairedBluetoothDevices.xml";
        private readonly string m_strSettingsPath;
        /// <summary>
        /// The devices of every service are kept in one list, and the two getters filter it by
        /// service. Load and Save use PairedBluetoothDevices.xml in the settings folder, in the
        /// same way as the NMEA port manager.
        /// </summary>
        private List<BluetoothDevice> m_lstDevices = new List<BluetoothDevice>();

        public PairedBluetoothDevicesManager(string strSettingsPath)
        {
            m_strSettingsPath = strSettingsPath;
        }

        private string FilePath { get { return Path.Combine(m_strSettingsPath, c_strFile); } }

        public BluetoothDevice[] GetPairedModemDevices()
        {
            // Returns a new array. Devices of any service other than dial-up networking or serial
            // port stay in the list but are returned by neither getter.
            return m_lstDevices.FindAll(delegate(BluetoothDevice d) { return d.Service == BluetoothServices.DialupNetworking; }).ToArray();
        }

        public BluetoothDevice[] GetPairedRadioDevices()
        {
            return m_lstDevices.FindAll(delegate(BluetoothDevice d) { return d.Service == BluetoothServices.SerialPort; }).ToArray();
        }

        public void AddSerialPortDevice(BluetoothDevice device)
        {
            // Removing by address first keeps a single entry per address, so adding a known device
            // again replaces its earlier entry.
            RemoveSerialPortDevice(device.Address);
            m_lstDevices.Add(device);
        }

        public void RemoveSerialPortDevice(long lAddress)
        {
            // Removes every entry with this address, whatever its service. An unknown address
            // changes nothing.
            m_lstDevices.RemoveAll(delegate(BluetoothDevice d) { return d.Address == lAddress; });
        }

        public void Load()
        {
            m_lstDevices.Clear();
            if (!File.Exists(FilePath)) return;
            using (FileStream file = File.Open(FilePath, FileMode.Open, FileAccess.Read))
            using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateReader(file)))
            {
                Type[] types = { typeof(List<BluetoothDevice>), typeof(BluetoothDevice) };
                List<BluetoothDevice> lst = (List<BluetoothDevice>)formatter.Deserialize("PairedBluetoothDevices", types);
                // A missing file or a null result leaves the list empty, because it was cleared
                // first.
                if (lst != null) m_lstDevices.AddRange(lst);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(m_strSettingsPath);
            using (FileStream file = File.Create(FilePath))
            using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateWriter(file)))
            {
                // Writes the whole list, devices of every service included.
                formatter.Serialize("PairedBluetoothDevices", m_lstDevices);
            }
        }
    }

    /// <summary>
    /// Searches an external antenna of the driver on the serial ports (cable) or among the paired
    /// Bluetooth devices, and sets up the connection to the one the user picks.
    /// </summary>
    internal class AntennaManager
    {
        public enum AntennaConnectionType
        {
            Bluetooth,
            ComPort
        }

        public delegate void OnCableAntennaFoundEventHandler(string PortName, string AntennaName);
        public delegate void OnBluetoothAntennaFoundEventHandler(object Device);

        public event OnCableAntennaFoundEventHandler OnCableAntennaFound;
        public event OnBluetoothAntennaFoundEventHandler OnBluetoothAntennaFound;
        public event StatusIndicatorProcessEvents.OnStatusMessageEventHandler OnStatusMessage;

        private readonly ISurveyDeviceDriver m_driver;
        /// <summary>
        /// Maps the name reported for each antenna found in the last search to the port it answered
        /// on. SetupConnection looks names up here, and each search clears it first.
        /// </summary>
        private readonly Dictionary<string, IVirtualPort> m_dicFound = new Dictionary<string, IVirtualPort>();
        /// <summary>
        /// Volatile because Stop may be called from another thread while the search loop reads the
        /// flag between ports.
        /// </summary>
        private volatile bool m_bStop;

        public AntennaManager(ISurveyDeviceDriver driver)
        {
            m_driver = driver;
        }

        /// <summary>The driver's device, once a connection has been set up.</summary>
        public IGNSSDevice Device { get; private set; }

        public void Stop()
        {
            // The flag is checked only before each port, so the probe in progress finishes first.
            m_bStop = true;
        }

        private void Status(string strMessage)
        {
            if (OnStatusMessage != null) OnStatusMessage(strMessage);
        }

        /// <summary>
        /// Tries each port: an antenna that answers on it is reported; true when one was found.
        /// </summary>
        public bool SearchExternalAntenna(AntennaConnectionType eType)
        {
            // Reset at the start, so a Stop from an earlier search doesn't end this one.
            m_bStop = false;
            m_dicFound.Clear();
            bool bFound = false;
            // One driver device object is used for every probe, and TryPort overwrites its Port
            // each time.
            ISurveyDevice device = m_driver.Device;
            if (eType == AntennaConnectionType.ComPort)
            {
                Status(Resource.MsgSearchingAntOnCable);
                foreach (string strPort in SerialPort.GetPortNames())
                {
                    if (m_bStop) break;
                    Status(String.Format(Resource.MsgCheckingPortN, strPort));
                    // Cable probes always use 115200 baud, no parity, 8 data bits and 1 stop bit.
                    if (TryPort(device, new ComPort(strPort, 115200, Parity.None, 8, StopBits.One)))
                    {
                        // For example, a device named "Rover" answering on COM3 gives "Rover
                        // (COM3)". This is the name the event carries and the key SetupConnection
                        // expects.
                        string strName = device.Name + " (" + strPort + ")";
                        // device.Port is the port TryPort has just assigned and probed.
                        m_dicFound[strName] = device.Port;
                        bFound = true;
                        if (OnCableAntennaFound != null) OnCableAntennaFound(strPort, strName);
                    }
                }
            }
            else
            {
                Status(Resource.MsgSearchingPairedAntBth);
                foreach (BluetoothDevice btDevice in GNSSMeasurementEngine.PairedBluetoothDevicesManager.GetPairedRadioDevices())
                {
                    if (m_bStop) break;
                    // A device that fails to activate is skipped. One that activated is
                    // deactivated after its probe, whether or not an antenna answered.
                    if (btDevice.ActivateDevice())
                    {
                        if (TryPort(device, new ComPort(btDevice.PortName)))
                        {
                            // Keyed by the Bluetooth device name, so when two paired devices share
                            // a name only the port of the later one is kept.
                            m_dicFound[btDevice.DeviceName] = device.Port;
                            bFound = true;
                            if (OnBluetoothAntennaFound != null) OnBluetoothAntennaFound(btDevice);
                        }
                        btDevice.DeactivateDevice();
                    }
                }
            }
            // True if at least one port answered, even when the search was stopped partway
            // through.
            return bFound;
        }

        private static bool TryPort(ISurveyDevice device, IVirtualPort port)
        {
            try
            {
                // The probe counts as a find only if the device reports itself connected right
                // after Connect. An exception from any step returns false.
                device.Port = port;
                device.Connect();
                bool bConnected = device.IsConnected();
                device.Disconnect();
                return bConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Gives the driver's device the port the named antenna was found on.</summary>
        public bool SetupConnection(string strAntennaName, AntennaConnectionType eType)
        {
            IVirtualPort port;
            // An unknown name, or a call before any search, returns false without changing the
            // device.
            if (!m_dicFound.TryGetValue(strAntennaName, out port)) return false;
            ISurveyDevice device = m_driver.Device;
            device.Port = port;
            // Device becomes null when the driver's device isn't an IGNSSDevice, and then false is
            // returned; the port has been assigned in either case.
            Device = device as IGNSSDevice;
            return Device != null;
        }
    }
}

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// The CGR radio: a radio of its own type and identity.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName = "CGRRadio", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class CGRRadio : Radio
    {
        public CGRRadio()
        {
        }

        public override Guid ID
        {
            // A new Guid is built on each read, but always from the same text, so every instance
            // reports an equal ID.
            get { return new Guid("{3A0F2C6B-5E1D-4C7A-9B8E-2D4F6A1C3E57}"); }
        }
    }
}
