using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// GNSS observation data interface.
	/// </summary>
	[Guid("7358539D-C55E-4445-9E59-FAB8E38A6D19")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSObservation
	{
		/// <summary>
		/// Get/Set GNSS satellite systems.
		/// </summary>
		GNSSSystemFlag System
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set GNSS solution type.
		/// </summary>
		GNSSSolutionType Solution
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set GNSS antenna height.
		/// </summary>
		double AntennaHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set observation time for a static measurement.
		/// </summary>
		uint ObsTimeStatic
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set observation start time. For a static measurement this value equals the start of the averaging process. For a kinematic (e.g. STATconcept / reference measurement) measurement it 
		/// equals the start time of the position solution provided by the GNSS engine.
		/// </summary>
		DateTime ObsStartTime
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the number of satellites used for the position solution.
		/// </summary>
		int NumUsedSatellites
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the number of visible satellites at the time of the observed position solution.
		/// </summary>
		int NumVisibleSatellites
		{
			get;
			set;
		}

		/// <summary>
		/// The antenna used for this observation, needed together with AntennaHeight to reduce the
		/// height to the ground mark.
		/// </summary>
		IGNSSAntenna Antenna
		{
			get;
			set;
		}
	}

    internal interface IGNSSPhaseCenterVariations
    {
        GNSSPhaseCenterVariationType Type
        {
            get;
        }
    }
}
