namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// Available NMEA Position Fix Modes.
  /// </summary>
  internal enum NMEAPosFixMode
  {
    /// <summary>
    /// Unknown 
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Manual
    /// </summary>
    Manual = 1,
    /// <summary>
    /// Automatic
    /// </summary>
    Automatic = 2
  }
}
