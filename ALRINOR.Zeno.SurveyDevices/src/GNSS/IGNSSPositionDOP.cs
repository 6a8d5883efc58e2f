using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Represents conventional and extended DOP values of a 
	/// GNSS position solution.
	/// </summary>
	[Guid("6A1895EF-64AD-4f16-8962-4CD8E5757B7F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSPositionDOP
	{
		/// <summary>
		/// Get/Set the HDOP value
		/// </summary>
		double HDOP
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the PDOP value
		/// </summary>
		double PDOP
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the VDOP value.
		/// </summary>
		double VDOP
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the GDOP value.
		/// </summary>
		double GDOP
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the TDOP value.
		/// </summary>
		double TDOP
		{
			get;
			set;
		}
	}
}
