using System.ComponentModel;

namespace ALRINOR.Zeno.GNSS.Devices
{
	/// <summary>
	/// Description of possible channel configurations for GNSS devices.
	/// </summary>
	internal enum GNSSChannelConfig
	{
        Unknown             = 0,
        GPS14               = 1,
        GPS13_SBAS1         = 2,
        GPS10_Glonass4      = 3,
        GPS8_Glonass6       = 4,
        GPS10_Glonass3_SBAS1= 5,
        GPS16_Glonass14_SBAS4=6,
        GPS16               = 7,
    // names the survey engine (015) uses
    NotSupported = -1
  }
}
