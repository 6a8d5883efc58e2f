using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Communication interface for a GNSS antenna
	/// </summary>
	[Guid("05838A06-F26E-4088-9D60-C39E06D63536")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSAntenna
	{
		/// <summary>
		/// Get/Set antenna name. Alrinor provided name, used for display purpose.
		/// </summary>
		string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set IGS antenna name. This name is compliant with IGS standard. Can be used when requesting PCO/PCVs at 
		/// the CPOS CORS Network.
		/// </summary>
		string IGSName
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set antenna description.
		/// </summary>
		string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set antenna code.
		/// </summary>
		GNSSAntennaCode Code
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the antenna type - L1,L2 or L5
		/// </summary>
		GNSSAntennaType Type
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the antenna horizontal offset.
		/// </summary>
		double OffsetHz
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set the antenna vertical offset.
		/// </summary>
		double OffsetV
		{
			get;
			set;
		}

		/// <summary>
		/// Set antenna offsets for a given antenna type (L1,L2 or L5). Note:Either set/get offset method will slightly adjust the offsets for L2/L5 in case the requested type has no offset set.
		/// </summary>
		void SetOffsets(GNSSAntennaType Type, IGNSSAntennaOffsets Offsets);

		/// <summary>
		/// Get antenna offsets for a given antenna type (L1,L2 or L5). Note:Either set/get offset method will slightly adjust the offsets for L2/L5 in case the requested type has no offset set.
		/// </summary>
		void GetOffsets(GNSSAntennaType Type, out IGNSSAntennaOffsets Offsets);
	}

	/// <summary>
	/// Adds phase center variations to IGNSSAntenna without changing the published COM interface.
	/// </summary>
	internal interface IGNSSAntenna2
	{
		IGNSSPhaseCenterVariations PhaseCenterVariations
		{
			get;
			set;
		}
	}

    [Guid("1CB3BC2A-F67A-4C94-9461-9700597B80C2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSAntennaOffsets
	{
		/// <summary>
		/// Horizontal eastern offset of the antenna phase center. Unit in meter.
		/// </summary>
		double OffsetE
		{
			get;
			set;
		}

		/// <summary>
		/// Horizontal northern offset of the antenna phase center. Unit in meter.
		/// </summary>
		double OffsetN
		{
			get;
			set;
		}

		/// <summary>
		/// Vertical offset of the antenna phase center. Unit in meter.
		/// </summary>
		double OffsetH
		{
			get;
			set;
		}

		/// <summary>
		/// Sets all three offsets at once, in metres, in the order east, north, height.
		/// </summary>
		void SetOffsets(double dOfsE, double dOfsN, double dOfsH);
		void GetOffsets(out double dOfsE, out double dOfsN, out double dOfsH);
	}

	/// <summary>
	/// The corrections list is a grid sized by the azimuth and elevation intervals; its length must
	/// match them.
	/// </summary>
	internal interface IGNSSAzimuthElevationDependentPCV
	{
		short AzimuthInterval
		{
			get;
			set;
		}

		short ElevationInterval
		{
			get;
			set;
		}
	
		void SetCorrections(GNSSAntennaType Type, List<double> lstCorrections);
		void GetCorrections(GNSSAntennaType Type, out List<double> lstCorrections);
		
		/// <summary>
		/// Returns the corrections rearranged into the NGS standard layout, not the list exactly as
		/// stored.
		/// </summary>
		void GetNGSStandardCorrections(GNSSAntennaType Type, out List<double> lstCorrections);
	}
}
