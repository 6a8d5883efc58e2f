using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS.Devices
{
	/// <summary>
	/// Communication interface of a GNSS device.
	/// </summary>
	[Guid("EA06389F-04EC-433a-B79F-9F19859429F8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSDevice : ISurveyDevice
	{
		/// <summary>
		/// Get GNSS receiver type.
		/// </summary>
		GNSSSensorType SensorType
		{
			get;
		}

		/// <summary>
		/// Get/Set rover antenna.
		/// </summary>
		IGNSSAntenna RoverAntenna
        {
			get;
			set;
        }

		/// <summary>
		/// Get/Set base station antenna
		/// </summary>
		IGNSSAntenna ReferenceAntenna
        {
			get;
			set;
        }

        /// <summary>
        /// Get supported satellite systems.
        /// </summary>
        GNSSSystemFlag SupportedSatelliteSystems { get; }

		/// <summary>
		/// Resets the receiver itself, not only the values stored in this object.
		/// </summary>
		void Reset();
    }
}
