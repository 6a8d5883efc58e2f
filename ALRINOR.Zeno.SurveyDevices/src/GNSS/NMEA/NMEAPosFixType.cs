namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// Available NMEA Position Fix Types.
  /// </summary>
  internal enum NMEAPosFixType
  {
    /// <summary>
    /// No NMEA position type available
    /// </summary>
    NotAvailable = 1,
    /// <summary>
    /// NMEA position type 2D
    /// </summary>
    Fix2D = 2,
    /// <summary>
    /// NMEA position type 3D
    /// </summary>
    Fix3D = 3
  }
}
