// Bluetooth wrapper classes the connections and wizards use (missing from the part): a paired device,
// its address, the service ids and a client that talks to the device over a Bluetooth serial port.
using System;
using System.IO.Ports;
using System.Text;
using InTheHand.Net.Sockets;

namespace ALRINOR.Zeno.Connections.Bluetooth
{
    /// <summary>
    /// Service class ids in the Bluetooth base-UUID form. 0x1101 is the Serial Port profile and
    /// 0x1103 is Dial-up Networking. Connect maps the device through whichever id it is given, and
    /// GetPDPContextString passes DialupNetworking.
    /// </summary>
    internal static class BluetoothServices
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
        public static readonly Guid DialupNetworking = new Guid("00001103-0000-1000-8000-00805F9B34FB");
    }

    /// <summary>
    /// Holds the address as one 64-bit integer; the byte-array and string forms are derived from
    /// it.
    /// </summary>
    internal class BluetoothAddress : ICloneable
    {
        private long m_lAddress;

        public BluetoothAddress() { }
        public BluetoothAddress(long lAddress) { m_lAddress = lAddress; }
        /// <summary>
        /// Copies at most eight bytes into a zeroed buffer, so a shorter array is padded with zero
        /// high bytes. BitConverter uses machine byte order, so on little-endian hardware {0x01,
        /// 0x02} gives 0x0201.
        /// </summary>
        public BluetoothAddress(byte[] address)
        {
            byte[] buf = new byte[8];
            Array.Copy(address, buf, Math.Min(8, address.Length));
            m_lAddress = BitConverter.ToInt64(buf, 0);
        }

        /// <summary>
        /// Always returns eight bytes in machine order, so it reverses the array constructor.
        /// </summary>
        public byte[] ToByteArray() { return BitConverter.GetBytes(m_lAddress); }
        public long ToInt64() { return m_lAddress; }
        public object Clone() { return new BluetoothAddress(m_lAddress); }
        /// <summary>
        /// Pads with zeros to at least twelve upper-case hex digits, so 0x0201 prints as
        /// 000000000201.
        /// </summary>
        public override string ToString() { return m_lAddress.ToString("X12"); }

        public static implicit operator BluetoothAddress(InTheHand.Net.BluetoothAddress address)
        {
            return new BluetoothAddress(address.ToInt64());
        }
    }

    /// <summary>
    /// A Bluetooth device with the service (serial port or dial-up networking) it is used through.
    /// </summary>
    [Serializable]
    internal class BluetoothDevice
    {
        /// <summary>
        /// Non-null only between ActivateDevice and DeactivateDevice, and PortName reads through
        /// it.
        /// </summary>
        private BluetoothSerialPort m_serialPort;

        public BluetoothDevice() { }

        public BluetoothDevice(string strName, int nClassOfDevice, long lAddress, byte byPort, Guid service)
        {
            DeviceName = strName;
            ClassOfDevice = nClassOfDevice;
            Address = lAddress;
            Port = byPort;
            Service = service;
        }

        public string DeviceName { get; set; }
        public int ClassOfDevice { get; set; }
        public long Address { get; set; }
        public byte Port { get; set; }
        public Guid Service { get; set; }

        /// <summary>
        /// Not written to XML, so a deserialized device has no DeviceInfo and PairDevice returns
        /// false until it is set again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public BluetoothDeviceInfo DeviceInfo { get; set; }

        /// <summary>Name of the serial port the device is reached through while it is active.</summary>
        public string PortName { get { return m_serialPort == null ? null : m_serialPort.PortName; } }

        /// <summary>
        /// Creates the client only on the first call. Once a client exists, later calls reuse it
        /// even if Service has changed since. Returns false when CreateClient yields null.
        /// </summary>
        public bool ActivateDevice()
        {
            if (m_serialPort == null)
                m_serialPort = BluetoothSerialPort.CreateClient(Address, Service);
            return m_serialPort != null;
        }

        public void DeactivateDevice()
        {
            if (m_serialPort != null)
            {
                m_serialPort.Close();
                m_serialPort = null;
            }
        }

        /// <summary>
        /// Enables Service on the device info. Returns false only when DeviceInfo is missing.
        /// </summary>
        public bool PairDevice(string strPasskey)
        {
            if (DeviceInfo == null) return false;
            DeviceInfo.SetServiceState(Service, true);
            return true;
        }

        public void RemovePairedDevice()
        {
            DeactivateDevice();
        }

        public override string ToString() { return DeviceName; }
    }

    /// <summary>
    /// Talks to a Bluetooth device through the serial port that its service is mapped to.
    /// </summary>
    internal class BluetoothClient : IDisposable
    {
        private BluetoothDevice m_device;
        private SerialPort m_port;

        /// <summary>
        /// Overwrites the device's Service before activating it. If activation fails it throws, and
        /// this client's fields stay as they were.
        /// </summary>
        public void Connect(BluetoothDevice device, Guid service)
        {
            device.Service = service;
            if (!device.ActivateDevice())
                throw new Exception("Bluetooth device " + device.DeviceName + " is not reachable");
            m_device = device;
            m_port = new SerialPort(device.PortName);
            m_port.Open();
        }

        /// <summary>
        /// Closes the COM port before the device releases its mapping, then clears both fields, so
        /// a second call does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (m_port != null) { m_port.Close(); m_port = null; }
            if (m_device != null) { m_device.DeactivateDevice(); m_device = null; }
        }

        public void Send(string strData, int nTimeout)
        {
            Send(Encoding.ASCII.GetBytes(strData), nTimeout);
        }

        /// <summary>
        /// Works only after Connect, because m_port is null until then.
        /// </summary>
        public void Send(byte[] arrData, int nTimeout)
        {
            m_port.WriteTimeout = nTimeout;
            m_port.Write(arrData, 0, arrData.Length);
        }

        /// <summary>
        /// Does a single read of up to 4096 bytes, so a long answer may arrive in parts. A timeout
        /// is swallowed and yields an empty array and 0.
        /// </summary>
        public int Receive(out byte[] arrData, int nTimeout)
        {
            m_port.ReadTimeout = nTimeout;
            byte[] buf = new byte[4096];
            int n = 0;
            try { n = m_port.Read(buf, 0, buf.Length); }
            catch (TimeoutException) { }
            arrData = new byte[n];
            Array.Copy(buf, arrData, n);
            return n;
        }

        public int Receive(out string strData, int nTimeout)
        {
            byte[] arrData;
            int n = Receive(out arrData, nTimeout);
            strData = Encoding.ASCII.GetString(arrData);
            return n;
        }

        /// <summary>
        /// Asks the phone for its PDP contexts (AT+CGDCONT?) and returns its answer.
        /// </summary>
        public string GetPDPContextString(BluetoothDevice device)
        {
            // Does one send and one receive, each allowed 5000 ms. The finally block disconnects
            // even when sending or reading throws. The result is empty if nothing arrived in time,
            // and it is the text RasClient.ParsePDPContextString expects.
            Connect(device, BluetoothServices.DialupNetworking);
            try
            {
                Send("AT+CGDCONT?\r\n", 5000);
                string strResponse;
                Receive(out strResponse, 5000);
                return strResponse;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Disconnects, so a using block ends both the port and the device activation.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }
    }
}
