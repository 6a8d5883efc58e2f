using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO.Ports;
using System.Threading;
using System.Data;
using System.Xml.Serialization;
using MbnApi;
using ALRINOR.SystemUtilities;
using ALRINOR.Zeno.Connections.Ras;
using System.Runtime.InteropServices;
using System.Management;
using ALRINOR.Zeno.GNSS;   
using Microsoft.Win32;
namespace ALRINOR.Zeno.GNSS.Realtime
{
	#region Internal GSM connection
    /// <summary>
    /// Internal GSM connection
    /// </summary>
    [Serializable]
    [XmlType("InternalGSMConnection", Namespace="ALRINOR.Devices.GNSS.Realtime")]
    class InternalGSMConnection : IRealtimeDeviceConnection
    {
        /// <summary>Initializationmode for the modem
        /// </summary>
        public enum InitializationMode
        {
            /// <summary>Initialize the modem for GPRS connection
            /// </summary>
            InternetGPRS,
            /// <summary>Initialize the modem for CSD connection
            /// </summary>
            InternetCSDDialup,
            /// <summary>Initialize the modem for dialup connection
            /// </summary>
            Dialup
        }

        /// <summary>SIM authentication status
        /// </summary>
        public enum SIMAuthenticationStatus
        {
            /// <summary>Default; Unknown status
            /// </summary>
            Unknown,
            /// <summary>No SIM card is inserted in the device
            /// </summary>
            NoSIM,
            /// <summary>SIM is locked
            /// </summary>
            SIMLocked,
            /// <summary>PIN entered successfully
            /// </summary>
            PINSuccess,
            /// <summary>PIN failed
            /// </summary>
            PINFailed,
            /// <summary>PUK entered successfully
            /// </summary>
            PUKSuccess,
            /// <summary>PUK failed
            /// </summary>
            PUKFailed,
            /// <summary>SIM is ready
            /// </summary>
            Ready,
            /// <summary>PIN and PUK entry failed
            /// </summary>
            PINPUKFailed
        }

        /// <summary>Constructor
        /// </summary>
        public InternalGSMConnection()
        {
            // Reading IsModemInstalled already runs InitializeModemPort through InternalGSMPort,
            // so a connection made with a modem present searches the modems twice.
            if (IsModemInstalled)
            {                
                InitializeModemPort();
                // The handler is only created when a modem was found, and OpenModemPort attaches
                // it to the serial port.
                m_evhSerialDataReceived = new SerialDataReceivedEventHandler(m_spIntGsmModem_DataReceived);
            }
        }

        /// <summary>Get the port being used by the internal GSM modem
        /// </summary>
        public static SerialPort InternalGSMPort
        {
            get
            {
                // The WMI search runs once per process, so a modem that appears later is not found
                // until restart. A failed search still sets the flag and leaves the port null.
                if (!m_bCheckedModemPort)
                {
                    InitializeModemPort();
                    m_bCheckedModemPort = true;
                }

                return m_spIntGsmModem;
            }
        }

        /// <summary>Get the name of the modem.
        /// </summary>
        /// <remarks>Modem name is known only after getting the ModemPort since it checks all the modems attached to the device
        /// </remarks>
        public static string ModemName
        {
            get
            {
                // m_strModemName holds the last modem looked at in the search, even one that
                // failed the "AT" probe.
                if (InternalGSMPort != null)
                {
                    return m_strModemName;
                }
                else
                    return "";
            }
        }

        /// <summary>The internal GSM modem is installed.
        /// </summary>
        public static bool IsModemInstalled
        {
            get
            {
                bool bIsModemInstalled = false;
                // Any exception from the port search counts as "no modem".
                try
                {
                    bIsModemInstalled = (InternalGSMPort != null);
                    log.Debug("Internal modem found: " + bIsModemInstalled.ToString());
                }
                catch
                {
                }
                return bIsModemInstalled;
            }
        }
        
	    /// <summary>Property to get the modem state
	    /// </summary>
	    public bool IsModemON
	    {
		    get { return m_bIsModemOn;}
	    }

        /// <summary>Get or set the Use UMTS property
        /// </summary>
        /// <remarks>Used only for setting the device to use UMTS for GPRS instead of GPRS</remarks>
        public bool UseUMTS
        {
            get { return m_bUseUMTS; }
            set { m_bUseUMTS = value; }
        }

	    /// <summary>Property to get SIM
	    /// </summary>
	    public SIMAuthenticationStatus SIMStatus
	    {
		    get { return m_eSIMStatus; }
	    }

        /// <summary>Wait handle for turning the modem gsm Switch ON
        /// </summary>
        public AutoResetEvent WaitHandleSwitchModemONOFF
        {
            get { return m_waitHandleSwitchModem; }
        }
        /// <summary>
        /// Gets the APN configured in the modem.
        /// </summary>
        /// <returns></returns>
        public string GetAPN()
        {
            string strAPN = "";

            try
            {
                //Switch the modem ON...
                SwitchONModem();

                //Initialize the modem...
                InitializeModem(InitializationMode.InternetGPRS);

                // The first query waits up to 15 s, and an empty reply is retried once with a 2 s
                // limit.
                string strRes = SendCommand("AT+CGDCONT?", 15000);

                if (string.IsNullOrEmpty(strRes))
                {
                    strRes = SendCommand("AT+CGDCONT?", 2000);
                }
                // Only the first PDP context is used for the APN, and an empty string is returned
                // when none parse.
                RasPDPContext[] arrRasPDPContexts = RasClient.ParsePDPContextString(strRes);

                if ((arrRasPDPContexts != null) && (arrRasPDPContexts.Length > 0))
                {
                    strAPN = arrRasPDPContexts[0].APN;
                }
            }
            catch (Exception ex)
            {
                strAPN = "";
                log.Error("GetAPN(): StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            return strAPN;
        }

        /// <summary>Open the modem port
        /// </summary>
        /// <returns></returns>
        public bool OpenModemPort()
        {
            bool bResult = true;
            try
            {                

                //Subscribe to event on every try to open the port. Cannot be added in the constructor
                //because we need to wait for the power switch on the device to be turned ON
                //in order to try to connect to the modem
                m_spIntGsmModem.DataReceived -= m_evhSerialDataReceived;
                // Removing the handler before adding it keeps it attached only once, however often
                // the port is opened.
                m_spIntGsmModem.DataReceived += m_evhSerialDataReceived;
                
                // The port is not opened while the modem is off or a close is still in progress.
                if (IsModemON && !m_bIsClosingPort)
                {
                    if (!m_spIntGsmModem.IsOpen)
                    {
                        log.Debug(string.Format("InternalGSMConnection: Trying to open port at {0}", DateTime.Now.ToString()));
                        // The 1 s wait comes before every Open of a closed port.
                        Thread.Sleep(1000);
                        m_spIntGsmModem.Open();
                    }
                }
                else
                {
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                log.Error("OpenModemPort: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                bResult = false;
            }
            finally
            {
                // The closing flag is cleared on every path, even when no open was attempted.
                m_bIsClosingPort = false;
            }   
            return bResult;         
        }

        /// <summary>Close the modem port
        /// </summary>
        public void CloseModemPort()
        {
            try
            {
                m_spIntGsmModem.DataReceived -= m_evhSerialDataReceived;
                if (m_spIntGsmModem.IsOpen)
                {
                    log.Debug(string.Format("InternalGSMConnection: Trying to close port at {0}", DateTime.Now.ToString()));
                    // The port is closed on a separate thread, and this method waits 1 s instead
                    // of joining it. CloseSerialPort itself sleeps about 1 s, so the close may
                    // still be running when this returns.
                    Thread th = new Thread(CloseSerialPort);
                    th.Start();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                log.Error("CloseModemPort: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }

        /// <summary>Set the PDP Context on the modem
        /// </summary>
        /// <param name="strPdpContext"></param>
        public void SetPDPContext(string strPdpContext)
        {
            try
            {
                SendCommand(strPdpContext, 2000);
            }
            catch (Exception ex)
            {
                log.Error("SetPDPContext: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }

        /// <summary>Switch the internal GSM modem ON.
        /// </summary>
        public void SwitchONModem()
        {
            try
            {
                // Waiters on WaitHandleSwitchModemONOFF are released in the finally block once the
                // state is stable again.
                m_waitHandleSwitchModem.Reset();
                // This only marks the modem as on and sends no power sequence, so OpenModemPort
                // will now try the port.
                m_bIsModemOn = true;
                m_bIsModemInStableState = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if(m_bIsModemInStableState)
                    m_waitHandleSwitchModem.Set(); 
            }
        }

        /// <summary>Switch the internal GSM modem OFF.
        /// </summary>
        public void SwitchOFFModem()
        {
            try
            {
                m_waitHandleSwitchModem.Reset();                
                // The port is closed before the modem is marked off, while OpenModemPort would
                // still accept it.
                CloseModemPort();
                m_bIsModemOn = false;                
                m_bIsModemInStableState = true;
            }
            catch
            {
            }
            finally
            {
                if (m_bIsModemInStableState)
                    m_waitHandleSwitchModem.Set(); 
            }
        }

        /// <summary>Send the AT command to the modem
        /// </summary>
        /// <param name="strCommand"></param>
        /// <param name="nTimeout"></param>
        /// <returns></returns>
        public string SendCommand(string strCommand, int nTimeout)
        {
            string strResult = "";
            try
            {
                // The handle is reset before the buffers are cleared and the command written, so
                // only data arriving after this call can signal it.
                m_waitHandleAtCmd.Reset();

                bool bPortOpen = true;

                if (!m_spIntGsmModem.IsOpen)
                {
                    bPortOpen = OpenModemPort();
                }

                if(!bPortOpen)
                    return strResult;
                try
                {
                    m_spIntGsmModem.DiscardInBuffer();
                }
                catch
                {
                }
                try
                {
                    m_spIntGsmModem.DiscardOutBuffer();
                }
                catch
                {
                }               

                // AT commands are ended with CR only.
                m_spIntGsmModem.Write(strCommand + "\r");

                DateTime dtBegin = System.DateTime.Now;
                TimeSpan ts;
                do
                {
                    ts = System.DateTime.Now.Subtract(dtBegin);
                    // nTimeout limits the whole exchange and each wait for data. With 2000 ms, a
                    // reply that trickles in slowly stops after about 2 s in total.
                    if (ts.TotalMilliseconds >= nTimeout)
                        break;
                    // If no more data arrives within nTimeout, whatever was read so far is
                    // returned, possibly "".
                    if (!m_waitHandleAtCmd.WaitOne(nTimeout, false))
                        break;                    
                    string strRes = m_spIntGsmModem.ReadExisting();
                    strResult += strRes;
                } while ((strResult.IndexOf("\r\nOK\r\n") < 0) &&
                        (!(strResult.IndexOf("ERROR") >= 0 && strResult.EndsWith("\r\n"))) &&
                        (!strResult.EndsWith("\r\nERROR\r\n")) &&
                        (strResult.IndexOf("NO CARRIER") < 0) &&
                        (strResult.IndexOf("CONNECT") < 0) && (strResult.IndexOf("BUSY") < 0) &&
                        (strResult.IndexOf("NO ANSWER") < 0) && (strResult.IndexOf("NO DIALTONE") < 0)
                );

                // PIN and PUK values are masked in the log.
                log.Debug(string.Format("Modem: Sent Command {0} - Received response {1}", MaskCommand(strCommand), strResult));
            }
            catch (Exception ex)
            {
                log.Error("SendATCommand: StackTrace: " + ex.StackTrace + " Message: " + ex.Message + " Command: " + MaskCommand(strCommand));
            }
            return strResult;
        }

        /// <summary>Hang up the modem connection
        /// </summary>
        public void HangUp()
        {
            //Hence we cannot ensure that the modem port is open and so in the finally block 
            //we cannot switch off the modem, then, we need to take care it ourselves... :-)
            bool bResult = true;
            try
            {
                bool bPortOpen = true;

                if (!m_spIntGsmModem.IsOpen)
                {
                    bPortOpen = OpenModemPort();
                }

                if (!bPortOpen)
                    throw new Exception("Port could not be opened");

                //Do not hang up if a data call is in progress - deprecation
                string strRes = SendCommand("AT&D2", 1000);

                //Flush input buffer...
                try
                {
                    m_spIntGsmModem.DiscardInBuffer();
                }
                catch
                {
                }
                //Flush the output buffer...
                try
                {
                    m_spIntGsmModem.DiscardOutBuffer();
                }
                catch
                {
                }

                // The value "+++" is overwritten at once, so only "AT+++" is ever sent.
                string strCommand = "+++";
                // For Siemerns TC 35 terminal - the command for ESC should be "AT+++"
                strCommand = "AT+++";
                // The escape sequence goes out through Write, with no CR and without waiting for a
                // reply.
                Write(strCommand);

                //Wait 500ms for modem to drop to command state.
                Thread.Sleep(500);

                //Hang up the connection...
                strRes = SendCommand("ATH", 500);
                // A reply counts as success when it contains "OK" anywhere.
                if (string.IsNullOrEmpty(strRes) || (strRes.IndexOf("OK") < 0))
                {
                    //Try turning command echo ON
                    strRes = SendCommand("AT", 500);
                    if (string.IsNullOrEmpty(strRes) || (strRes.IndexOf("OK") < 0))
                    {
                        //Try escape sequence to get back into command state and try again...
                        Write(strCommand);
                        // A second escape attempt is made only when a plain "AT" also failed.
                        strRes = SendCommand("AT", 500);
                    }
                    strRes = SendCommand("ATH", 500);
                    if (string.IsNullOrEmpty(strRes) || (strRes.IndexOf("OK") < 0))
                    {
                        bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                log.Error("HangUp: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                // If the hang-up fails, the modem is switched off so the link does not stay up.
                if (!bResult)
                    SwitchOFFModem();
            }
        }

        /// <summary>Check if PIN is required to unlock the modem
        /// </summary>
        /// <returns></returns>
        public bool IsPINRequired()
        {
            // The result defaults to "PIN required" whenever the state cannot be read.
            bool bIsPINRequired = true;
            try
            {
                if (!IsModemON)
                {
                    SwitchONModem();
                    // SwitchONModem sets the handle before it returns, so this wait normally ends
                    // at once.
                    WaitHandleSwitchModemONOFF.WaitOne(20000, false);
                }                

                if (OpenModemPort())
                {
                    string strResult = SendCommand("AT+CPIN?", 2000);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        if (strResult.IndexOf("+CPIN: READY") >= 0)
                        {
                            bIsPINRequired = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                bIsPINRequired = true;
            }

            return bIsPINRequired;
        }

        /// <summary>Unlock the SIM using PIN or PUK (PUK is required when the SIM is locked). This operation should not be used to change SIM PIN
        /// </summary>
        /// <param name="strPIN"></param>
        /// <param name="strPUK"></param>
        /// <param name="bUnlockSIM">Pass true when unlocking the modem using PUK</param>
        /// <returns></returns>
        public SIMAuthenticationStatus SetPIN(string strPIN, string strPUK, bool bUnlockSIM)
        {
            m_eSIMStatus = SIMAuthenticationStatus.Unknown;
            try
            {
                if (OpenModemPort())
                {
                    string strResult = SendCommand("AT+CMEE=1", 2000);
                    //Check if the SIM is inserted or not
                    strResult = SendCommand("AT#SIMPR?", 2000);
                    //Check the SIM presence response, the modem might not support SIM presence and we need to verify that.
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        int nIndx = strResult.IndexOf("#SIMPR:");
                        // With "> 0", a "#SIMPR:" at the very start of the reply is not found. The
                        // replies seen here begin with CR LF, so the match index is at least 2.
                        if (nIndx > 0)
                        {
                            // The presence flag is read 12 characters after the "#" of "#SIMPR:".
                            // An index past the end throws, is caught below, and the status stays
                            // Unknown.
                            string strValue = strResult.Substring((nIndx + 12), 1);
                            if (strValue == "0")
                            {
                                m_eSIMStatus = SIMAuthenticationStatus.NoSIM;
                                return m_eSIMStatus;
                            }
                        }
                    }
                    //Check the PIN status...
                    strResult = SendCommand("AT+CPIN?", 2000);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        if (strResult.IndexOf("+CPIN: READY") >= 0)
                        {
                            m_eSIMStatus = SIMAuthenticationStatus.Ready; // Send SIMAuthenticationStatus.Ready for this case and in AuthenticateSIM we need to return SIMAuthenticationStatus.Success after verifying the unlocked status
                            return m_eSIMStatus;
                        }
                        else if (!bUnlockSIM && strResult.IndexOf("+CPIN: SIM PUK") >= 0)
                        {
                            //If the SIM is locked already then we need to enter the PUK to unlock the SIM...
                            m_eSIMStatus = SIMAuthenticationStatus.SIMLocked;
                            return m_eSIMStatus;
                        }
                    }
                    // If the reply was none of these, this branch still enters the PIN or PUK.
                    if (!bUnlockSIM)
                    {
                        //Now set the PIN...
                        strResult = SendCommand("AT+CPIN=" + strPIN, 2000);
                        if (!string.IsNullOrEmpty(strResult))
                        {
                            // Any other CME error leaves the status Unknown.
                            if (strResult.IndexOf("OK") >= 0)
                            {
                                m_eSIMStatus = SIMAuthenticationStatus.PINSuccess;
                            }
                            else if (strResult.IndexOf("+CME ERROR: 16") >= 0)
                            {
                                //Wrong PIN - PIN is incorrect...
                                m_eSIMStatus = SIMAuthenticationStatus.PINFailed;
                            }
                            else if (strResult.IndexOf("+CME ERROR: 12") >= 0) //Don't know if this error (SIMBusy) arises when the SIM is locked and PIN is entered
                            {
                                //The SIM is locked and you need to put the PUK to unlock the SIM...
                                m_eSIMStatus = SIMAuthenticationStatus.SIMLocked;
                            }
                        }
                        else
                        {
                            // An empty reply to the PIN entry counts as a failed PIN.
                            m_eSIMStatus = SIMAuthenticationStatus.PINFailed;
                        }
                    }
                    else
                    {
                        //If the SIM is locked then we need to use PUK to unlock the SIM, and then we need to set the new PIN
                        strResult = SendCommand(string.Format("AT+CPIN={0},{1}", strPUK, strPIN), 3000);
                        if (!string.IsNullOrEmpty(strResult) && strResult.IndexOf("OK") >= 0)
                        {
                            //The unlocking of the SIM using PUK is a success...
                            m_eSIMStatus = SIMAuthenticationStatus.PUKSuccess;
                        }
                        else
                        {
                            //The unlocking of the SIM using PUK is a failure...
                            m_eSIMStatus = SIMAuthenticationStatus.PUKFailed;
                        }
                    }
                }
                else
                {
                    throw new Exception("Could not open the port");
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            return m_eSIMStatus;
        }

        /// <summary>Initialize the internal GSM modem.
        /// </summary>
        /// <param name="eMode"></param>
        public void InitializeModem(InitializationMode eMode)
        {
            log.Debug(string.Format("InitializeModem: Started at {0}", DateTime.Now.ToString()));
            Process[] procs;
            try
            {
                #region Close Active MBN Connection
                // An active mobile-broadband connection is disconnected first, and this can take
                // up to 5 s.
                CloseActiveMBNConnection();
                #endregion

                try
                {
                    // Only the first matching process of each name is killed. A failure here is
                    // logged and initialization goes on.
                    procs = Process.GetProcessesByName("TRUUpdater");
                    if ((procs != null) && (procs.Length > 0))
                    {
                        log.Debug("Killing 'TRUUpdater.exe'");
                        procs[0].Kill();
                    }
                    procs = Process.GetProcessesByName("Watcher");
                    if ((procs != null) && (procs.Length > 0))
                    {
                        log.Debug("Killing 'Watcher.exe'");
                        procs[0].Kill();
                    }
                }
                catch(Exception ex)
                {
					AppUtilities.LogError(log, ex);
                }
                
                if (OpenModemPort())
                {
                    // Resetting to factory defaults comes first, so the later settings are applied
                    // on top of it.
                    string strCommand = "AT&F0";    //Modem manufacturer defaults
                    SendCommand(strCommand, 2000);

                    strCommand = "AT+CMEE=1";    //Turns on Mobile Equipment Error Report
                    SendCommand(strCommand, 2000);

                    strCommand = "AT+CREG=1";    //Sets flag to return Registration result. On CREG: 1,5 or CREG: 5
                    SendCommand(strCommand, 2000);

                    //Check if the PIN is required, and then set the PIN
                    if (IsPINRequired())
                    {
                        //NOTE: This code needs to be here to handle different devices...
                        using (var reg = Registry.CurrentUser.OpenSubKey(AppUtilities.SIMPinRegistryPath))
                        {
                            if (reg != null)
                            {
                                object oPIN = reg.GetValue(AppUtilities.SIMPinRegistryValueName);
                                reg.Close();
                                if (oPIN != null)
                                {
                                    strCommand = string.Format("AT+CPIN=\"{0}\"", oPIN.ToString());
                                    SendCommand(strCommand, 2000);
                                }
                            }
                        }
                    }

                    // Nothing is sent for the mode when the port could not be opened.
                    switch (eMode)
                    {
                        case InitializationMode.InternetGPRS:
                            strCommand = "AT+CGATT=1";    // Attach to GPRS
                            SendCommand(strCommand, 2000);
                            break;
                        case InitializationMode.InternetCSDDialup:
                            strCommand = "AT+COPS=0";  //Sets the operator selection to automatic
                            SendCommand(strCommand, 2000);
                            break;
                        case InitializationMode.Dialup:
                            strCommand = "AT+COPS=0";
                            SendCommand(strCommand, 3000);

                            //Setting Flow control to none...
                            strCommand = "AT+IFC=0,0";
                            SendCommand(strCommand, 2000);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("InitializeModem: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                log.Debug(string.Format("InitializeModem: Finished at {0}", DateTime.Now.ToString()));
            }
        }
        #region Serial port access

        /// <summary>Get the number of bytes to read from the serial port within the timeout
        /// </summary>
        public int BytesToRead
        {
            get
            {
                return m_spIntGsmModem.BytesToRead;
            }
        }

        /// <summary>Read from the serial port
        /// </summary>
        /// <param name="arrByteBuffer"></param>
        /// <param name="offset"></param>
        /// <param name="nCount"></param>
        /// <returns></returns>
        public int Read(byte[] arrByteBuffer, int offset, int nCount)
        {
            int nBytesRead = 0;
            try
            {

                    // This uses the port's 2000 ms ReadTimeout. A timeout or any other error is
                    // logged and reported as 0 bytes read.
                    nBytesRead = m_spIntGsmModem.Read(arrByteBuffer, offset, nCount);

            }
            catch (Exception ex)
            {
				AppUtilities.LogError(log, ex);
            }
            return nBytesRead;
        }

        /// <summary>Write text to the serial port
        /// </summary>
        /// <param name="strText"></param>
        public void Write(string strText)
        {
            try
            {

                    // A write error is logged and not passed on, so callers cannot tell it failed.
                    m_spIntGsmModem.Write(strText);

            }
            catch (Exception ex)
            {
				AppUtilities.LogError(log, ex);
            }
        }

        #endregion

        #region Realtime device connection

	    /// <summary>Realtime device connection type
	    /// </summary>
	    public RealtimeDeviceConnectionType Type
	    {
		    get {return RealtimeDeviceConnectionType.InternalGSM;}
	    }

	    #endregion

	    #region class member variables
        /// <summary>
        /// The power state, handles and port are runtime-only, and only UseUMTS is serialized.
        /// </summary>
        [XmlIgnore]
        bool m_bIsModemInStableState = true;
        /// <summary>Class member variables
        /// </summary>
        [XmlIgnore]
        static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>Wait handle when writing a command to the modem
        /// </summary>
        [XmlIgnore]
        AutoResetEvent m_waitHandleAtCmd = new AutoResetEvent(false);
        /// <summary>Wait handle when switching the modem ON or OFF
        /// </summary>
        [XmlIgnore]
        AutoResetEvent m_waitHandleSwitchModem = new AutoResetEvent(false);
        /// <summary>Wait handle when active internet connection has disconnected
        /// </summary>
        [XmlIgnore]
        AutoResetEvent m_waitHandleActiveConnDisconnected = new AutoResetEvent(false);
        /// <summary>Is the modem ON and active
        /// </summary>
        [XmlIgnore]
        bool m_bIsModemOn;
        /// <summary>Use the UMTS connection for GPRS.
        /// </summary>
        [XmlElement("UseUMTS")]
        bool m_bUseUMTS = true;
        /// <summary>modem/device name
        /// </summary>
        [XmlIgnore]
        static string m_strModemName = null;
        /// <summary>Modem port check
        /// </summary>
        [XmlIgnore]
        static bool m_bCheckedModemPort = false;
        /// <summary>Internal modem serial port
        /// </summary>
        [XmlIgnore]
        static SerialPort m_spIntGsmModem = null;
        /// <summary>Is modem port being closed
        /// </summary>
        [XmlIgnore]
        bool m_bIsClosingPort = false;
        /// <summary>Event handler for serial port data received
        /// </summary>
        [XmlIgnore]
        SerialDataReceivedEventHandler m_evhSerialDataReceived;
        /// <summary>SIM status
        /// </summary>
        [XmlIgnore]
        SIMAuthenticationStatus m_eSIMStatus = SIMAuthenticationStatus.Unknown;
        #endregion

        #region Static\ IMPORT Functions
        /// <summary>
        /// Get or set a peripheral setting (integer)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isGet"></param>
        /// <param name="setting"></param>
        /// <param name="settingValue"></param>
        /// <returns></returns>
        [DllImport("PtxSdkCommon.dll", SetLastError = true)]
        private static extern uint PeripheralSetting(int type, bool isGet, int setting, ref int settingValue);

        /// <summary>
        /// PIO peripheral type
        /// </summary>
        internal class PeripheralType
        {
            /// <summary>Unknown
            /// </summary>
            public const int Unknown = 0;
            /// <summary>Internal Bluetooth
            /// </summary>
            public const int InternalBluetooth = 1;
            /// <summary>Internal GSM
            /// </summary>
            public const int InternalGSM = 2;
            /// <summary>PCMCIA Slot
            /// </summary>
            public const int PCMCIA_Slot0 = 3;
            /// <summary>PCMCIA Slot 1
            /// </summary>
            public const int PCMCIA_Slot1 = 4;
            /// <summary>Peripheral type for SD-MMC card (sdcard1:)
            /// </summary>
            public const int SDMMC_Slot = 5;
        }

        /// <summary>PIO peripheral power mode.
        /// </summary>
        internal class PeripheralPowerMode
        {
            /// <summary>Always On
            /// </summary>
            public const int AlwaysOn = 3;
            /// <summary>Always Off
            /// </summary>
            public const int AlwaysOff = 0;
            /// <summary>Off follow suspend
            /// </summary>
            public const int OffFollowSuspend = 1;
            /// <summary>Off after ON for 5 minutes
            /// </summary>
            public const int OffAfterOnFor5Minutes = 4;
            /// <summary>Off after ON for 15 minutes
            /// </summary>
            public const int OffAfterOnFor15Minutes = 5;
            /// <summary>Off after ON for 30 minutes
            /// </summary>
            public const int OffAfterOnFor30Minutes = 6;
            /// <summary>Off after ON for 60 minutes
            /// </summary>
            public const int OffAfterOnFor60Minutes = 2;
            /// <summary>Off after ON for 120 minutes
            /// </summary>
            public const int OffAfterOnFor120Minutes = 7;
        }

        /// <summary>Psion peripheral setting modes
        /// </summary>
        internal class PsionPeripheralSetting
        {
            /// <summary>Enable
            /// </summary>
            public const int Enable = 0;
            /// <summary>Power mode
            /// </summary>
            public const int PowerMode = 1;
        }
        #endregion

        #region MbnConnection class

        /// <summary>Event handler class for MBNConnection
        /// </summary>
        internal class MbnConnectionEvents : IMbnConnectionEvents
        {
            /// <summary>Event delegate for device disconnected
            /// </summary>
            public delegate void OnDisconnectedEventHandler();
            /// <summary>Event event for device disconnected
            /// </summary>
            public event OnDisconnectedEventHandler OnDisconnected;

            /// <summary>OnConnectComplete
            /// </summary>
            /// <param name="newConnection"></param>
            /// <param name="requestID"></param>
            /// <param name="status"></param>
            public void OnConnectComplete(IMbnConnection newConnection, uint requestID, int status)
            {
 
            }

            /// <summary>OnConnectStateChange
            /// </summary>
            /// <param name="newConnection"></param>
            public void OnConnectStateChange(IMbnConnection newConnection)
            {
 
            }

            /// <summary>OnDisconnectComplete
            /// </summary>
            /// <param name="newConnection"></param>
            /// <param name="reqeustID"></param>
            /// <param name="status"></param>
            public void OnDisconnectComplete(IMbnConnection newConnection, uint reqeustID, int status)
            {
                // This fires for every completed disconnect, whatever its status.
                if (OnDisconnected != null)
                    OnDisconnected();
            }

            /// <summary>OnVoiceCallStateChange
            /// </summary>
            /// <param name="newConnection"></param>
            public void OnVoiceCallStateChange(IMbnConnection newConnection)
            {
                
            }            
        }
        #endregion

        #region Constants

        /// <summary>Open file only if it exists http://msdn.microsoft.com/en-us/library/aa363858(VS.85).aspx
        /// </summary>
        [XmlIgnore]
        const int OPEN_EXISTING = 3;
        /// <summary>File_Any_Access http://msdn.microsoft.com/en-us/library/aa363858(VS.85).aspx
        /// </summary>
        const int FILE_ANY_ACCESS = 0;
        /// <summary>File_Share_Read
        /// </summary>
        const int FILE_SHARE_READ = 1;
        /// <summary>File_Share_Write
        /// </summary>
        const int FILE_SHARE_WRITE = 2;
        /// <summary>Invalid_Handle_Value
        /// </summary>
        const int INVALID_HANDLE_VALUE = -1;
        /// <summary>Generic_Write
        /// </summary>
        const int GENERIC_WRITE = 0x40000000;
        /// <summary>IOCTL_PIO_GSM_GET_VERSION
        /// </summary>
        const int IOCTL_PIO_GSM_GET_VERSION = 17;
        /// <summary>File_Flag_Overlapped
        /// </summary>
        const int FILE_FLAG_OVERLAPPED = 0x40000000;
        /// <summary>IOCTL_PIO_GSM_MDM_ON_SEQUENCE
        /// </summary>
        const int IOCTL_PIO_GSM_MDM_ON_SEQUENCE = 10;
        /// <summary>IOCTL_PIO_GSM_MDM_OFF_SEQUENCE
        /// </summary>
        const int IOCTL_PIO_GSM_MDM_OFF_SEQUENCE = 11;
        /// <summary>Generic_Read
        /// </summary>
        private const int GENERIC_READ = unchecked((int)0x80000000);
        #endregion

        #region Private methods
        static void InitializeModemPort()
        {
            try
            {
                string strPortName = "";
                log.Debug("Trying to get the internal GMS Modem port");
                // Modems are searched through WMI, and each one must also be known to RAS to be
                // kept.
                ManagementObjectSearcher mosModems = new ManagementObjectSearcher("SELECT Name, AttachedTo FROM Win32_POTSModem");
                ManagementObjectCollection mocModems = mosModems.Get();
                int nCount = mocModems.Count;
                log.Debug(string.Format("Found {0} modems", nCount));

				RasDeviceInfo rasDeviceInfo;

				foreach (ManagementObject clsModem in mocModems)
				{
				    // The name is stored before the RAS check, so a skipped modem can still be the
				    // last name held.
				    m_strModemName = clsModem["Name"].ToString();
				    strPortName = clsModem["AttachedTo"].ToString();

					try
					{
						log.DebugFormat("Trying to get the RASDeviceInfo for modem '{0}'.", m_strModemName);
						rasDeviceInfo = RasClient.GetDevice(m_strModemName, "modem");
                        if (rasDeviceInfo == null)
						{
                            throw new Exception("RasClient cannot find the device.");
						}
					}
					catch (Exception ex)
					{
                        log.Debug(ex);
                        log.DebugFormat("Failed to get RASDeviceInfo for modem '{0}'. This modem will be ignored.", m_strModemName);
						continue;
					}

                    // Every accepted modem replaces the port object, so the last one checked is
                    // kept unless a probe breaks out early.
                    m_spIntGsmModem = new SerialPort(strPortName);

                    SetInternalModemProperties();

                    // With a single modem, no probe is sent and the port is kept unopened. With
                    // several, the first to answer "OK" is kept.
                    if (nCount > 1)
                    {
                        //Check the modem only if there is more an one modem...
                        try
                        {
                            log.Debug(string.Format("Checking modem '{0}' on port '{1}0'", m_strModemName, strPortName));
                            m_spIntGsmModem.Open();
                            m_spIntGsmModem.Write("AT" + "\r");
                            // The reply to the probe is read once, after a fixed 500 ms.
                            Thread.Sleep(500);
                            string strRes = m_spIntGsmModem.ReadExisting();
                            m_spIntGsmModem.Close();
                            log.Debug("Response from modem: " + strRes);
                            if (strRes.Contains("OK"))
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
							AppUtilities.LogError(log, ex);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static void SetInternalModemProperties()
        {
            try
            {
                m_spIntGsmModem.BaudRate = 115200;
                m_spIntGsmModem.Handshake = Handshake.None;
                m_spIntGsmModem.NewLine = "\r\n";
                m_spIntGsmModem.Encoding = Encoding.ASCII;
                m_spIntGsmModem.WriteTimeout = 2000;
                m_spIntGsmModem.ReadTimeout = 2000;
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>Hide the SIM PIN and PUK of a command before it is logged
        /// </summary>
        /// <param name="strCommand"></param>
        /// <returns></returns>
        static string MaskCommand(string strCommand)
        {
            // Any command starting with AT+CPIN= is masked, whatever its case, so PIN and PUK
            // values never reach the log.
            if (strCommand != null && strCommand.StartsWith("AT+CPIN=", StringComparison.OrdinalIgnoreCase))
                return "AT+CPIN=****";
            return strCommand;
        }

        private void CloseActiveMBNConnection()
        {
            try
            {
                log.Debug("Checking for active MBN connections");

                IMbnConnectionManager icmMngr = new MbnConnectionManagerClass() as IMbnConnectionManager;

                IConnectionPointContainer cpCntr = (IConnectionPointContainer)icmMngr;
                Guid riid = typeof(IMbnConnectionEvents).GUID;
                IConnectionPoint cpPoint = default(IConnectionPoint);
                
                // Events are subscribed so the disconnect wait below can end early. The cookie is
                // never used to unsubscribe.
                cpCntr.FindConnectionPoint(ref riid, ref cpPoint);
                MbnConnectionEvents ceMngrEvents = new MbnConnectionEvents();
                ceMngrEvents.OnDisconnected += new MbnConnectionEvents.OnDisconnectedEventHandler(mbnConnectionEvents_OnDisconnected);
                uint nCookie = new uint();
                cpPoint.Advise(ceMngrEvents, out nCookie);

                IMbnConnection[] arrMbnConnections;
                arrMbnConnections = icmMngr.GetConnections();

                foreach (IMbnConnection imc in arrMbnConnections)
                {
                    string strActivationErrorContext = "";
                    MBN_ACTIVATION_STATE activationState;
                    imc.GetConnectionState(out activationState, out strActivationErrorContext);
                    if (activationState == MBN_ACTIVATION_STATE.MBN_ACTIVATION_STATE_ACTIVATED)
                    {
                        m_waitHandleActiveConnDisconnected.Reset();
                        log.Debug("Trying to disconnect the active MBN connection.");
                        uint nDiscReqID = new uint();
                        imc.Disconnect(out nDiscReqID);
                        // The wait is capped at 5 s per active connection, and it goes on whether
                        // or not the disconnect has finished.
                        m_waitHandleActiveConnDisconnected.WaitOne(5000);
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>Active MBN connection has been disconnected
        /// </summary>
        void mbnConnectionEvents_OnDisconnected()
        {
            log.Debug("Completed disconnecting the active MBN connection.");
            m_waitHandleActiveConnDisconnected.Set();
        }

        /// <summary>Close the serial port.
        /// </summary>
        private void CloseSerialPort()
        {
            try
            {
                // A close already in progress is skipped, and the flag also blocks OpenModemPort
                // while set.
                if (!m_bIsClosingPort)
                {
                    m_bIsClosingPort = true;
                    if (m_spIntGsmModem.IsOpen)
                    {
                        try
                        {
                            //Flush input buffer...
                            m_spIntGsmModem.DiscardInBuffer();
                        }
                        catch
                        {
                        }
                        try
                        {
                            //Flush the output buffer...
                            m_spIntGsmModem.DiscardOutBuffer();
                        }
                        catch
                        {
                        }

                        // The port is closed between two 500 ms pauses.
                        Thread.Sleep(500);
                        m_spIntGsmModem.Close();
                        Thread.Sleep(500);
                        log.Debug("CloseSerialPort() : Finished closing serial port");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("CloseSerialPort: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                m_bIsClosingPort = false;
            }
        }

        /// <summary>Event handler for serial port data received                 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_spIntGsmModem_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Only character data wakes SendCommand, while end-of-file events are ignored.
                if (e.EventType == SerialData.Chars)
                {
                    m_waitHandleAtCmd.Set();
                }
            }
            catch (Exception ex)
            {
                log.Error("m_spIntGsmModem_DataReceived: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }

        /// <summary>Switch the modem state ON or OFF
        /// </summary>
        /// <param name="bOn"></param>
        private void SwitchGSMModemState(bool bOn)
        {
            IntPtr hPIOHandle = (IntPtr)INVALID_HANDLE_VALUE;
            try
            {
                // While the power sequence runs, the modem is marked unstable.
                m_bIsModemInStableState = false;
                Win32.SECURITY_ATTRIBUTES secAttributes = new Win32.SECURITY_ATTRIBUTES();
                // OPEN_EXISTING is also passed where the share mode goes, and its value 3 means
                // read and write sharing there.
                hPIOHandle = Win32.CreateFile("PIO1:", GENERIC_READ | GENERIC_WRITE, OPEN_EXISTING,
                    ref secAttributes, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);

                int nIOCtl = bOn ? IOCTL_PIO_GSM_MDM_ON_SEQUENCE : IOCTL_PIO_GSM_MDM_OFF_SEQUENCE;

                if (hPIOHandle != (IntPtr)INVALID_HANDLE_VALUE)
                {
                    //Switch the GSM Modem...
                    int bytesRead = 0;
                    Win32.OVERLAPPED ovDeviceIO = new Win32.OVERLAPPED();
                    int bSuccess = Win32.DeviceIoControl(hPIOHandle, nIOCtl,
                        IntPtr.Zero, 0, IntPtr.Zero, 0, ref bytesRead, ref ovDeviceIO);
                    // Switching off always sets the modem off, even if the call fails. Switching
                    // on counts only when DeviceIoControl returns nonzero.
                    m_bIsModemOn = (bOn && (bSuccess != 0)) ? true : false;
                }
                
            }
            catch (Exception ex)
            {
                log.Error("SwitchGSMModemState: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            finally
            {
                m_bIsModemInStableState = true;
                //Close the PIO Handle...
                try
                {
                    if (hPIOHandle != (IntPtr)INVALID_HANDLE_VALUE)
                        Win32.CloseHandle(hPIOHandle);
                }
                catch (Exception ex)
                {
                    log.Error("CloseHandle: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                }
            }
        }
        

        #endregion
    }

	#endregion

}
