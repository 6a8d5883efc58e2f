namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// Available GPS Solutions.
  /// </summary>
  internal enum NMEAPosSolutionType
  {
    /// <summary>
    /// Unknown solution type 
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// No GPS Fix available
    /// </summary>
    NoFix = 1,
    /// <summary>
    /// Standard GPS Fix
    /// </summary>
    GPSFix = 2,
    /// <summary>
    /// Differential GPS Fix 
    /// </summary>
    DifferentialGPSFix = 3,
    /// <summary>
    /// Precise Position Fix
    /// </summary>
    PrecisePositionFix = 4,
    /// <summary>
    /// Realtime Kinematic Solution (fixed integer)
    /// </summary>
    RTKFixedSolution = 5,
    /// <summary>
    /// Realtime Kinematic Solution (floating point)
    /// </summary>
    RTKFloatingSolution = 6,
    /// <summary>
    /// Estimated solution
    /// </summary>
    Estimated = 7,
    /// <summary>
    /// Manual input solution
    /// </summary>
    ManualInput = 8,
    /// <summary>
    /// Simulator mode
    /// </summary>
    SimualtorMode = 9,
    /// <summary>
    /// WAAS Solution
    /// </summary>
    WAASSolution = 10
  }
}
