using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// Implements the NMEA VTG Message.
  /// 
  /// $GPVTG, 108.29, T, 103.28, M, 0.072, N, 0.134, K, A*20        
  ///          1      2    3      4    5      6    7      8    9   10
  /// 
  /// 1. Track made good (000 to 359 degrees)
  /// 2. Fixed 'T'
  /// 3. Track made good (000 to 359 degrees)
  /// 4. Fixed 'M'
  /// 5. Speed over ground in knots
  /// 6. Fixed 'N'
  /// 7. Speed over ground in kilometers per hour
  /// 8. Fixed 'K'
  /// 9. Positioning Solution Indicator
  /// 10. Checksum
  /// </summary>
  internal interface IVTGMessage : INMEAMessage
  {
    /// <summary>
    /// Magnetic Deviation. Optional field
    /// </summary>
    double MagneticDeviation { get; }
    /// <summary>
    /// Speed over ground in knots.
    /// </summary>
    double SpeedOverGround { get; }
    /// <summary>
    /// Course over ground.
    /// </summary>
    double CourseOverGround { get; }
    /// <summary>
    /// Position Solution indicator
    /// </summary>
    NMEAPosSolutionType PositionSolution { get; }
  }

  /// <summary>
  /// Message type 
  /// </summary>
  [Guid("661805C5-1997-4314-BFB5-6C7AE4C3CA32")]
  [System.Runtime.InteropServices.ComVisible(true)]
  public enum NMEAMessageType
  {
    /// <summary>
    /// "Unknown" message type
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// "GGA" message type
    /// </summary>
    GGA = 1,
    /// <summary>
    /// "GLL" message type
    /// </summary>
    GLL = 2,
    /// <summary>
    /// "GSA" message type
    /// </summary>
    GSA = 3,
    /// <summary>
    /// "GSV" message type
    /// </summary>
    GSV = 4,
    /// <summary>
    /// "RMC" message type
    /// </summary>
    RMC = 5,
    /// <summary>
    /// "VTG" message type
    /// </summary>
    VTG = 6,
    /// <summary>
    /// "RME" message type
    /// </summary>
    RME = 7,
    /// <summary>
    /// "GGQ" message type
    /// </summary>
    GGQ = 8,
    /// <summary>
    /// "GST" message type
    /// </summary>
    GST = 9,
    /// <summary>
    /// "LLQ" message type
    /// </summary>
    LLQ = 10,
    // names the survey engine (015) uses
    GGA_GPSFixData = GGA,
    Global_Positioning_System_Fixed_Data = GGA,
    GLL_LatLon = GLL,
    Geographic_Position_Latitude_longitude = GLL,
    GSA_SatsUsed = GSA,
    GNSS_DOP_and_Active_Satellites = GSA,
    GSV_SatsView = GSV,
    GNSS_Satellites_in_View = GSV,
    RMC_Recommend = RMC,
    Recommended_Minimum = RMC,
    VTG_Heading = VTG,
    Velocity_Made_Good = VTG,
    GGQ_DGPS_Quality = GGQ,
    GPS_Quality_Indicator = GGQ,
    GST_RangeErrors = GST,
    GNSS_Pseudorange_Error_Statistics = GST,
    LLQ_LLDOP = LLQ,
    Local_Geographic_Position = LLQ
  }
}
