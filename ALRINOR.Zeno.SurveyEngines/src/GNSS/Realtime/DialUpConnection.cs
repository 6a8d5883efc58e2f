/*
 * Sets up a dial-up link to an RTK reference station through a Bluetooth phone or an internal GSM
 * modem and forwards the correction bytes it receives through OnCorrectionDataReceived. Each
 * Activate method stores its transport, records the type and starts a worker thread. The worker
 * sends AT setup commands and dials, reports through the connection events, then starts a 10 s
 * timer that sends GGA positions while it polls for data. Disconnect sets the shared m_bDisconnect
 * flag checked by both loops and the timer callback, and it clears subscribers and signals
 * m_waitHandleDisconnect.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Threading;
using System.Diagnostics;

using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Connections.Bluetooth;
using ALRINOR.Zeno.Devices;
using System.IO.Ports;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// This class represents the dialup connection.
    /// </summary>
    [Serializable]
    [XmlType("DialUpConnection", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    class DialUpConnection : IRealtimeSourceConnection
    {

        #region declarations
        [XmlIgnore]
        private const string c_strATDCommandPrefix = "ATD";
        [XmlIgnore]
        private const int c_nGGAMsgInterval = 10000;
        [XmlIgnore]
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Station settings (protocol, data rate, phone number, logon) that both dial paths read.
        /// </summary>
        [XmlElement(ElementName = "ReferenceStation")]
        private DialUpStation m_referenceStation = new DialUpStation();
        /// <summary>
        /// Set to false at the start of each session and to true by Disconnect. The worker loop and
        /// the timer callback read it on different threads.
        /// </summary>
        [XmlIgnore]
        private bool m_bDisconnect = false;
        [XmlIgnore]
        private ALRINOR.Zeno.Connections.Bluetooth.BluetoothDevice m_btDevice = null;
        [XmlIgnore]
        private BluetoothClient m_btClient = null;
        [XmlIgnore]
        private BluetoothConnection m_btConnection = null;
        [XmlIgnore]
        private ComPortConnection m_comPortConnection = null;
        [XmlIgnore]
        private InternalGSMConnection m_internalGSMConn = null;
        /// <summary>
        /// Obtained in the constructor. While it is null, or its PositionType is Unknown, no GGA
        /// sentence is sent.
        /// </summary>
        [XmlIgnore]
        private IGNSSPositioningSystem m_gnssPosSystem = null;
        /// <summary>
        /// Created only after a successful dial and disposed in the worker's finally block.
        /// </summary>
        [XmlIgnore]
        private Timer m_thrdTimer = null;
        /// <summary>
        /// Selects which transport SendGGAMessage writes to. The Bluetooth and internal GSM
        /// Activate methods set it before starting their thread.
        /// </summary>
        [XmlIgnore]
        private RealtimeDeviceConnectionType m_eDeviceConnType;

        [XmlIgnore]
        private ALRINOR.Zeno.GNSS.NMEA.NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler m_evhOnNmeaMsg = null;
        [XmlElement(ElementName = "CorrectionSettings")]
        private IRealtimeCorrectionSettings m_RealtimeCorrectionSettings;
        /// <summary>
        /// Starts signaled, so the first internal GSM session does not wait. The wait there
        /// consumes the signal, and Disconnect or the previous session's finally block sets it
        /// again.
        /// </summary>
        [XmlIgnore]
        private System.Threading.AutoResetEvent m_waitHandleDisconnect = new AutoResetEvent(true);
        [XmlIgnore]
        private AutoResetEvent m_waitHandleRILConnect = new AutoResetEvent(true);

        #endregion

        #region Events

        
        /// <summary>
        /// This event fires when the device is connected to the RTK source.
        /// </summary>
        public event ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnConnectedToRTKSourceEventHandler OnConnectedToRTKSource;

        /// <summary>
        /// This event fires when the device is connected.
        /// </summary>
        public event ALRINOR.Zeno.GNSS.Realtime.MobilePhone.OnDeviceConnectedEventHandler OnRealtimeDeviceConnected;
        


        /// <summary>
        /// This event fires when correction data is received from the correction source.
        /// </summary>
        public event ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;

        #endregion

        #region Constructors

        /// <summary>
        /// The positioning system is captured once, here. An engine device that does not implement
        /// IGNSSPositioningSystem leaves it null.
        /// </summary>
        public DialUpConnection()
        {
            m_gnssPosSystem = GNSSMeasurementEngine.Device as IGNSSPositioningSystem;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs on its own thread. It connects the client and reports OnRealtimeDeviceConnected,
        /// then sends AT, the bearer command and the dial string with pauses between them. After
        /// reporting OnConnectedToRTKSource it starts the GGA timer, optionally logs on, and polls
        /// for corrections until Disconnect.
        /// </summary>
        private void ActivateBluetoothConnection()
        {
            log.Debug("Calling DialUpConnection.ActivateBluetoothConnection()");
            
            m_btDevice = null;

            try
            {
                m_bDisconnect = false;
                m_btClient = new BluetoothClient();

                bool bResult = true;

                try
                {
                    m_btDevice = m_btConnection.Device;
                    m_btClient.Connect(m_btDevice, BluetoothServices.DialupNetworking);
                }
                catch (Exception ex)
                {
                    log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                    bResult = false;
                }
                // Raised with false when Connect threw. The method still goes on to report
                // OnConnectedToRTKSource below before returning.
                if (OnRealtimeDeviceConnected != null)
                    OnRealtimeDeviceConnected(bResult);

                log.Debug("Bluetooth connection success - " + bResult.ToString());

                // Setup commands run only after Connect succeeded. An exception in any of them
                // turns the result false.
                if (bResult)
                {
                    try
                    {
                        //Assign the data rate and the bearer service type
                        //that is to be used with the service.
                        System.Threading.Thread.Sleep(2000);
                        // Timeouts are in ms. Each command is given a 2 s pause before its reply
                        // is read.
                        m_btClient.Send("AT\r\n", 30000);
                        System.Threading.Thread.Sleep(2000);
                        string strResponse = "";
                        m_btClient.Receive(out strResponse, 30000);
                        log.Debug("Reply from BluetoothClient - " + strResponse);

                        string strBearerServiceCommand = "";

                        // This path sends a fixed command per protocol, whatever the DataRate: GSM
                        // gets "AT+CBST=71,0,1" and CDMA gets "AT+CBST=39,0,1".
                        if (m_referenceStation.Protocol == DialUpProtocol.GSM)
                        {
                            strBearerServiceCommand = "AT+CBST=71,0,1\r\n";
                        }
                        else if (m_referenceStation.Protocol == DialUpProtocol.CDMA)
                        {
                            strBearerServiceCommand = "AT+CBST=39,0,1\r\n";
                        }
                        // PSTN stations skip the bearer command.
                        if (m_referenceStation.Protocol != DialUpProtocol.PSTN)
                        {
                            m_btClient.Send(strBearerServiceCommand, 30000);
                            System.Threading.Thread.Sleep(2000);
                            m_btClient.Receive(out strResponse, 30000);
                            log.Debug("Reply from BluetoothClient - " + strResponse);
                        }

                        System.Threading.Thread.Sleep(2000);
                        string strPhoneNumber = m_referenceStation.PhoneNumber;
                        // The ATD prefix is added only when absent: "12345" becomes "ATD12345",
                        // and "ATD12345" is sent as is. A null PhoneNumber throws here and ends as
                        // a failed dial.
                        if (!strPhoneNumber.StartsWith(c_strATDCommandPrefix))
                        {
                            strPhoneNumber = c_strATDCommandPrefix + strPhoneNumber;
                        }
                        m_btClient.Send(strPhoneNumber + "\r\n", 30000);
                        // The dial reply gets up to 50 s, longer than the setup replies.
                        m_btClient.Receive(out strResponse, 50000);    
                        log.Debug("Reply from BluetoothClient - " + strResponse);
                        // A reply without CONNECT reads a second reply; only NO CARRIER fails at
                        // once.
                        if (strResponse.IndexOf("CONNECT") < 0)
                        {
                            if (strResponse.IndexOf("NO CARRIER") >= 0)
                            {
                                throw new Exception("Could not dial the number - " + strPhoneNumber);
                            }
                            m_btClient.Receive(out strResponse, 50000);
                            if (strResponse.IndexOf("CONNECT") < 0)
                            {
                                throw new Exception("Could not dial the number - " + strPhoneNumber);
                            }

                        }
                        
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                        bResult = false;
                    }
                   
                }
                if (OnConnectedToRTKSource != null)
                    OnConnectedToRTKSource(bResult);

                // On any setup failure the worker ends here, before a timer exists.
                if (!bResult)
                    return;

                //Send the GGA messages to the reference station at the intervals of 10 secs.
                TimerCallback timerDelegate = new TimerCallback(SendGGAMessage);
                // Due time 0 sends a GGA at once and then every 10 s. The callback runs on a pool
                // thread alongside the receive loop below and uses the same client.
                m_thrdTimer = new Timer(timerDelegate, null, 0, c_nGGAMsgInterval);

                if (m_referenceStation.SendUserID)
                {
                    System.Threading.Thread.Sleep(2000);

                    //Send the user id and password to the reference station
                    //in order to log on to it.
                    if (!string.IsNullOrEmpty(m_referenceStation.UserID) && !string.IsNullOrEmpty(m_referenceStation.Password))
                    {
                        string strUID = "$GPUID," + m_referenceStation.UserID + "," + m_referenceStation.Password + "\r\n";
                        byte[] arrgpuid = System.Text.Encoding.ASCII.GetBytes(strUID);
                        m_btClient.Send(arrgpuid, 1000);
                        log.Debug("Sent GPUID - " + m_referenceStation.UserID);
                    }
                }
                // Fixed 5 s pause before polling for corrections begins.
                System.Threading.Thread.Sleep(5000);
                while (true)
                {
                    if (m_bDisconnect)
                    {
                        log.Debug("Disconnecting the DialUpConnection.");
                        break;
                    }

                    byte[] arrFixPacket;
                    // Blocks for up to the GGA interval. The byte count is passed along with the
                    // buffer, and only a positive count is forwarded.
                    int nBytesRead = m_btClient.Receive(out arrFixPacket, c_nGGAMsgInterval);
                    log.Debug(string.Format("DialUpConnection: BytesRead - {0}, AnswerLength - {1}", nBytesRead.ToString(), arrFixPacket.Length.ToString()));
                    if (nBytesRead > 0 && OnCorrectionDataReceived != null)
                    {
                        log.Debug("Firing DialUpConnection.OnCorrectionDataReceived");
                        OnCorrectionDataReceived(arrFixPacket, nBytesRead);
                    }
                    // The flag is checked once per pass, so exiting waits for the current Receive
                    // to return or throw.
                    Thread.Sleep(20);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                // Stops the GGA timer on every exit path, including errors and Disconnect.
                if (m_thrdTimer != null)
                    m_thrdTimer.Dispose();
                m_thrdTimer = null;
            }
        }

        /// <summary>
        /// Internal modem counterpart of ActivateBluetoothConnection. It waits for a previous
        /// session, powers and initializes the modem, sends the bearer command from
        /// GetBearerServiceATCommand and dials. It then sends one GGA directly besides the timer
        /// and polls BytesToRead until Disconnect. The finally block hangs up and re-signals
        /// m_waitHandleDisconnect.
        /// </summary>
        private void ActivateInternalGSMConnection()
        {
            try
            {
                log.Debug("Calling DialUpConnection.ActivateInternalGSMConnection()");
                
                // Waits at most 10 s for a previous session's cleanup or Disconnect. The result is
                // not checked, so after a timeout the session starts anyway.
                m_waitHandleDisconnect.WaitOne(c_nGGAMsgInterval, false);
                
                // Cleared before the modem is switched on so an earlier Disconnect does not stop
                // this session.
                m_bDisconnect = false;
                // An exception from powering up or initializing the modem goes to the outer catch
                // and skips OnConnectedToRTKSource; the finally block still hangs up.
                bool bResult = ActivateInternalGSMModem();

                log.Debug("ActivateInternalGSMModem success - " + bResult.ToString());

                if (bResult)
                {
                    try
                    {
                        //Assign the data rate and the bearer service type
                        //that is to be used with the service.
                        string strResponse = m_internalGSMConn.SendCommand("AT", 2000);

                        // Uses the station's protocol and data rate; for example, GSM at 38400
                        // gives "AT+CBST=81,0,1".
                        string strBearerCmd = GetBearerServiceATCommand();
                        strResponse = m_internalGSMConn.SendCommand(strBearerCmd, 2000);
                        System.Threading.Thread.Sleep(3000);

                        //Dial the number that has been set by the user to
                        //connect to the reference station.
                        string strPhoneNumber = m_referenceStation.PhoneNumber;
                        if (!strPhoneNumber.StartsWith(c_strATDCommandPrefix))
                        {
                            strPhoneNumber = c_strATDCommandPrefix + strPhoneNumber;
                        }
                        // The dial reply is waited for up to 40 s.
                        strResponse = m_internalGSMConn.SendCommand(strPhoneNumber, 40000);
                        System.Threading.Thread.Sleep(1000);

                        // Here, unlike the Bluetooth path, any reply without CONNECT fails at
                        // once; there is no second read.
                        if (strResponse.IndexOf("CONNECT") < 0)
                        {
                            throw new Exception("Could not dial the number - " + strPhoneNumber);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                        bResult = false;
                    }

                }
                if (OnConnectedToRTKSource != null)
                    OnConnectedToRTKSource(bResult);

                if (!bResult)
                    return;

                //Send the GGA messages to the reference station at the intervals of 10 secs.
                TimerCallback timerDelegate = new TimerCallback(SendGGAMessage);
                m_thrdTimer = new Timer(timerDelegate, null, 0, c_nGGAMsgInterval);

                if (m_referenceStation.SendUserID)
                {
                    System.Threading.Thread.Sleep(1000);

                    //Send the user id and password to the reference station
                    //in order to log on to it.
                    if (!string.IsNullOrEmpty(m_referenceStation.UserID) && !string.IsNullOrEmpty(m_referenceStation.Password))
                    {
                        string strUID = "$GPUID," + m_referenceStation.UserID + "," + m_referenceStation.Password + "\r\n";
                        m_internalGSMConn.Write(strUID);
                        log.Debug("InternGSMConnection - Sent GPUID - " + m_referenceStation.UserID);
                    }

                    System.Threading.Thread.Sleep(1000);
                }


                // Sends a GGA right after logon; the timer already sent one when it was created
                // with due time 0.
                SendGGAMessage(null);
                // Kept unsignaled while the session is active. Disconnect or the finally block
                // below sets it.
                m_waitHandleDisconnect.Reset();
                while (true)
                {
                    if (m_bDisconnect)
                    {
                        log.Debug("Disconnecting the DialUpConnection.");
                        break;
                    }
                    // The buffer is sized to the bytes pending at this moment. With none pending,
                    // a zero-length read is made and nothing is forwarded.
                    byte[] arr = new byte[m_internalGSMConn.BytesToRead];
                    int nBytesRead = m_internalGSMConn.Read(arr, 0, arr.Length);
                    log.Debug(string.Format("DialUpConnection: BytesToRead - {0}, BytesRead - {1}", arr.Length.ToString(), nBytesRead.ToString()));
                    if (nBytesRead > 0 && OnCorrectionDataReceived != null)
                    {
                        log.Debug("Firing DialUpConnection.OnCorrectionDataReceived");
                        OnCorrectionDataReceived(arr, nBytesRead);
                    }
                    Thread.Sleep(20);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                // Hang-up errors are ignored so that the wait handle is still set and the timer
                // still disposed.
                try
                {
                    if (m_internalGSMConn != null)
                    {
                        m_internalGSMConn.HangUp();
                    }
                }
                catch { }
                m_waitHandleDisconnect.Set();
                if (m_thrdTimer != null)
                    m_thrdTimer.Dispose();
                m_thrdTimer = null;
            }
        }


        /// <summary>
        /// This method returns the bearer service AT command based on the dial up protocol used,
        /// datarate required and bearer service type.
        /// </summary>
        private string GetBearerServiceATCommand()
        {
            // Stays 0 when the protocol or data rate is not listed below, which yields
            // "AT+CBST=0,0,1". Example: CDMA at 28800 sets 48 and returns "AT+CBST=48,0,1". No
            // line ending is appended.
            int value = 0;
            try
            {
                if (m_referenceStation.Protocol == DialUpProtocol.PSTN)
                {
                    if (m_referenceStation.DataRate == 9600)
                        value = 7;
                    else if (m_referenceStation.DataRate == 14400)
                        value = 14;
                    else if (m_referenceStation.DataRate == 28800)
                        value = 16;
                    else if (m_referenceStation.DataRate == 33600)
                        value = 17;
                }
                else if (m_referenceStation.Protocol == DialUpProtocol.GSM)
                {
                    if (m_referenceStation.DataRate == 9600)
                        value = 71;
                    else if (m_referenceStation.DataRate == 14400)
                        value = 75;
                    else if (m_referenceStation.DataRate == 38400)
                        value = 81;
                    else if (m_referenceStation.DataRate == 56000)
                        value = 83;
                }
                else if (m_referenceStation.Protocol == DialUpProtocol.CDMA)
                {
                    if (m_referenceStation.DataRate == 9600)
                        value = 39;
                    else if (m_referenceStation.DataRate == 14400)
                        value = 43;
                    else if (m_referenceStation.DataRate == 28800)
                        value = 48;
                    else if (m_referenceStation.DataRate == 56000)
                        value = 51;
                }
            }
            catch
            {
            }
            return string.Format("AT+CBST={0},0,1", value.ToString());
        }

        /// <summary>
        /// Powers the modem on, waits up to 20 s for the switch handle (going on after a timeout),
        /// then initializes in dial-up mode. OnRealtimeDeviceConnected is raised from finally, so
        /// subscribers hear false before an exception is rethrown and true on success.
        /// </summary>
        private bool ActivateInternalGSMModem()
        {
            bool bResult = false;
            try
            {
                m_internalGSMConn.SwitchONModem();
                m_internalGSMConn.WaitHandleSwitchModemONOFF.WaitOne(20000, false);
                m_internalGSMConn.InitializeModem(InternalGSMConnection.InitializationMode.Dialup);
                bResult = true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (OnRealtimeDeviceConnected != null)
                    OnRealtimeDeviceConnected(bResult);
            }
            return bResult;
        }

        private void ActivateComPortConnection()
        {

        }

        /// <summary>
        /// Timer callback, also called directly. It builds a GGA sentence from the current position
        /// and writes it with CRLF to the transport named by m_eDeviceConnType. With any other type
        /// nothing is written, yet the send is still logged. Exceptions are logged and kept from
        /// escaping the timer thread.
        /// </summary>
        private void SendGGAMessage(object objStateInfo)
        {
            try
            {
                if (!m_bDisconnect && m_gnssPosSystem != null && m_gnssPosSystem.PositionType != GNSSSolutionType.Unknown)
                {
                    IGGAMessage msgGGA = GNSSPosition.ToGGAMessage(m_gnssPosSystem.Position);

                    if (m_eDeviceConnType == RealtimeDeviceConnectionType.Bluetooth)
                    {
                        byte[] arrFixPacket = System.Text.Encoding.ASCII.GetBytes(msgGGA.Message + "\r\n");
                        m_btClient.Send(arrFixPacket, 1000);
                    }
                    else if (m_eDeviceConnType == RealtimeDeviceConnectionType.InternalGSM)
                    {
                        m_internalGSMConn.Write(msgGGA.Message + "\r\n");
                    }
                    log.Debug("DialUpConnection - Sent GGA Message - " + msgGGA.Message);
                }
            }
            catch(Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }


        /// <summary>
        /// Drops all subscribers so that no event reaches listeners after Disconnect.
        /// </summary>
        protected void UnregisterEvents()
        {
            try
            {
                OnRealtimeDeviceConnected = null;
                OnConnectedToRTKSource = null;
                OnCorrectionDataReceived = null;
            }
            catch (Exception ex)
            {
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The workers read this field at each step, so a replacement during a session affects the
        /// steps not yet taken.
        /// </summary>
        public DialUpStation ReferenceStation
        {
            get
            {
                return m_referenceStation;
            }
            set
            {
                m_referenceStation = value;
            }
        }

        /// <summary>
        /// Created with default settings on first read when unset, so the getter does not return
        /// null.
        /// </summary>
        public IRealtimeCorrectionSettings RealtimeCorrectionSettings
        {
            get
            {
                if (m_RealtimeCorrectionSettings == null)
                {
                    m_RealtimeCorrectionSettings = new RealtimeCorrectionSettings();
                }
                return m_RealtimeCorrectionSettings;
            }
            set
            {
                m_RealtimeCorrectionSettings = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// This method activates the dialup connection via the bluetooth connection.
        /// </summary>
        /// <param name="btConnection">Instance of the BluetoothConnection that is to be used.</param>
        public void ActivateConnectionViaBluetooth(BluetoothConnection btConnection)
        {
            //Settings
            m_btConnection = btConnection;
            // Must be set before the thread starts because SendGGAMessage picks the Bluetooth
            // client by it.
            m_eDeviceConnType = RealtimeDeviceConnectionType.Bluetooth;

            // Returns at once; outcomes arrive through the events raised by the worker thread.
            Thread thrdBluetooth = new Thread(new ThreadStart(ActivateBluetoothConnection));
            thrdBluetooth.Start();
        }

        /// <summary>
        /// This method activates the dialup connection via the internal gsm modem.
        /// </summary>
        /// <param name="internalGSMConnection">InternalGSMConnection to be used.</param>
        public void ActivateConnectionViaInternalGSM(InternalGSMConnection internalGSMConnection)
        {
            m_internalGSMConn = internalGSMConnection;
            m_eDeviceConnType = RealtimeDeviceConnectionType.InternalGSM;

            Thread thrdInternalGSM = new Thread(new ThreadStart(ActivateInternalGSMConnection));
            thrdInternalGSM.Start();
        }

        /// <summary>
        /// This method activates the dialup connection via the com port.
        /// </summary>
        /// <param name="comPortConnection">ComPortConnection to be used.</param>
        public void ActivateConnectionViaComPort(ComPortConnection comPortConnection)
        {
            m_comPortConnection = comPortConnection;

            Thread thrdComPort = new Thread(new ThreadStart(ActivateComPortConnection));
            thrdComPort.Start();
        }

        /// <summary>
        /// This method closes the connection.
        /// </summary>
        public void Disconnect()
        {
            // The flag is set first so the loops and the timer callback stop. Events are cleared
            // next so no late report reaches subscribers.
            m_bDisconnect = true;
            UnregisterEvents();
            try
            {
                if (m_btDevice != null)
                {
                    // Device deactivation and client disposal apply to the Bluetooth path; the
                    // internal GSM worker hangs up in its own finally block.
                    m_btDevice.DeactivateDevice();
                }

                if (m_btClient != null)
                {
                    m_btClient.Dispose();
                    m_btClient = null;
                }

            }
            catch (Exception ex)
            {
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                m_btDevice = null;
                m_btClient = null;
                // Releases a waiting internal GSM activation even when cleanup threw.
                m_waitHandleDisconnect.Set();
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Always DialUp for this class.
        /// </summary>
        public RealtimeSourceConnectionType Type
        {
            get
            {
                return RealtimeSourceConnectionType.DialUp;
            }
        }
        #endregion
    }
}
