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
    private const ushort M1To14 = 36308;
    private const ushort M15To24 = 37583;
    private const ushort M25To30 = 32784;
    private const byte MIN_RTCM2_WORD_LEN = 2;
    private const byte MAX_RTCM2_WORD_LEN = 33;
    private const byte BITS_PER_RTCM2_WORD = 30;
    private const byte CIO_RTCM2_PREAMBLE = 102;
    private const byte RTCM3_PREAMBLE = 211;
    private const int MAX_RTCM3_IN_MSG = 1600;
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
    private const int COMMAND_RESPONSE_TIMEOUT = 2000;
    private const string c_strOkTag = "<OK";
    private const string c_strErrorTag = "<ERROR:";
    private const string c_strRawRTKFile = "rtkraw.dat";
    private const string c_strNovatelConfigLogFile = "NovatelDataLogs.config";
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
    private bool m_bCR;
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

    public GNSSNovatelDevice(GNSSSensorType eSensorToBeConnected)
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[8192];
      this.m_byBuffer2 = new byte[8192];
      this.m_byRTKMsgBuffer = new byte[4096];
      this.m_byNovatelRTKMsg = new byte[4096];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = (byte) 6;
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
      this.Init(eSensorToBeConnected, (string) null);
    }

    public GNSSNovatelDevice(GNSSSensorType eSensorToBeConnected, string strLogFile)
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[8192];
      this.m_byBuffer2 = new byte[8192];
      this.m_byRTKMsgBuffer = new byte[4096];
      this.m_byNovatelRTKMsg = new byte[4096];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = (byte) 6;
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

    protected GNSSNovatelDevice()
    {
      this.m_strNovatelRealtimePort = "com2";
      this.m_SerialDataReceivedSyncEvent = new ManualResetEvent(true);
      this.m_strDirSep = Path.DirectorySeparatorChar.ToString();
      this.m_byBuffer1 = new byte[8192];
      this.m_byBuffer2 = new byte[8192];
      this.m_byRTKMsgBuffer = new byte[4096];
      this.m_byNovatelRTKMsg = new byte[4096];
      this.m_eNetworkType = RTKNetworkType.Auto;
      this.m_eRealtimeDataFormat = RTKDataFormat.None;
      this.m_eOperationMode = GNSSDeviceOperationMode.Rover;
      this.m_eSkyViewObs = SkyViewObstruction.Medium;
      this.m_byNumOfBits = (byte) 6;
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
      this.Init(GNSSSensorType.Unknown, (string) null);
    }

    ~GNSSNovatelDevice()
    {
    }

    /// <summary>
    /// Sums every byte after STX up to the checksum byte: status, type, length and the data bytes.
    /// The byte total wraps modulo 256, as the CMR checksum does. With a length byte of 10, bytes 1
    /// to 13 are summed.
    /// </summary>
    private byte ComputeCMRChecksum(byte[] byMsg, int nIndex)
    {
      byte num = (byte) 0;
      // Byte 3 of the frame holds the data length N, and the data starts at byte 4, so the sum
      // stops just before byte 4 + N.
      int index1 = 4 + (int) byMsg[nIndex + 3];
      for (int index2 = 1; index2 < index1; ++index2)
        num += byMsg[nIndex + index2];
      return num;
    }

    /// <summary>
    /// Searches from nRawDataIndex for the first CMR frame whose ETX and checksum both match. A
    /// frame is STX, status, type, length, N data bytes, checksum and ETX, which is N + 6 bytes.
    /// Returns false with a start of -1 if no frame is found or if the buffer ends inside a
    /// candidate frame.
    /// </summary>
    private bool ContainsCMR(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength)
    {
      nMsgLength = 0;
      nMsgStartIndex = -1;
      try
      {
        for (int index = nRawDataIndex; index < nRawDataLength; ++index)
        {
          if ((int) byRawData[index] == 2)
          {
            // The length byte at +3 must be inside the buffer before it can be read.
            if (index + 3 >= nRawDataLength)
              break;
            // Whole frame length. For N = 10 the frame is 16 bytes, with the checksum at +14 and
            // ETX at +15. A length byte can hold at most 255, so this never goes above 261.
            int num = (int) byRawData[index + 3] + 6;
            if (num >= 0 && num <= 261)
            {
              // A frame cut off by the end of the buffer stops the search, so the caller can wait
              // for more data and keep the partial frame.
              if (index + num > nRawDataLength)
                break;
              // Checking ETX first avoids computing the checksum for most false STX bytes in the
              // data.
              if ((int) byRawData[index + 4 + (int) byRawData[index + 3] + 1] == 3 && (int) byRawData[index + 4 + (int) byRawData[index + 3]] == (int) this.ComputeCMRChecksum(byRawData, index))
              {
                nMsgLength = num;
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
      return false;
    }

    /// <summary>
    /// Handles unBits bits of unW, starting with the top bit. For each set bit, the current mask is
    /// XORed into unSum. After each bit the mask shifts right and its top bit is set again, so each
    /// later bit uses a different mask. unW and unTM come back shifted.
    /// </summary>
    private void CrunchBits(ref ushort unW, ref ushort unSum, ushort unBits, ushort unTM)
    {
      for (ushort index = 0; index < unBits; ++index)
      {
        if (((int) unW & 32768) != 0)
          unSum ^= unTM;
        unTM >>= 1;
        unTM |= (ushort) 32768;
        unW <<= 1;
      }
    }

    /// <summary>
    /// Parity test for a 30-bit RTCM 2 word. The low 16 bits are handled first, as 10 bits and then
    /// 6 bits with different masks, and the high 16 bits last. Only bit 15 and the low five bits of
    /// the sum are tested (mask 32799). All of them must be zero for the word to pass.
    /// </summary>
    private bool IsValidRTCMWord(uint ulWord)
    {
      ushort unSum1 = 0;
      ushort unW1 = (ushort) (ulWord & (uint) ushort.MaxValue);
      this.CrunchBits(ref unW1, ref unSum1, (ushort) 10, (ushort) 37583);
      this.CrunchBits(ref unW1, ref unSum1, (ushort) 6, (ushort) 32784);
      unW1 = (ushort) (ulWord >> 16);
      this.CrunchBits(ref unW1, ref unSum1, (ushort) 16, (ushort) 36308);
      return ((int) unSum1 & 32799) == 0;
    }

    /// <summary>
    /// Searches for an RTCM 2 message, starting at nRawDataIndex. With 6 bits per byte each byte
    /// carries 6 data bits, least significant bit first, and its top two bits must be 01. Bits go
    /// into a 30-bit word register. A header word with preamble 102 starts a frame. The second
    /// header word supplies the frame length.
    /// </summary>
    private bool ContainsRtcmV2(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength, out byte byMsgID)
    {
      byMsgID = (byte) 0;
      nMsgLength = 0;
      nMsgStartIndex = -1;
      bool flag = false;
      uint num1 = 0;
      uint num2 = 0;
      ushort num3 = 0;
      ushort num4 = 0;
      ushort num5 = 2;
      try
      {
        for (int nRawDataIndex1 = nRawDataIndex; nRawDataIndex1 < nRawDataLength; ++nRawDataIndex1)
        {
          byte num6 = this.m_byNumOfBits;
          byte num7 = byRawData[nRawDataIndex1];
          // CR is always skipped. LF is skipped only when m_bCR is set.
          if (this.m_bCR && (int) num7 == 10 || (int) num7 == 13)
            continue;
          // A byte without the 01 marker in its top two bits breaks word alignment, so any frame
          // in progress is dropped.
          if ((int) num6 == 6 && ((int) num7 & 192) != 64)
          {
            flag = false;
            continue;
          }
          while (num6-- > (byte) 0)
          {
            num2 <<= 1;
            if (((int) num7 & 1) != 0)
              num2 |= 1U;
            ++num3;
            num7 >>= 1;
            if ((int) num3 >= 30)
            {
              // More than 30 bits without a word boundary means alignment was lost. The count
              // stays at 30 so that the search slides one bit at a time.
              if ((int) num3 > 30)
              {
                flag = false;
                num3 = (ushort) 30;
              }
              if (!flag)
              {
                byte num8 = (byte) (num2 >> 22 & (uint) byte.MaxValue);
                // 153 is 102 with every bit inverted. An inverted preamble appears when the
                // previous word's last data bit inverts the data bits.
                if ((int) num8 == 102 || (int) num8 == 153)
                {
                  // The loop adds 1 << 30 to step the two bits above the 30-bit word through all
                  // four values. It ends when they return to where they started, so each possible
                  // pair of parity bits carried from the previous word is tried once.
                  num1 = num2;
                  do
                  {
                    if (this.IsValidRTCMWord(num2))
                    {
                      num8 = (byte) (num2 >> 22 & (uint) byte.MaxValue);
                      // Bit 30 set means the data bits of this word are sent inverted. They are
                      // flipped back before the preamble and message ID are read.
                      if (((int) num2 & 1073741824) != 0)
                        num8 ^= byte.MaxValue;
                      if ((int) num8 == 102)
                      {
                        flag = true;
                        num4 = (ushort) 0;
                        num5 = (ushort) 2;
                        // The word has just ended at this byte. With 6 bits per byte a 30-bit word
                        // spans 5 bytes, so the frame starts 4 bytes earlier.
                        nMsgStartIndex = this.m_byNumOfBits != (byte) 6 ? nRawDataIndex1 - 3 : nRawDataIndex1 - 4;
                        uint num10 = num2;
                        if (((int) num10 & 1073741824) != 0)
                          num10 ^= uint.MaxValue;
                        // Six-bit message ID taken from the first header word, after inversion is
                        // undone.
                        byMsgID = (byte) (num10 >> 16 & 63U);
                        break;
                      }
                    }
                    num2 += 1073741824U;
                  }
                  while ((int) num2 != (int) num1);
                }
              }
              if (flag)
              {
                // After the first header word, any word that fails parity ends the frame.
                if ((int) num4 > 0 && !this.IsValidRTCMWord(num2))
                {
                  flag = false;
                }
                else
                {
                  num1 = num2;
                  if (((int) num1 & 1073741824) != 0)
                    num1 ^= uint.MaxValue;
                  ++num4;
                  // The second header word holds the frame length in words. It sits in bits 3 to 7
                  // of the byte left after dropping the 6 parity bits. Adding 2 counts both header
                  // words, so a field of 31 gives 33 words, which is the largest frame allowed.
                  if ((int) num4 == 2)
                  {
                    num1 >>= 6;
                    num5 = (ushort) ((int) (byte) ((int) (num1 & (uint) byte.MaxValue) >> 3) + 2);
                    if ((int) num5 <= 33 && nMsgStartIndex >= 0)
                    {
                      // Length in bytes: 5 bytes per word with 6 bits per byte, and 4 otherwise.
                      // With 6 bits per byte a 10-word frame is 50 bytes.
                      nMsgLength = this.m_byNumOfBits != (byte) 6 ? (int) num5 * 4 : (int) num5 * 5;
                      return true;
                    }
                    flag = false;
                    num4 = (ushort) 0;
                  }
                  num3 = (ushort) 0;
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
    /// The low 10 bits of the two bytes after the preamble give the payload length. 3 header bytes
    /// and a 3-byte CRC are added, so a payload of 100 gives a 106-byte frame. The largest possible
    /// result is 1029.
    /// </summary>
    private int GetRTCM3MessageLength(byte by1, byte by2)
    {
      return (((int) by1 << 8) + (int) by2 & 1023) + 6;
    }

    /// <summary>
    /// CRC-24Q with polynomial 8801531, run over the preamble, the length bytes and the payload,
    /// that is every byte but the trailing 3 CRC bytes. It returns the low 24 bits.
    /// </summary>
    private uint ComputeRTCM3Checksum(byte[] byMsg, int nIndex)
    {
      uint num1 = 0;
      ushort num2 = (ushort) (this.GetRTCM3MessageLength(byMsg[nIndex + 1], byMsg[nIndex + 2]) - 3);
      for (int index1 = 0; index1 < (int) num2; ++index1)
      {
        byte by = byMsg[nIndex + index1];
        for (int index2 = 0; index2 < 8; ++index2)
        {
          uint num3 = 0;
          if (((int) by & 128) == 128)
            num3 = 1U;
          if (((int) num1 & 8388608) == 8388608)
            num3 ^= 8801531U;
          uint num4 = num1 << 1;
          uint num5 = num4 ^ num3;
          by <<= 1;
          num1 = num5;
        }
      }
      // Shifts 24 zero bits through the register so that the result can be compared directly with
      // the three CRC bytes sent with the message.
      for (int index = 0; index < 24; ++index)
      {
        if (((int) num1 & 8388608) == 8388608)
        {
          num1 <<= 1;
          num1 ^= 8801531U;
        }
        else
          num1 <<= 1;
      }
      return num1 & 16777215U;
    }

    private bool ContainsRtcmV3(byte[] byRawData, int nRawDataLength, int nRawDataIndex, out int nMsgStartIndex, out int nMsgLength)
    {
      nMsgLength = 0;
      nMsgStartIndex = -1;
      try
      {
        for (int nRawDataIndex1 = nRawDataIndex; nRawDataIndex1 < nRawDataLength; ++nRawDataIndex1)
        {
          if ((int) byRawData[nRawDataIndex1] == 211)
          {
            int num1 = nRawDataLength - nRawDataIndex1;
            // The length bytes at +1 and +2 must be in the buffer before they are read.
            if (num1 >= 2)
            {
              int ms = this.GetRTCM3MessageLength(byRawData[nRawDataIndex1 + 1], byRawData[nRawDataIndex1 + 2]);
              if (ms >= 0 && ms <= 1600)
              {
                // A frame longer than the bytes left stops the search, so the partial frame is
                // kept for the next call.
                if (ms <= num1)
                {
                  // The last 3 bytes of the frame hold the big-endian CRC.
                  uint num = (uint) ((int) byRawData[nRawDataIndex1 + ms - 3] << 16 | (int) byRawData[nRawDataIndex1 + ms - 2] << 8 | (int) byRawData[nRawDataIndex1 + ms - 1]);
                  bool bCrcValid = (int) num == (int) this.ComputeRTCM3Checksum(byRawData, nRawDataIndex1);
                  // Happens at most once: the flag is set after the first antenna message whether
                  // or not an antenna is found. Only a frame whose CRC matches is read here.
                  if (this.m_ReferenceAntenna == null && !this.m_bReferenceAntennaInitialized && bCrcValid)
                  {
                    byte[] ba = new byte[2];
                    Array.Copy((Array) byRawData, nRawDataIndex1 + 3, (Array) ba, 0, 2);
                    // The message number is the first 12 bits after the 3-byte header.
                    ushort num2 = (ushort) ((int) ba[0] << 4 | (int) ba[1] >> 4);
                    if ((int) num2 == 1007 || (int) num2 == 1008)
                    {
                      try
                      {
                        // In 1007 and 1008 messages the 12-bit message number and 12-bit station
                        // ID fill bytes 3 to 5. Byte 6 holds the descriptor length, and the
                        // descriptor text starts at byte 7.
                        string str = Encoding.ASCII.GetString(byRawData, nRawDataIndex1 + 7, (int) byRawData[nRawDataIndex1 + 6]);
                        bool flag = false;
                        if (!string.IsNullOrEmpty(str))
                        {
                          // A short name is padded to 20 characters. The first 16 are kept as the
                          // antenna name and "NONE" is placed in the last 4 as the radome, in the
                          // form used to look up IGS names.
                          if (str.Length < 20)
                          {
                            str = string.Format("{0,-20}", (object) str);
                            str = str.Substring(0, 16) + "NONE";
                          }
                          IGNSSAntenna ant;
                          if (AntennaFile.SearchAntennaByIGSName(str, out ant))
                          {
                            flag = true;
                            this.ReferenceAntenna = ant;
                          }
                          else
                            GNSSNovatelDevice.log.Info((object) string.Format("Antenna: \"{0}\" not found in antenna file", (object) str));
                        }
                        // When there is no usable name, or the name is not found, the base antenna
                        // falls back to a null antenna so that later code still has one.
                        if (!flag)
                        {
                          this.ReferenceAntenna = (IGNSSAntenna) new GNSSAntenna("GPPNULLANTENNA");
                          GNSSNovatelDevice.log.Info((object) "Base antenna set to GPPNULLANTENNA.");
                        }
                        this.m_bReferenceAntennaInitialized = true;
                      }
                      catch
                      {
                      }
                    }
                  }
                  if (bCrcValid)
                  {
                    nMsgLength = ms;
                    nMsgStartIndex = nRawDataIndex1;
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
        GNSSNovatelDevice.log.Info((object) string.Format("Exception: {0}", (object) ex.Message));
      }
      return false;
    }

    /// <summary>
    /// Returns false when no port exists or when reading its state throws.
    /// </summary>
    private bool IsPortOpen()
    {
      bool flag = false;
      try
      {
        if (this.m_ComPort1 != null)
          flag = this.m_ComPort1.IsOpen;
      }
      catch (Exception ex)
      {
        GNSSNovatelDevice.log.Debug((object) ("IsPortOpen Exception: " + ex.Message));
      }
      return flag;
    }

    /// <summary>
    /// Stops all receiver logs and stores the command prompt, for example the text in square
    /// brackets that ends the reply. Throws if the reply has no '['.
    /// </summary>
    private void ResetAntennaLogs()
    {
      // Old input is discarded so that the reply read next belongs to this command.
      this.m_ComPort1.DiscardInBuffer();
      this.m_ComPort1.WriteLine("unlogall");
      GNSSNovatelDevice.log.Debug((object) "SendCommand: unlogall");
      this.m_ComPort1.ReadTimeout = 2000;
      // Reads up to the first ']'. The prompt is taken from the last '[' before it, and the ']'
      // that ReadTo drops is added back.
      string str = this.m_ComPort1.ReadTo("]");
      int num = str.LastIndexOf('[');
      if (num < 0)
        throw new Exception();
      this.m_strNovatelPrompt = str.Substring(num) + "]";
    }
  }
}
