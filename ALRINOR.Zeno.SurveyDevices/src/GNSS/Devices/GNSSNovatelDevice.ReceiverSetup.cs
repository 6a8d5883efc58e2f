/*
 * Configures and queries a GNSS receiver over the serial port m_ComPort1 by writing text commands
 * and reading the replies; these are private helpers of a partial device class. Every method that
 * touches the port follows one order: note whether a data-received handler is attached, detach it,
 * discard buffered input, send one or more commands, read each reply with ReceiveResponse and
 * judge it with CheckResponse, then reattach the handler in finally only if it was attached on
 * entry. The setters log and rethrow on error. The getters log and return a fallback value instead
 * (null, NaN or Unknown). Settings such as operation mode, realtime data format, reference station
 * ID and realtime port name are read from instance fields, and several setters store the accepted
 * value back into a field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

using log4net;

using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno.GNSS.Devices
{
    #region GNSSNovatelDevice

    internal partial class GNSSNovatelDevice : ISurveyDeviceInfo, IGNSSDevice, ISurveyDevice, IGNSSDeviceEvents, IGNSSDeviceStatus,
                                       IAlrinorLicense, ICoordinateSystemSupport, IGNSSDeviceConfiguration, IGNSSRealtimeConfiguration,
                                       IAlrinorAntennaConfiguration, INMEAMessagingSystem, INMEAMessagingSystemEvents, IInspectQualityGates,
                                       IGNSSDataLoggingSystem, IGNSSDataLoggingSystemEvents,
                                       IGNSSSatelliteInfoSystem, IGNSSSatelliteInfoSystemEvents, IGNSSPositioningSystem, IGNSSPositioningSystemEvents
    {
        /// <summary>
        /// Drives the receiver's realtime correction setup from m_eOperationMode,
        /// m_eRealtimeDataFormat, m_strReferenceStationID, m_eSensorType and m_eNetworkType. It
        /// sends commands one at a time and stops at the first one that is rejected, so a failure
        /// can leave earlier commands already applied on the receiver. Rover mode configures how
        /// corrections are accepted. Reference mode configures a fixed position and an outgoing
        /// correction stream. Any exception is logged and rethrown, and the handler is restored in
        /// finally on every exit path.
        /// </summary>
        private void SetupRTKMode()
        {
            // Captured before detaching, so finally reattaches the handler only when one was
            // attached on entry and never adds one that was absent.
            bool bPortEvents = (m_evhSerialDataReceived != null);
            // The parameter check below runs before anything is written to the port. It rejects
            // Reference mode without a fixed position, and it rejects any station ID longer than
            // five characters in every mode, so an ID of "123456" fails even when the format would
            // allow larger numbers.
            try
            {
                // check parameters
                if ((m_eOperationMode == GNSSDeviceOperationMode.Reference && m_ReferenceStationPosition == null) ||
                    (m_strReferenceStationID != null && m_strReferenceStationID.Length > 5))
                    throw new Exception("Invalid argument");

                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                // Drops stale bytes so the first ReceiveResponse reads the reply to the command
                // sent here rather than older output.
                m_ComPort1.DiscardInBuffer();

                // setup rtk format
                int maxReferenceStationID = 0;
                // strDataFormat is the format keyword used by interfacemode and rtksource.
                // maxReferenceStationID is the largest ID the chosen format accepts. It stays 0
                // for None, Any and SBAS, and that 0 disables the ID range check further down.
                string strDataFormat = "none";
                // The format is resolved before the mode switch, so an unsupported format throws
                // before any command reaches the receiver.
                switch (m_eRealtimeDataFormat)
                {
                    case RTKDataFormat.Any:
                        strDataFormat = "auto";
                        break;
                    case RTKDataFormat.SBAS:
                        strDataFormat = "sbas";
                        break;
                    case RTKDataFormat.CMR:
                    case RTKDataFormat.CMRPlus:
                    case RTKDataFormat.AlrinorCMR:
                        // 0x1F is 31, so the three CMR variants accept IDs 0 to 31; an ID of "32"
                        // is rejected by the range check.
                        maxReferenceStationID = 0x1F;
                        strDataFormat = "cmr";
                        break;
                    case RTKDataFormat.RTCM_1_2_v2:
                    case RTKDataFormat.RTCM_9_2_v2:
                    case RTKDataFormat.RTCM_18_19_v2:
                    case RTKDataFormat.RTCM_20_21_v2:
                        // 0x3FF is 1023 for the four RTCM 2.x variants, which all share the
                        // keyword rtcm.
                        maxReferenceStationID = 0x3FF;
                        strDataFormat = "rtcm";
                        break;
                    case RTKDataFormat.RTCM_v3:
                        // 0xFFF is 4095, so RTCM v3 accepts IDs 0 to 4095.
                        maxReferenceStationID = 0xFFF;
                        strDataFormat = "rtcmv3";
                        break;
                    // None keeps the keyword "none" and a maximum of 0; the mode branches test for
                    // None themselves.
                    case RTKDataFormat.None:
                        break;
                    // Any enum member not listed above aborts here, while the port is still quiet.
                    default:
                        throw new Exception("RTKDataFormat not supported!");
                }

                // Rover and Reference each run their own command sequence; every other mode falls
                // to the default case and throws.
                switch (m_eOperationMode)
                {
                    case GNSSDeviceOperationMode.Rover: // Rover send parameters
                        {
                            // Reused as the out argument of each CheckResponse below. A failed
                            // check throws only when this reply text is non-empty, so an empty or
                            // missing reply lets the sequence go on to the next command.
                            string strResponse = "";
                            // setup reference station id
                            if (m_eSensorType == GNSSSensorType.GS0506)
                            {
                                // Only the GS0506 sensor type reaches this branch. The ID keyword
                                // starts as "any" and is replaced by the configured ID only after
                                // that ID passes the range check. For example, RTCM_v3 with "4095"
                                // is accepted, while "4096" or "abc" is rejected. With Any or SBAS
                                // the configured ID is ignored and "any" remains.
                                string strReferenceStationID = "any";
                                if (maxReferenceStationID > 0 && !string.IsNullOrEmpty(m_strReferenceStationID))
                                {
                                    int referenceId = 0;
                                    try
                                    {
                                        // Convert.ToInt32 throws for text such as "12a". Both that
                                        // exception and the out-of-range throw land in the catch
                                        // below and are reported with the allowed range.
                                        referenceId = Convert.ToInt32(m_strReferenceStationID);
                                        if (referenceId < 0 || referenceId > maxReferenceStationID)
                                            throw new Exception();
                                    }
                                    catch
                                    {
                                        throw new Exception(string.Format("Invalid reference id 0 <= ID <= {0}", maxReferenceStationID));
                                    }

                                    strReferenceStationID = m_strReferenceStationID;
                                }

                                // setup interfacemode
                                if (m_eRealtimeDataFormat == RTKDataFormat.None ||
                                    m_eRealtimeDataFormat == RTKDataFormat.SBAS)
                                {
                                    // With no correction input (None or SBAS), the realtime port's
                                    // two mode arguments are set to none and the last argument to
                                    // off. Every other format names strDataFormat as the first
                                    // mode argument and ends with on.
                                    m_ComPort1.WriteLine(string.Format("interfacemode {0} none none off",
                                                                       m_strNovatelRealtimePort));
                                }
                                else
                                {
                                    // Example: RTCM_v3 on a realtime port field holding COM2 gives
                                    // "interfacemode COM2 rtcmv3 none on".
                                    m_ComPort1.WriteLine(string.Format("interfacemode {0} {1} none on",
                                    m_strNovatelRealtimePort, strDataFormat));
                                }
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set interfacemode: " + strResponse);

                                // setup rtk source
                                if (m_eRealtimeDataFormat == RTKDataFormat.SBAS ||
                                    m_eRealtimeDataFormat == RTKDataFormat.None)
                                {
                                    // None and SBAS send rtksource none. An empty configured ID
                                    // sends "rtksource auto any". Otherwise the format keyword and
                                    // the resolved ID are sent. Because the resolved ID is still
                                    // "any" for the Any format, Any with ID "12" sends "rtksource
                                    // auto any", while CMR with ID "7" sends "rtksource cmr 7".
                                    m_ComPort1.WriteLine("rtksource none");
                                }
                                else if (string.IsNullOrEmpty(m_strReferenceStationID))
                                {
                                    m_ComPort1.WriteLine("rtksource auto any");
                                }
                                else
                                {
                                    m_ComPort1.WriteLine(string.Format("rtksource {0} {1}", strDataFormat,
                                                                       strReferenceStationID));
                                }
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtksource: " + strResponse);

                                // setup dgps source
                                if (m_eRealtimeDataFormat == RTKDataFormat.None)
                                {
                                    // The pseudorange differential source is none for None, sbas
                                    // for SBAS, and rtcm for the RTCM 1/2 and 9/2 formats. Every
                                    // other format, including CMR, Any, RTCM 18/19, 20/21 and v3,
                                    // uses rtk.
                                    m_ComPort1.WriteLine("psrdiffsource none");
                                }
                                else if (m_eRealtimeDataFormat == RTKDataFormat.SBAS)
                                {
                                    m_ComPort1.WriteLine("psrdiffsource sbas");
                                }
                                else if (m_eRealtimeDataFormat == RTKDataFormat.RTCM_1_2_v2 ||
                                         m_eRealtimeDataFormat == RTKDataFormat.RTCM_9_2_v2)
                                {
                                    // With an empty configured ID, strReferenceStationID is still
                                    // "any" here, so the command becomes "psrdiffsource rtcm any".
                                    m_ComPort1.WriteLine(string.Format("psrdiffsource rtcm {0}", strReferenceStationID));
                                }
                                else
                                {
                                    m_ComPort1.WriteLine(string.Format("psrdiffsource rtk {0}", strReferenceStationID));
                                }
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set psrdiffsource: " + strResponse);
                            }
                            else // L1E3 and so on
                            {
                                // setup network type
                                string strNetworkType = "auto";
                                // Network types without a case here keep the default keyword auto.
                                switch (m_eNetworkType)
                                {
                                    case RTKNetworkType.FKP:
                                        strNetworkType = "fkp";
                                        break;
                                    case RTKNetworkType.IMAX:
                                        strNetworkType = "imax";
                                        break;
                                    case RTKNetworkType.MAX:
                                        strNetworkType = "max";
                                        break;
                                    case RTKNetworkType.VRS:
                                        strNetworkType = "vrs";
                                        break;
                                }

                                // rtknetwork is sent only on this non-GS0506 branch, and it is
                                // always the first command of the branch.
                                m_ComPort1.WriteLine("rtknetwork " + strNetworkType);
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtknetwork type: " + strResponse);

                                // setup rtk source
                                if (m_eRealtimeDataFormat == RTKDataFormat.SBAS ||
                                    m_eRealtimeDataFormat == RTKDataFormat.None)
                                {
                                    // On this branch "rtksource auto any" is sent for None, SBAS
                                    // and an empty ID alike. A given ID is passed through as it
                                    // stands, without the numeric range check done for GS0506.
                                    m_ComPort1.WriteLine("rtksource auto any");
                                }
                                else if (string.IsNullOrEmpty(m_strReferenceStationID))
                                {
                                    m_ComPort1.WriteLine("rtksource auto any");
                                }
                                else
                                {
                                    m_ComPort1.WriteLine(string.Format("rtksource {0} {1}", strDataFormat, m_strReferenceStationID));
                                }
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtksource: " + strResponse);

                                // setup dgps source
                                if (!string.IsNullOrEmpty(m_strReferenceStationID))
                                {
                                    // psrdiffsource is sent here only when an ID is set and the
                                    // format is RTCM 1/2 or 9/2. In every other case no
                                    // psrdiffsource command is sent, and the receiver keeps
                                    // whatever source it already has.
                                    if (m_eRealtimeDataFormat == RTKDataFormat.RTCM_1_2_v2 ||
                                         m_eRealtimeDataFormat == RTKDataFormat.RTCM_9_2_v2)
                                    {
                                        m_ComPort1.WriteLine(string.Format("psrdiffsource rtcm {0}", m_strReferenceStationID));
                                        if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                            !string.IsNullOrEmpty(strResponse))
                                            throw new Exception("Could not set psrdiffsource: " + strResponse);
                                    }
                                }
                            }

                            // setup sbas
                            if (m_eRealtimeDataFormat == 0 ||
                                m_eRealtimeDataFormat == RTKDataFormat.SBAS)
                            {
                                // SBAS is enabled only when the format is SBAS or has the
                                // underlying value 0; every other format disables it. This command
                                // and its reply check run after both sensor branches.
                                m_ComPort1.WriteLine("sbascontrol enable auto 0 zerototwo");
                            }
                            else
                            {
                                m_ComPort1.WriteLine("sbascontrol disable auto 0 none");
                            }
                            if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                !string.IsNullOrEmpty(strResponse))
                                throw new Exception("Could not set sbascontrol: " + strResponse);

                            // rtk timeout - in some areas the signal age increases after the initial setup
                            if (m_eRealtimeDataFormat != RTKDataFormat.None)
                            {
                                // Both age limits, 60 for dgpstimeout and 15 for rtktimeout, are
                                // sent only when a correction format is configured. None skips
                                // them and ends the rover sequence after sbascontrol.
                                m_ComPort1.WriteLine("dgpstimeout 60");
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set dgpstimeout: " + strResponse);

                                m_ComPort1.WriteLine("rtktimeout 15");
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtktimeout: " + strResponse);
                            }
                        }
                        break;

                    case GNSSDeviceOperationMode.Reference:
                        {
                            // check operation mode
                            string strResponse = "";
                            // Reference mode rejects SBAS and the value-0 format before sending
                            // anything, because a reference station must emit a correction stream.
                            if (m_eRealtimeDataFormat == 0 ||
                                m_eRealtimeDataFormat == RTKDataFormat.SBAS)
                            {
                                throw new Exception("RTK format not supported to be transmitted from a reference station");
                            }

                            // setup interfacemode
                            if (m_eRealtimeDataFormat == RTKDataFormat.None)
                            {
                                // For None, the realtime port, RTK source, DGPS source and SBAS
                                // are all switched off, and the method returns early. No position
                                // is fixed and no stream is logged, and finally still reattaches
                                // the handler.
                                m_ComPort1.WriteLine(string.Format("interfacemode {0} none none off",
                                                                   m_strNovatelRealtimePort));
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set interfacemode: " + strResponse);

                                // setup rtk source
                                m_ComPort1.WriteLine("rtksource none");
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtksource: " + strResponse);

                                // setup dgps source
                                m_ComPort1.WriteLine("psrdiffsource none");
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set psrdiffsource: " + strResponse);

                                // setup sbas
                                m_ComPort1.WriteLine("sbascontrol disable auto 0 none");
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set sbascontrol: " + strResponse);

                                // all done
                                return;
                            }

                            // setup interfacemode
                            m_ComPort1.WriteLine(string.Format("interfacemode {0} {1} none on",
                                                     m_strNovatelRealtimePort, strDataFormat));
                            // From here on interfacemode is already applied, so a later failure
                            // leaves the port in the new mode.
                            if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                !string.IsNullOrEmpty(strResponse))
                                throw new Exception("Could not set interfacemode: " + strResponse);

                            // setup reference station position
                            NumberFormatInfo infosNorthing = new NumberFormatInfo();
                            // A newly constructed NumberFormatInfo is culture-independent, so
                            // latitude, longitude and height are written with a period as the
                            // decimal separator whatever the thread culture is. The position
                            // object was checked for null at the top of the method.
                            string strCommand = string.Format(infosNorthing, "fix position {0} {1} {2}",
                                                              m_ReferenceStationPosition.Latitude,
                                                              m_ReferenceStationPosition.Longitude,
                                                              m_ReferenceStationPosition.Height);
                            m_ComPort1.WriteLine(strCommand);
                            if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                !string.IsNullOrEmpty(strResponse))
                                throw new Exception("Could not set fix position: " + strResponse);

                            // setup RTK data stream
                            string strDataType = null;
                            // Maps the format to the name of the log to stream. CMR variants and
                            // Any have no case here and throw, after interfacemode and fix
                            // position were already sent.
                            switch (m_eRealtimeDataFormat)
                            {
                                case RTKDataFormat.RTCM_1_2_v2:
                                    strDataType = "rtcm1";
                                    break;
                                case RTKDataFormat.RTCM_18_19_v2:
                                    strDataType = "rtcm1819";
                                    break;
                                case RTKDataFormat.RTCM_20_21_v2:
                                    strDataType = "rtcm2021";
                                    break;
                                case RTKDataFormat.RTCM_9_2_v2:
                                    strDataType = "rtcm9";
                                    break;
                                case RTKDataFormat.RTCM_v3:
                                    strDataType = "rtcm3";
                                    break;
                                default:
                                    throw new Exception("RTKDataFormat not supported!");
                            }

                            if (strDataType != null)
                            {
                                // Example: a realtime port field holding COM2 with RTCM_18_19_v2
                                // gives "log COM2 rtcm1819 ontime 1".
                                strCommand = string.Format("log {0} {1} ontime 1", 
                                    m_strNovatelRealtimePort, strDataType);
                                m_ComPort1.WriteLine(strCommand);
                                // Once the stream command is accepted, saveconfig is written so
                                // the reference setup is stored on the receiver.
                                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse) &&
                                    !string.IsNullOrEmpty(strResponse))
                                    throw new Exception("Could not set rtk stream: " + strResponse);

                                // save configuration
                                m_ComPort1.WriteLine("saveconfig");
                            }
                        }
                        break;

                    default:
                        // Modes other than Rover and Reference reach this throw only after the
                        // format switch has succeeded, so the message names the mode.
                        throw new Exception("Device operation mode not supported!");
                }
            }
            catch (Exception ex)
            {
                // Only the message text goes to the debug log here; the exception itself is
                // rethrown to the caller.
                log.Debug("SetupRTKMode Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on success, on an exception and on the early return of the Reference None
                // path alike.
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }
        /// <summary>
        /// Sets m_eGeoidModelType from local state without touching the port. If
        /// m_bUseSensorGeoidModel is set, the sensor's own model is used. Otherwise a grid-file
        /// geoid gives File and an offset geoid gives Custom. A missing spatial reference, a
        /// missing geoid or any other geoid type leaves None.
        /// </summary>
        private void SetGeoidModelType()
        {
            if (m_bUseSensorGeoidModel)
            {
                m_eGeoidModelType = GeoidModelType.GeoidModelSensor;
            }
            else
            {
                // None is assigned first as the fallback, so every path leaves the field with a
                // defined value.
                m_eGeoidModelType = GeoidModelType.GeoidModelNone;
                if (m_SpatialReference != null && 
                    m_SpatialReference.Datum.Geoid != null)
                {
                    if (m_SpatialReference.Datum.Geoid.Type == alrinorGeoidModelType.ALRINOR_GeoidModelTypeGridFile)
                        m_eGeoidModelType = GeoidModelType.GeoidModelFile;
                    else if (m_SpatialReference.Datum.Geoid.Type == alrinorGeoidModelType.ALRINOR_GeoidModelTypeOffset)
                        m_eGeoidModelType = GeoidModelType.GeoidModelCustom;
                }
            }
        }
        /// <summary>
        /// Requests the receiver status once and decodes it from a binary message. It returns null
        /// when the port is closed, when the acknowledgement fails, or when any step throws, so
        /// callers must handle null.
        /// </summary>
        private NovatelReceiverStatusMessage GetReceiverStatus()
        {
            NovatelReceiverStatusMessage status = null;
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // create receiver status command
                if (IsPortOpen())
                {
                    // detach event handler to prevent message banner from being displayed
                    if (bPortEvents)
                        DetachDataReceivedEvents();

                    m_ComPort1.DiscardInBuffer();
                    // The code reads a text acknowledgement first and the binary status message
                    // second. The two reads must stay in that order.
                    m_ComPort1.WriteLine("log rxstatusb once");
                    log.Debug("SendCommand: log rxstatusb once");

                    // wait for response
                    string strMessage;
                    // A failed acknowledgement returns null at once; finally still reattaches the
                    // handler.
                    if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strMessage))
                        return null;

                    byte[] vBuffer;
                    // Waits for a binary message of the receiver-status type. The decoded message
                    // is then cast, so a decoded message of another type raises
                    // InvalidCastException, which the catch turns into a null result.
                    ReceiveBinaryMessage(m_ComPort1, (ushort)MessageType.ReceiverStatus, COMMAND_RESPONSE_TIMEOUT, out vBuffer);
                    NovatelMessage msg;
                    NovatelBinaryMsgFormat.Read(vBuffer, out msg);
                    status = (NovatelReceiverStatusMessage)msg;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and are not rethrown, which keeps status polling from
                // failing the caller.
                log.Debug("GetReceiverStatus Exception:" + ex.Message);
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
            return status;
        }
        /// <summary>
        /// Sets the elevation cut-off for GPS and, where supported, GLONASS, then stores the angle
        /// in m_dCutOffAngle. Exceptions from the port calls are logged and rethrown.
        /// </summary>
        private void SetCutOffAngle(double dCutOffAngle)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                string strCommand;
                m_ComPort1.DiscardInBuffer();

                // set cut-off angles
                if (dCutOffAngle != GetCutOffAngle(GNSSSystem.GPS))
                {
                    // The GPS command is sent only when the requested angle differs from the one
                    // read back. A failed read returns NaN, and NaN compares unequal to every
                    // value, so the command is then sent. Example: 12.34 is written as "ecutoff
                    // 12.3" with a period as separator.
                    NumberFormatInfo privNumberFormatInfo = new NumberFormatInfo();
                    strCommand = string.Format(privNumberFormatInfo, "ecutoff {0:0.0}", dCutOffAngle);
                    
                    m_ComPort1.WriteLine(strCommand);
                    log.Debug("SendCommand: " + strCommand);
                    // The reply is read but not checked, so a rejected angle raises no exception
                    // here.
                    ReceiveResponse(10000);
                }

                // check support for glonass satellites and L1E3 receiver 
                if (m_eSensorType != GNSSSensorType.GS0506 &&
                    ((SupportedSatelliteSystems & GNSSSystemFlag.Glonass) != 0))
                {
                    // The GLONASS angle is sent without a read-back comparison. This happens for
                    // every sensor type other than GS0506 whose SupportedSatelliteSystems include
                    // the GLONASS flag.
                    NumberFormatInfo privNumberFormatInfo = new NumberFormatInfo();
                    strCommand = string.Format(privNumberFormatInfo, "gloecutoff {0:0.0}", dCutOffAngle);
                    
                    m_ComPort1.WriteLine(strCommand);
                    log.Debug("SendCommand: " + strCommand);
                    // This reply is also read without CheckResponse.
                    ReceiveResponse(COMMAND_RESPONSE_TIMEOUT);
                }

                // The field is updated even when no command was sent or when replies were not
                // confirmed.
                m_dCutOffAngle = dCutOffAngle;
            }
            catch (Exception ex)
            {
                log.Debug("SetCutOffAngle Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }
        /// <summary>
        /// Sends "pdpfilter enable" or "pdpfilter disable", followed every time by "pdpmode normal
        /// auto". Each reply is read but not checked, so only exceptions from the port calls reach
        /// the caller, after being logged.
        /// </summary>
        private void SetPDPFilter(bool bEnable)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                m_ComPort1.DiscardInBuffer();
                string strCommand = bEnable ? "pdpfilter enable" : "pdpfilter disable";
                m_ComPort1.WriteLine(strCommand);
                log.Debug("SendCommand: " + strCommand);
                // The first reply is consumed before the mode command is written, so the second
                // read sees the reply to pdpmode.
                ReceiveResponse(COMMAND_RESPONSE_TIMEOUT);

                strCommand = "pdpmode normal auto";
                m_ComPort1.WriteLine(strCommand);
                log.Debug("SendCommand: " + strCommand);
                ReceiveResponse(COMMAND_RESPONSE_TIMEOUT);
            }
            catch (Exception ex)
            {
                log.Debug("SetPDPFilter Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }

        /// <summary>
        /// Writes the rover or base antenna definition to the receiver as one long command: name,
        /// offsets and 19 correction values each for L1 and L2. Any failed reply check throws a
        /// device exception carrying the command and reply text, even when the reply is empty.
        /// </summary>
        private void SetAntennaModel(AntennaModel eAntModel, IGNSSAntenna Antenna)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                m_ComPort1.DiscardInBuffer();

                // The RoverAntenna value selects antennamodel; every other AntennaModel value
                // selects baseantennamodel.
                string strModelCmd = (eAntModel == AntennaModel.RoverAntenna) ? "antennamodel" : "baseantennamodel";

                string strCmd;
                if (Antenna == null)
                {
                    // A null antenna clears the model with fixed values, e.g. "antennamodel none
                    // none 0 none".
                    strCmd = string.Format("{0} none none 0 none", strModelCmd);
                }
                else
                {
                    int index = -1;
                    // The name is taken from IGSName, then from Name if that is empty, then falls
                    // back to "none".
                    string name = Antenna.IGSName;
                    if (string.IsNullOrEmpty(name))
                        name = Antenna.Name;
                    if (string.IsNullOrEmpty(name))
                        name = "none";

                    // Leading spaces are trimmed and everything from the first inner space on is
                    // dropped, so " ANT1 NONE" becomes "ANT1". This keeps the name a single
                    // command token.
                    name = name.TrimStart(' ');
                    if ((index = name.IndexOf(' ')) > 0)
                        name = name.Substring(0, index);

                    IGNSSAntennaOffsets pOffsets;
                    // Offsets are read in north, east, height order but written east, north,
                    // height, each multiplied by 1000 and formatted with one decimal. For example,
                    // an east offset of 0.0452 is written as 45.2.
                    Antenna.GetOffsets(GNSSAntennaType.L1, out pOffsets);
                    double dL1OffsetNorth, dL1OffsetEast, dL1OffsetHeight;
                    pOffsets.GetOffsets(out dL1OffsetNorth, out dL1OffsetEast, out dL1OffsetHeight);

                    Antenna.GetOffsets(GNSSAntennaType.L2, out pOffsets);
                    double dL2OffsetNorth, dL2OffsetEast, dL2OffsetHeight;
                    pOffsets.GetOffsets(out dL2OffsetNorth, out dL2OffsetEast, out dL2OffsetHeight);

                    List<double> NGS20L1Corrections = null;
                    List<double> NGS20L2Corrections = null;
                    // The cast requires Antenna to also implement IGNSSAntenna2; otherwise
                    // InvalidCastException aborts the call. Only azimuth-elevation dependent
                    // variations supply the two correction lists. Any other variation type, or
                    // none at all, leaves both lists null.
                    IGNSSPhaseCenterVariations phaseCenter = ((IGNSSAntenna2)Antenna).PhaseCenterVariations;
                    if (phaseCenter != null && phaseCenter.Type == GNSSPhaseCenterVariationType.AzimuthElevationDependent)
                    {
                        IGNSSAzimuthElevationDependentPCV azPhaseCenter = (IGNSSAzimuthElevationDependentPCV) phaseCenter;
                        azPhaseCenter.GetNGSStandardCorrections(GNSSAntennaType.L1, out NGS20L1Corrections);
                        azPhaseCenter.GetNGSStandardCorrections(GNSSAntennaType.L2, out NGS20L2Corrections);
                    }

                    NumberFormatInfo privNumberFormatInfo = new NumberFormatInfo();
                    // Field order after the keyword: name, none, 0, user, three L1 offsets, 19 L1
                    // values, three L2 offsets, 19 L2 values. That makes 48 space-separated fields
                    // in all.
                    strCmd = string.Format(privNumberFormatInfo, "{0} {1} none 0 user {2:0.0} {3:0.0} {4:0.0}",
                                        strModelCmd,
                                        name,
                                        dL1OffsetEast * 1000, dL1OffsetNorth * 1000, dL1OffsetHeight * 1000);
                    
                    // Without corrections, 19 zeros are written. With a list, only its first 19
                    // entries are used, and a list shorter than 19 throws
                    // ArgumentOutOfRangeException.
                    if (NGS20L1Corrections == null)
                    {
                        for (index = 0; index < 19; ++index)
                        {
                            strCmd += " 0.0";
                        }
                    }
                    else
                    {
                        for (index = 0; index < 19; ++index)
                        {
                            strCmd += string.Format(privNumberFormatInfo, " {0:0.0}", NGS20L1Corrections[index]);
                        }
                    }

                    // The L2 offsets follow the L1 block in the same east, north, height order and
                    // the same scale.
                    strCmd += string.Format(privNumberFormatInfo, " {0:0.0} {1:0.0} {2:0.0}",
                        dL2OffsetEast * 1000, dL2OffsetNorth * 1000, dL2OffsetHeight * 1000);

                    // The L2 block follows the same rules as the L1 block: 19 zeros or the first
                    // 19 list entries.
                    if (NGS20L2Corrections == null)
                    {
                        for (index = 0; index < 19; ++index)
                        {
                            strCmd += " 0.0";
                        }
                    }
                    else
                    {
                        for (index = 0; index < 19; ++index)
                        {
                            strCmd += string.Format(privNumberFormatInfo, " {0:0.0}", NGS20L2Corrections[index]);
                        }
                    }

                }
                m_ComPort1.WriteLine(strCmd);
                log.Debug("SendCommand: " + strCmd);

                string strResponse = "";
                // Unlike SetupRTKMode, any failed check throws here, whether or not the reply text
                // is empty.
                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse))
                    throw new NovatelDeviceException(NovatelDeviceException.Commands.SetAntennaModel, strCmd, strResponse);
            }
            catch (Exception ex)
            {
                // The exception object itself is passed to the logger here, not only its message.
                log.Debug("Failed to set antenna model.", ex);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }

        /// <summary>
        /// Sends one fixed command, either "rtkantenna arp enable" or "rtkantenna unknown disable".
        /// It throws a device exception with the command and reply when CheckResponse fails, and
        /// the exception is then logged and rethrown.
        /// </summary>
        private void SetupPhaseCenterModelling(bool bEnable)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                m_ComPort1.DiscardInBuffer();

                string strCmd;
                if (bEnable)
                {
                    strCmd = "rtkantenna arp enable";
                }
                else
                {
                    strCmd = "rtkantenna unknown disable";
                }
                m_ComPort1.WriteLine(strCmd);
                log.Debug("SendCommand: " + strCmd);

                string strResponse = "";
                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse))
                    throw new NovatelDeviceException(NovatelDeviceException.Commands.SetPhaseCenterModel, strCmd, strResponse);
            }
            catch (Exception ex)
            {
                log.Debug("SetupPhaseCenterModelling Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }

        private void SetChannelConfiguration(GNSSChannelConfig eChannelConfig)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                m_ComPort1.DiscardInBuffer();

                // The enum's numeric value is sent, so the enum's underlying values must match the
                // receiver's configuration numbers. For example, a member with value 2 sends
                // "selectchanconfig 2".
                string strCommand = string.Format("selectchanconfig {0}", (uint)eChannelConfig);
                m_ComPort1.WriteLine(strCommand);
                log.Debug("SendCommand: " + strCommand);

                bool bSet = false;
                string strResponse = "";
                
                // A null or empty reply is resolved by reading the configuration back and
                // comparing it with the request. strResponse stays empty in that case, so a
                // mismatch throws with an empty reply text.
                string strNVMResponse = ReceiveResponse(COMMAND_RESPONSE_TIMEOUT);
                // In some cases (L1E3 + gs) when the channel configuration sent does not need the device to restart
                // the response has lost for L1 raw data mode only - tryread in this case the channell config
                if (strNVMResponse == null || strNVMResponse.Length == 0)
                {
                    // GetChannelConfiguration returns Unknown on any failure, so a failed
                    // read-back counts as not set unless Unknown itself was requested.
                    bSet = (eChannelConfig == GetChannelConfiguration());
                }
                else
                {
                    bSet = CheckResponse(strNVMResponse, out strResponse);
                }
                if (!bSet)
                    throw new NovatelDeviceException(NovatelDeviceException.Commands.SetChannelConfig, strCommand, strResponse);

                // The field is cached only after the setting was confirmed by the reply or by the
                // read-back.
                m_eChannelConfiguration = eChannelConfig;
            }
            catch (Exception ex)
            {
                log.Debug("SetChannelConfiguration Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }

        /// <summary>
        /// Switches all GLONASS channels with "assignall glonass auto" or "assignall glonass idle".
        /// A failed reply check throws a device exception with the command and reply, which is
        /// logged and rethrown.
        /// </summary>
        private void EnableGlonassSatellites(bool bEnable)
        {
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // detach event handler to prevent message banner from being displayed
                if (bPortEvents)
                    DetachDataReceivedEvents();

                m_ComPort1.DiscardInBuffer();

                string strCommand = string.Format("assignall glonass {0}", bEnable ? "auto" : "idle");
                m_ComPort1.WriteLine(strCommand);
                log.Debug("SendCommand: " + strCommand);

                string strResponse = "";
                if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strResponse))
                    throw new NovatelDeviceException(NovatelDeviceException.Commands.ConfigureSatSystem, strCommand, strResponse);
            }
            catch (Exception ex)
            {
                log.Debug("EnableGlonassSatellites Exception:" + ex.Message);
                throw ex;
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
        }

        /// <summary>
        /// Reads one cut-off angle from the receiver as a binary message. It returns NaN when the
        /// port is closed, when the system is neither GPS nor Glonass, or when any read or decode
        /// step throws.
        /// </summary>
        private double GetCutOffAngle(GNSSSystem eSystem)
        {
            double dCutOffAngle = double.NaN;
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                if (IsPortOpen())
                {
                    // detach event handler to prevent message banner from being displayed
                    if (bPortEvents)
                        DetachDataReceivedEvents();

                    m_ComPort1.DiscardInBuffer();

                    string strCommand;
                    if (eSystem == GNSSSystem.GPS)
                        strCommand = "ecutoffb";
                    else if (eSystem == GNSSSystem.Glonass)
                        strCommand = "gloecutoffb";
                    else
                        throw new NotSupportedException();

                    // Example: Glonass sends "log gloecutoffb once"; the debug line below leaves
                    // out the word once.
                    m_ComPort1.WriteLine("log " + strCommand + " once");
                    log.Debug("SendCommand: log " + strCommand);

                    byte[] vBuffer;
                    // No text acknowledgement is read before the binary message here. The message
                    // is awaited directly with a fixed type number and wait value instead of
                    // COMMAND_RESPONSE_TIMEOUT.
                    ReceiveBinaryMessage(m_ComPort1, 50, 8000, out vBuffer);
                    NovatelMessage msg;
                    NovatelBinaryMsgFormat.Read(vBuffer, out msg);
                    // A decoded message of another type makes the cast throw, and the catch then
                    // leaves NaN as the result.
                    dCutOffAngle = ((NovatelCutOffAngleMessage)msg).fCutOffAngle;
                }
            }
            catch (Exception ex)
            {
                // The NotSupportedException thrown above for other systems is caught here as well,
                // so callers always get NaN rather than an exception.
                log.Debug("GetCutoffAngle Exception:" + ex.Message);
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }

            return dCutOffAngle;
        }

        /// <summary>
        /// Requests the channel configuration list once and decodes the configuration number from a
        /// binary message. It returns Unknown when the port is closed, when the acknowledgement
        /// fails, or when any step throws.
        /// </summary>
        private GNSSChannelConfig GetChannelConfiguration()
        {
            GNSSChannelConfig eChannelCfg = GNSSChannelConfig.Unknown;
            bool bPortEvents = (m_evhSerialDataReceived != null);
            try
            {
                // create receiver status command
                if (IsPortOpen())
                {
                    // detach event handler to prevent message banner from being displayed
                    if (bPortEvents)
                        DetachDataReceivedEvents();

                    m_ComPort1.DiscardInBuffer();
                    m_ComPort1.WriteLine("log chanconfiglistb once");
                    log.Debug("SendCommand: chanconfiglistb");

                    // wait for response
                    string strMessage;
                    // A failed acknowledgement returns Unknown at once; finally still reattaches
                    // the handler.
                    if (!CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strMessage))
                        return eChannelCfg;

                    byte[] vBuffer;
                    ReceiveBinaryMessage(m_ComPort1, (ushort)MessageType.ChannelConfiguration, COMMAND_RESPONSE_TIMEOUT, out vBuffer);
                    NovatelMessage msg;
                    NovatelBinaryMsgFormat.Read(vBuffer, out msg);
                    // The byte is cast straight to the enum, so a number with no matching member
                    // yields an unnamed enum value rather than Unknown.
                    eChannelCfg = (GNSSChannelConfig)((NovatelChannelConfigMessage)msg).byConfigurationType;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; SetChannelConfiguration relies on the
                // Unknown result when its read-back fails.
                log.Debug("GetChannelConfiguration Exception:" + ex.Message);
            }
            finally
            {
                if (bPortEvents)
                    AttachDataReceivedEvents();
            }
            return eChannelCfg;
        }
    }

    #endregion
}
