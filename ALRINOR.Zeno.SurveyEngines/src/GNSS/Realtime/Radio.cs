/*
 * Connects a correction-data radio over either Bluetooth or a serial COM port, and passes each
 * chunk of received bytes to subscribers through OnCorrectionDataReceived. Connect chooses the
 * transport from the runtime type of DeviceConnection. A Bluetooth connection starts a background
 * polling loop, while a COM-port connection builds a new SerialPort from the stored settings and
 * attaches its DataReceived handler. If the port is COM1, Connect switches off an active NMEA
 * output port on COM1 and Disconnect switches it back on, with m_bCOM1Active carrying that state
 * between the two calls. Disconnect notifies subscribers, clears them, releases the Bluetooth
 * client and closes the serial port on a separate thread.
 */
using System;
using System.Text;

using System.Xml;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Threading;

using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Connections.Bluetooth;

using log4net;
using System.Reflection;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Identity, the flags and both connections carry XmlElement names, while the port, client,
    /// thread and connection-state fields are marked XmlIgnore and are rebuilt by Connect.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "Radio", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class Radio : IRealtimeDevice, IRealtimeDeviceEvents, IRadio
    {

        [XmlIgnore]
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Success is true only when the chosen transport opened without an exception.
        /// </summary>
        public delegate void OnConnectedToDeviceEventHandler(bool Success);

        private const byte c_btPreamble = 0x66;
        /// <summary>
        /// Port name compared in Connect and Disconnect to detect a clash with the NMEA output port
        /// that shares COM1.
        /// </summary>
        private const string c_strCOM1 = "COM1";

        [XmlElement(ElementName = "ID")]
        private Guid m_ID = new Guid("{ED68A02A-9496-433c-864d-EADA299DF499}");

        [XmlElement(ElementName = "IsReadOnly")]
        private bool m_bIsReadOnly = true;

        [XmlElement(ElementName = "CanDelete")]
        private bool m_bCanDelete = false;

        [XmlElement(ElementName = "DeviceConnection")]
        protected IRealtimeDeviceConnection m_rtDeviceConnection;

        [XmlElement(ElementName = "SourceConnection")]
        private IRealtimeSourceConnection m_rtSourceConnection;

        [XmlIgnore]
        private bool m_bCOM1Active = false;

        [XmlIgnore]
        private bool m_bStayConnected;

        [XmlIgnore]
        private string m_strName = "Radio";

        [XmlIgnore]
        private string m_strDescription;

        /// <summary>
        /// Kept in a field so the same handler instance can be attached in Connect and detached in
        /// Connect and Disconnect.
        /// </summary>
        [XmlIgnore]
        private SerialDataReceivedEventHandler m_evhSerialDataReceived;

        [XmlIgnore]
        protected SerialPort m_SerialPort;

        [XmlIgnore]
        private BluetoothClient m_btClient;

        [XmlIgnore]
        private byte[] m_byBuffer = new byte[1024];

        /// <summary>
        /// Thread running CloseSerialPort; Connect joins it for up to 10 seconds so an earlier
        /// close finishes before a new port is opened.
        /// </summary>
        [XmlIgnore]
        private Thread m_threadSerialPort = null;

        //-------------------------------------------------------
        #region Constructor & Destructor
        public Radio()
            : base()
        {
            //Setup Events
            //Serialport
            m_evhSerialDataReceived += new SerialDataReceivedEventHandler(OnSerialDataReceived);
        }

        ~Radio()
        {
            // Drops all subscribers so nothing is raised during finalization, then disposes any
            // port still referenced.
            UnregisterEvents();

            if (m_SerialPort != null)
                m_SerialPort.Dispose();
        }

        #endregion

        //-------------------------------------------------------
        #region Configuration Functions.
        public virtual void ConfigureDevice()
        {
        }
        #endregion
        //-------------------------------------------------------
        #region Bluetooth 
        private BluetoothClient RadioBluetoothClient
        {
            get
            {
                // Created lazily, so after Disconnect disposes the client and sets it to null, the
                // next access builds a fresh one.
                if (m_btClient == null)
                    m_btClient = new BluetoothClient();
                return m_btClient;
            }
            set
            {
                m_btClient = value;
            }
        }

        /// <summary>
        /// Runs on the thread started by Connect and polls while m_bStayConnected is true, passing
        /// 10000 as the receive timeout. Reads with a positive count are forwarded together with
        /// that count. Any exception ends the loop and the thread and is logged at debug level
        /// only.
        /// </summary>
        private void ReceiveDataViaBluetooth()
        {

            try
            {
                int iReadBytes = 0;

                while (m_bStayConnected)
                {
                    byte[] abyReceivedData;
                    iReadBytes = RadioBluetoothClient.Receive(out abyReceivedData, 10000);
                    if ((iReadBytes > 0) && (OnCorrectionDataReceived != null))
                        OnCorrectionDataReceived(abyReceivedData, iReadBytes);

                    // Short pause between polls, so an immediate return from Receive does not turn
                    // into a tight loop.
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                log.Debug("Exception in ReceiveDataViaBluetooth: " + e.Message);
            }
        }

        /// <summary>
        /// Runs on a background thread from Connect or Disconnect. It discards both buffers,
        /// ignoring any errors, then closes the port and drops the reference. The reference is
        /// cleared only when the port was open.
        /// </summary>
        private void CloseSerialPort()
        {
            try
            {
                if (m_SerialPort.IsOpen)
                {
                    try
                    {
                        m_SerialPort.DiscardInBuffer();
                    }
                    catch
                    {; }

                    try
                    {
                        m_SerialPort.DiscardOutBuffer();
                    }
                    catch { }

                    Thread.Sleep(500);

                    m_SerialPort.Close();
                    // Together with the earlier 500 ms pause, the close takes about 2.5 seconds,
                    // which falls within the 10-second Join in Connect.
                    Thread.Sleep(2000);

                    m_SerialPort = null;
                }
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
            }
        }
        #endregion
        //----------------------------------------------------------
        #region ComPort
        private void OnSerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // With no subscribers it returns without reading, so the bytes stay in the port's
            // input buffer.
            if (OnCorrectionDataReceived == null)
                return;

            try
            {
                byte[] abyReceivedData;
                int iReadBytes;
                if (m_SerialPort != null)
                {
                    // Reads exactly the count pending at this moment. For example, with 37 bytes
                    // waiting, a 37-byte array is filled and Read returns the number of bytes
                    // actually copied, which is passed on with the array.
                    int iBytesToRead = m_SerialPort.BytesToRead;
                    abyReceivedData = new byte[iBytesToRead];
                    iReadBytes = m_SerialPort.Read(abyReceivedData, 0, iBytesToRead);
                }
                else
                    return;

                // Checked again because Disconnect or the finalizer may clear subscribers after
                // the first check.
                if (OnCorrectionDataReceived != null)
                    OnCorrectionDataReceived(abyReceivedData, iReadBytes);
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }
        #endregion
        //----------------------------------------------------------
        #region IRealtimeDeviceEvents Members

        public event OnConnectedToDeviceEventHandler OnConnectedToDevice;

        public event RealtimeDeviceEvents.OnDisconnectedEventHandler OnDisconnected;

        /// <summary>
        /// Subscribers get the raw byte array and the count of valid bytes in it.
        /// </summary>
        public event RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;

        #endregion
        //----------------------------------------------------------
        #region IRemoteDevice Members

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public string Description
        {
            get
            {
                return m_strDescription;
            }
            set
            {
                m_strDescription = value;
            }
        }

        public virtual IRealtimeDeviceConnection DeviceConnection
        {
            get
            {
                return m_rtDeviceConnection;
            }
            set
            {
                m_rtDeviceConnection = value;
            }
        }

        public IRealtimeSourceConnection SourceConnection
        {
            get
            {
                return m_rtSourceConnection;
            }
            set
            {
                m_rtSourceConnection = value;
            }
        }
        #endregion
        //------------------------------------------------

        private void UnregisterEvents()
        {
            // Assigning null inside the class removes every subscriber at once.
            this.OnDisconnected = null;
            this.OnConnectedToDevice = null;
            this.OnCorrectionDataReceived = null;
        }
        //------------------------------------------------

        public virtual void Connect()
        {
            
            // Reported in the finally block, so each call to Connect raises OnConnectedToDevice
            // exactly once: true on success, false after an exception or when the connection type
            // matched neither branch.
            bool bConnected = false;
            try
            {
                log.Debug("Trying to connect the Radio.");
                if (this.DeviceConnection is BluetoothConnection)
                {
                    BluetoothConnection bc = (BluetoothConnection) this.DeviceConnection;
                    BluetoothDevice device = bc.Device;
                    //-- connect to the client:
                    try
                    {
                        // A connection failure is swallowed and only reported as false, and no
                        // receive thread is started.
                        this.RadioBluetoothClient.Connect(device, BluetoothServices.SerialPort);
                        bConnected = true;
                    }
                    catch 
                    {
                        bConnected = false;
                    }
                    if (bConnected)
                    {
                        //-- start the receive thread:
                        this.m_bStayConnected = true;
                        ThreadStart receiveData = new ThreadStart(this.ReceiveDataViaBluetooth);
                        // The thread is not stored; it stops only through m_bStayConnected or an
                        // exception.
                        Thread receiveThread = new Thread(receiveData);
                        receiveThread.Start();
                    }
                    
                }
                else if (this.DeviceConnection is ComPortConnection)
                {
                    log.Debug("Checking the Radio via ComPortConnection.");
                    // The serial settings come from the same connection object through
                    // ISerialPort; if that interface is missing, the exception below is caught by
                    // the outer handler and reported as false.
                    ISerialPort serialPortSettings = this.DeviceConnection as ISerialPort;
                    if (serialPortSettings == null)
                        throw new Exception("No serial port settings found.");

                    //Check if the port that we want to listen or send to is currently opened by another
                    //device
                    if (serialPortSettings.PortName == c_strCOM1)
                    {
                        log.Debug("Trying to close COM1");
                        // If the NMEA output port on COM1 is active, it is deactivated so this
                        // device can open COM1, and m_bCOM1Active records that Disconnect should
                        // restore it.
                        INMEALoggingPort nmeaCom1 = GNSSMeasurementEngine.NMEAOutputPortManager.QueryPort(c_strCOM1);
                        if (nmeaCom1 != null)
                        {
                            if (nmeaCom1.Active)
                            {
                                m_bCOM1Active = true;
                                nmeaCom1.Active = false;
                            }
                            else
                                m_bCOM1Active = false;
                        }
                        // This 2-second wait applies to every COM1 connect, whether or not a port
                        // was deactivated.
                        System.Threading.Thread.Sleep(2000);
                    }



                    //--  Open the port:
                    if ((m_SerialPort != null) && (m_SerialPort.IsOpen))
                    {
                        log.Debug("Trying to close the port: " + m_SerialPort.PortName);
                        // The handler is detached before the close starts, so no data events fire
                        // on a port that is being torn down.
                        m_SerialPort.DataReceived -= m_evhSerialDataReceived;
                        m_threadSerialPort = new Thread(CloseSerialPort);
                        m_threadSerialPort.Start();
                    }

                    // Also waits for a close thread started by an earlier Disconnect; the wait is
                    // capped at 10 seconds.
                    if (m_threadSerialPort != null)
                        m_threadSerialPort.Join(10000);

                    m_SerialPort = new System.IO.Ports.SerialPort();
                    m_SerialPort.NewLine = "\r\n";
                    m_SerialPort.Encoding = new System.Text.ASCIIEncoding();
                    m_SerialPort.PortName = serialPortSettings.PortName;
                    m_SerialPort.BaudRate = serialPortSettings.BaudRate;
                    // StopBits, Parity and Handshake are numeric casts, so the settings' values
                    // must match the System.IO.Ports enums.
                    m_SerialPort.StopBits = (System.IO.Ports.StopBits)serialPortSettings.StopBits;
                    m_SerialPort.DataBits = serialPortSettings.DataBits;
                    m_SerialPort.Parity = (System.IO.Ports.Parity)serialPortSettings.Parity;
                    m_SerialPort.Handshake = (System.IO.Ports.Handshake)serialPortSettings.Handshake;
                    m_SerialPort.ReadTimeout = 5000;

                    try
                    {
                        log.Debug("Trying to open the port: " + m_SerialPort.PortName);
                        m_SerialPort.Open();
                        bConnected = true;
                    }
                    catch (Exception e)
                    {
                        bConnected = false;
                        // Rethrown so the outer catch logs the error and the finally block reports
                        // false.
                        throw e;
                    }

                    log.Debug("Configuring the Radio device.");
                    // Empty in this class; a derived class can override it to talk to the newly
                    // opened port before data events are attached.
                    ConfigureDevice();

                    // The handler is attached last, after configuration, so configuration traffic
                    // is not forwarded as correction data.
                    if ((this.DeviceConnection is ComPortConnection) && m_SerialPort != null)
                        m_SerialPort.DataReceived += m_evhSerialDataReceived;

                }
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
                bConnected = false;
            }
            finally
            {
                if (this.OnConnectedToDevice != null)
                    this.OnConnectedToDevice(bConnected);
            }
        }

        public virtual void Disconnect()
        {
            try
            {
                // Only the Bluetooth path stops the loop and disconnects the client here; errors
                // in that step are ignored so the cleanup below still runs.
                if (this.m_rtDeviceConnection is BluetoothConnection)
                {
                    m_bStayConnected = false;
                    this.RadioBluetoothClient.Disconnect();
                }

            }
            catch (System.Exception)
            {
            }
            finally
            {
                try
                {
                    // Raised before UnregisterEvents, so subscribers still receive the disconnect
                    // notice.
                    if (OnDisconnected != null)
                        OnDisconnected();

                    //--Unhook from events:
                    UnregisterEvents();

                    //- Free Bluetooth resources.
                    if (this.RadioBluetoothClient != null)
                    {
                        this.RadioBluetoothClient.Dispose();
                        // Cleared so the property getter creates a fresh client on the next use.
                        this.RadioBluetoothClient = null;
                    }

                    //-- Close the serial port.
                    if (this.m_SerialPort != null)
                    {
                        this.m_SerialPort.DataReceived -= this.m_evhSerialDataReceived;

                        if (this.m_SerialPort.IsOpen)
                        {
                            // Closing runs on its own thread because CloseSerialPort sleeps about
                            // 2.5 seconds; Connect joins this thread before reopening.
                            ThreadStart closeTheSerialPort = new ThreadStart(this.CloseSerialPort);
                            m_threadSerialPort = new Thread(closeTheSerialPort);
                            m_threadSerialPort.Start();
                        }
                    }
                    // Restores the NMEA output on COM1 only when Connect had deactivated it; the
                    // 2-second sleep blocks the caller while the close thread runs.
                    if (m_rtDeviceConnection is ComPortConnection && m_bCOM1Active == true)
                    {
                        ISerialPort serialPortSettings = m_rtDeviceConnection as ISerialPort;
                        if (serialPortSettings.PortName == c_strCOM1)
                        {
                            INMEALoggingPort nmeaCom1 = GNSSMeasurementEngine.NMEAOutputPortManager.QueryPort(c_strCOM1);
                            if (nmeaCom1 != null)
                            {
                                System.Threading.Thread.Sleep(2000);
                                nmeaCom1.Active = true;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        #region IRadio Members

        /// <summary>
        /// Virtual so subclasses can report their own fixed identifier.
        /// </summary>
        public virtual Guid ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// The base radio has no selectable channel: reading gives 0 and writing always throws.
        /// </summary>
        public virtual int RadioChannel
        {
            get
            {
                return 0;
            }
            set
            {
                throw new Exception("Value cannot be set");
            }
        }

        /// <summary>
        /// Reading gives NaN to show that no frequency is known, and writing always throws.
        /// </summary>
        public virtual double Frequency
        {
            get
            {
                return double.NaN;
            }
            set
            {
                throw new Exception("Value cannot be set");
            }
        }

        public bool CanDelete
        {
            get
            {
                return m_bCanDelete;
            }
            set
            {
                m_bCanDelete = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return m_bIsReadOnly;
            }
            set
            {
                m_bIsReadOnly = value;
            }
        }

        /// <summary>
        /// Does nothing for this radio type.
        /// </summary>
        public void Scan()
        {
        }

        #endregion
    }
    //--------------------------------------------
    [Serializable()]
    [XmlType(TypeName = "BeaconRadio", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class BeaconRadio : Radio
    {
        /// <summary>
        /// Uses the base constructor, so the DataReceived handler is still prepared.
        /// </summary>
        public BeaconRadio()
        {
        }


        /// <summary>
        /// Reads the base value of 0 and, like the base class, rejects writes.
        /// </summary>
        public override int RadioChannel
        {
            get
            {
                return base.RadioChannel;
            }
            set
            {
                throw new Exception("Value cannot be set");
            }
        }

        /// <summary>
        /// Builds the same fixed identifier from its string on every read, so repeated reads
        /// compare equal.
        /// </summary>
        public override Guid ID
        {
            get { return new Guid("{65483EA7-826C-4f6d-ADB2-1035A46ADAAE}"); }
        

        }
    }
    //---------------------------------------------
}
