using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Represents quality features of a GNSS position solution.
	/// </summary>
	[Guid("E2A04979-25D6-490b-932F-3576B38F7209")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSPositionQuality
	{
		/// <summary>
		/// Get/Set standard deviation of the longitude component
		/// </summary>
		double StdDevLongitude
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set standard deviation of the latitude component
		/// </summary>
		double StdDevLatitude
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set standard deviation of the height component
		/// </summary>
		double StdDevHeight
		{
			get;
			set;
		}
		
		/// <summary>
		/// Converts the lat/lon standard deviations to a alrinor 2D standard deviation
		/// </summary>
		double StdDevPos2D { get; }

		/// <summary>
		/// Converts the lat/lon/hgt standard deviations to a alrinor 3D standard deviation
		/// </summary>
		double StdDevPos3D { get; }		
	}
}
