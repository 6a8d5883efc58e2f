/*
 * Holds the state of a GNSS receiver driver and the routines that find correction frames in raw
 * serial bytes. ContainsCMR, ContainsRtcmV2 and ContainsRtcmV3 each scan a byte array from a start
 * index. Each reports the first complete frame whose checksum passes as a start index and a
 * length, and returns false when no such frame fits in the data. Each scanner has its own check
 * helper: ComputeCMRChecksum, IsValidRTCMWord with CrunchBits, and ComputeRTCM3Checksum. The RTCM
 * 2 scanner takes its byte format from m_byNumOfBits and m_bCR, and the RTCM 3 scanner may set
 * ReferenceAntenna once from an antenna descriptor frame. All three constructors set the same
 * defaults and then call Init, and ResetAntennaLogs sends a command on the first port and keeps
 * the prompt it answers with.
 */
using log4net;
using ALRINOR.Zeno;
using static ALRINOR.Zeno.Devices.Utilities;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace ALRINOR.Zeno.GNSS.Devices
{
  internal partial class GNSSNovatelDevice : ISurveyDeviceInfo, IGNSSDevice, ISurveyDevice, IGNSSDeviceEvents, IGNSSDeviceStatus, IAlrinorLicense, ICoordinateSystemSupport, IGNSSDeviceConfiguration, IGNSSRealtimeConfiguration, IAlrinorAntennaConfiguration, INMEAMessagingSystem, INMEAMessagingSystemEvents, IInspectQualityGates, IGNSSDataLoggingSystem, IGNSSDataLoggingSystemEvents, IGNSSSatelliteInfoSystem, IGNSSSatelliteInfoSystemEvents, IGNSSPositioningSystem, IGNSSPositioningSystemEvents
  {
    /// <summary>
    /// These three masks are fed to CrunchBits by IsValidRTCMWord, one per group of word bits;
    /// changing any of them changes which RTCM 2 words pass the check.
    /// </summary>
    private const ushort M1To14 = 36308;
    private const ushort M15To24 = 37583;
    private const ushort M25To30 = 32784;
    /// <summary>
    /// An RTCM 2 frame is two header words plus a 5-bit length field, so ContainsRtcmV2 accepts
    /// between 2 and 33 words of 30 bits each.
    /// </summary>
    private const byte MIN_RTCM2_WORD_LEN = 2;
    private const byte MAX_RTCM2_WORD_LEN = 33;
    private const byte BITS_PER_RTCM2_WORD = 30;
    /// <summary>
    /// ContainsRtcmV2 accepts this preamble either as sent or with all eight bits flipped; 102 XOR
    /// 255 gives the 153 it also checks for.
    /// </summary>
    private const byte CIO_RTCM2_PREAMBLE = 102;
    private const byte RTCM3_PREAMBLE = 211;
    /// <summary>
    /// RTCM 3 frame lengths come from a 10-bit field plus 6, so they never exceed 1029 bytes and
    /// always pass this bound.
    /// </summary>
    private const int MAX_RTCM3_IN_MSG = 1600;
    /// <summary>
    /// CMR frame layout as read by ContainsCMR: STX at offset 0, status at 1, data length at 3,
    /// data from 4, then a checksum byte and ETX, so a frame is the length byte plus 6 bytes.
    /// </summary>
    private const byte STX_BYTE = 2;
    private const byte ETX_BYTE = 3;
    private const byte CMR_LEN_INDEX = 3;
    private const byte CMR_DATA_INDEX = 4;
    private const byte CMR_STATUS_INDEX = 1;
    private const int MIN_CMR_IN_MSG = 6;
    private const int MAX_CMR_IN_MSG = 261;
    private const byte MSG_HEADER_SIZE = 28;
    private const int MSG_BUFFER_SIZE = 8192;
    private const int RTK_BUFFER_SIZE = 4096;
    private const int MSG_QUEUE_BUFFER_SIZE = 512;
    /// <summary>
    /// Read timeout in milliseconds that ResetAntennaLogs applies before waiting for the command
    /// reply.
    /// </summary>
    private const int COMMAND_RESPONSE_TIMEOUT = 2000;
    private const string c_strOkTag = "<OK";
    private const string c_strErrorTag = "<ERROR:";
    private const string c_strRawRTKFile = "rtkraw.dat";
    private const string c_strNovatelConfigLogFile = "NovatelDataLogs.config";
    /// <summary>
    /// Both factors equal π/180, the degrees-to-radians ratio.
    /// </summary>
    private const double c_GradToRad = 0.017453292519943295;
    private const double c_dDegToRadFactor = 0.017453292519943295;
    private bool m_bPortClosedAutomatically;
    private string m_strNovatelRealtimePort;
    private DateTime m_dtExpirationDate;
    private Options m_eOptions;
    private ProductType m_eProductType;
    private LicenseType m_eLicenseType;
    private Timer m_SystemTimer;
    private SerialDataReceivedEventHandler m_evhSerialDataReceived;
    /// <summary>
    /// Created in the signalled state, so a wait on it does not block until something resets it.
    /// </summary>
    private ManualResetEvent m_SerialDataReceivedSyncEvent;
    private RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler m_evhCorrectionDataReceived;
    private bool m_bConnected;
    private string m_strDirSep;
    private IVirtualPort m_ComPort1;
    private IVirtualPort m_ComPort2;
    private IGNSSAntenna m_RoverAntenna;
    private IGNSSAntenna m_ReferenceAntenna;
    private bool m_bUseSensorGeoidModel;
    private ISpatialReference m_SpatialReference;
    private static ISpatialReference m_CrdSysWGS84;
    private IDatumTransformation m_DatumTransformation;
    private GNSSNovatelDevice.GeoidModelType m_eGeoidModelType;
    private byte[] m_byBuffer1;
    private byte[] m_byBuffer2;
    private int m_nBytesInRTKMsgBuffer;
    private byte[] m_byRTKMsgBuffer;
    private byte[] m_byNovatelRTKMsg;
    private string m_strLogfile;
    private string m_strNovatelPrompt;
    private double m_dCutOffAngle;
    private string m_strReferenceStationID;
    private IGNSSPosition m_ReferenceStationPosition;
    private RTKNetworkType m_eNetworkType;
    private RTKDataFormat m_eRealtimeDataFormat;
    private GNSSDeviceOperationMode m_eOperationMode;
    private NovatelVersionMessage m_Version;
    private IRealtimeDevice m_RealtimeDevice;
    private bool m_bRTCMMsg2021Received;
    private bool m_bReferenceAntennaInitialized;
    private GNSSSensorType m_eSensorType;
    private SkyViewObstruction m_eSkyViewObs;
    private GNSSChannelConfig m_eChannelConfiguration;
    private AlrinorAntennaConfigType m_eGSPEAntennaConfiguration;
    /// <summary>
    /// When set, ContainsRtcmV2 also skips line-feed bytes; carriage returns are skipped either
    /// way.
    /// </summary>
    private bool m_bCR;
    /// <summary>
    /// Number of data bits taken from each byte by ContainsRtcmV2. The value 6 also makes it reject
    /// bytes whose top two bits are not 01 and reckon five bytes per 30-bit word; any other value
    /// reckons four.
    /// </summary>
    private byte m_byNumOfBits;
    private FileStream m_fs1;
    private BinaryWriter m_bw1;
    private GNSSDeviceEvents.OnConnectEventHandler m_evhConnect;
    private GNSSDeviceEvents.OnConnectedEventHandler m_evhConnected;
    private GNSSDeviceEvents.OnDisconnectEventHandler m_evhDisconnect;
    private GNSSDeviceEvents.OnDisconnectedEventHandler m_evhDisconnected;
    private GNSSDeviceEvents.OnRoverAntennaChangedEventHandler m_evhRoverAntennaChanged;
    private GNSSDeviceEvents.OnReferenceAntennaChangedEventHandler m_evhReferenceAntennaChanged;
    private bool m_bLogGGAMsg;
    private bool m_bLogLLQMsg;
    private bool m_bLogGGQMsg;
    private bool m_bLogRMEMsg;
    private List<GNSSNovatelDevice.NMEALoggingInfo> m_lstMsgLogInfo;
    private IList<INMEALoggingPort> m_nmeaLoggingPorts;
    private IScalarReference m_UnitMeter;
    private IQualityGatesInspector m_QualityGatesInspector;
    private NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler m_evhNewNMEAMessage;
    private bool m_bIsLogging;
    private double m_dObsLoggingRate;
    private GNSSDataLoggingSystemEvents.OnNewBinaryMessageEventHandler m_evhNewBinaryMessage;
    private int m_nNumVisibleSats;
    private List<IGNSSSatelliteInfo> m_lstNewSatInfo;
    private int[] m_arrNumTrackedSats;
    private GNSSSatelliteInfoSystemEvents.OnTrackedSatellitesChangedEventHandler m_evhTrackedSatellitesChanged;
    private GNSSSatelliteInfoSystemEvents.OnVisibleSatellitesChangedEventHandler m_evhVisibleSatellitesChanged;
    private GNSSSatelliteInfoSystemEvents.OnSatellitesInfoChangedEventHandler m_evhSatellitesInfoChanged;
    private double m_dAntennaHeight;
    private double m_dStdDevHeight;
    private double m_dStdDevPosition;
    private double m_dEstimatedPositionAccuracy;
    private GNSSTime m_EndTime;
    private GNSSTime m_StartTime;
    private DateTime? m_dtLastPositionMsg;
    private GNSSPosition m_CurrentPosition;
    private bool m_bLimitsExceeded;
    private bool m_bPositionLost;
    private bool m_bSetStartTime;
    private bool m_bCheckSystemTime;
    private bool m_bStartOccupyPoint;
    private bool m_bSetApproximateTime;
    private List<GNSSNovatelDevice.GEOCOORD> m_lstCoordinates;
    private GNSSSolutionType m_ePositionType;
    private GNSSPositioningSystemEvents.OnNewPositionEventHandler m_evhNewPosition;
    private GNSSPositioningSystemEvents.OnPositionLostEventHandler m_evhPositionLost;
    private GNSSPositioningSystemEvents.OnDOPValuesChangedEventHandler m_evhDOPValuesChanged;
    private GNSSPositioningSystemEvents.OnPositionTypeChangedEventHandler m_evhPositionTypeChanged;
    private GNSSPositioningSystemEvents.OnAntennaHeightChangedEventHandler m_evhAntennaHeightChanged;
    private GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler m_evhPositionAccuracyChanged;

    /// <summary>
    /// The field set-up is repeated in all three constructors, so a change to one belongs in the
    /// others too; Init runs last, after every buffer, list and default exists.
    /// </summary>
    public GNSSNovatelDevice(GNSSSensorType eSensorToBeConnected)
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[MSG_BUFFER_SIZE];
      this.m_byBuffer2 = new byte[MSG_BUFFER_SIZE];
      this.m_byRTKMsgBuffer = new byte[RTK_BUFFER_SIZE];
      this.m_byNovatelRTKMsg = new byte[RTK_BUFFER_SIZE];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = 6;
      this.m_nmeaLoggingPorts = (IList<INMEALoggingPort>) new List<INMEALoggingPort>();
      this.m_dObsLoggingRate = 1.0;
      // Six counters, each starting at -1 rather than 0.
      this.m_arrNumTrackedSats = new int[6]
      {
        -1,
        -1,
        -1,
        -1,
        -1,
        -1
      };
      // The accuracy values start as NaN instead of zero.
      this.m_dStdDevHeight = double.NaN;
      this.m_dStdDevPosition = double.NaN;
      this.m_dEstimatedPositionAccuracy = double.NaN;
      this.m_bCheckSystemTime = true;
      this.m_bSetApproximateTime = true;
      this.m_lstCoordinates = new List<GNSSNovatelDevice.GEOCOORD>();
      this.Init(eSensorToBeConnected, null);
    }

    public GNSSNovatelDevice(GNSSSensorType eSensorToBeConnected, string strLogFile)
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[MSG_BUFFER_SIZE];
      this.m_byBuffer2 = new byte[MSG_BUFFER_SIZE];
      this.m_byRTKMsgBuffer = new byte[RTK_BUFFER_SIZE];
      this.m_byNovatelRTKMsg = new byte[RTK_BUFFER_SIZE];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = 6;
      this.m_nmeaLoggingPorts = (IList<INMEALoggingPort>) new List<INMEALoggingPort>();
      this.m_dObsLoggingRate = 1.0;
      this.m_arrNumTrackedSats = new int[6]
      {
        -1,
        -1,
        -1,
        -1,
        -1,
        -1
      };
      this.m_dStdDevHeight = double.NaN;
      this.m_dStdDevPosition = double.NaN;
      this.m_dEstimatedPositionAccuracy = double.NaN;
      this.m_bCheckSystemTime = true;
      this.m_bSetApproximateTime = true;
      this.m_lstCoordinates = new List<GNSSNovatelDevice.GEOCOORD>();
      this.Init(eSensorToBeConnected, strLogFile);
    }

    /// <summary>
    /// Used by derived types; passes GNSSSensorType.Unknown and no log file to Init.
    /// </summary>
    protected GNSSNovatelDevice()
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[MSG_BUFFER_SIZE];
      this.m_byBuffer2 = new byte[MSG_BUFFER_SIZE];
      this.m_byRTKMsgBuffer = new byte[RTK_BUFFER_SIZE];
      this.m_byNovatelRTKMsg = new byte[RTK_BUFFER_SIZE];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = 6;
      this.m_nmeaLoggingPorts = (IList<INMEALoggingPort>) new List<INMEALoggingPort>();
      this.m_dObsLoggingRate = 1.0;
      this.m_arrNumTrackedSats = new int[6]
      {
        -1,
        -1,
        -1,
        -1,
        -1,
        -1
      };
      this.m_dStdDevHeight = double.NaN;
      this.m_dStdDevPosition = double.NaN;
      this.m_dEstimatedPositionAccuracy = double.NaN;
      this.m_bCheckSystemTime = true;
      this.m_bSetApproximateTime = true;
      this.m_lstCoordinates = new List<GNSSNovatelDevice.GEOCOORD>();
      this.Init(GNSSSensorType.Unknown, null);
    }

    ~GNSSNovatelDevice()
    {
    }

    /// <summary>
    /// Sums every byte from the status byte up to, but not including, the checksum byte, letting
    /// the byte total wrap modulo 256. For a data length of 2 at nIndex, the checksum sits at
    /// nIndex+6 and bytes nIndex+1 through nIndex+5 are added.
    /// </summary>
    private byte ComputeCMRChecksum(byte[] byMsg, int nIndex)
    {
      byte bySum = 0;
      int nChecksumIndex = CMR_DATA_INDEX + byMsg[nIndex + CMR_LEN_INDEX];
      for (int nByte = CMR_STATUS_INDEX; nByte < nChecksumIndex; ++nByte)
        bySum += byMsg[nIndex + nByte];
      return bySum;
    }

    /// <summary>
    /// Walks forward from nRawDataIndex looking for STX. A candidate is accepted only if the whole
    /// frame fits, its last byte is ETX and its checksum byte matches ComputeCMRChecksum. On
    /// success the start and length are returned; otherwise the outputs stay at -1 and 0.
    /// </summary>
    private bool ContainsCMR(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength)
    {
      nMsgLength = 0;
      nMsgStartIndex = -1;
      try
      {
        for (int index = nRawDataIndex; index < nRawDataLength; ++index)
        {
          if (byRawData[index] == STX_BYTE)
          {
            // Stops rather than skips, because the length byte of this and of any later STX is not
            // yet in the buffer; the caller can rescan once more bytes arrive.
            if (index + CMR_LEN_INDEX >= nRawDataLength)
              break;
            // Example: a length byte of 10 gives a 16-byte frame, with the checksum at index+14
            // and ETX at index+15.
            int nFrameLength = byRawData[index + CMR_LEN_INDEX] + MIN_CMR_IN_MSG;
            if (nFrameLength >= 0 && nFrameLength <= MAX_CMR_IN_MSG)
            {
              // A frame that runs past the data end also ends the scan, leaving the partial frame
              // for a later call.
              if (index + nFrameLength > nRawDataLength)
                break;
              if (byRawData[index + CMR_DATA_INDEX + byRawData[index + CMR_LEN_INDEX] + 1] == ETX_BYTE && byRawData[index + CMR_DATA_INDEX + byRawData[index + CMR_LEN_INDEX]] == this.ComputeCMRChecksum(byRawData, index))
              {
                nMsgLength = nFrameLength;
                nMsgStartIndex = index;
                return true;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
      // Any exception during the scan is swallowed and reported as no frame found.
      return false;
    }

    /// <summary>
    /// For each of unBits bits, taken from the top of unW, XORs the current mask into unSum when
    /// the bit is set. The mask then rotates right with a 1 filled into its top bit, and unW shifts
    /// left. Both values are passed by ref, so a later call continues from where an earlier one
    /// stopped.
    /// </summary>
    private void CrunchBits(ref ushort unW, ref ushort unSum, ushort unBits, ushort unTM)
    {
      for (ushort index = 0; index < unBits; ++index)
      {
        if ((unW & 32768) != 0)
          unSum ^= unTM;
        unTM >>= 1;
        unTM |= 32768;
        unW <<= 1;
      }
    }

    /// <summary>
    /// Checks one 30-bit RTCM 2 word held in a uint. It runs 10 and then 6 bits of the low half
    /// with two masks, then all 16 bits of the high half. The high half includes bits 30 and 31,
    /// which hold the last bits of the previous word. The word passes only when the bits kept by
    /// the final mask are all zero.
    /// </summary>
    private bool IsValidRTCMWord(uint ulWord)
    {
      ushort unSum = 0;
      ushort unW = (ushort) (ulWord & ushort.MaxValue);
      this.CrunchBits(ref unW, ref unSum, 10, M15To24);
      this.CrunchBits(ref unW, ref unSum, 6, M25To30);
      unW = (ushort) (ulWord >> 16);
      this.CrunchBits(ref unW, ref unSum, 16, M1To14);
      return (unSum & 32799) == 0;
    }

    /// <summary>
    /// Builds 30-bit words bit by bit as bytes arrive, hunting for a header word whose preamble and
    /// parity check out. It counts the frame's words until the second one gives the frame length,
    /// then returns the frame start, its byte length and the message ID. A frame cut off before its
    /// second word returns false, with nMsgStartIndex possibly already set.
    /// </summary>
    private bool ContainsRtcmV2(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength, out byte byMsgID)
    {
      byMsgID = 0;
      nMsgLength = 0;
      nMsgStartIndex = -1;
      bool bInFrame = false;
      uint ulWordCopy = 0;
      uint ulWord = 0;
      ushort unBitCount = 0;
      ushort unFrameWordCount = 0;
      ushort unFrameWords = MIN_RTCM2_WORD_LEN;
      try
      {
        for (int nByteIndex = nRawDataIndex; nByteIndex < nRawDataLength; ++nByteIndex)
        {
          // Each byte contributes its low m_byNumOfBits bits, least significant first, shifted
          // into the bottom of ulWord.
          byte byBitsLeft = this.m_byNumOfBits;
          byte byData = byRawData[nByteIndex];
          if (this.m_bCR && byData == 10 || byData == 13)
            continue;
          // In 6-bit mode a byte whose top two bits are not 01 cannot carry data, so it breaks any
          // frame in progress.
          if (byBitsLeft == 6 && (byData & 192) != 64)
          {
            bInFrame = false;
            continue;
          }
          while (byBitsLeft-- > 0)
          {
            ulWord <<= 1;
            if ((byData & 1) != 0)
              ulWord |= 1U;
            ++unBitCount;
            byData >>= 1;
            // Until a frame is found the bit count is held at 30. Each new bit slides the 30-bit
            // window by one, so a preamble is tried at every bit offset.
            if (unBitCount >= BITS_PER_RTCM2_WORD)
            {
              if (unBitCount > BITS_PER_RTCM2_WORD)
              {
                bInFrame = false;
                unBitCount = BITS_PER_RTCM2_WORD;
              }
              if (!bInFrame)
              {
                // Bits 22–29 are the first 8 bits of the current word; both the plain and the
                // bit-flipped preamble are let through here and sorted out after parity.
                byte byPreamble = (byte) (ulWord >> 22 & byte.MaxValue);
                if (byPreamble == CIO_RTCM2_PREAMBLE || byPreamble == 153)
                {
                  ulWordCopy = ulWord;
                  // Adding 2^30 cycles bits 30 and 31 through all four combinations and wraps back
                  // to the starting value. The loop therefore retries parity under each possible
                  // pair of trailing bits from the previous word, and stops at the first that
                  // passes.
                  do
                  {
                    if (this.IsValidRTCMWord(ulWord))
                    {
                      byPreamble = (byte) (ulWord >> 22 & byte.MaxValue);
                      // Bit 30 set means the data bits were sent inverted, so the preamble is
                      // flipped back before the final compare.
                      if ((ulWord & 1073741824) != 0)
                        byPreamble ^= byte.MaxValue;
                      if (byPreamble == CIO_RTCM2_PREAMBLE)
                      {
                        bInFrame = true;
                        unFrameWordCount = 0;
                        unFrameWords = MIN_RTCM2_WORD_LEN;
                        // The header word ended in this byte. Five 6-bit bytes make up 30 bits, so
                        // the frame began four bytes earlier; with 8-bit bytes it is reckoned as
                        // three.
                        nMsgStartIndex = this.m_byNumOfBits != 6 ? nByteIndex - 3 : nByteIndex - 4;
                        uint ulHeaderWord = ulWord;
                        if ((ulHeaderWord & 1073741824) != 0)
                          ulHeaderWord ^= uint.MaxValue;
                        // After undoing any inversion, bits 16–21 of the header word give the
                        // 6-bit ID returned to the caller.
                        byMsgID = (byte) (ulHeaderWord >> 16 & 63U);
                        break;
                      }
                    }
                    ulWord += 1073741824U;
                  }
                  while (ulWord != ulWordCopy);
                }
              }
              if (bInFrame)
              {
                // The header word has already passed parity, so only the words after it are
                // checked; a failing word drops the frame and the search starts again.
                if (unFrameWordCount > 0 && !this.IsValidRTCMWord(ulWord))
                {
                  bInFrame = false;
                }
                else
                {
                  ulWordCopy = ulWord;
                  if ((ulWordCopy & 1073741824) != 0)
                    ulWordCopy ^= uint.MaxValue;
                  ++unFrameWordCount;
                  if (unFrameWordCount == 2)
                  {
                    // Dropping the 6 parity bits leaves the length field in bits 3–7 of the low
                    // byte. Example: a field value of 5 gives 7 words, which is 35 bytes in 6-bit
                    // mode or 28 otherwise.
                    ulWordCopy >>= 6;
                    unFrameWords = (ushort) ((byte) ((ulWordCopy & byte.MaxValue) >> 3) + MIN_RTCM2_WORD_LEN);
                    if (unFrameWords <= MAX_RTCM2_WORD_LEN && nMsgStartIndex >= 0)
                    {
                      nMsgLength = this.m_byNumOfBits != 6 ? unFrameWords * 4 : unFrameWords * 5;
                      return true;
                    }
                    bInFrame = false;
                    unFrameWordCount = 0;
                  }
                  // Reset only while in a frame, so the next 30 bits form the next word instead of
                  // a sliding window.
                  unBitCount = 0;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
      }
      return false;
    }

    /// <summary>
    /// Length is the low 10 bits of bytes 1–2 plus 3 header and 3 CRC bytes. Example: bytes 0x00,
    /// 0x13 give 19 + 6 = 25.
    /// </summary>
    private int GetRTCM3MessageLength(byte by1, byte by2)
    {
      return ((by1 << 8) + by2 & 1023) + 6;
    }

    /// <summary>
    /// Bitwise 24-bit CRC over the header and payload, which is the whole frame except its last
    /// three bytes. Each byte is fed in most significant bit first, then 24 zero bits are shifted
    /// through, and the result is masked to 24 bits.
    /// </summary>
    private uint ComputeRTCM3Checksum(byte[] byMsg, int nIndex)
    {
      uint ulCrc = 0;
      ushort unLength = (ushort) (this.GetRTCM3MessageLength(byMsg[nIndex + 1], byMsg[nIndex + 2]) - 3);
      for (int nByte = 0; nByte < unLength; ++nByte)
      {
        byte by = byMsg[nIndex + nByte];
        for (int nBit = 0; nBit < 8; ++nBit)
        {
          uint ulFeedback = 0;
          if ((by & 128) == 128)
            ulFeedback = 1U;
          if ((ulCrc & 8388608) == 8388608)
            ulFeedback ^= 8801531U;
          by <<= 1;
          ulCrc = ulCrc << 1 ^ ulFeedback;
        }
      }
      for (int nBit = 0; nBit < 24; ++nBit)
      {
        if ((ulCrc & 8388608) == 8388608)
        {
          ulCrc <<= 1;
          ulCrc ^= 8801531U;
        }
        else
          ulCrc <<= 1;
      }
      return ulCrc & 16777215U;
    }

    /// <summary>
    /// Scans for the preamble byte and reads the frame length from the next two bytes. It accepts
    /// the frame when the whole frame is present and its trailing three bytes, read big-endian,
    /// equal ComputeRTCM3Checksum. A preamble whose frame is not yet complete ends the scan.
    /// </summary>
    private bool ContainsRtcmV3(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength)
    {
      nMsgLength = 0;
      nMsgStartIndex = -1;
      try
      {
        for (int nByteIndex = nRawDataIndex; nByteIndex < nRawDataLength; ++nByteIndex)
        {
          if (byRawData[nByteIndex] == RTCM3_PREAMBLE)
          {
            int nBytesLeft = nRawDataLength - nByteIndex;
            if (nBytesLeft >= 2)
            {
              int nFrameLength = this.GetRTCM3MessageLength(byRawData[nByteIndex + 1], byRawData[nByteIndex + 2]);
              if (nFrameLength >= 0 && nFrameLength <= MAX_RTCM3_IN_MSG)
              {
                if (nFrameLength <= nBytesLeft)
                {
                  uint ulSentCrc = (uint) (byRawData[nByteIndex + nFrameLength - 3] << 16 | byRawData[nByteIndex + nFrameLength - 2] << 8 | byRawData[nByteIndex + nFrameLength - 1]);
                  bool bCrcValid = ulSentCrc == this.ComputeRTCM3Checksum(byRawData, nByteIndex);
                  // Happens at most once: the flag is set after the first antenna message whether
                  // or not an antenna is found. Only a frame whose CRC matches is read here.
                  if (this.m_ReferenceAntenna == null && !this.m_bReferenceAntennaInitialized && bCrcValid)
                  {
                    // The 12-bit message number spans byte 3 and the high nibble of byte 4; 1007
                    // and 1008 are the RTCM 3 antenna descriptor messages.
                    byte[] byMsgNumber = new byte[2];
                    Array.Copy(byRawData, nByteIndex + 3, byMsgNumber, 0, 2);
                    ushort unMsgNumber = (ushort) (byMsgNumber[0] << 4 | byMsgNumber[1] >> 4);
                    if (unMsgNumber == 1007 || unMsgNumber == 1008)
                    {
                      try
                      {
                        // Byte 6 holds the descriptor's character count and the text starts at
                        // byte 7, after the message number and station ID.
                        string str = Encoding.ASCII.GetString(byRawData, nByteIndex + 7, byRawData[nByteIndex + 6]);
                        bool bAntennaFound = false;
                        if (!string.IsNullOrEmpty(str))
                        {
                          // Short names are padded to 20 characters and their last four replaced
                          // by NONE before the lookup. For example, "ABC" becomes "ABC", 13
                          // spaces, then "NONE".
                          if (str.Length < 20)
                          {
                            str = string.Format("{0,-20}", str);
                            str = str.Substring(0, 16) + "NONE";
                          }
                          IGNSSAntenna ant;
                          if (AntennaFile.SearchAntennaByIGSName(str, out ant))
                          {
                            bAntennaFound = true;
                            this.ReferenceAntenna = ant;
                          }
                          else
                            GNSSNovatelDevice.log.Info(string.Format("Antenna: \"{0}\" not found in antenna file", str));
                        }
                        // When the descriptor is empty or unknown, a placeholder antenna is set,
                        // so ReferenceAntenna is never left null after this step.
                        if (!bAntennaFound)
                        {
                          this.ReferenceAntenna = new GNSSAntenna("GPPNULLANTENNA");
                          GNSSNovatelDevice.log.Info("Base antenna set to GPPNULLANTENNA.");
                        }
                        this.m_bReferenceAntennaInitialized = true;
                      }
                      catch
                      {
                      }
                    }
                  }
                  // Frames with a wrong CRC are skipped and the scan moves on from the next byte.
                  if (bCrcValid)
                  {
                    nMsgLength = nFrameLength;
                    nMsgStartIndex = nByteIndex;
                    return true;
                  }
                }
                else
                  break;
              }
            }
            else
              break;
          }
        }
      }
      catch (Exception ex)
      {
        GNSSNovatelDevice.log.Info(string.Format("Exception: {0}", ex.Message));
      }
      return false;
    }

    /// <summary>
    /// Returns false when the first port is absent or when reading its state throws; the exception
    /// is only logged.
    /// </summary>
    private bool IsPortOpen()
    {
      bool bOpen = false;
      try
      {
        if (this.m_ComPort1 != null)
          bOpen = this.m_ComPort1.IsOpen;
      }
      catch (Exception ex)
      {
        GNSSNovatelDevice.log.Debug("IsPortOpen Exception: " + ex.Message);
      }
      return bOpen;
    }

    /// <summary>
    /// Clears pending input so the reply read next belongs to this command, then sends "unlogall"
    /// and reads up to the first ']'.
    /// </summary>
    private void ResetAntennaLogs()
    {
      this.m_ComPort1.DiscardInBuffer();
      this.m_ComPort1.WriteLine("unlogall");
      GNSSNovatelDevice.log.Debug("SendCommand: unlogall");
      this.m_ComPort1.ReadTimeout = COMMAND_RESPONSE_TIMEOUT;
      string str = this.m_ComPort1.ReadTo("]");
      // The prompt is taken from the last '[' to the closing bracket; for a reply ending
      // "...[COM1" it becomes "[COM1]". A reply with no '[' throws.
      int nPromptStart = str.LastIndexOf('[');
      if (nPromptStart < 0)
        throw new Exception();
      this.m_strNovatelPrompt = str.Substring(nPromptStart) + "]";
    }
  }
}
