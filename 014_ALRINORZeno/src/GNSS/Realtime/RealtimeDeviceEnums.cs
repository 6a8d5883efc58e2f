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
    None
  };

  /// <summary>
  /// Realtime device type.
  /// </summary>
  internal enum RealtimeDeviceType
  {
    GSM,
    CDMA,
    InternalGSMModem
  }

  /// <summary>
  /// Radio device type.
  /// </summary>
  internal enum RadioDeviceType
  {
    Radio,
    Beacon,
    CGR10_15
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
    Internet
  }

  /// <summary>
  /// Realtime source connection type
  /// </summary>
  internal enum RealtimeSourceConnectionType
  {
    Internet,
    DialUp,
    Radio,
    SBAS
  };
}
