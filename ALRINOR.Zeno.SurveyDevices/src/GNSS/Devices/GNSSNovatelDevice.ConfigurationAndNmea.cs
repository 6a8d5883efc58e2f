/*
 * Keeps the receiver's configuration and NMEA logging in step with the values set through the
 * device interfaces, and rewrites incoming NMEA sentences before passing them on. Most setters
 * store a value in a field and send it to the receiver only while the serial port is open;
 * ApplyConfiguration sends antenna, phase-center and RTK settings together. Logging state lives in
 * m_lstMsgLogInfo, which has one entry per sentence type, and in the m_bLog*Msg flags.
 * StartLoggingEx and StopLoggingEx update both, send log or unlog commands and then saveconfig.
 * Each incoming sentence passes through NMEAMessagingSystem_OnNMEAMessage, which can invalidate
 * positions, reproject GGA heights, build GGQ and LLQ sentences from GGA, and write the results to
 * the logging ports and the OnNewNMEAMessage event.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using log4net;
    using log4net.Core;
    using log4net.Config;
    using ALRINOR.SystemUtilities;
    using ALRINOR.Zeno;
    using ALRINOR.Zeno.GNSS;
    using ALRINOR.Zeno.GNSS.NMEA;
    using ALRINOR.Zeno.GNSS.Realtime;
    using ALRINOR.Zeno.SpatialReferences;

    internal partial class GNSSNovatelDevice : ISurveyDeviceInfo, IGNSSDevice, ISurveyDevice, IGNSSDeviceEvents,
        IGNSSDeviceStatus, IAlrinorLicense, ICoordinateSystemSupport, IGNSSDeviceConfiguration,
        IGNSSRealtimeConfiguration, IAlrinorAntennaConfiguration, INMEAMessagingSystem, INMEAMessagingSystemEvents,
        IInspectQualityGates, IGNSSDataLoggingSystem, IGNSSDataLoggingSystemEvents, IGNSSSatelliteInfoSystem,
        IGNSSSatelliteInfoSystemEvents, IGNSSPositioningSystem, IGNSSPositioningSystemEvents
    {
        // EPSG code of the WGS84 datum
        private const int c_iDatumWGS84Code = 6326;
        // scalar reference code of the unit meter
        private const int c_iUnitMeterCode = 101;

        #region IGNSSDevice Implementation
        public event GNSSDeviceEvents.OnReferenceAntennaChangedEventHandler OnReferenceAntennaChanged;

        /// <summary>
        /// The battery level is read from the host's system power status, not from the receiver,
        /// and is returned as a percentage.
        /// </summary>
        public byte BatteryState
        {
            get
            {
                // Query the system power status
                Win32.SYSTEM_POWER_STATUS_EX2 lpSystemPowerStatus = new Win32.SYSTEM_POWER_STATUS_EX2();
                uint UISize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(lpSystemPowerStatus);

                // A zero return means the power status query failed, and a plain Exception is
                // thrown with no message.
                if (Win32.GetSystemPowerStatusEx2(lpSystemPowerStatus, UISize, true) == 0)
                    throw new Exception();

                return lpSystemPowerStatus.BatteryLifePercent;
            }
        }

        public double CutOffAngle
        {
            get
            {
                return m_dCutOffAngle;
            }
            // The value is always stored. It is sent to the receiver only while the port is open,
            // and this setter does not send it again later.
            set
            {
                m_dCutOffAngle = value;
                if (IsPortOpen())
                    SetCutOffAngle(value);
            }
        }

        public IRealtimeDevice RealtimeDevice
        {
            get
            {
                return m_RealtimeDevice;
            }
            // Resets the RTCM 2021 flag so the new correction source must deliver that message
            // again. It then handles the raw RTK file or the second port, and finally moves the
            // correction-data handler from the old device to the new one.
            set
            {
                m_bRTCMMsg2021Received = false;
                IRealtimeDevice newVal = value;
                if (m_ComPort2 == null)
                {
                    if (newVal != null)
                    {
                        // The raw RTK file is created only when there is no second port, a device
                        // is being attached and a log file is configured.
                        if (!string.IsNullOrEmpty(Logfile))
                        {
                            string strFile = SysUtil.LogfilePath + c_strRawRTKFile;
                            try
                            {
                                // Any failure to delete the old file is ignored, because
                                // FileMode.Create overwrites an existing file anyway.
                                try
                                {
                                    File.Delete(strFile);
                                }
                                catch
                                {
                                }
                                // FileShare.Write lets other writers open the file at the same
                                // time. If creating the file or the writer fails, the outer catch
                                // lets the device assignment go ahead without a raw file.
                                m_fs1 = new System.IO.FileStream(strFile,
                                    System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
                                m_bw1 = new System.IO.BinaryWriter(m_fs1);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the device closes the second port and drops the reference only if
                    // the port was open. A port that is already closed keeps its reference, and
                    // setting a device reopens it.
                    if (newVal == null)
                    {
                        if (m_ComPort2.IsOpen)
                        {
                            m_ComPort2.Close();
                            m_ComPort2 = null;
                        }
                    }
                    else
                    {
                        if (!m_ComPort2.IsOpen)
                        {
                            m_ComPort2.Open();
                        }
                    }
                }
                // The handler is removed from the old device before the field is replaced, so only
                // the current device delivers correction data.
                if (m_RealtimeDevice != null)
                {
                    ((IRealtimeDeviceEvents)m_RealtimeDevice).OnCorrectionDataReceived -= m_evhCorrectionDataReceived;
                }
                m_RealtimeDevice = newVal;
                if (m_RealtimeDevice != null)
                {
                    ((IRealtimeDeviceEvents)m_RealtimeDevice).OnCorrectionDataReceived += m_evhCorrectionDataReceived;
                }
            }
        }

        public GNSSChannelConfig ChannelConfiguration
        {
            get
            {
                return m_eChannelConfiguration;
            }
            // GG02plus sensors reject any change before a command is sent. This setter never
            // writes m_eChannelConfiguration itself; only SetChannelConfiguration can change what
            // the getter returns.
            set
            {
                if (m_eSensorType == GNSSSensorType.GG02plus)
                    throw new NotSupportedException();
                SetChannelConfiguration(value);
            }
        }

        public SkyViewObstruction SkyViewConfiguration
        {
            get
            {
                return m_eSkyViewObs;
            }
            set
            {
                // The field must be set first, because SetSkyViewConfiguration takes no argument
                // and sends the stored value.
                m_eSkyViewObs = value;
                if (IsPortOpen())
                    SetSkyViewConfiguration();
            }
        }

        public string ReferenceStationID
        {
            get
            {
                return m_strReferenceStationID;
            }
            set
            {
                m_strReferenceStationID = value;
            }
        }

        public RTKNetworkType NetworkType
        {
            get
            {
                return m_eNetworkType;
            }
            set
            {
                m_eNetworkType = value;
            }
        }

        public RTKDataFormat RealtimeDataFormat
        {
            get
            {
                return m_eRealtimeDataFormat;
            }
            set
            {
                m_eRealtimeDataFormat = value;
                // Changing the correction format also means the RTCM 2021 message must be received
                // again.
                m_bRTCMMsg2021Received = false;
            }
        }

        public GNSSDeviceOperationMode OperationMode
        {
            get
            {
                return m_eOperationMode;
            }
            set
            {
                m_eOperationMode = value;
            }
        }

        public IGNSSPosition ReferenceStationPosition
        {
            get
            {
                return m_ReferenceStationPosition;
            }
            set
            {
                m_ReferenceStationPosition = value;
            }
        }
        /// <summary>
        /// Does nothing while the port is closed. Antenna and phase-center setup are skipped for
        /// GS0506 sensors, and SetupRTKMode always runs last.
        /// </summary>
        public void ApplyConfiguration()
        {
            if (IsPortOpen())
            {
                // set antennae
                if (m_eSensorType != GNSSSensorType.GS0506)
                {
                    // When no reference antenna is set, a GNSSAntenna built from a fixed name is
                    // sent instead, so the receiver always gets an antenna model.
                    if (m_ReferenceAntenna != null)
                        SetAntennaModel(AntennaModel.ReferenceAntenna, m_ReferenceAntenna);
                    else
                        SetAntennaModel(AntennaModel.ReferenceAntenna, new GNSSAntenna("GPPNULLANTENNA"));
                    // Phase-center modelling is switched off only when the realtime format is
                    // None. For example, RTKDataFormat.None passes false and any other format
                    // passes true.
                    SetupPhaseCenterModelling(m_eRealtimeDataFormat == RTKDataFormat.None ? false : true);
                }
                SetupRTKMode();
            }
        }
        #endregion

        #region Alrinor Antenna
        #region IAlrinorAntennaConfiguration Members

        /// <summary>
        /// The version is queried once and cached in m_Version. The result is true only when the
        /// antenna code derived from that version is GS0506.
        /// </summary>
        public bool CanConfigureAntennaType
        {
            get
            {
                if (m_Version == null)
                    m_Version = GetVersion();
                return GetAntennaCodeFromVersion(m_Version) == GNSSAntennaCode.GS0506;
            }
        }
        public AlrinorAntennaConfigType AlrinorAntennaConfiguration
        {
            get
            {
                // Unknown is treated as "not yet read", so the receiver is asked again on every
                // read until it reports a known type.
                if (m_eGSPEAntennaConfiguration == AlrinorAntennaConfigType.Unknown)
                {
                    // get antanna configuration
                    m_eGSPEAntennaConfiguration = GetGSPEAntennaType();
                }
                return m_eGSPEAntennaConfiguration;
            }
        }

        /// <summary>
        /// Returns silently when the antenna type cannot be configured. Whether the port is in use
        /// is inferred from whether the serial handler is attached. That handler is detached so the
        /// response can be read directly from the port, and it is reattached in the finally block
        /// even when the call fails.
        /// </summary>
        public void ConfigureAlrinorAntenna(AlrinorAntennaConfigType eType, uint ulKey1, uint ulKey2)
        {
            if (!CanConfigureAntennaType)
                return;
            bool portOpen = m_evhSerialDataReceived != null;
            try
            {
                AlrinorAntennaConfigType eConf;
                if (portOpen)
                    DetachDataReceivedEvents();
                // discard input buffer otherwise there may be garbage in it
                m_ComPort1.DiscardInBuffer();
                // set antenna configuration
                string strCommand = string.Format("setatxtype {0} {1} {2} 1", ulKey1, ulKey2, (byte)eType);
                m_ComPort1.WriteLine(strCommand);
                log.Debug("SendCommand: setatxtype");
                // Blocks the calling thread for five seconds before the response is read.
                Thread.Sleep(5000);
                string strError = "";
                // get antanna configuration
                eConf = eType;
                string strResponse = ReceiveResponse(COMMAND_RESPONSE_TIMEOUT);
                if ((strResponse == null) || (strResponse.Length == 0))
                    eConf = GetGSPEAntennaType();
                else
                {
                    if (!CheckResponse(strResponse, out strError))
                        eConf = AlrinorAntennaConfigType.Unknown;
                }
                if (eConf != eType)
                    throw new NovatelDeviceException(NovatelDeviceException.Commands.SetAntennaType,
                        strCommand, strError);
                // The cached configuration changes only after the requested type is confirmed.
                m_eGSPEAntennaConfiguration = eConf;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown to the caller; the finally block still restores
                // the event handlers.
                log.Debug("SetGSPEAntennaType Exception:" + e.Message);
                throw e;
            }
            finally
            {
                if (portOpen)
                    AttachDataReceivedEvents();
            }
        }
        #endregion
        #endregion

        #region IGNSSDevice Members
        public bool UseSensorGeoidModel
        {
            get
            {
                return m_bUseSensorGeoidModel;
            }
            set
            {
                m_bUseSensorGeoidModel = value;
                // Storing the flag recalculates the geoid model type, which decides how GGA
                // heights are reprojected.
                SetGeoidModelType();
            }
        }

        public ISpatialReference SpatialReference
        {
            get
            {
                return m_SpatialReference;
            }
            set
            {
                // The geoid model type depends on the spatial reference, so it is recalculated
                // right after the assignment.
                m_SpatialReference = value;
                SetGeoidModelType();
                // The WGS84 geographic system is created once and reused as the source system for
                // every GGA projection.
                if (m_CrdSysWGS84 == null)
                {
                    ISpatialReferenceFactory pCSFac = new SpatialReferenceFactoryClass();
                    m_CrdSysWGS84 = pCSFac.CreateGeographicCoordinateSystem("WGS84", pCSFac.GetDatumByType(c_iDatumWGS84Code));
                }
            }
        }

        public IDatumTransformation DatumTransformation
        {
            get
            {
                return m_DatumTransformation;
            }
            set
            {
                m_DatumTransformation = value;
                // The datum transformation also affects which geoid model type is chosen and
                // whether GGQ heights are projected.
                SetGeoidModelType();
            }
        }
        #endregion

        #region IGNSSDataLoggingSystem Implementation
        /// <summary>
        /// A null array asks whether any sentence type is logging; otherwise the question covers
        /// only the listed types. The loop stops at the first entry found to be logging. For
        /// example, {GGQ, LLQ} with only LLQ active returns true.
        /// </summary>
        private bool IsLogging(NMEAMessageType[] arrMsgType)
        {
            bool bLogging = false;

            for (int i = 0; !bLogging && i < m_lstMsgLogInfo.Count; i++)
            {
                if (arrMsgType == null)
                    bLogging = m_lstMsgLogInfo[i].IsLogging();
                else
                    for (int j = 0; j < arrMsgType.Length; j++)
                        if (m_lstMsgLogInfo[i].MessageType == arrMsgType[j])
                            bLogging = m_lstMsgLogInfo[i].IsLogging();
            }

            return bLogging;
        }
        #endregion

        #region INMEAMessagingSystem Members
        private void InitNMEAMessagingSystem()
        {
            // StartLoggingEx finds the GGA entry with IndexOf on a new GGA instance, so that
            // lookup depends on this list keeping a GGA entry.
            m_lstMsgLogInfo = new List<NMEALoggingInfo>();
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GGA));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GSA));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GSV));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GLL));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.RMC));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.VTG));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.RME));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GGQ));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.GST));
            m_lstMsgLogInfo.Add(new NMEALoggingInfo(NMEAMessageType.LLQ));
        }
        /// <summary>
        /// Each active port is opened on its own, so one failing port does not stop the others. A
        /// port that fails is made inactive, its display name is added to a single warning, and the
        /// list of available ports is logged only for diagnosis.
        /// </summary>
        private void OpenNMEALoggingPorts()
        {
            log.Debug("OpenNMEALoggingPorts");
            string strErrMsg = "";
            List<string> lstPorts;
            foreach (INMEALoggingPort pLog in m_nmeaLoggingPorts)
            {
                try
                {
                    if (pLog.Active)
                    {
                        log.Debug("Opening NMEA port: " + pLog.PortName);
                        pLog.Open();
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        lstPorts = new List<string>(SerialPort.GetPortNames());
                        log.Debug(string.Format("NMEA port '{0}' available: {1}", pLog.PortName, lstPorts.Contains(pLog.PortName).ToString()));
                    }
                    catch
                    {
                    }
                    log.Error("Exception: Message: " + e.Message + " StackTrace: " + e.StackTrace);
                    strErrMsg += pLog.DisplayName + ", ";
                    pLog.Active = false;
                }
            }
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                // Removes the trailing ", " and starts the list on a new line. For example, "COM3,
                // COM5, " becomes "\r\nCOM3, COM5".
                strErrMsg = "\r\n" + strErrMsg.Remove(strErrMsg.LastIndexOf(","), 2);
                strErrMsg = string.Format(global::ALRINOR.Zeno.SurveyDevices.Resource.MsgCannotOpenPorts, strErrMsg);
                MessageBox.Show(strErrMsg, global::ALRINOR.Zeno.SurveyDevices.Resource.MsgCapCannotOpenPort, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Every port in the list is closed, whether or not it is marked active.
        /// </summary>
        private void CloseNMEALoggingPorts()
        {
            log.Debug("CloseNMEALoggingPorts");
            foreach (INMEALoggingPort pLog in m_nmeaLoggingPorts)
            {
                pLog.Close();
            }
        }
        /// <summary>
        /// Unknown means every sentence type. Entries whose rate is NaN are skipped completely:
        /// they are not marked as logging and no command is sent for them.
        /// </summary>
        private void StartLoggingEx(NMEAMessageType eMsgType)
        {
            OpenNMEALoggingPorts();
            bool b5HzSupported = Supports5Hz();
            bool modifyRate = false;
            foreach (NMEALoggingInfo item in m_lstMsgLogInfo)
            {
                NMEALoggingInfo info = item;
                if (eMsgType == NMEAMessageType.Unknown ||
                    eMsgType == info.MessageType)
                {
                    if (!double.IsNaN(info.LoggingRate))
                    {
                        info.Logging = true;
                        double logginRate = info.LoggingRate;
                        switch (info.MessageType)
                        {
                            // No receiver command is sent for RME; the PGRME sentence is built
                            // locally in NMEAMessagingSystem_OnPositionAccuracyChanged.
                            case NMEAMessageType.RME:
                                info = null;
                                m_bLogRMEMsg = true;
                                break;
                            case NMEAMessageType.GGA:
                                m_bLogGGAMsg = true;
                                break;
                            case NMEAMessageType.GGQ:
                            // GGQ and LLQ are built from GGA, so the receiver is asked for GGA at
                            // the requested interval unless GGA is already logging at the same or
                            // a shorter one. For example, GGA at 1 and GGQ at 0.2 sends a GGA log
                            // at 0.2.
                            case NMEAMessageType.LLQ:
                                if (info.MessageType == NMEAMessageType.GGQ)
                                    m_bLogGGQMsg = true;
                                else
                                    m_bLogLLQMsg = true;
                                NMEALoggingInfo pGGA = m_lstMsgLogInfo[m_lstMsgLogInfo.IndexOf(new NMEALoggingInfo(NMEAMessageType.GGA))];
                                info = (pGGA.IsLogging() && pGGA.LoggingRate <= info.LoggingRate) ? null : new NMEALoggingInfo(NMEAMessageType.GGA, info.LoggingRate);
                                break;
                        }
                        if (info != null)
                        {
                            // The rate is an interval in seconds, so a value below 1 means faster
                            // than 1 Hz. Without 5 Hz support it is raised to 1. For GGQ and LLQ
                            // this change applies to the temporary GGA entry, not to the stored
                            // entry.
                            if (!b5HzSupported && info.LoggingRate < 1d)
                            {
                                info.LoggingRate = 1;
                                logginRate = 1;
                                modifyRate = true;
                            }
                            // The invariant culture keeps the decimal point in values such as
                            // "0.2", whatever culture the device uses.
                            SendCommand(string.Format(
                                System.Globalization.CultureInfo.InvariantCulture,
                                "log {0} ontime {1}", info.Command, logginRate), COMMAND_RESPONSE_TIMEOUT);
                        }
                        // When a single type is requested, the loop stops after its first matching
                        // entry.
                        if (eMsgType != NMEAMessageType.Unknown)
                            break;
                    }
                }
            }
            // The configuration is saved after every start. Any rate warning is shown once, after
            // all the commands have been sent.
            SendCommand("saveconfig", COMMAND_RESPONSE_TIMEOUT);
            if (modifyRate)
                MessageBox.Show(global::ALRINOR.Zeno.SurveyDevices.Resource.Msg5HzNotSupported, "Zeno",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
        /// <summary>
        /// Mirrors StartLoggingEx. The stopped entry is marked as not logging before the IsLogging
        /// checks run, so it does not count as still needing GGA.
        /// </summary>
        private void StopLoggingEx(NMEAMessageType eMsgType)
        {
            foreach (NMEALoggingInfo item in m_lstMsgLogInfo)
            {
                NMEALoggingInfo info = item;
                if (eMsgType == NMEAMessageType.Unknown ||
                    eMsgType == info.MessageType)
                {
                    info.Logging = false;
                    switch (info.MessageType)
                    {
                        case NMEAMessageType.RME:
                            info = null;
                            m_bLogRMEMsg = false;
                            break;
                        // GGA is unlogged only when neither GGQ nor LLQ is still logging, because
                        // both are built from it.
                        case NMEAMessageType.GGA:
                            m_bLogGGAMsg = false;
                            NMEAMessageType[] arrCheckGGA = { NMEAMessageType.GGQ,NMEAMessageType.LLQ };
                            if (IsLogging(arrCheckGGA))
                                info = null;
                            break;
                        // Stopping GGQ sends "unlog" for GGA, not for GGQ, unless GGA or LLQ is
                        // still logging.
                        case NMEAMessageType.GGQ:
                            m_bLogGGQMsg = false;
                            NMEAMessageType[] arrCheckGGQ = { NMEAMessageType.GGA,NMEAMessageType.LLQ };
                            info = IsLogging(arrCheckGGQ) ? null : new NMEALoggingInfo(NMEAMessageType.GGA);
                            break;
                        case NMEAMessageType.LLQ:
                            m_bLogLLQMsg = false;
                            NMEAMessageType[] arrCheckLLQ = { NMEAMessageType.GGA,NMEAMessageType.GGQ };
                            info = IsLogging(arrCheckLLQ) ? null : new NMEALoggingInfo(NMEAMessageType.GGA);
                            break;
                    }
                    if (info != null)
                    {
                        SendCommand(string.Format("unlog {0}", info.Command), COMMAND_RESPONSE_TIMEOUT);
                    }
                    if (eMsgType != NMEAMessageType.Unknown)
                        break;
                }
            }
            SendCommand("saveconfig", COMMAND_RESPONSE_TIMEOUT);
            // The logging ports are closed only when no message type is still logging.
            if (!IsLogging(null))
                CloseNMEALoggingPorts();
        }
        /// <summary>
        /// The logs are restarted only if something is logging. Any exception is swallowed, so a
        /// failed restart leaves logging partly stopped and reports no error.
        /// </summary>
        private void NMEAMessagingSystem_Reset()
        {
            try
            {
                if (((INMEAMessagingSystem)this).IsLogging())
                {
                    ((INMEAMessagingSystem)this).StopLogging();
                    ((INMEAMessagingSystem)this).StartLogging();
                }
            }
            catch
            {
            }
        }
        private void NMEAMessagingSystem_OnConnect()
        {
        }
        /// <summary>
        /// Every entry is marked as not logging and the ports are closed, but no unlog command is
        /// sent to the receiver.
        /// </summary>
        private void NMEAMessagingSystem_OnDisconnect()
        {
            try
            {
                foreach (NMEALoggingInfo info in m_lstMsgLogInfo)
                {
                    info.Logging = false;
                }
                CloseNMEALoggingPorts();
            }
            catch (Exception ex)
            {
                log.DebugFormat("Exception Msg: {0} Stack: {1}", ex.Message, ex.StackTrace);
            }
        }
        private void NMEAMessagingSystem_OnPositionAccuracyChanged(double dStdDevPos)
        {
            try
            {
                // The sentence is built only when RME logging is on and an accuracy value exists.
                if (!m_bLogRMEMsg || double.IsNaN(dStdDevPos))
                    return;
                /***************************************************
                $PGRME,22.2,M,52.2,M,51.0,M
                A    =Estimated position error in meters (HPE)
                B    =Estimated position error in meters (VPE)
                C    =Estimated position error in meters (SPE)
                ***************************************************/
                NumberFormatInfo nfi = new NumberFormatInfo();
                // required is sigma 
                string strMsg = string.Format(nfi, "$PGRME,{0:0.0},M,{1:0.0},M,{2:0.0},M", dStdDevPos, 0.0d, dStdDevPos);
                NMEAMessage.AddChecksum(ref strMsg);
                // The sentence is written to every logging port. Write errors are swallowed by the
                // catch below.
                foreach (INMEALoggingPort pLog in m_nmeaLoggingPorts)
                {
                    pLog.WriteLine(strMsg);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Parses the raw sentence, changes it according to the quality limits and the spatial
        /// reference, forwards it, and sends GGQ and LLQ sentences derived from GGA. The out
        /// parameter stays null if parsing fails; later errors are swallowed, so callers see no
        /// exception.
        /// </summary>
        private void NMEAMessagingSystem_OnNMEAMessage(string strMsg, out INMEAMessage msgNMEA)
        {
            msgNMEA = null;
            try
            {
                msgNMEA = NMEAMessage.CreateObject(strMsg);
                if (msgNMEA == null)
                    return;
                // When the quality limits are exceeded, every sentence's position is invalidated
                // before it is forwarded, and the sentence is forwarded as rebuilt.
                if (m_bLimitsExceeded)
                {
                    ((NMEAMessage)msgNMEA).InvalidatePosition();
                    strMsg = msgNMEA.Message;
                }
                LLQMessage msgLLQ = null;
                // Stays NaN unless a projection is attempted. With no geoid model it is later
                // replaced by the projected height and used as the GGQ height.
                double dOrigOrthoHgt = double.NaN;
                switch (msgNMEA.MessageType)
                {
                    case NMEAMessageType.GGA:
                        // The sentence is rebuilt from the parsed object only when this flag is
                        // set; otherwise the text is forwarded as it was received.
                        bool bDataModified = false;
                        GGAMessage msgGGA = msgNMEA as GGAMessage;
                        if (m_bLimitsExceeded)
                        {
                            bDataModified = true;
                            msgGGA.InvalidatePosition();
                            if (m_bLogLLQMsg)
                                msgLLQ = new LLQMessage(msgGGA);
                        }
                        else
                        {
                            try
                            {
                                // A WAAS solution changes no field here, but it forces the
                                // sentence to be rebuilt from the parsed object.
                                if (msgGGA.PositionSolution == NMEAPosSolutionType.WAASSolution)
                                    bDataModified = true;

                                // A projection is needed for LLQ in every case, for GGA only with
                                // a custom or file geoid, and for GGQ with a custom or file geoid
                                // or a datum transformation.
                                if (m_bLogLLQMsg || (m_bLogGGAMsg && (m_eGeoidModelType == GeoidModelType.GeoidModelCustom || m_eGeoidModelType == GeoidModelType.GeoidModelFile)) ||
                                    (m_bLogGGQMsg && (m_eGeoidModelType == GeoidModelType.GeoidModelCustom || m_eGeoidModelType == GeoidModelType.GeoidModelFile || m_DatumTransformation != null)))
                                {
                                    // The GGA height plus the undulation, or the height alone when
                                    // the undulation is NaN. For example, 400.0 and 47.5 give
                                    // 447.5, which becomes the third coordinate of the WGS84
                                    // point.
                                    dOrigOrthoHgt = double.IsNaN(msgGGA.GeoidUndulation) ? msgGGA.Height : msgGGA.Height + msgGGA.GeoidUndulation;
                                    if (m_SpatialReference == null)
                                    {
                                        if (!m_bLogGGQMsg || m_eGeoidModelType != GeoidModelType.GeoidModelNone)
                                            log.Debug("GGA/GGQ or LLQ message could not be modified because there is no SpatialReference set.");
                                    }
                                    else
                                    {
                                        double[] arrResultPt = new double[3];
                                        // The points are ordered longitude, latitude, height.
                                        double[] arrOrigPt = new double[] { msgGGA.Longitude, msgGGA.Latitude, dOrigOrthoHgt };

                                        // LLQ needs grid easting/northing/height output, and the
                                        // other sentences use XYH. The height is orthometric only
                                        // for a custom or file geoid.
                                        alrinorPointType eDestPointType = m_bLogLLQMsg ? alrinorPointType.ptENH : alrinorPointType.ptXYH;
                                        eDestPointType |= m_eGeoidModelType == GeoidModelType.GeoidModelCustom || m_eGeoidModelType == GeoidModelType.GeoidModelFile ?
                                            alrinorPointType.ptOrthometric : alrinorPointType.ptEllipsoidal;
                                        m_CrdSysWGS84.Project(alrinorPointType.ptWGS84LatLon, eDestPointType, m_SpatialReference, m_DatumTransformation, arrOrigPt, arrResultPt);
                                        if (m_bLogLLQMsg)
                                        {
                                            msgLLQ = new LLQMessage((GGAMessage)msgNMEA);
                                            IScalarReference heightSR = m_SpatialReference.ZUnit;
                                            IScalarReference xySR = m_SpatialReference.XYUnit;
                                            // LLQ carries meter values, so coordinates in another
                                            // unit are converted with a meter reference that is
                                            // created once and cached.
                                            if (xySR.Code != c_iUnitMeterCode || heightSR.Code != c_iUnitMeterCode)
                                            {
                                                if (m_UnitMeter == null)
                                                {
                                                    IScalarReferenceFactory pSRFac = new ScalarReferenceFactoryClass();
                                                    m_UnitMeter = pSRFac.GetScalarReferenceByType(c_iUnitMeterCode);
                                                }
                                                if (xySR.Code != c_iUnitMeterCode)
                                                {
                                                    arrResultPt[0] = xySR.Convert(arrResultPt[0], m_UnitMeter);
                                                    arrResultPt[1] = xySR.Convert(arrResultPt[1], m_UnitMeter);
                                                }
                                                if (heightSR.Code != c_iUnitMeterCode)
                                                {
                                                    arrResultPt[2] = heightSR.Convert(arrResultPt[2], m_UnitMeter);
                                                }
                                            }
                                            // With the sensor geoid model, the LLQ height is the
                                            // receiver's own GGA height, not the projected one.
                                            if (m_eGeoidModelType == GeoidModelType.GeoidModelSensor)
                                                arrResultPt[2] = msgGGA.Height;
                                            msgLLQ.SetCoordinates(ref arrResultPt);
                                        }
                                        // With no geoid model, the projected height replaces
                                        // dOrigOrthoHgt for later use in GGQ. With a custom or
                                        // file geoid, the undulation is recomputed so that height
                                        // plus undulation still equals the original sum; for
                                        // example, 447.5 and a projected 400.3 give 47.2.
                                        if (m_eGeoidModelType == GeoidModelType.GeoidModelNone)
                                            dOrigOrthoHgt = arrResultPt[2];
                                        else if (m_eGeoidModelType == GeoidModelType.GeoidModelCustom || m_eGeoidModelType == GeoidModelType.GeoidModelFile)
                                        {
                                            bDataModified = true;
                                            msgGGA.Height = arrResultPt[2];
                                            msgGGA.GeoidUndulation = dOrigOrthoHgt - arrResultPt[2];
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // If the projection fails, the heights become NaN and LLQ is
                                // invalidated, so no unprojected height is passed on as projected.
                                bDataModified = true;
                                msgGGA.Height = msgGGA.GeoidUndulation = double.NaN;
                                if (m_bLogLLQMsg)
                                {
                                    msgLLQ = new LLQMessage((GGAMessage)msgNMEA);
                                    msgLLQ.InvalidatePosition();
                                }
                                log.Debug("Failed to project the WGS84 coordinates. Possible reason: interpolation on geoid model and/or CSCS model failed.");
                            }
                        }
                        if (bDataModified)
                            strMsg = msgNMEA.Message;
                        break;
                    case NMEAMessageType.GSA:
                        if (m_bLimitsExceeded)
                        {
                            GSAMessage msgGSA = msgNMEA as GSAMessage;
                            if (msgGSA != null)
                            {
                                // While the limits are exceeded, GSA reports no fix.
                                msgGSA.PosFixType = NMEAPosFixType.NotAvailable;
                                strMsg = msgNMEA.Message;
                            }
                        }
                        break;
                    case NMEAMessageType.GST:
                        GSTMessage msgGST = msgNMEA as GSTMessage;
                        if (msgGST != null && m_CurrentPosition != null)
                        {
                            // The standard deviations in GST are replaced with those of the
                            // current position whenever one exists.
                            msgGST.StdDevLat = m_CurrentPosition.StdDevLatitude;
                            msgGST.StdDevLon = m_CurrentPosition.StdDevLongitude;
                            msgGST.StdDevHeight = m_CurrentPosition.StdDevHeight;
                            strMsg = msgNMEA.Message;
                        }
                        break;
                }

                // GGA is forwarded only when GGA logging was requested; other types are always
                // forwarded. GGA is still parsed in every case because GGQ and LLQ are built from
                // it.
                if (m_bLogGGAMsg || msgNMEA.MessageType != NMEAMessageType.GGA)
                {
                    foreach (INMEALoggingPort logPort in m_nmeaLoggingPorts)
                    {
                        logPort.WriteLine(strMsg);
                    }
                    if (OnNewNMEAMessage != null)
                        OnNewNMEAMessage(msgNMEA);
                }

                // sending updated GGA message
                if (msgNMEA.MessageType == NMEAMessageType.GGA)
                {
                    GGQMessage msgGGQ = null;
                    if (m_bLogGGQMsg)
                    {
                        GGAMessage msgGGASend = (GGAMessage)msgNMEA;
                        msgGGQ = new GGQMessage(msgGGASend);

                        // The GGQ accuracy and the GGQ height from dOrigOrthoHgt, used only with
                        // no geoid model, are applied only while the limits are not exceeded.
                        if (!m_bLimitsExceeded)
                        {
                            if (m_CurrentPosition != null) msgGGQ.StdDev3D = m_CurrentPosition.StdDevPos3D;
                            if (m_eGeoidModelType == GeoidModelType.GeoidModelNone)
                                msgGGQ.Height = dOrigOrthoHgt;
                        }
                    }
                    if (msgLLQ != null && m_CurrentPosition != null) msgLLQ.StdDev3D = m_CurrentPosition.StdDevPos3D;
                    // On each port, GGQ is written before LLQ, and both come after the GGA
                    // sentence they were built from.
                    foreach (INMEALoggingPort logPort in m_nmeaLoggingPorts)
                    {
                        if (msgGGQ != null)
                            logPort.WriteLine(msgGGQ.Message);
                        if (msgLLQ != null)
                            logPort.WriteLine(msgLLQ.Message);
                    }
                    if (OnNewNMEAMessage != null)
                    {
                        if (msgGGQ != null)
                            OnNewNMEAMessage(msgGGQ);
                        if (msgLLQ != null)
                            OnNewNMEAMessage(msgLLQ);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts only by casting; no new object is created.
        /// </summary>
        private INMEALoggingInfo ConvertToINMEALoggingInfo(NMEALoggingInfo li)
        {
            return (INMEALoggingInfo)li;
        }
        #endregion
    }
}
