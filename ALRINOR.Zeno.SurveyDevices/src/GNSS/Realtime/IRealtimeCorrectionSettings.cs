namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// Settings a realtime correction connection uses. UserID is presumably sent only when SendUserID
  /// is true, so both are usually set together.
  /// </summary>
  internal interface IRealtimeCorrectionSettings
  {
    /// <summary>
    /// Network Type 
    /// </summary>
    RTKNetworkType NetworkType { get; set; }
    /// <summary>
    /// Send user ID
    /// </summary>
    bool SendUserID { get; set; }
    /// <summary>
    /// User ID
    /// </summary>
    string UserID { get; set; }
    /// <summary>
    /// User password for network connection
    /// </summary>
    string Password { get; set; }
    /// <summary>
    /// Default correction data format.
    /// </summary>
    RTKDataFormat DataFormat { get; set; }
    /// <summary>
    /// Enable Auto dialing.
    /// </summary>
    bool EnableAutoDial { get; set; }
    /// <summary>
    /// Reference antenna name.
    /// </summary>
    string ReferenceAntennaName { get; set; }
  };
}
