namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// RTK network type.
  /// </summary>
  internal enum RTKNetworkType
  {
    /// <summary>
    /// No explicit values are given, so each member's number follows declaration order. Inserting a
    /// member shifts every later value.
    /// </summary>
    SingleBase,
    Nearest,
    MAX,
    IMAX,
    VRS,
    FKP,
    Auto,
    // names the survey engine (015) uses
    Automatic = Auto,
    None = 100,
    RTCM3NETWORK = 101
  };

  /// <summary>
  /// RTK data format.
  /// </summary>
  internal enum RTKDataFormat
  {
    /// <summary>
    /// Numbers follow declaration order, so add new formats only after None to keep existing
    /// values.
    /// </summary>
    Any,
    SBAS,
    CMRPlus,
    Alrinor4G,
    AlrinorCMR,
    CMR,
    RTCM_v3,
    RTCM_1_2_v2,
    RTCM_9_2_v2,
    RTCM_18_19_v2,
    RTCM_20_21_v2,
    None,
    // names the survey engine (015) uses
    Automatic = Any,
    Unknown = None,
    RtcmAutomatic = 100,
    Cmr = CMR,
    CmrPlus = CMRPlus,
    CMRplus = CMRPlus,
    CMRplusplus = 102,
    CMRplusplus_v2 = 103,
    RTCM3 = RTCM_v3,
    Rtcm_V3 = RTCM_v3,
    RTCM_V30 = RTCM_v3,
    RtBc_V3 = 106,
    Rtcm_V2 = RTCM_1_2_v2,
    RTCM_V2X = RTCM_1_2_v2,
    RTCA_V104 = 108,
    RTCA_V21 = 109,
    Crd = 110,
    MAC = 111,
    NtripV2 = 112,
    RemoteControl = 113
  };

  /// <summary>
  /// Realtime device type.
  /// </summary>
  internal enum RealtimeDeviceType
  {
    GSM,
    CDMA,
    InternalGSMModem,
    // names the survey engine (015) uses
    Smartphone = GSM,
    Modem = 100,
    MobilePhone = GSM,
    BluetoothMobilePhone = GSM,
    ManualGsm = GSM,
    ManualCdma = CDMA,
    INTERNAL_GSM = InternalGSMModem,
    InternalGSMDevice = InternalGSMModem
  }

  /// <summary>
  /// Radio device type.
  /// </summary>
  internal enum RadioDeviceType
  {
    Radio,
    Beacon,
    CGR10_15,
    // names the survey engine (015) uses
    Satel = Radio,
    SatelBeacon = Beacon,
    CGR = CGR10_15,
    Internal = 100,
    External = 101,
    BaseUHF = 102,
    BaseVHF = 103
  };

  /// <summary>
  /// Realtime device connection type
  /// </summary>
  internal enum RealtimeDeviceConnectionType
  {
    /// <summary>
    /// Numbers follow declaration order. Insert new types only at the end.
    /// </summary>
    ComPort,
    Bluetooth,
    InternalGSM,
    USBPort,
    // names the survey engine (015) uses
    COM = ComPort,
    ComPortConnection = ComPort,
    Port = ComPort,
    BluetoothConnection = Bluetooth,
    INTERNAL_GSMConnection = InternalGSM,
    GSM = InternalGSM,
    Internet = 100,
    MobilePhone = 101
  }

  /// <summary>
  /// Realtime profile type.
  /// </summary>
  internal enum RealtimeProfileType
  {
    /// <summary>
    /// Unknown is first, so a default-initialized value is 0 and reads as Unknown.
    /// </summary>
    Unknown,
    SBAS,
    Radio,
    DialUp,
    Internet,
    // names the survey engine (015) uses
    None = 110,
    Undefined = 111,
    RadioProfile = Radio,
    InternalGSM = 100,
    ExternalGSM = 101,
    InternalGsmModem = 102,
    DiffGpsSerialPort26 = 103,
    Receive = 104,
    Client = 105,
    DialUpRTK = DialUp,
    DialUpDevice = 106,
    NetworkDevice = Internet,
    Spectra = 107,
    UserPort = 108,
    UserBluetoothPort = 109
  }

  /// <summary>
  /// Realtime source connection type
  /// </summary>
  internal enum RealtimeSourceConnectionType
  {
    Internet,
    DialUp,
    Radio,
    SBAS,
    // names the survey engine (015) uses
    INTERNET = Internet,
    DialUpInternet = DialUp,
    SBASSource = SBAS,
    Bluetooth = 100,
    Port = 101,
    Internal = 102,
    GPSServer = 103,
    MAC1 = 104,
    Spectra = 105,
    RTKCorrectionDirectRN = 106
  };
}
