/*
 * Manages the link to a GNSS receiver: it opens and closes the port, checks the license and the
 * antenna against the version the receiver reports, sends setup commands and splits incoming bytes
 * into binary or NMEA messages. Port must be set before Connect, which opens m_ComPort1, caches
 * the version in m_Version, configures the antenna for the sensor type, runs SetupDataLogs, starts
 * the interfaces, attaches data events and starts the periodic timer. OnSerialDataReceived
 * searches incoming bytes for one of two header patterns within a time limit and passes complete
 * frames on. Disconnect tears this down and clears the cached version, so Name, SerialNumber and
 * FirmwareVersion read it again when next used.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using ALRINOR.Zeno;
using ALRINOR.Zeno.Ports;
using ALRINOR.SystemUtilities;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.GNSS.NMEA;

namespace ALRINOR.Zeno.GNSS.Devices
{
    // Supported devices
    // - Novatel OEM615	(GG03)
    // - ME4GIS 			(GG02)
    // - ME4GIS 550M 	(GG02 with 5 Hz)
    //
    internal partial class GNSSNovatelDevice
    {
        #region Private Constants

        /// <summary>
        /// Time budget for each of the two read phases in OnSerialDataReceived, measured from the
        /// start of the phase rather than per byte.
        /// </summary>
        private const long c_lTimeout = 1000;    //... ms
        #endregion

        #region Methods

        /// <summary>
        /// Runs in two phases. It first reads byte by byte until the whole binary or NMEA header
        /// pattern has matched. It then either reads the rest of the NMEA line or reads a binary
        /// frame whose total length is worked out from its own bytes. Only a frame of exactly that
        /// length is passed to OnBinaryMessage. All exceptions end at the outer catch, so a bad
        /// burst is logged and dropped.
        /// </summary>
        private void OnSerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                log.DebugFormat(this.GetType().Name + "::OnSerialDataReceived: [{0}/{1}]", m_ComPort1.BytesToRead, Thread.CurrentThread.ManagedThreadId);

                // iFoundHeader counts the consecutive bytes matched so far against whichever
                // pattern started the match. bIsBinary[0] marks the binary pattern and
                // bIsBinary[1] the NMEA pattern, and at most one of them is set at a time.
                int iFoundHeader = 0;
                int i = 0;
                bool bHeaderFound = false;
                bool[] bIsBinary = { false, false };
                long lTimeStart = 0;
                // Pattern lengths, indexed like bIsBinary, so a match is complete once
                // iFoundHeader reaches the entry for the active pattern.
                int[] iHeaderSize = { s_byHeaderBin.Length, s_strHeaderNMEA.Length };

                // Start Timeout
                lTimeStart = SysUtil.GetTickCount();

                // The loop ends through a break once a pattern is fully matched, or when
                // bHeaderFound is set, which here means the time ran out and not that a header was
                // found.
                while (!bHeaderFound)
                {
                    byte byVal = 0;
                    bool bResult = false;

                    // A failed ReadByte, for example a read timeout, is swallowed and leaves
                    // bResult false, so the loop keeps retrying until the elapsed-time check ends
                    // it.
                    try
                    {
                        // Check for Timeout
                        if (!CanProceed())
                            return;

                        // Read until error
                        byVal = (byte)m_ComPort1.ReadByte();
                        bResult = true;
                    }
                    catch (System.Exception)
                    {
                    }

                    // Check for Timeout
                    long lTime = SysUtil.GetTickCount() + 1;
                    // Elapsed time with a tick-count wrap handled. For example, with lTimeStart =
                    // Int32.MaxValue - 100 and lTime = 50 after the wrap, the delta is 50 + 100 =
                    // 150 ms.
                    long lDeltaTime = lTime >= lTimeStart ? lTime - lTimeStart : lTime + (Int32.MaxValue - lTimeStart);

                    // This is the timeout exit. A byte read in the same pass is discarded.
                    if (lDeltaTime >= c_lTimeout)
                    {
                        bHeaderFound = true;
                    }
                    else if (bResult)
                    {
                        if (iFoundHeader == 0)
                        {
                            // The binary first byte is tested first, so if both patterns began
                            // with the same byte, only the binary pattern would be tracked.
                            if (byVal == s_byHeaderBin[0])
                            {
                                bIsBinary[0] = true;
                                iFoundHeader++;
                            }
                            else if (byVal == s_strHeaderNMEA[0])
                            {
                                bIsBinary[1] = true;
                                iFoundHeader++;
                            }
                        }
                        else
                        {
                            // The byte must continue the pattern already chosen, at position
                            // iFoundHeader.
                            if ((bIsBinary[0] && byVal == s_byHeaderBin[iFoundHeader]) || (bIsBinary[1] && byVal == s_strHeaderNMEA[iFoundHeader]))
                            {
                                iFoundHeader++;

                                // The loop breaks before the completing byte is stored, so the
                                // buffer holds the header only partly. For that reason the header
                                // is copied back in full before the binary frame is read.
                                if (bIsBinary[0] && iFoundHeader >= iHeaderSize[0])
                                {
                                    break;
                                }
                                else if (bIsBinary[1] && iFoundHeader >= iHeaderSize[1])
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // A mismatch drops the partial match. The current byte is then
                                // only stored and is not tested as a new first byte.
                                bIsBinary[0] = false;
                                bIsBinary[1] = false;
                                iFoundHeader = 0;
                            }
                        }

                        // Every byte read before the completing one, including bytes that precede
                        // a match, is stored from index 0 onward. For a binary frame these are
                        // overwritten when the header is copied back.
                        m_byBuffer1[i++] = byVal;
                    }
                }

                // Reached only through the timeout path, because a full match leaves the loop with
                // break while bHeaderFound is still false.
                if (bHeaderFound)
                {
                    log.Error("binary message retrieval timed out: (" + this.GetType().Name + "::OnSerialDataReceived)");
                    return;
                }

                // Checked again because the header search may have taken up to c_lTimeout.
                if (!CanProceed())
                    return;

                // The header bytes were consumed while matching, so they are put back in front of
                // the rest of the sentence. ReadLine stops at the "\r\n" set as NewLine in the
                // Port setter.
                if (bIsBinary[1])
                {
                    OnNMEAMessage(s_strHeaderNMEA + m_ComPort1.ReadLine());
                }
                else if (bIsBinary[0])
                {
                    // Copy Header
                    for (i = 0; i < s_byHeaderBin.Length; i++)
                    {
                        // The header is rewritten from index 0, so the frame always starts at the
                        // beginning of the buffer. When this loop ends, i equals the header
                        // length.
                        m_byBuffer1[i] = s_byHeaderBin[i];
                    }

                    // Read length of message
                    byte byLength = (byte)m_ComPort1.ReadByte();
                    // The byte after the header is stored at index header length. It also seeds
                    // usMsgLength.
                    m_byBuffer1[i++] = byLength;

                    // bHeaderFound is reused as the timeout flag for the frame-reading phase, with
                    // a fresh start time.
                    bHeaderFound = false;
                    UInt16 usMsgLength = (UInt16)byLength;

                    // Start Timeout
                    lTimeStart = SysUtil.GetTickCount();

                    // Process message
                    while (!bHeaderFound && i < usMsgLength && i < MSG_BUFFER_SIZE)
                    {
                        bool bResult = false;

                        try
                        {
                            // Check for Timeout
                            if (!CanProceed())
                                return;

                            // Read until error
                            byLength = (byte)m_ComPort1.ReadByte();
                            bResult = true;
                        }
                        catch (System.Exception)
                        {
                        }

                        // Check for Timeout
                        long lTime = SysUtil.GetTickCount() + 1;
                        long lDeltaTime = lTime >= lTimeStart ? lTime - lTimeStart : lTime + (Int32.MaxValue - lTimeStart);

                        if (lDeltaTime >= c_lTimeout)
                        {
                            bHeaderFound = true;
                        }
                        else if (bResult)
                        {
                            // Bytes are appended until i reaches usMsgLength, the buffer cap
                            // MSG_BUFFER_SIZE is reached, or time runs out.
                            m_byBuffer1[i++] = byLength;

                            // Once bytes 8 and 9 have arrived, the 16-bit value they hold is added
                            // to the length. This happens once, because i passes 10 only once.
                            if (i == 10)
                            {
                                unsafe
                                {
                                    fixed (Byte *pByte = &m_byBuffer1[8])
                                    {
                                        // The two bytes are read as a UInt16 in machine byte order
                                        // through a pointer, which needs the unsafe block and the
                                        // fixed pin. For example, a seed byte of 28 and a value of
                                        // 100 at bytes 8–9 give 28 + 100 = 128 before the CRC is
                                        // added.
                                        usMsgLength += *(UInt16 *)pByte;
                                    }
                                }

                                // With the 4 CRC bytes the example total becomes 132, so the loop
                                // reads until i reaches 132.
                                usMsgLength += 4;	//... CRC
                            }
                        }
                    }

                    // The frame is delivered only when exactly usMsgLength bytes are held. It is
                    // copied into a new array so that the next event can reuse m_byBuffer1 without
                    // changing the delivered message.
                    if (usMsgLength > 0 && i == usMsgLength)
                    {
                        byte[] byAllocatedData = new byte[usMsgLength];
                        Array.Copy(m_byBuffer1, byAllocatedData, usMsgLength);
                        OnBinaryMessage(byAllocatedData);
                    }
                    else if (bHeaderFound)
                    {
                        // The length was not reached before the frame-phase timeout.
                        log.Error("binary message retrieval timed out: (" + this.GetType().Name + "::OnSerialDataReceived)");
                    }
                    else
                    {
                        // Reached when the loop stopped without a timeout and without reaching the
                        // length, for example when the buffer cap ended it or when the seeded
                        // length was already below the bytes held.
                        log.Error("invalid binary message received: (" + this.GetType().Name + "::OnSerialDataReceived)");
                        String strData = string.Format("Data[{0}/{1}]: ", usMsgLength, i);

                        if (i > 0)
                        {
                            byte[] byUnicodeData = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, m_byBuffer1, 0, i);
                            strData += new String(Encoding.Unicode.GetChars(byUnicodeData));
                        }
                    }
                }
                else
                {
                    log.Error("unkown or invalid serial data format received (" + this.GetType().Name + "::OnSerialDataReceived)");

                    String strData = "Data: ";

                    if (i > 0)
                    {
                        byte[] byUnicodeData = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, m_byBuffer1, 0, i);
                        strData += new String(Encoding.Unicode.GetChars(byUnicodeData));
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches ReadLine and the length-byte ReadByte, which sit outside the inner try
                // blocks. The message is dropped.
                log.Error("Exception in OnSerialDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends a fixed series of configuration and log commands, each waiting up to
        /// COMMAND_RESPONSE_TIMEOUT, and ignores their responses. It then sends any extra commands
        /// from an optional file and finally saveconfig. Connect and Reset both call it, so it must
        /// work on a freshly connected or freshly reset receiver.
        /// </summary>
        private void SetupDataLogs()
        {
            // The GS0506 sensor type gets a status log setup. Every other type gets a satellite
            // log and tracking commands instead.
            if (m_eSensorType == GNSSSensorType.GS0506)
            {
                SendCommand("statusconfig set status 0x20", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("statusconfig clear status 0x20", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("log rxstatusb onchanged", COMMAND_RESPONSE_TIMEOUT);
            }
            else
            {
                SendCommand("log bestsatsb ontime 1", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("forcegpsl2code p", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("forceglol2code p", COMMAND_RESPONSE_TIMEOUT);
                SendCommand("rtktrackingcontrol auto", COMMAND_RESPONSE_TIMEOUT);
            }
            
            SendCommand("dynamics air", COMMAND_RESPONSE_TIMEOUT);
            SendCommand("sbascontrol disable auto 0 none", COMMAND_RESPONSE_TIMEOUT);
            SendCommand("log psrdopb ontime 1", COMMAND_RESPONSE_TIMEOUT);
            SendCommand("log bestposb ontime 1", COMMAND_RESPONSE_TIMEOUT);

            // This is an exact equality test, so only a pure GPS result selects "gp". GPS |
            // Glonass, or Unknown when the version is not cached yet, sends "auto".
            if (SupportedSatelliteSystems == GNSSSystemFlag.GPS)
            {
                SendCommand("nmeatalker gp", COMMAND_RESPONSE_TIMEOUT);
            }
            else
            {
                SendCommand("nmeatalker auto", COMMAND_RESPONSE_TIMEOUT);
            }

            // Optional logfile
            try
            {
                // The folder path is built from ApplicationDataFolder and m_strDirSep, and the
                // file name c_strNovatelConfigLogFile is appended on the next line.
                string strLoggingConfigLogFile = SysUtil.ApplicationDataFolder + m_strDirSep
                                            + "." + m_strDirSep
                                            + "Alrinor Geosystems" + m_strDirSep
                                            + "Zeno" + m_strDirSep
                                            + "Logging" + m_strDirSep;

                strLoggingConfigLogFile += c_strNovatelConfigLogFile;
                // Without the file the extra commands are skipped silently. Any I/O exception is
                // swallowed by the empty catch, so SetupDataLogs still reaches saveconfig.
                if (File.Exists(strLoggingConfigLogFile))
                {
                    using (StreamReader sr = new StreamReader(strLoggingConfigLogFile))
                    {
                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Blank or whitespace-only lines are skipped. Every other line is sent
                            // verbatim as a command.
                            if (line != null && line.Trim().Length > 0)
                            {
                                string strMessage;
                                // Each extra command waits 4000 ms. A failed response shows a
                                // modal message box, which blocks this thread until it is
                                // dismissed, and then the next line is processed.
                                if (!CheckResponse(SendCommand(line, 4000), out strMessage))
                                {
                                    MessageBox.Show(String.Format("Could not setup extra data log {0}!\r\n Error: {1}", line, strMessage));
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            // Save configuration
            SendCommand("saveconfig", COMMAND_RESPONSE_TIMEOUT);
        }

        /// <summary>
        /// Closes the port on suspend and reopens it on resume. Connect subscribes this handler and
        /// Disconnect removes it.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                if (e.Mode == PowerModes.Suspend)
                {
                    log.Info("Power OFF");
                    if (m_ComPort1 != null && m_ComPort1.IsOpen)
                    {
                        m_ComPort1.Close();
                        // The flag records that this handler closed the port, so a resume does not
                        // reopen a port that Disconnect had closed.
                        m_bPortClosedAutomatically = true;
                    }
                }
                else if (e.Mode == PowerModes.Resume)
                {
                    log.Info("Power ON");
                    if (m_bPortClosedAutomatically && m_ComPort1 != null && !m_ComPort1.IsOpen)
                    {
                        // The 5 s sleep runs on the thread that raises the power event, before the
                        // port is reopened.
                        Thread.Sleep(5000);
                        m_ComPort1.Open();
                        m_bPortClosedAutomatically = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // If Open throws, m_bPortClosedAutomatically stays true, so a later resume tries
                // to reopen the port again.
                log.Error("SystemEvents_PowerModeChanged Exception: " + ex.Message);
            }
        }
        #endregion

        #region IAlrinorLicense members
        /// <summary>
        /// Only stores the license values, and nothing is checked here. Connect calls CheckLicense
        /// and SupportedSatelliteSystems calls CheckOption.
        /// </summary>
        public void SetLicense(ProductType eProductType, LicenseType eLicenseType, Options eOptions, DateTime dtExpirationDate)
        {
            m_eOptions = eOptions;
            m_eProductType = eProductType;
            m_eLicenseType = eLicenseType;
            m_dtExpirationDate = dtExpirationDate;
        }
        #endregion

        #region IGNSSDeviceEvents Members
        /// <summary>
        /// These events are raised inside try blocks with empty catches, so a subscriber's
        /// exception cannot stop Connect or Disconnect.
        /// </summary>
        public event GNSSDeviceEvents.OnConnectEventHandler OnConnect;
        public event GNSSDeviceEvents.OnConnectedEventHandler OnConnected;
        public event GNSSDeviceEvents.OnDisconnectEventHandler OnDisconnect;
        public event GNSSDeviceEvents.OnDisconnectedEventHandler OnDisconnected;
        #endregion

        #region ISurveyDeviceInfo Members
        /// <summary>
        /// Loads the version on first use when none is cached and maps text in its hardware and
        /// model strings to a display name. The result is an empty string when the version is null
        /// or no rule matches.
        /// </summary>
        public string Name
        {
            get 
			{
                string strName = "";

                if (m_Version == null)
                {
                    m_Version = GetVersion();
                }

                if (m_Version != null)
                {
                    // Hardware strings are tested in this order, and the first match decides.
                    if (m_Version.strHardwareVersion.IndexOf("GSPE1") >= 0)
                    {
                        strName = "GS05/06";
                    }
                    else if (m_Version.strHardwareVersion.IndexOf("ME4GIS") >= 0)
                    {
                        // A model containing "ME4GIS" wins over one containing "550". If the model
                        // holds neither, the name stays empty.
                        if (m_Version.strModel.IndexOf("ME4GIS") >= 0)
                        {
                            strName = "GG02 plus";
                        }
                        else if (m_Version.strModel.IndexOf("550") >= 0)
                        {
                            strName = "GG02 plus 5Hz";
                        }
                    }
                    else if (m_Version.strHardwareVersion.IndexOf("OEM615") >= 0)
                    {
                        // For this hardware the name also depends on m_eSensorType. Any other
                        // sensor type leaves the name empty.
                        if (m_eSensorType == GNSSSensorType.GG03)
                        {
                            if (m_Version.strModel.IndexOf("550") < 0)
                            {
                                strName = "GG03";
                            }
                            else
                            {
                                strName = "GG03 5Hz";
                            }
                        }
                        else if (m_eSensorType == GNSSSensorType.CS25GNSS)
                        {
                            strName = "CS25 GNSS";
                        }
                    }
                    else
                    {
                        strName = "";
                    }
                }

                return strName;
            }
        }
        #endregion

        #region ISurveyDevice Members
        /// <summary>
        /// Assigning a port closes any open previous port and resets the state cached from it. The
        /// new port is given "\r\n" line endings, which OnSerialDataReceived's ReadLine relies on,
        /// and ASCII encoding.
        /// </summary>
        public IVirtualPort Port
        {
            get 
			{
                return m_ComPort1;
			}
            set
            {
                if (m_ComPort1 != null && m_ComPort1.IsOpen)
                    m_ComPort1.Close();

                // The cached version and prompt belong to the previous device, so they are cleared
                // to be fetched again through the new port.
                m_Version = null;
                m_strNovatelPrompt = String.Empty;
                m_ComPort1 = value;

                if (m_ComPort1 != null)
                {
                    m_ComPort1.NewLine = "\r\n";
                    m_ComPort1.Encoding = Encoding.ASCII;

                    // A per-port log file name is derived only when the port has none of its own
                    // and a template is set in m_strLogfile.
                    if (String.IsNullOrEmpty(m_ComPort1.Logfile) && !String.IsNullOrEmpty(m_strLogfile))
                    {
                        string strFileName = m_strLogfile;
                        // For an ISerialPort its own PortName is used, otherwise the IVirtualPort
                        // name.
                        string strPort = m_ComPort1 is ISerialPort ? (m_ComPort1 as ISerialPort).PortName : m_ComPort1.PortName;

                        // Changing type from "COMn:" to "pn
                        if (String.IsNullOrEmpty(strPort))
                            strPort = "p1";
                        else
                            strPort = String.Format("{0}", strPort.Substring(0, strPort.Length - ((strPort.EndsWith(":") ? 1 : 0)))).ToLower();

                        // add log extenstion for differentiate ports
                        int iExt = strFileName.LastIndexOf('.');
                        // The port tag goes before the last dot, or is followed by ".log" when
                        // there is no dot after position 0. For example, "gnss.log" with port
                        // "COM3:" becomes "gnss.com3.log", "gnss" becomes "gnss.com3.log", and an
                        // empty port name gives "gnss.p1.log".
                        if (iExt > 0)
                            m_ComPort1.Logfile = strFileName.Insert(iExt, String.Format(".{0}", strPort));
                        else
                            m_ComPort1.Logfile = strFileName + String.Format(".{0}.log", strPort);
                    }
                }
            }
        }
        #endregion

        #region ISurveyDeviceConfiguration members
        /// <summary>
        /// Connects in a fixed order: raise OnConnect, check the license, reopen m_ComPort1, read
        /// the version, validate and set up the antenna for m_eSensorType, configure logs and
        /// interfaces, attach data events, start the timer and raise OnConnected. Any exception
        /// closes the port, clears m_bConnected and is rethrown, so the caller sees the failure. A
        /// null Port fails at the IsOpen check and takes the same path.
        /// </summary>
        public void Connect()
        {
            log.Debug("Connect():");

            try
            {
                try
                {
                    if (OnConnect != null)
                        OnConnect();
                }
                catch { }

                // Check License
                if (!CheckLicense())
                    throw new Exception("Not Licensed!");

                // Connection First!
                if (m_ComPort1.IsOpen)
                    m_ComPort1.Close();

                // A secondary port from a previous connection is closed and dropped. It is
                // recreated below only for the GS0506 sensor type.
                if (m_ComPort2 != null && m_ComPort2.IsOpen)
                {
                    m_ComPort2.Close();
                    m_ComPort2 = null;
                }

                SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
                m_ComPort1.Open();
                // The flag is set before setup, so IsConnected is already true for the steps that
                // follow.
                m_bConnected = true;

                ResetAntennaLogs();

                // Reading sensor version
                m_Version = GetVersion();

                // The version must map to a known antenna code. For CS25GNSS this code is only
                // checked for Unknown and is then replaced by the preassigned antenna's code.
                GNSSAntennaCode eAntennaCode = GetAntennaCodeFromVersion(m_Version);
                if (eAntennaCode == GNSSAntennaCode.Unknown)
                {
                    throw new Exception("Unknown antenna");
                }

                switch (m_eSensorType)
				{
                    case GNSSSensorType.GS0506:
                        {
                            // The secondary USB port is only created here and is not opened in
                            // this method.
                            m_ComPort2 = new USBPort(new NovatelUSBAdapter(USBPort.Channel.Two));

                            if (eAntennaCode != GNSSAntennaCode.GS0506)
                            {
                                throw new Exception(String.Format("Antenna {0} not supported by the GS0506 sensor", eAntennaCode));
                            }

                            // An existing GS0506 antenna object is kept. A new object is built
                            // from the version's model only when none is set or when its code
                            // differs.
                            if (m_RoverAntenna == null || m_RoverAntenna.Code != GNSSAntennaCode.GS0506)
                            {
                                m_RoverAntenna = new GNSSAntenna(GNSSAntennaCode.GS0506, m_Version.strModel);
                            }

                            m_eGSPEAntennaConfiguration = GetGSPEAntennaType();

                            // Update the default logfile weth the right port
                            ModifyLogfileNamePort2();
                        }
                        break;
                    case GNSSSensorType.GG02plus:
                        {
                            if (eAntennaCode != GNSSAntennaCode.GG02plus)
                            {
                                throw new Exception(String.Format("Antenna {0} not supported by the GG02plus sensor", eAntennaCode));
                            }

                            // As for GS0506, a matching rover antenna object is kept rather than
                            // replaced.
                            if (m_RoverAntenna == null || m_RoverAntenna.Code != GNSSAntennaCode.GG02plus)
                            {
                                m_RoverAntenna = new GNSSAntenna(GNSSAntennaCode.GG02plus, m_Version.strModel);
                            }

                            // Setup SMARTANTENNA
                            SetAntennaModel(AntennaModel.RoverAntenna, m_RoverAntenna);
                            GNSSSystemFlag SupportedGnssSat = SupportedSatelliteSystems;
                            // Called with true or false here, so Glonass tracking is switched off
                            // explicitly when it is unsupported. The GG03 and CS25GNSS cases only
                            // ever enable it.
                            EnableGlonassSatellites((SupportedGnssSat & GNSSSystemFlag.Glonass) == GNSSSystemFlag.Glonass);
                        }
                        break;
                    case GNSSSensorType.GG03:
                        {
                            if (eAntennaCode != GNSSAntennaCode.GG03)
                            {
                                throw new Exception(String.Format("Antenna {0} not supported by the GG03 sensor", eAntennaCode));
                            }

                            // GG03 always gets a new antenna object, which replaces any rover
                            // antenna assigned before Connect.
                            m_RoverAntenna = new GNSSAntenna(GNSSAntennaCode.GG03, m_Version.strModel);

                            // Setup SMARTANTENNA
                            SetAntennaModel(AntennaModel.RoverAntenna, m_RoverAntenna);
                            GNSSSystemFlag SupportedGnssSat = SupportedSatelliteSystems;
                            if ((SupportedGnssSat & GNSSSystemFlag.Glonass) == GNSSSystemFlag.Glonass)
                            {
                                EnableGlonassSatellites(true);
                            }
                        }
                        break;
                    case GNSSSensorType.CS25GNSS:
                        {
                            // CS25GNSS relies on RoverAntenna having been set to AS10, AS05 or
                            // Helix before Connect. A null antenna maps to Unknown and, like any
                            // other code, throws.
                            eAntennaCode = m_RoverAntenna == null ? GNSSAntennaCode.Unknown : m_RoverAntenna.Code;
                            switch (eAntennaCode)
                            {
                                case GNSSAntennaCode.AS10:
                                case GNSSAntennaCode.AS05:
                                case GNSSAntennaCode.Helix:
                                    {
                                        // The object is rebuilt with the same code but with the
                                        // model string from the version.
                                        m_RoverAntenna = new GNSSAntenna(eAntennaCode, m_Version.strModel);

                                        // Setup SMARTANTENNA
                                        SetAntennaModel(AntennaModel.RoverAntenna, m_RoverAntenna);
                                        GNSSSystemFlag SupportedGnssSat = SupportedSatelliteSystems;

                                        if ((SupportedGnssSat & GNSSSystemFlag.Glonass) == GNSSSystemFlag.Glonass)
                                        {
                                            EnableGlonassSatellites(true);
                                        }

                                    }
                                    break;
                                default:
                                    {
                                        throw new Exception(String.Format("Antenna {0} not supported by the CS25GNSS sensor", eAntennaCode));
                                    }
                            }

                        }
                        break;
                    default:
                        // Any sensor type not listed aborts the connection.
                        throw new Exception(String.Format("Unknown sensor"));
                }

                // Update Channel configuration
                if (m_eSensorType == GNSSSensorType.GS0506)
                {
                    m_eChannelConfiguration = GetChannelConfiguration();

                    NovatelReceiverStatusMessage kReceiverStatus = GetReceiverStatus();
                    // A null status counts as no fault. Otherwise the fault is set when bit 0x20
                    // of ulReceiverStatus is clear.
                    bool bAntennaFault = kReceiverStatus != null ? (kReceiverStatus.ulReceiverStatus & 0x00000020) == 0 : false;

                    // The antenna is assigned through the RoverAntenna property, so
                    // OnRoverAntennaChanged fires, while SetAntennaModel is skipped for this
                    // sensor type.
                    if (bAntennaFault)
                    {
                        // Force to AS05 which is the only supported model for GS05
                        RoverAntenna = new GNSSAntenna(GNSSAntennaCode.AS05);
                    }
                }

                // Set Sky view configuration
                try
                {
                    // A sky view failure is logged with its stack trace and does not fail the
                    // connection.
                    SetSkyViewConfiguration();
                }
                catch (Exception ex)
                {
                    log.Error("SetSkyViewConfiguration() failed. " 
                        + "Exception : " + ex.Message
                        + " StackTrace : " + ex.StackTrace
                        + " (" + this.GetType().Name + "::Connect)");
                }

                // Setup sensor log outputs
                SetupDataLogs();

                // Setup interfaces
                NMEAMessagingSystem_OnConnect();
                // Interfaces are started only after SetupDataLogs has configured the receiver's
                // outputs.
                GNSSDataLoggingSystem_OnConnect();
                GNSSPositioningSystem_OnConnect();
                GNSSSatelliteInfoSystem_OnConnect();
                // Data events are attached only after all setup commands. The timer that follows
                // has a due time of 0, so OnSystemTimer runs at once and then every
                // COMMAND_RESPONSE_TIMEOUT ms.
                AttachDataReceivedEvents();

                // Start Sensor Timer
                m_SystemTimer = new System.Threading.Timer(this.OnSystemTimer, null, 0, GNSSNovatelDevice.COMMAND_RESPONSE_TIMEOUT);

                // OnConnected is raised only after every step has succeeded. On failure it is
                // never raised.
                try
                {
                    if (OnConnected != null)
                        OnConnected();
                }
                catch { }
            }
            catch (Exception ex)
            {
                // Close errors are ignored so that the original exception is the one rethrown.
                try
                {
                    if (m_ComPort1 != null)
                        m_ComPort1.Close();
                }
                catch { }

                m_bConnected = false;

                log.Debug("GNSS device connection failed.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Raises OnDisconnect, stops the timer and data events, sends unlogall and saveconfig
        /// while the port is still open, stops the interfaces, clears cached state, closes both
        /// ports and the log streams, then raises OnDisconnected and removes the power handler. It
        /// does not check IsConnected first.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (OnDisconnect != null)
                    OnDisconnect();
            }
            catch { }

            // The timer is disposed first, so OnSystemTimer does not keep running against a port
            // that is about to close.
            if (m_SystemTimer != null)
                m_SystemTimer.Dispose();
            m_SystemTimer = null;

            // Remove event handlers
            DetachDataReceivedEvents();

            // Stop any log no matter which port
            SendCommand("unlogall");
            // saveconfig follows unlogall after a 250 ms pause. Both are sent before the ports
            // close.
            Thread.Sleep(250);
            SendCommand("saveconfig");

            // Destroy interfaces
            GNSSSatelliteInfoSystem_OnDisconnect();
            NMEAMessagingSystem_OnDisconnect();
            GNSSDataLoggingSystem_OnDisconnect();
            GNSSSatelliteInfoSystem_OnDisconnect();
            GNSSPositioningSystem_OnDisconnect();

			// Reset variables
            m_Version = null;
            // Clearing these means the next Connect reads the version again and treats the
            // reference antenna and the message-2021 state as new.
            m_strNovatelPrompt = String.Empty;
            m_bRTCMMsg2021Received = false;
            m_bReferenceAntennaInitialized = false;

            if (m_ComPort1 != null && m_ComPort1.IsOpen)
                m_ComPort1.Close();

            if (m_ComPort2 != null && m_ComPort2.IsOpen)
            {
                m_ComPort2.Close();
                m_ComPort2 = null;
            }

            // The flag is cleared only after the ports are closed. IsConnected stays true during
            // the commands above.
            m_bConnected = false;

            // Log cleanup
            try
            {
                // The log streams are closed and nulled, and errors are ignored so the disconnect
                // events still fire.
                if (m_fs1 != null)
                {
                    m_fs1.Close();
                    m_fs1 = null;
                }

                if (m_bw1 != null)
                {
                    m_bw1.Close();
                    m_bw1 = null;
                }
            }
            catch { }

            try
            {
                if (OnDisconnected != null)
                    OnDisconnected();
            }
            catch { }

            // Removed last, so a suspend during teardown can still close the port through the
            // handler.
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            log.Debug("::Disconnect \"GNSS device disconnected\"");
        }

        /// <summary>
        /// Returns only the flag managed by Connect and Disconnect. It does not query the port, so
        /// a port closed by a suspend still reports true.
        /// </summary>
        public bool IsConnected()
        {
            return m_bConnected;
        }

        /// <summary>
        /// Loads the version on first use and returns an empty string when it is unavailable.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if (m_Version == null)
                {
                    m_Version = GetVersion();
                }

                return (m_Version == null) ? "" : m_Version.strSerialNumber;
            }
        }

        /// <summary>
        /// Reformats only a 15-character firmware string and returns any other non-empty value
        /// unchanged, or "x.x" when there is none. For example, characters 4–9 of "6", "03", "00",
        /// "B" give "6." + "3" + "0" + "B" = "6.30B". The two number fields are joined without a
        /// dot, and an all-zero field becomes "0".
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                string strVersion = "x.x";

                if (m_Version == null)
                {
                    m_Version = GetVersion();
                }

                if (m_Version != null && !String.IsNullOrEmpty(m_Version.strFirmwareVersion))
                {
                    if (m_Version.strFirmwareVersion.Length == 15)
                    {
                        // Special removal of heading zeroes
                        strVersion = string.Format("{0}.", m_Version.strFirmwareVersion[4]);
                        String strSubString = m_Version.strFirmwareVersion.Substring(5, 2);
                        String strTrimmedString = strSubString.TrimStart(new Char[] { '0' });
                        strVersion += (String.IsNullOrEmpty(strTrimmedString)) ? "0" : strTrimmedString;

                        strSubString = m_Version.strFirmwareVersion.Substring(7, 2);
                        strTrimmedString = strSubString.TrimStart(new Char[] { '0' });
                        strVersion += (String.IsNullOrEmpty(strTrimmedString)) ? "0" : strTrimmedString;

                        // Character 9 is appended unless it is 'R'.
                        if (m_Version.strFirmwareVersion[9] != 'R')
                            strVersion += m_Version.strFirmwareVersion[9];
                    }
                    else
                    {
                        strVersion = m_Version.strFirmwareVersion;
                    }
                }

                return strVersion;
            }
        }
        #endregion

        #region IGNSSDevice Members

        public GNSSSensorType SensorType
        {
            get { return m_eSensorType; }
        }
        #endregion IGNSSDevice Members


        #region IGNSSDeviceConfiguration Members

        /// <summary>
        /// The setter stores the antenna, sends it to the receiver only while connected and not on
        /// the GS0506 sensor type, and always raises OnRoverAntennaChanged, even when disconnected.
        /// </summary>
        public IGNSSAntenna RoverAntenna
        {
            get
            {
                return m_RoverAntenna;
            }
            set
            {
                m_RoverAntenna = value;

                if (IsConnected() && m_eSensorType != GNSSSensorType.GS0506)
                {
                    SetAntennaModel(AntennaModel.RoverAntenna, m_RoverAntenna);
                }

                if (OnRoverAntennaChanged != null)
                    OnRoverAntennaChanged();
            }
        }

        public IGNSSAntenna ReferenceAntenna
        {
            get
            {
                return m_ReferenceAntenna;
            }
            // The setter follows the same pattern as RoverAntenna. It also resets the message-2021
            // flag on every assignment, even of the same object.
            set
            {
                m_ReferenceAntenna = value;
                
                // Only a null antenna clears the initialized flag. A non-null antenna leaves it
                // unchanged.
                if (m_ReferenceAntenna == null)
                {
                    m_bReferenceAntennaInitialized = false;
                }

                if (IsConnected() && m_eSensorType != GNSSSensorType.GS0506)
                {
                    SetAntennaModel(AntennaModel.ReferenceAntenna, m_ReferenceAntenna);
                }

                m_bRTCMMsg2021Received = false;

                if (OnReferenceAntennaChanged != null)
                    OnReferenceAntennaChanged();
            }
        }

        /// <summary>
        /// Starts from Unknown and narrows the result by sensor type. It never calls GetVersion, so
        /// for GG03 and CS25GNSS it returns Unknown until the version is cached. SetupDataLogs and
        /// Connect base their Glonass and NMEA talker choices on this value.
        /// </summary>
        public GNSSSystemFlag SupportedSatelliteSystems
        {
            get
            {
                GNSSSystemFlag kGnssSat = GNSSSystemFlag.Unknown;

                switch (m_eSensorType)
                {
                    case GNSSSensorType.GS0506:
                        {
                            // An Unknown configuration matches neither case, so the result stays
                            // Unknown.
                            switch (AlrinorAntennaConfiguration)
                            {
                                case AlrinorAntennaConfigType.GPSOnly:
                                    {
                                        kGnssSat = GNSSSystemFlag.GPS;
                                    }
                                    break;
                                case AlrinorAntennaConfigType.GPSAndGlonass:
                                    {
                                        kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass;
                                    }
                                    break;
                            }
                        }
                        break;
                    case GNSSSensorType.GG02plus:
                        {
                            // For GG02plus the result depends only on the license option, not on
                            // the receiver's version.
                            kGnssSat = CheckOption(Options.GlonassForSmartAntenna) ? (GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass) : GNSSSystemFlag.GPS;
                        }
                        break;
                    case GNSSSensorType.GG03:
                    case GNSSSensorType.CS25GNSS:
                        {
                            // Takes effect only when the cached hardware string contains "OEM615".
                            // Otherwise the result stays Unknown.
                            if (m_Version != null && m_Version.strHardwareVersion.IndexOf("OEM615") >= 0)
                            {
                                // The model's first letter selects the set, for example 'D' gives
                                // GPS | Glonass = 3. An unlisted letter leaves Unknown.
                                if (m_Version.strModel[0] == 'G')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS;
                                }
                                else if (m_Version.strModel[0] == 'R')
                                {
                                    kGnssSat = GNSSSystemFlag.Glonass;
                                }
                                else if (m_Version.strModel[0] == 'D')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass;
                                }
                                else if (m_Version.strModel[0] == 'W')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Galileo;
                                }
                                else if (m_Version.strModel[0] == 'T')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass | GNSSSystemFlag.Galileo;
                                }
                                else if (m_Version.strModel[0] == 'P')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.BeiDou;
                                }
                                else if (m_Version.strModel[0] == 'C')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass | GNSSSystemFlag.BeiDou;
                                }
                                else if (m_Version.strModel[0] == 'F')
                                {
                                    kGnssSat = GNSSSystemFlag.GPS | GNSSSystemFlag.Glonass | GNSSSystemFlag.Galileo | GNSSSystemFlag.BeiDou;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

                return kGnssSat;
            }

        }

        /// <summary>
        /// Sends a reset, blocks the calling thread for 15 s, then sends the log setup again and
        /// resets each interface and the sky view. It does not change m_bConnected, the port or the
        /// cached version.
        /// </summary>
        public void Reset()
        {
            SendCommand("freset  standard", COMMAND_RESPONSE_TIMEOUT);

            // wait for the OEM6 to reboot
            Thread.Sleep(15000);

            // setup the sensor
            SetupDataLogs();

            // reset the interfaces
            NMEAMessagingSystem_Reset();
            // Interfaces are reset in the same order as they are started in Connect.
            GNSSDataLoggingSystem_Reset();
            GNSSPositioningSystem_Reset();
            GNSSSatelliteInfoSystem_Reset();
          
            // update skyview
            ResetSkyViewConfiguration();
        }

        /// <summary>
        /// Raised by the RoverAntenna setter on every assignment, including the forced antenna in
        /// Connect.
        /// </summary>
        public event GNSSDeviceEvents.OnRoverAntennaChangedEventHandler OnRoverAntennaChanged;

        #endregion

    }
}
