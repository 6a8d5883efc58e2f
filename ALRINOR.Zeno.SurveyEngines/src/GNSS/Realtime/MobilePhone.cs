/*
 * Links a GNSS receiver to a real-time correction source through a mobile phone, and keeps the
 * phone's SIM codes, AT commands and port settings for XML storage. Connect chooses a path from
 * the source connection. An internet source either connects to an NTRIP mountpoint through
 * NTRIPClient, or opens a raw TCP socket that logs in with a $GPUID line and uploads a GGA
 * position every 10 s. A dial-up source has its own events passed through. Correction bytes from
 * every path go out through OnCorrectionDataReceived. Disconnect sets a flag that the socket loop
 * polls, closes the source, raises OnDisconnected and then clears all subscribers.
 */
using System;
using System.IO;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Xml.Serialization;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.Connections.Ras;
using Microsoft.Win32;
using log4net;
using System.Text;
using MbnApi;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// The XmlType attribute fixes the element name and namespace under which instances of this
    /// type are written and read.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "MobilePhone", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    class MobilePhone : IRealtimeDevice, IRealtimeDeviceEvents, IMobilePhone
    {
        #region members

        public delegate void OnDeviceConnectedEventHandler(bool Success);

        public delegate void OnConnectedToRTKSourceEventHandler(bool Success);

        /// <summary>
        /// Period in milliseconds of the GGA timer in ConnectWithGPUID; Disconnect also passes it
        /// to NTRIPClient.CloseConnection.
        /// </summary>
        [XmlIgnore()]
        const int c_nGGAMsgInterval = 10000;

        [XmlIgnore()]
        private string m_strDescription = null;
        [XmlIgnore()]
        private string m_strName = "GSM";
        [XmlIgnore()]
        private NTRIPClient m_ntripClient = null;
        [XmlIgnore()]
        private string[] m_arrMountpoints = null;
        /// <summary>
        /// Set by Disconnect and reset to false by Connect just before the socket thread starts.
        /// The receive loop checks it once per pass, after a wait of up to about 10 s, so it may
        /// take that long to stop.
        /// </summary>
        [XmlIgnore()]
        bool m_bDisconnect;
        /// <summary>
        /// Starts true and is raised again by each timer tick; it is cleared only after a GGA line
        /// is actually sent.
        /// </summary>
        [XmlIgnore()]
        bool m_bSendGGAMsg = true;

        [XmlIgnore()]
        private RealtimeDataServer m_rtServer = null;
        /// <summary>
        /// Taken from GNSSMeasurementEngine.Device in Connect and set to null by Disconnect; while
        /// null, the socket loop sends no GGA lines.
        /// </summary>
        [XmlIgnore()]
        private IGNSSPositioningSystem m_gnssPosSystem;
        /// <summary>
        /// Created and disposed entirely inside ConnectWithGPUID.
        /// </summary>
        [XmlIgnore()]
        private System.Threading.Timer m_thrdTimer;

        /// <summary>
        /// A new Guid is made on each construction; the ID property has no setter.
        /// </summary>
        [XmlElement(ElementName = "ID")]
        private Guid m_ID = Guid.NewGuid();
        [XmlElement(ElementName = "PIN")]
        private string m_strPIN;
        [XmlElement(ElementName = "PUK")]
        private string m_strPUK;
        [XmlElement(ElementName = "IsReadOnly")]
        private bool m_bIsReadOnly = true;
        [XmlElement(ElementName = "CanDelete")]
        private bool m_bCanDelete = false;
        [XmlElement(ElementName = "ATCommands")]
        private ATCommands m_atCommands = new ATCommands();

        [XmlElement(ElementName = "CommunicationSettings")]
        private ISerialPort m_comPortConnection = new ComPortConnection();
        [XmlElement(ElementName = "DeviceConnection")]
        private IRealtimeDeviceConnection m_rtDeviceConnection;
        [XmlElement(ElementName = "SourceConnection")]
        private IRealtimeSourceConnection m_rtSourceConnection;
        [XmlElement(ElementName = "DeviceType")]
        private RealtimeDeviceType m_eDeviceType;

        [XmlIgnore()]
        private static ILog log = LogManager.GetLogger
                        (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region constructors

        public MobilePhone()
        {
        }

        #endregion

        #region properties

        [XmlIgnore()]
        public RealtimeDataServer Server
        {
            get { return m_rtServer; }
            // Each assignment builds a fresh NTRIPClient from the server's address, port, user ID
            // and password, so this must be set before GetMountpoints or any NTRIP connection; a
            // null value throws here.
            set
            {
                m_rtServer = value;
                m_ntripClient = new NTRIPClient(m_rtServer.Address,
                    m_rtServer.PortNumber, m_rtServer.UserID, m_rtServer.Password);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Throws NullReferenceException until Server has been assigned, because the client only
        /// exists after that.
        /// </summary>
        public string[] GetMountpoints()
        {
            return m_ntripClient.GetMountpoints();
        }

        /// <summary>
        /// The handler is added before the thread starts so that a quick result is not missed. The
        /// handler removes itself after its first call.
        /// </summary>
        private void ConnectToMountpoint()
        {
            if (m_ntripClient != null)
                m_ntripClient.OnConnectedToMountpoint +=
                    new NTRIPClient.OnConnectedToMountpointEventHandler(m_ntripClient_OnConnectedToMountpoint);

            Thread thrd = new Thread(new ThreadStart(NtripConnectToMountpoint));
            thrd.Start();
        }

        /// <summary>
        /// Runs ConnectWithGPUID on its own thread so that Connect returns at once.
        /// </summary>
        private void ConnectUsingGPUID(string strUserName, string strPassword)
        {
            Thread thrd = new Thread(new ThreadStart(ConnectWithGPUID));
            thrd.Start();
        }

        private void NtripClientGetMountpoints()
        {
            try
            {
                m_arrMountpoints = m_ntripClient.GetMountpoints();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Connects a TCP socket to the server, reports the outcome, sends a login line, waits 3 s
        /// and then relays every received chunk until Disconnect sets the flag, about 10 s pass
        /// with no data, or an exception occurs. The finally block releases the timer and the
        /// socket in every case.
        /// </summary>
        private void ConnectWithGPUID()
        {
            bool bSucceed = true;
            Socket socket = null;
            try
            {

                try
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,
                       ProtocolType.Tcp);

                    IPAddress ip = null;
                    try { ip = IPAddress.Parse(m_rtServer.Address); }
                    catch
                    {
                        IPHostEntry hostEntry = Dns.GetHostEntry(m_rtServer.Address);
                        ip = hostEntry.AddressList[0];
                    }
                    socket.Connect(new IPEndPoint(ip, m_rtServer.PortNumber));
                }
                catch
                {
                    bSucceed = false;
                }

                // The connect result is reported before any login data has been sent.
                if (OnConnectedToRTKSource != null)
                    OnConnectedToRTKSource(bSucceed);

                string strUserID = "";
                string strPassword = "";
                if (m_rtServer != null)
                {
                    strUserID = m_rtServer.UserID;
                    strPassword = m_rtServer.Password;
                }
                // With user "abc" and password "x" this gives "$GPUID,abc,x\r\n"; with no server
                // both fields stay empty.
                string strData = "$GPUID," + strUserID + "," + strPassword + "\r\n";
                byte[] buffer = Encoding.ASCII.GetBytes(strData);
                socket.Send(buffer);

                Thread.Sleep(3000);
                TimerCallback timerCallback = new
                    TimerCallback(SendGGAMessage);

                // The first tick comes at once (due time 0). The callback only raises a flag, so
                // all sends happen on this thread and no other thread touches the socket.
                m_thrdTimer = new System.Threading.Timer(timerCallback,
                    null, 0, c_nGGAMsgInterval);

                while (true)
                {
                    //disconnect all connections if new connection
                    if (m_bDisconnect)
                        break;

                    //calculate gga message every 10 seconds
                    if (m_bSendGGAMsg)
                    {
                        // A GGA line goes out only once a fix exists. Until then the flag stays
                        // raised, so the first pass after a fix sends immediately.
                        if ((m_gnssPosSystem != null) &&
                            (m_gnssPosSystem.PositionType != GNSSSolutionType.NONE))
                        {
                            buffer = Encoding.ASCII.GetBytes(
                                GNSSPosition.ToGGAMessage(m_gnssPosSystem.Position).Message);
                            socket.Send(buffer);
                            m_bSendGGAMsg = false;
                        }
                    }

                    // Polls Available every 10 ms. The post-increment allows at most 1000 sleeps
                    // (nTryCount 0 to 999), about 10 s, before giving up.
                    int nAvailableBytes, nTryCount = 0;
                    while ((0 >= (nAvailableBytes = socket.Available)) && (nTryCount++ < 1000))
                        Thread.Sleep(10);

                    if (nAvailableBytes <= 0)
                        break;

                    // The buffer is sized to the bytes that were available. Receive may return
                    // fewer, so the real count is passed along with the buffer.
                    byte[] receiveBuffer = new byte[nAvailableBytes];
                    int nDataLength = socket.Receive(receiveBuffer, nAvailableBytes, SocketFlags.None);
                    FireOnCorrectionDataReceivedEvent(receiveBuffer, nDataLength);
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in MobilePhone.ConnectWithGPUID: " + e.Message);
            }
            finally
            {
                // The timer is disposed first so that no tick follows. Then Shutdown is attempted
                // with its errors ignored, and Close runs in all cases.
                if (m_thrdTimer != null)
                    m_thrdTimer.Dispose();

                m_thrdTimer = null;

                if (socket != null)
                {
                    try
                    {
                        //shutdown 
                        try { socket.Shutdown(SocketShutdown.Both); }
                        catch { }
                    }
                    finally
                    {
                        //then close socket
                        socket.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the correction handler on each call and casts the source to InternetConnection; a
        /// different source type throws and ends in the catch. The mountpoint ID comes from the
        /// connection when it is non-empty, otherwise from the server. For example, an empty
        /// connection value and a server value of MP selects MP.
        /// </summary>
        private void NtripConnectToMountpoint()
        {
            try
            {
                if (m_ntripClient != null)
                {
                    m_ntripClient.OnCorrectionDataReceived +=
                        new RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(m_ntripClient_OnCorrectionDataReceived);

                    InternetConnection internetConnection = (InternetConnection)SourceConnection;

                    string strMountpointID = 
                        (string.IsNullOrEmpty(internetConnection.MountpointID)) ?
                        m_rtServer.MountpointID : internetConnection.MountpointID ;

                    m_ntripClient.ConnectToMountpoint(strMountpointID);
                }
            }
            catch (Exception e)
            {
                // The internet link is closed before logging, so a failed mountpoint connection
                // does not leave it open.
                CloseInternetConnection();
                log.Error("Exception in MobilePhone.NtripConnectToMountpoint: " + e.Message);
            }
        }

        /// <summary>
        /// Acts only on an internet source; any error while disconnecting is ignored.
        /// </summary>
        private void CloseInternetConnection()
        {
            try
            {
                if (SourceConnection is InternetConnection)
                    ((InternetConnection)SourceConnection).Disconnect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Payloads that are null or empty, or that arrive when nobody is subscribed, are dropped.
        /// </summary>
        private void FireOnCorrectionDataReceivedEvent(byte[] Data, int DataLength)
        {
            if (Data != null && DataLength > 0 && OnCorrectionDataReceived != null)
                OnCorrectionDataReceived(Data, DataLength);
        }

        /// <summary>
        /// Sets this object's four events to null, so callers must subscribe again after each
        /// Disconnect.
        /// </summary>
        private void UnregisterEvents()
        {
            OnDisconnected = null;
            OnDeviceConnected = null;
            OnConnectedToRTKSource = null;
            OnCorrectionDataReceived = null;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void m_ntripClient_OnConnectedToMountpoint(bool Success)
        {
            if (OnConnectedToRTKSource != null)
                OnConnectedToRTKSource(Success);

            m_ntripClient.OnConnectedToMountpoint -=
                new NTRIPClient.OnConnectedToMountpointEventHandler(m_ntripClient_OnConnectedToMountpoint);
        }

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed here, so they never reach the NTRIP
        /// client.
        /// </summary>
        private void m_ntripClient_OnCorrectionDataReceived(byte[] Data, int DataLength)
        {
            try
            {
                FireOnCorrectionDataReceivedEvent(Data, DataLength);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread at each timer tick and only raises the flag that the
        /// receive loop reads.
        /// </summary>
        private void SendGGAMessage(Object objStateInfo)
        {
            m_bSendGGAMsg = true;
        }

        private void internetConnection_OnDeviceConnected(bool Success)
        {
            if (OnDeviceConnected != null)
                OnDeviceConnected(Success);
        }

        /// <summary>
        /// The dial-up handlers pass each event straight on to this object's own subscribers.
        /// </summary>
        private void dialUpConnection_OnDeviceConnected(bool Success)
        {
            if (OnDeviceConnected != null)
                OnDeviceConnected(Success);
        }

        private void dialUpConnection_OnConnectedToRTKSource(bool Success)
        {
            if (OnConnectedToRTKSource != null)
                OnConnectedToRTKSource(Success);
        }

        private void dialUpConnection_OnCorrectionDataReceived(byte[] Data, int DataLength)
        {
            FireOnCorrectionDataReceivedEvent(Data, DataLength);
        }

        #endregion

        #region IRealtimeDeviceEvents Members
        public event OnDeviceConnectedEventHandler OnDeviceConnected;
        public event RealtimeDeviceEvents.OnDisconnectedEventHandler OnDisconnected;
        public event RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;
        public event OnConnectedToRTKSourceEventHandler OnConnectedToRTKSource;
        #endregion

        #region IRealtimeDevice Members

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        public IRealtimeDeviceConnection DeviceConnection
        {
            get { return m_rtDeviceConnection; }
            set { m_rtDeviceConnection = value; }
        }

        public IRealtimeSourceConnection SourceConnection
        {
            get { return m_rtSourceConnection; }
            set { m_rtSourceConnection = value; }
        }

        /// <summary>
        /// Does anything only when the device connection is Bluetooth, internal GSM or null; with
        /// any other type it returns without raising an event. Exceptions are logged at debug level
        /// only.
        /// </summary>
        public virtual void Connect()
        {
            try
            {
                // The `as` cast yields null when the measurement device is not a positioning
                // system, and in that case no GGA is ever sent.
                m_gnssPosSystem = GNSSMeasurementEngine.Device as IGNSSPositioningSystem;
                if (m_rtDeviceConnection is BluetoothConnection || m_rtDeviceConnection is
                    InternalGSMConnection || m_rtDeviceConnection == null)
                {
                    if (m_rtSourceConnection is InternetConnection)
                    {
                        InternetConnection internetConnection = (InternetConnection)SourceConnection;
                        internetConnection.DeviceType = DeviceType;
                        internetConnection.OnRealtimeDeviceConnected += 
                            new OnDeviceConnectedEventHandler(internetConnection_OnDeviceConnected);

                        //if conn type is internal GPRS, not need to create a RAS connection
                        if (internetConnection.ConnectionType != InternetConnectionType.InternalGPRS)
                        {
                            if (m_rtDeviceConnection is BluetoothConnection)
                                internetConnection.ActivateConnectionViaBluetooth((BluetoothConnection)
                                    m_rtDeviceConnection);
                            else if (m_rtDeviceConnection is InternalGSMConnection)
                                internetConnection.ActivateConnectionViaInternalModem((InternalGSMConnection)
                                    m_rtDeviceConnection);
                        }

                        // This assignment replaces m_ntripClient, so it must come before
                        // ConnectToMountpoint, which subscribes to and uses that client.
                        Server = internetConnection.Server;
                        if (Server.UseNTRIP)
                            ConnectToMountpoint();
                        else
                        {
                            // Resetting the flag before the thread starts keeps a true value left
                            // by an earlier Disconnect from ending the new loop straight away.
                            m_bDisconnect = false;
                            IRealtimeCorrectionSettings rtCorrSettings =
                                internetConnection.RealtimeCorrectionSettings;
                            ConnectUsingGPUID(rtCorrSettings.UserID,
                                rtCorrSettings.Password);
                        }
                    }
                    else if (m_rtSourceConnection is DialUpConnection)
                    {
                        DialUpConnection dialUpConnection = (DialUpConnection)SourceConnection;

                        // All three handlers are attached before activation so that events raised
                        // during activation reach this object.
                        dialUpConnection.OnRealtimeDeviceConnected +=
                            new OnDeviceConnectedEventHandler(dialUpConnection_OnDeviceConnected);

                        dialUpConnection.OnCorrectionDataReceived +=
                             new RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(dialUpConnection_OnCorrectionDataReceived);

                        dialUpConnection.OnConnectedToRTKSource +=
                            new OnConnectedToRTKSourceEventHandler(dialUpConnection_OnConnectedToRTKSource);


                        if (m_rtDeviceConnection is BluetoothConnection)
                            dialUpConnection.
                                ActivateConnectionViaBluetooth((BluetoothConnection)m_rtDeviceConnection);
                        else if (m_rtDeviceConnection is InternalGSMConnection)
                            dialUpConnection.
                                ActivateConnectionViaInternalGSM((InternalGSMConnection)m_rtDeviceConnection);
                    }
                }
            }
            catch (Exception e)
            {
                log.Debug( "Exception in MobilePhone.Connect: " + e.Message);
            }
        }

        /// <summary>
        /// The flag is set first so the socket loop can stop while the connections are being
        /// closed. For an internet source the NTRIP client is closed before the connection itself.
        /// </summary>
        public virtual void Disconnect()
        {
            m_bDisconnect = true;
            try
            {
                // Clearing this at once also stops any further GGA sends from the socket loop.
                m_gnssPosSystem = null;
                if (SourceConnection is InternetConnection)
                {
                    if (m_ntripClient != null)
                        m_ntripClient.CloseConnection(c_nGGAMsgInterval);

                    ((InternetConnection)SourceConnection).Disconnect();
                }
                else if (SourceConnection is DialUpConnection)
                {
                    ((DialUpConnection)SourceConnection).Disconnect();
                }
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
            }
            finally
            {
                // Runs even if closing failed: subscribers always receive OnDisconnected first,
                // and only then are all subscribers removed.
                try
                {
                    if (OnDisconnected != null)
                        OnDisconnected();

                    UnregisterEvents();
                }
                catch (Exception ex)
                {
                    AppUtilities.LogError(log, ex);
                }
            }
        }
        #endregion

        #region IMobilePhone Members

        public string PIN
        {
            get { return m_strPIN; }
            set { m_strPIN = value; }
        }

        public string PUK
        {
            get { return m_strPUK; }
            set { m_strPUK = value; }
        }

        public Guid ID
        {
            get { return m_ID; }
        }

        public bool CanDelete
        {
            get { return m_bCanDelete; }
            set { m_bCanDelete = value; }
        }

        public bool IsReadOnly
        {
            get { return m_bIsReadOnly; }
            set { m_bIsReadOnly = value; }
        }

        public ATCommands Commands
        {
            get { return m_atCommands; }
            set { m_atCommands = value; }
        }

        public ISerialPort CommunicationSettings
        {
            get { return m_comPortConnection; }
            set { m_comPortConnection = value; }
        }

        /// <summary>
        /// Connect copies this value into the internet connection before activating it.
        /// </summary>
        public RealtimeDeviceType DeviceType
        {
            get { return m_eDeviceType; }
            set { m_eDeviceType = value; }
        }
        #endregion
    }
}
