/*
 * Declares one satellite's number, signal to noise ratio, azimuth and elevation as integers, with
 * a read-only system type.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	internal interface IGNSSSatelliteInfo
	{
		int SatelliteNr
		{
			get;
			set;
		}

		int SignalNoiseRatio
		{
			get;
			set;
		}

		int Azimuth
		{
			get;
			set;
		}

		int Elevation
		{
			get;
			set;
		}

		GNSSSystem Type
		{
			get;
		}
	}
}
