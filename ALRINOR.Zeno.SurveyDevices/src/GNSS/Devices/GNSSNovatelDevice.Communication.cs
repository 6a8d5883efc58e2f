/*
 * Implements serial communication with a NovAtel-style GNSS receiver: it sends ASCII commands,
 * reads the prompt-terminated replies and binary logs, and forwards incoming correction data to
 * the receiver. Correction data arrives through OnCorrectionDataReceived, is either copied raw to
 * a second port or split into RTCM v3, RTCM v2 or CMR messages, and each message is wrapped in a
 * binary header with a CRC32 before it goes out on port 1. Request/response helpers first detach
 * the data-received handler, so that the reply bytes reach them and not the streaming parser, and
 * reattach it afterwards; m_evhSerialDataReceived being non-null is what marks the handler as
 * attached. Parsed binary and NMEA messages are passed on to the positioning, data logging and
 * satellite info subsystems, and a timer callback feeds the same subsystems a shared timestamp.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Security;


using System.Collections.Generic;

using System.Diagnostics;


using ALRINOR.Zeno;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.GNSS.Realtime;

using ALRINOR.Zeno.Utilities;
using System.Windows.Forms;






namespace ALRINOR.Zeno.GNSS.Devices
{
	/// <summary>
	/// Novatel GNSS receiver
	/// </summary>
	internal partial class GNSSNovatelDevice :
        ALRINOR.Zeno.ISurveyDeviceInfo,
		ALRINOR.Zeno.GNSS.Devices.IGNSSDevice,
		ALRINOR.Zeno.ISurveyDevice,

        ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceEvents,

        ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceStatus,
		ALRINOR.Zeno.IAlrinorLicense,
		ALRINOR.Zeno.ICoordinateSystemSupport,

        ALRINOR.Zeno.GNSS.Devices.IGNSSDeviceConfiguration,
        ALRINOR.Zeno.GNSS.Devices.IGNSSRealtimeConfiguration,
        ALRINOR.Zeno.GNSS.Devices.IAlrinorAntennaConfiguration,

		ALRINOR.Zeno.GNSS.NMEA.INMEAMessagingSystem,
		ALRINOR.Zeno.GNSS.NMEA.INMEAMessagingSystemEvents,
		ALRINOR.Zeno.IInspectQualityGates,

		ALRINOR.Zeno.GNSS.Devices.IGNSSDataLoggingSystem,
		ALRINOR.Zeno.GNSS.Devices.IGNSSDataLoggingSystemEvents,

		ALRINOR.Zeno.GNSS.Devices.IGNSSSatelliteInfoSystem,
        ALRINOR.Zeno.GNSS.Devices.IGNSSSatelliteInfoSystemEvents,

		ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystem,
        ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystemEvents
    {

        #region construction / initialization
		/// <summary>
		/// </summary>
		private void Init(GNSSSensorType eSensorToBeConnected, string strLogFile)
		{
            // Logfile is set through the property, so when port 1 already exists the name is
            // passed straight on to it.
            m_eSensorType = eSensorToBeConnected;
			Logfile = strLogFile;

            //1.initialize NMEA messaging system
            InitNMEAMessagingSystem();

			// The outgoing RTK message buffer is reused for every correction message. The fixed
			// bytes written here are set only once, and SendRTKMessage later rewrites only the ID
			// at offset 4, the length at offset 8, the payload and the CRC.
			s_byHeaderBin.CopyTo(m_byNovatelRTKMsg, 0);
			//MessageID_0
			m_byNovatelRTKMsg[3] = 0x1C;
			//MessageID_1
			m_byNovatelRTKMsg[7] = 0x40;

            // Only the delegate is created here; subscribing it to a correction data source
            // happens elsewhere.
            m_evhCorrectionDataReceived = new RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(OnCorrectionDataReceived);

		}


		/// <summary>
		/// Finds the first correction message at or after nRawDataIndex. The formats are tried in a
		/// fixed order (RTCM v3, then RTCM v2, then CMR) and the first match wins. The message
		/// found must lie wholly within nRawDataLength, otherwise it is rejected. Returns false
		/// when nothing complete was found, including when a parser throws.
		/// </summary>
		private bool SearchRTKMessage(byte[] byRawData, int nRawDataLength, int nRawDataIndex,
			out int nMsgStartIndex, out int nMsgLength,
            out ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat eDataFormat,
			out byte byMsgID)
		{
			// The outs are preset because the catch block below can leave them unassigned
			// otherwise. Only the RTCM v2 check fills byMsgID, so it stays 0 for the other
			// formats.
			byMsgID = 0x00;
			nMsgLength = 0x00;
			nMsgStartIndex = -1; //0x00;
			eDataFormat = ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.None;

			try
			{
				if (ContainsRtcmV3(byRawData, nRawDataLength, nRawDataIndex, out nMsgStartIndex, out nMsgLength))
					eDataFormat = ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_v3;
				else if (ContainsRtcmV2(byRawData, nRawDataLength, nRawDataIndex, out nMsgStartIndex, out nMsgLength, out byMsgID))
					eDataFormat = ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_18_19_v2;
                else if (ContainsCMR(byRawData, nRawDataLength, nRawDataIndex, out nMsgStartIndex, out nMsgLength))
                    eDataFormat = ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.CMR;

				if (eDataFormat != ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.None)
				{
					// Bounds check: a start of 10 with a length of 50 in a 55-byte buffer would
					// run past the data, so that result is treated as no message.
					if (nMsgStartIndex < 0 || nMsgLength < 0 || nMsgStartIndex + nMsgLength > nRawDataLength)
					{
						eDataFormat = ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.None;
					}
				}
			}
			catch (Exception ex)
			{
			}

			return (eDataFormat != ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.None);
		}

		/// <summary>
		/// Wraps one correction message from byRawData[Index..Index+nLength) in the binary header
		/// and writes header, payload and CRC32 to port 1. A format with no mapped message ID
		/// returns before anything is written.
		/// </summary>
		private unsafe void SendRTKMessage(byte[] byRawData, int Index, int nLength, ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat eDataFormat)
		{
			// The payload length is stored as a 16-bit value in the header at offset 8, in the
			// machine's native byte order.
			fixed (byte* pChar = &m_byNovatelRTKMsg[8])
			{
				*((UInt16*)pChar) = (UInt16)nLength;
			}

			ushort MessageID_1 = 0x0000;
			if (eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.CMR ||
                eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.CMRPlus)
            {
                MessageID_1 = 103;// 103 = Novatel CMR, Novatel assigned value allow receivers
            }
			else if (eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_v3)
				MessageID_1 = 776; //776 RTCM V3 message ID, Novatel assigned value
            else if (eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_18_19_v2 ||
                eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_1_2_v2 ||
                eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_9_2_v2 ||
                eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_20_21_v2)
				MessageID_1 = 108; //108 RTCM V2 message ID, Novatel assigned value
			else
				return;
			// The message ID is only written once the format is known to be supported.
			fixed (byte* pChar = &m_byNovatelRTKMsg[4])
			{
				*((UInt16*)pChar) = MessageID_1;
			}

			// The payload is copied right after the header, so the buffer must hold
			// MSG_HEADER_SIZE plus the largest message plus 4 CRC bytes.
			for (int i = 0; i < nLength; i++)
				m_byNovatelRTKMsg[MSG_HEADER_SIZE + i] = byRawData[i + Index];

			byte[] byCRCValue = new byte[4];
			// nCrcOffset is the offset just past the payload. It is the number of bytes the CRC covers and
			// also where the 4 CRC bytes go.
			int nCrcOffset = MSG_HEADER_SIZE + nLength;
			// The CRC covers header and payload and is appended in native byte order. For example,
			// a 100-byte payload puts the CRC at MSG_HEADER_SIZE+100 and sends MSG_HEADER_SIZE+104
			// bytes.
			fixed (byte* pChar = &byCRCValue[0])
			{
				*((UInt32*)pChar) = (uint)CRC32.ComputeCRCValue(m_byNovatelRTKMsg, nCrcOffset);
				for (int i = 0; i < 4; i++)
					m_byNovatelRTKMsg[nCrcOffset + i] = pChar[i];
			}

			m_ComPort1.WriteBytes(m_byNovatelRTKMsg, 0, nCrcOffset + 4);
		}

		
		/// <summary>
		/// Handles each chunk of correction data. With a second port configured the raw bytes are
		/// passed straight through. Otherwise the bytes are framed into messages for port 1, and
		/// any incomplete tail is kept in m_byRTKMsgBuffer so it can be joined with the next chunk.
		/// </summary>
		private void OnCorrectionDataReceived(byte[] Data, int DataLength)
		{
			try
			{
				if (Data != null)
				{
					if (m_ComPort2 == null)
					{
						if (m_ComPort1 == null || !m_ComPort1.IsOpen)
							return;

                        // m_bw1, when set, receives a raw copy of every chunk before parsing.
                        if (m_bw1 != null)
                        {
                            m_bw1.Write(Data, 0, DataLength);
                        }

						byte[] byBuffer = null;
						int nTotalBytes = m_nBytesInRTKMsgBuffer + DataLength;
						int nMsgEndIndex = 0x00;
						int nBufLengthM1 = 0x00;
						int nMsgStartIndex = 0x00, nMsgLength = 0x00;
                        ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat eDataFormat;
						byte byMsgID = 0x00;

						//nBufLengthM1 didn't use buffered data but provided packet and size of that packet
						int nOffsetBytes = (nTotalBytes < RTK_BUFFER_SIZE) ? 0 : (nTotalBytes - RTK_BUFFER_SIZE);

						// A chunk is parsed in place when there is no leftover or when there was
						// an overflow. Only otherwise is it appended behind the leftover, e.g. 10
						// leftover bytes plus 50 new bytes give a 60-byte buffer.
						if (m_nBytesInRTKMsgBuffer == 0 || nOffsetBytes > 0)
						{
							byBuffer = Data;
							nBufLengthM1 = DataLength;

							if (nOffsetBytes > 0)
							{
								log.Debug(string.Format("Overflow: {0}/{1}", nTotalBytes, nBufLengthM1));
							}
						}
						else
						{
							Data.CopyTo(m_byRTKMsgBuffer, m_nBytesInRTKMsgBuffer);
							byBuffer = m_byRTKMsgBuffer;
							nBufLengthM1 = m_nBytesInRTKMsgBuffer + DataLength;
						}

						log.Debug(string.Format("OnCorrectionDataReceived: {0}/{1}", DataLength, nBufLengthM1));

						// The leftover count is cleared before parsing and set again only when an
						// incomplete tail remains. If the loop ends exactly at the end of the
						// data, nothing is carried over.
						m_nBytesInRTKMsgBuffer = 0x00;

						do
						{
							if (SearchRTKMessage(byBuffer, nBufLengthM1,
								nMsgEndIndex,
								out nMsgStartIndex, out nMsgLength, out eDataFormat, out byMsgID))
							{
								log.Debug(string.Format("SendRTKMessage: {0}/{1}", nMsgStartIndex, nMsgLength));
								//----------------------------------------
								//message ID=20 is reference station report composed of oscillator offset and clock drift rate
								//message ID=21 is antenna station report composed of ID number, ECEF X, Y, and Z
								//message ID=23 and 24 are non required reference station and antenna reference point with height
								//message 23 and 24 messages are automatically forwarded by some  
								//novatel receivers (e.g. OEM 512 rcvc/d) once the message 20 and message 21 are received
								//You cannot manually configure a rover to forward message 23 24 ref ID=802
								bool bDone = false;
                                // RTCM v2 forwarding rule: until a message 20 or 21 has been seen,
                                // every message is sent, including that first 20/21. After that,
                                // messages 23 and 24 are dropped. The flag is not reset in this
                                // file, so it holds across chunks.
                                if (eDataFormat == ALRINOR.Zeno.GNSS.Realtime.RTKDataFormat.RTCM_18_19_v2)
								{
									if (m_bRTCMMsg2021Received == false)
                                        m_bRTCMMsg2021Received = (byMsgID == 0x14 || byMsgID == 0x15);
									else
                                        bDone = (byMsgID == 0x17 || byMsgID == 0x18);
								}

								if (bDone == false)
									SendRTKMessage(byBuffer, nMsgStartIndex, nMsgLength, eDataFormat);

								// The next search starts right after this message, e.g. a start of
								// 5 with a length of 40 continues at 45.
								nMsgEndIndex = nMsgStartIndex + nMsgLength;
							}
							else
							{
								// No further complete message was found: the bytes from
								// nMsgEndIndex to the end are kept. In the 60-byte example with
								// the search ending at 45, 15 bytes are carried over.
								m_nBytesInRTKMsgBuffer = nBufLengthM1 - nMsgEndIndex;

								// the incoming msg is complete, we don't need to copy it 
								if(nMsgEndIndex == 0 && ReferenceEquals(byBuffer, m_byRTKMsgBuffer))
									break;

								// Moves the unconsumed tail to the start of the RTK buffer so the
								// next chunk can be appended after it.
								for (int nByte = 0; nByte < m_nBytesInRTKMsgBuffer; nByte++)
									m_byRTKMsgBuffer[nByte] = byBuffer[nByte + nMsgEndIndex];

								break;
							}
						} while (nMsgEndIndex < nBufLengthM1);
					}
					else
					{
						// forward raw data 
						if (m_ComPort2.IsOpen == true)
						{
							// With a second port present, no parsing or wrapping is done; the data
							// is written as received.
							m_ComPort2.WriteBytes(Data, 0, DataLength);
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions are logged and the chunk is abandoned, and m_nBytesInRTKMsgBuffer
				// keeps whatever value it had when the exception was thrown.
				log.Info("Exception: " + ex.Message + ex.StackTrace);
			}
		}

		#endregion construction / initialization
		

        #region device pseudo-property getter/setter
        #region IGNSSDeviceConfiguration
        /// <summary>
        /// Asks the receiver for its antenna type log and maps the returned code: 100 becomes
        /// GPSOnly, 101 becomes GPSAndGlonass, anything else Unknown. Unknown is also returned when
        /// the port is closed, the command is rejected, or reading fails.
        /// </summary>
        private AlrinorAntennaConfigType GetGSPEAntennaType()
        {
            AlrinorAntennaConfigType eAntennaType = AlrinorAntennaConfigType.Unknown;

            // Remembers whether the streaming handler was attached, so the finally block restores
            // exactly that state; the early return below also passes through finally.
            bool bRestoreDataReceivedEvents = (m_evhSerialDataReceived != null);

            try
            {
                if (IsPortOpen())
                {
                    if (bRestoreDataReceivedEvents)
                        DetachDataReceivedEvents();

                    // Stale input is discarded so the ASCII reply and the binary log that follow
                    // belong to this command.
                    m_ComPort1.DiscardInBuffer();
                    m_ComPort1.WriteLine("log atxtypeb once");
                    log.Debug("SendCommand: atxtypeb");

                    string strErrorMsg;
                    // The ASCII acknowledgement is read up to the prompt first, and the binary log
                    // is read only after it reports OK.
                    if (CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strErrorMsg) == false)
                        return eAntennaType;

                    byte[] byLog;
                    ReceiveBinaryMessage(m_ComPort1, (ushort)MessageType.AntennaType,
                        COMMAND_RESPONSE_TIMEOUT, out byLog);

                    NovatelMessage sMessage;
                    NovatelBinaryMsgFormat.Read(byLog, out sMessage);

                    // The cast throws if the parsed message is of another type, which the catch
                    // turns into Unknown.
                    int nAntennaType = ((NovatelAntennaTypeMessage)sMessage).byAntennaType;
                    switch (nAntennaType)
                    {
                        case 100:
                            eAntennaType = AlrinorAntennaConfigType.GPSOnly;
                            break;

                        case 101:
                            eAntennaType = AlrinorAntennaConfigType.GPSAndGlonass;
                            break;

                        default:
                            eAntennaType = AlrinorAntennaConfigType.Unknown;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug("GetAntennaType Exception:" + ex.Message);
            }
            finally
            {
                if (bRestoreDataReceivedEvents == true)
                    AttachDataReceivedEvents();
            }

            return eAntennaType;
        }

        /// <summary>
        /// True for the GS0506 sensor type, or when the seventh and eighth characters of the
        /// reported model are both in the set below, e.g. '5' and 'X'. A model shorter than eight
        /// characters throws an index exception, which gives false.
        /// </summary>
        private bool Supports5Hz()
        {
            List<char> lst5HzModelChars = new List<char>();
            lst5HzModelChars.Add('5');
            lst5HzModelChars.Add('X');
            lst5HzModelChars.Add('T');
            lst5HzModelChars.Add('F');
            lst5HzModelChars.Add('C');
            try
            {
                return (m_eSensorType == GNSSSensorType.GS0506
                    || (m_Version != null && lst5HzModelChars.IndexOf(m_Version.strModel[6]) >= 0
                    && lst5HzModelChars.IndexOf(m_Version.strModel[7]) >= 0));
            }
            catch { }
            return false;
        }

        /// <summary>
        /// get Novatel booted firmware version message
        /// </summary>
        /// <returns></returns>
        internal NovatelVersionMessage GetVersion()
        {
            // Same request sequence as GetGSPEAntennaType, but for the version log. Returns null
            // when the port is closed, the command fails, or the parsed message is not a version
            // message.
            NovatelVersionMessage Version = null;

            bool bRestoreDataReceivedEvents = (m_evhSerialDataReceived != null);

            try
            {
                if (IsPortOpen())
                {
                    if (bRestoreDataReceivedEvents)
                        DetachDataReceivedEvents();

                    m_ComPort1.DiscardInBuffer();
                    m_ComPort1.WriteLine("log versionb once");
                    log.Debug("SendCommand: versionb");

                    string strErrorMsg = "";
                    if (CheckResponse(ReceiveResponse(COMMAND_RESPONSE_TIMEOUT), out strErrorMsg) == false)
                        return null;

                    byte[] byLog;
                    ReceiveBinaryMessage(m_ComPort1, (ushort)MessageType.Version,
                        COMMAND_RESPONSE_TIMEOUT, out byLog);

                    NovatelMessage sMessage;
                    NovatelBinaryMsgFormat.Read(byLog, out sMessage);

                    Version = sMessage as NovatelVersionMessage;
                }
            }
            catch (Exception ex)
            {
                log.Debug("GetVersion Exception:" + ex.Message);
            }
            finally
            {
                if (bRestoreDataReceivedEvents == true)
                    AttachDataReceivedEvents();
            }

            return Version;
        }

        /// <summary>
        /// Derives the antenna code from version strings, with checks in this priority: a model
        /// containing "GSPE", then hardware containing "ME4GIS", then "OEM615". The "OEM615" case
        /// depends on the configured sensor type and stays Unknown for any type other than GG03 and
        /// CS25GNSS.
        /// </summary>
        private GNSSAntennaCode GetAntennaCodeFromVersion(NovatelVersionMessage Version)
        {
            GNSSAntennaCode eAntennaCode = GNSSAntennaCode.Unknown;
            if (Version != null)
            {
                if (Version.strModel.IndexOf("GSPE") >= 0)
                    eAntennaCode = GNSSAntennaCode.GS0506;
                else if (Version.strHardwareVersion.IndexOf("ME4GIS") >= 0)
                    eAntennaCode = GNSSAntennaCode.GG02plus;
                else if (Version.strHardwareVersion.IndexOf("OEM615") >= 0) // special for different antenna types
                {
                    if (m_eSensorType == GNSSSensorType.GG03)
                        eAntennaCode = GNSSAntennaCode.GG03;
                    else if (m_eSensorType == GNSSSensorType.CS25GNSS)
                        eAntennaCode = GNSSAntennaCode.Helix;
                }
                else
                    eAntennaCode = GNSSAntennaCode.Unknown;
            }

            return eAntennaCode;
        }
        #endregion IGNSSDeviceConfiguration
        #endregion device property setter/getter

        #region messaging service
        //abstracts from send and receive
        private void OnNMEAMessage(String strMsg)
        {
            // The NMEA subsystem parses the sentence first, and its parsed result is passed to the
            // satellite info subsystem. An exception in the first step therefore skips the second.
            try
            {
                log.Debug(GetType().Name+"::OnNMEAMessage");
                ALRINOR.Zeno.GNSS.NMEA.INMEAMessage sMessage;
                NMEAMessagingSystem_OnNMEAMessage(strMsg,
                    out sMessage
                    );

                GNSSSatelliteInfoSystem_OnNMEAMessage(
                    sMessage
                    );
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Parses one binary log and dispatches it. Messages that fail to parse are dropped. A
        /// receiver status event can first switch the rover antenna, then every parsed message goes
        /// to positioning, data logging and satellite info in that order.
        /// </summary>
        private void OnBinaryMessage(byte[] byMsgBuffer)
        {
            try
            {
                NovatelMessage sMessage;
                if (NovatelBinaryMsgFormat.Read(byMsgBuffer, out sMessage) == false)
                    return;

                switch (sMessage.Type)
                {
                    case MessageType.ReceiverStatusEvent:
                        if (m_eSensorType == GNSSSensorType.GS0506)
                        {
                            NovatelReceiverStatusEventMessage ovRcvrStatusEvtMsg = (NovatelReceiverStatusEventMessage)sMessage;
                            // Only this specific status word and bit position are acted on. Event
                            // type 0 selects the AS05 antenna, and any other event type selects
                            // GS0506.
                            if (ovRcvrStatusEvtMsg.ulStatusWord == 0x01
                                && ovRcvrStatusEvtMsg.ulBitPosition == 0x05)
                            {
                                if (ovRcvrStatusEvtMsg.ulEventType == 0x00)
                                    RoverAntenna = new GNSSAntenna(GNSSAntennaCode.AS05);
                                else
                                    RoverAntenna = new GNSSAntenna(GNSSAntennaCode.GS0506);
                            }
                        }
                        break;
                }

                GNSSPositioningSystem_OnBinaryMessage(sMessage);
                GNSSDataLoggingSystem_OnBinaryMessage(sMessage);
                GNSSSatelliteInfoSystem_OnBinaryMessage(sMessage);
            }
            catch (Exception ex)
            {
                log.DebugFormat("OnBinaryMessage exception: {0}\r\nStackTrace: {1}", ex.Message, ex.StackTrace);
            }
        }
        #endregion messaging service



        #region Novatel specific methods
        #region port communication
        /// <summary>
        /// Idempotent: subscribing only when no handler is stored prevents a double subscription.
        /// The sync event is set first, so CanProceed already returns true when data starts
        /// arriving.
        /// </summary>
        private void AttachDataReceivedEvents()
        {
            try
            {
                if (m_evhSerialDataReceived == null)
                {
                    m_SerialDataReceivedSyncEvent.Set();
                    m_evhSerialDataReceived = new SerialDataReceivedEventHandler(OnSerialDataReceived);
                    ((IVirtualPortEvents)m_ComPort1).DataReceived += m_evhSerialDataReceived;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The sync event is reset before unsubscribing, so handler code checking CanProceed stops
        /// before the command helpers start reading the port themselves.
        /// </summary>
        private void DetachDataReceivedEvents()
        {
            try
            {
                if (m_evhSerialDataReceived != null)
                {
                    m_SerialDataReceivedSyncEvent.Reset();
                    ((IVirtualPortEvents)m_ComPort1).DataReceived -= m_evhSerialDataReceived;
                    m_evhSerialDataReceived = null;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// receive the command response up to the receiver prompt
        /// </summary>
        /// <param name="nTimeout">time out</param>
        /// <returns>response starting at the last '&lt;'</returns>
        private string ReceiveResponse(int nTimeout)
        {
            // Returns "" on timeout or when the reply contains no '<'. Otherwise it returns the
            // text from the last '<' to the end, which includes the prompt.
            string strResponse = "";

            // ReadTimeout is changed only for this call and restored in finally, even when the
            // read throws.
            int nTimeoutSaved = m_ComPort1.ReadTimeout;
            if (nTimeoutSaved != nTimeout)
                m_ComPort1.ReadTimeout = nTimeout;

            try
            {
                // The first call learns the prompt. For example, reading to ']' gives
                // "<OK\r\n[COM1", the prompt becomes "[COM1]", and the response becomes "<OK\r\n".
                // Later calls read up to the cached prompt.
                if (string.IsNullOrEmpty(m_strNovatelPrompt))
                {
                    strResponse = m_ComPort1.ReadTo("]");
                    int nPromptStart = strResponse.LastIndexOf('[');
                    if (nPromptStart >= 0)
                        m_strNovatelPrompt = strResponse.Substring(nPromptStart) + "]";
                    strResponse = strResponse.Substring(0, nPromptStart);
                }
                else
                {
                    strResponse = m_ComPort1.ReadTo(m_strNovatelPrompt);
                }
                // The prompt is appended back, so the returned text looks the same whether or not
                // the prompt was already cached.
                strResponse += m_strNovatelPrompt;
            }
            catch (Exception ex)
            {
                log.Debug("ReceiveResponse: " + ex.Message);
            }
            finally
            {
                if (nTimeoutSaved != nTimeout)
                    m_ComPort1.ReadTimeout = nTimeoutSaved;
            }

            if (strResponse.Length == 0)
            {
                log.Debug("ReceiveResponse: Timeout");
            }
            else
            {
                // Keeping only the text from the last '<' drops any echoed command or earlier
                // output. In the example above, "<OK\r\n[COM1]" is kept unchanged.
                int nTagStart = strResponse.LastIndexOf('<');
                if (nTagStart < 0)
                {
                    log.Debug("ReceiveResponse < not read: " + strResponse);
                    strResponse = "";
                }
                else
                {
                    strResponse = strResponse.Substring(nTagStart, strResponse.Length - nTagStart);
                    strResponse = strResponse.TrimEnd(s_arrNewLine);
                }
                log.Debug("ReceiveResponse: " + strResponse);
            }

            return strResponse;
        }

        /// <summary>
		/// receive binary format log message from Novatel receiver
		/// </summary>
		/// <param name="Port">port in used</param>
		/// <param name="unMsgID">message id</param>
		/// <param name="nTimeout">time out</param>
		/// <param name="byBuf">output binary log</param>
		private void ReceiveBinaryMessage(IVirtualPort Port, ushort unMsgID, int nTimeout, out byte[] byBuf)
		{
            // Scans the port byte by byte for the header sync bytes, then checks the message ID
            // and collects the full message into m_byBuffer2. Throws TimeoutException when the
            // time runs out, and a plain Exception when the message is incomplete or has another
            // ID. Any text before the header, such as an ASCII reply, is skipped.
            int nLastMatchChar = 0x00;
            bool bDone = false;
            // The initial length limit is only large enough to read one byte past the sync bytes.
            // The header-length byte at position 4 then replaces it.
            ushort unMessageLength = (ushort)(s_byHeaderBin.Length + 1);
            ushort unMessageId = 0x0000;

            try
            {
                //we don't know when the last command was in fact sent, so we try it this way
                long startTickcount = ALRINOR.SystemUtilities.SysUtil.GetTickCount();
                // nLastMatchChar counts the bytes collected so far. The loop ends once the full
                // length is reached or the time runs out.
                while (nLastMatchChar < unMessageLength && !bDone)
                {
                    Byte byChar = 0x00;
                    bool readBytOK = false;

                    try
                    { 
                        // A failed read only leaves readBytOK false; the elapsed-time check below
                        // still runs.
                        byChar = (byte)Port.ReadByte(); 
                        readBytOK = true;
                    }
                    catch (Exception e)
                    {
                    }
                    finally
                    {
                        long curTicks = ALRINOR.SystemUtilities.SysUtil.GetTickCount() + 1L; // we add 1 to avoid zero-Ticks
                        // Elapsed time allows for the tick counter wrapping at int.MaxValue. A
                        // byte read just as the timeout is reached is discarded.
                        long ticksDiff = (curTicks >= startTickcount) ? curTicks - startTickcount : curTicks + (int.MaxValue - startTickcount);

                        if (ticksDiff >= nTimeout)
                            bDone = true;
                        else
                        {
                            if (readBytOK)
                            {
                                if (nLastMatchChar++ < s_byHeaderBin.Length)
                                {
                                    // A byte that does not match restarts the sync search from the
                                    // first header byte.
                                    if (byChar != s_byHeaderBin[nLastMatchChar - 1])
                                        nLastMatchChar = 0x00;
                                    else if (nLastMatchChar >= s_byHeaderBin.Length)
                                    {
                                        for (int i = 0; i < s_byHeaderBin.Length; i++)
                                            m_byBuffer2[i] = s_byHeaderBin[i];
                                    }
                                }
                                else
                                {
                                    m_byBuffer2[nLastMatchChar - 1] = byChar;
                                    switch (nLastMatchChar)
                                    {
                                        // Positions are counted from 1. Position 4 holds the
                                        // header length, positions 5–6 the message ID, and
                                        // positions 9–10 the payload length. For example, a header
                                        // length of 28 plus a payload of 100 plus 4 CRC bytes
                                        // gives 132 bytes in total.
                                        case 4: 
                                            unMessageLength = byChar;
                                            break;
                                        case 5:
                                            break;
                                        case 6:
                                            unsafe
                                            {
                                                fixed (byte* pChar = &m_byBuffer2[4])
                                                {
                                                    unMessageId = *(UInt16*)pChar;
                                                }
                                            }
                                            // A message with a different ID is skipped by
                                            // restarting the sync search.
                                            if (unMsgID != unMessageId)
                                                nLastMatchChar = 0x00;
                                            break;
                                        case 10:
                                            unsafe
                                            {
                                                fixed (byte* pChar = &m_byBuffer2[8])
                                                {
                                                    unMessageLength += *(UInt16*)pChar;
                                                }
                                            }
                                            unMessageLength += 4; //CRC32
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }

            // byBuf must be assigned before either throw, since it is an out parameter.
            byBuf = null;
            if (bDone) //time out
                throw new System.TimeoutException(); //read command log failed
            else if (nLastMatchChar != unMessageLength || unMsgID != unMessageId)
                throw new System.Exception();

            // m_byBuffer2 is reused by each call, so the result is copied into a new array of
            // exactly the message length.
            byBuf = new byte[unMessageLength];
            Array.Copy(m_byBuffer2, byBuf, unMessageLength);
		}
        #endregion port communication

        #region sky view configuration
        /// <summary>
        /// For GS0506 the channel configuration and cut-off angle come from a table indexed by
        /// antenna type and m_eSkyViewObs. Other sensors keep the current cut-off angle and only
        /// have it re-applied.
        /// </summary>
        private void SetSkyViewConfiguration()
        {
            try
            {
                double dCutOffAngle = CutOffAngle;
                if (m_eSensorType == GNSSSensorType.GS0506)
                {
                    GNSSChannelConfig eChannelConfig = ChannelConfiguration;
                    if (AlrinorAntennaConfiguration == AlrinorAntennaConfigType.GPSOnly)
                    {
                        switch (m_eSkyViewObs)
                        {
                            case SkyViewObstruction.High:
                                eChannelConfig = GNSSChannelConfig.GPS13_SBAS1;
                                dCutOffAngle = 5.0;
                                break;
                            case SkyViewObstruction.Medium:
                                eChannelConfig = GNSSChannelConfig.GPS13_SBAS1;
                                dCutOffAngle = 10.0;
                                break;
                            case SkyViewObstruction.Low:
                                eChannelConfig = GNSSChannelConfig.GPS13_SBAS1;
                                dCutOffAngle = 12.0;
                                break;
                        }
                    }
                    else if (AlrinorAntennaConfiguration == AlrinorAntennaConfigType.GPSAndGlonass)
                    {
                        switch (m_eSkyViewObs)
                        {
                            case SkyViewObstruction.High:
                                eChannelConfig = GNSSChannelConfig.GPS8_Glonass6;
                                dCutOffAngle = 5.0;
                                break;
                            case SkyViewObstruction.Medium:
                                eChannelConfig = GNSSChannelConfig.GPS10_Glonass3_SBAS1;
                                dCutOffAngle = 10.0;
                                break;
                            case SkyViewObstruction.Low:
                                eChannelConfig = GNSSChannelConfig.GPS13_SBAS1;
                                dCutOffAngle = 12.0;
                                break;
                        }
                    }

                    // The channel configuration is sent only when it differs from the stored one.
                    if (eChannelConfig != m_eChannelConfiguration)
                        SetChannelConfiguration(eChannelConfig);
                }

                SetCutOffAngle(dCutOffAngle);

                // The PDP filter is enabled for GS0506 under High or Medium obstruction, and
                // disabled under Low. For other sensors it is only enabled, and only for an L1
                // rover antenna; otherwise it is left as it is.
                if (m_eSensorType == GNSSSensorType.GS0506)
                    SetPDPFilter(m_eSkyViewObs == SkyViewObstruction.High || m_eSkyViewObs == SkyViewObstruction.Medium);
                else if (m_RoverAntenna != null && m_RoverAntenna.Type == GNSSAntennaType.L1)
                    SetPDPFilter(true);
            }
            catch
            {
                // On any failure, m_eSkyViewObs is brought back in line with the receiver's
                // current settings before the exception is rethrown.
                ResetSkyViewConfiguration();
                throw;
            }
        }

        /// <summary>
        /// Inverse of the table in SetSkyViewConfiguration: derives m_eSkyViewObs from the current
        /// channel configuration and cut-off angle. If no row matches, or the sensor is not a
        /// GS0506, the value is left unchanged.
        /// </summary>
        private void ResetSkyViewConfiguration()
        {
            if (m_eSensorType == GNSSSensorType.GS0506)
            {
                double dCutOffAngle = CutOffAngle;
                GNSSChannelConfig eChannelConfig = ChannelConfiguration;
                if (AlrinorAntennaConfiguration == AlrinorAntennaConfigType.GPSOnly)
                {
                    if (eChannelConfig == GNSSChannelConfig.GPS13_SBAS1 && dCutOffAngle == 5.0)
                        m_eSkyViewObs = SkyViewObstruction.High;
                    else if (eChannelConfig == GNSSChannelConfig.GPS13_SBAS1 && dCutOffAngle == 10.0)
                        m_eSkyViewObs = SkyViewObstruction.Medium;
                    else if (eChannelConfig == GNSSChannelConfig.GPS13_SBAS1 && dCutOffAngle == 12.0)
                        m_eSkyViewObs = SkyViewObstruction.Low;
                }
                else if (AlrinorAntennaConfiguration == AlrinorAntennaConfigType.GPSAndGlonass)
                {
                    if (eChannelConfig == GNSSChannelConfig.GPS8_Glonass6 && dCutOffAngle == 5.0)
                        m_eSkyViewObs = SkyViewObstruction.High;
                    else if (eChannelConfig == GNSSChannelConfig.GPS10_Glonass3_SBAS1 && dCutOffAngle == 10.0)
                        m_eSkyViewObs = SkyViewObstruction.Medium;
                    else if (eChannelConfig == GNSSChannelConfig.GPS13_SBAS1 && dCutOffAngle == 12.0)
                        m_eSkyViewObs = SkyViewObstruction.Low;
                }
            }
        }
        #endregion sky view configuration

        #region log file
        /// <summary>
        /// Names the port 2 log after the main log with its extension replaced. For example,
        /// "logs\rx.txt" with port "COM3:" becomes "logs\rx.com3.log", and an empty port name gives
        /// "p2".
        /// </summary>
        private void ModifyLogfileNamePort2()
        {
            string strLogfile = Logfile;
            if (string.IsNullOrEmpty(strLogfile))
                return;

            if (m_ComPort2 != null)
            {
                int nIndex;
                string strPortName = (m_ComPort2 is ISerialPort) ? ((ISerialPort)m_ComPort2).PortName : m_ComPort2.PortName;
                if (string.IsNullOrEmpty(strPortName))
                    strPortName = "p2";
                else
                {
                    nIndex = strPortName.EndsWith(":") ? 1 : 0;
                    strPortName = string.Format("{0}", strPortName.Substring(0, strPortName.Length - nIndex)).ToLower();
                }

                // The extension is searched for only after the last backslash, so dots in folder
                // names are ignored. A name without any backslash keeps its extension.
                nIndex = strLogfile.LastIndexOf('\\');
                if (nIndex >= 0)
                {
                    int nExtension = strLogfile.Substring(nIndex).IndexOf(".");
                    if (nExtension >= 0)
                        strLogfile = strLogfile.Substring(0, nIndex + nExtension);
                }

                m_ComPort2.Logfile = strLogfile + string.Format(".{0}.log", strPortName);
            }
        }

        /// <summary>
        /// The getter prefers port 1's log file when that port exists. The setter always stores the
        /// value, but passes it to port 1 only when it is non-empty.
        /// </summary>
        private string Logfile
        {
            get
            {
                if (m_ComPort1 != null)
                    return m_ComPort1.Logfile;
                return m_strLogfile;
            }
            set
            {
                m_strLogfile = value;
                if (m_ComPort1 != null && !string.IsNullOrEmpty(m_strLogfile))
                    m_ComPort1.Logfile = m_strLogfile;
            }
        }
        #endregion log file

        #region commands
        /// <summary>
        /// Sends one ASCII command and waits up to nTimeout for the reply, following the same
        /// detach/reattach pattern. Exceptions are swallowed, so a failed write or read returns "".
        /// </summary>
        public string SendCommand(string strCommand, int nTimeout)
		{
			string strResponse = "";

            bool bRestoreDataReceivedEvents = (m_evhSerialDataReceived != null);

			try
			{
                if (bRestoreDataReceivedEvents)
                    DetachDataReceivedEvents();

				m_ComPort1.DiscardInBuffer();
				m_ComPort1.WriteLine(strCommand);

                log.Debug("SendCommand: "+strCommand);
				strResponse = ReceiveResponse(nTimeout);
			}
			catch (Exception ex)
			{
			}
			finally
			{
                if (bRestoreDataReceivedEvents == true)
    				AttachDataReceivedEvents();
			}

			return strResponse;
		}

		/// <summary>
		/// Sends without detaching the handler or waiting for a reply, so any reply reaches the
		/// data-received handler if it is attached.
		/// </summary>
		public void SendCommand(string strCommand)
		{
            try
            {
                m_ComPort1.WriteLine(strCommand);

                log.Debug("SendCommand: "+strCommand);
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

		/// <summary>
		/// Empty or null input is a failure. The OK tag anywhere in the reply means success.
		/// Otherwise, if the error tag is present, the text after it (with trailing CR/LF removed)
		/// is returned in strErrorMsg.
		/// </summary>
		public bool CheckResponse(string strAnswer, out string strErrorMsg)
		{
			strErrorMsg = "";
			if (strAnswer == null || strAnswer.Length == 0)
				return false;

			if (strAnswer.IndexOf(c_strOkTag) >= 0)
			{
				return true;
			}
			else
			{
				int nStart = strAnswer.IndexOf(c_strErrorTag);
				if (nStart >= 0)
				{
					strErrorMsg = strAnswer.Substring(nStart + c_strErrorTag.Length);
					strErrorMsg = strErrorMsg.TrimEnd(new char[] { '\r', '\n' });
				}
			}

			return false;
		}


        /// <summary>
        /// Query Novatel booted firmware version message
        /// </summary>
        /// <param name="Port">port where Novatel receiver is connected</param>
        /// <returns></returns>
        public NovatelVersionMessage QueryVersion(IVirtualPort Port)
        {
            // Works on any port passed in, not only port 1. The port is opened if needed and
            // closed again only if this call opened it. The ASCII acknowledgement is not checked;
            // ReceiveBinaryMessage skips it while searching for the header. Returns null on
            // failure.
            bool bOpened = false;
            NovatelVersionMessage Version = null;
            int? nTimeOutSaved = null;

            try
            {
                bOpened = Port.IsOpen;
                if (bOpened == false)
                    Port.Open();

                //Novatel 'VERSION' is booted version of firmware
                byte[] byLog = null;

                Port.DiscardInBuffer();
                Port.WriteLine("log versionb once");

                // Saved so that finally can restore the caller's timeout. It stays null when the
                // call fails before this point, and nothing is restored then.
                nTimeOutSaved = Port.ReadTimeout;
                int nTimeOut = COMMAND_RESPONSE_TIMEOUT;
                if (nTimeOutSaved != nTimeOut)
                    Port.ReadTimeout = nTimeOut;
                ReceiveBinaryMessage(Port, (ushort)MessageType.Version,
                    nTimeOut, out byLog);

                NovatelMessage sMessage;
                NovatelBinaryMsgFormat.Read(byLog, out sMessage); //VersionMessage

                Version = sMessage as NovatelVersionMessage;
            }
            catch (Exception ex)
            {
                log.Debug("QueryVersion Exception:" + ex.Message);
            }
            finally
            {
                try
                {
                    if (nTimeOutSaved.HasValue && nTimeOutSaved.Value != Port.ReadTimeout)
                        Port.ReadTimeout = nTimeOutSaved.Value;
                    if (bOpened == false)
                        Port.Close();
                }
                catch { }
            }

            return Version;
        }

        /// <summary>
        ///  query GNSS antenna type
        /// </summary>
        /// <param name="Port">receiver port out of ZenoAPI</param>
        /// <returns></returns>
        internal GNSSAntennaCode QueryConnectedAntenna(IVirtualPort Port)
        {
            // Opens the port itself when needed, so the inner QueryVersion sees an open port and
            // leaves closing it to this method.
            bool bOpened = Port.IsOpen;
            GNSSAntennaCode eAntennaType = GNSSAntennaCode.Unknown;

            try
            {
                if (!bOpened)
                    Port.Open();

                eAntennaType = GetAntennaCodeFromVersion(QueryVersion(Port));
            }
            catch { }
            finally
            {
                try
                {
                    if (bOpened == false)
                        Port.Close();
                }
                catch { }
            }

            return eAntennaType;
        }
		#endregion commands
        #endregion Novatel specific methods

        #region license
        /// <summary>
        /// True only when every bit of eOption is set, so a combined flag value requires all of its
        /// options.
        /// </summary>
        internal bool CheckOption(Options eOption)
		{
			return ((m_eOptions & eOption) == eOption);
		}
		/// <summary>
		/// Only the Evaluation, Demonstration and Full license types pass.
		/// </summary>
		internal bool CheckLicense()
		{
			if (m_eLicenseType == LicenseType.Evaluation || m_eLicenseType == LicenseType.Demonstration || m_eLicenseType == LicenseType.Full)
				return true;

			return false;
		}
		#endregion license



		/// <summary>
		/// Both subsystems receive the same timestamp, positioning first. Exceptions are swallowed
		/// so that the timer keeps running.
		/// </summary>
		private void OnSystemTimer(object state)
		{
            try
            {
                DateTime dt = DateTime.Now;

                GNSSPositioningSystem_OnSystemTimer(dt);
                GNSSSatelliteInfoSystem_OnSystemTimer(dt);
            }
            catch
            {
            }
		}


		/// <summary>
		/// WaitOne(0) does not block: it returns true while the event is set, i.e. while the
		/// data-received handler is attached, and true when there is no event at all.
		/// </summary>
		private bool CanProceed()
		{
			// in thread mode, stop executing when we got exit notification 
			// or when the last job in the thread job pool isn't completed
			return (m_SerialDataReceivedSyncEvent == null || m_SerialDataReceivedSyncEvent.WaitOne(0, false) == true);
		}
	}
}
