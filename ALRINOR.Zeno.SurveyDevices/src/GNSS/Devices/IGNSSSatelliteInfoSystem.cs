/*
 * Declares tracked and visible satellite counts per system, and an enumeration of satellite
 * details.
 */
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSSatelliteInfoSystem
	{
		int QueryNumTrackedSatellites(GNSSSystem System);
		int QueryNumVisibleSatellites(GNSSSystem System);
		IEnumerable<IGNSSSatelliteInfo> GetSatellites();
	}
}
