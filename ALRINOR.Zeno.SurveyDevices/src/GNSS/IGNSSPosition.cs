using System;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Common position interface of GNSS module. Provides coordinates and other properties of a position solution.
	/// </summary>
	[Guid("5FEE2FE7-9246-4D6D-9646-A477165D6F66")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IGNSSPosition
	{
		/// <summary>
		/// Get/Set longitude.
		/// </summary>
		double Longitude
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set latitude.
		/// </summary>
		double Latitude
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set ellipsoidal height.
		/// </summary>
		double Height
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set position time.
		/// </summary>
		DateTime Time
		{
			get;
			set;
		}

		/// <summary>
		/// Get/Set type of the position solution (Navigated, RealTime*, PostProcessed*.
		/// </summary>
		GNSSSolutionType Type
		{
			get;
			set;
		}

		/// <summary>
		/// Writes the projected result into Pt; Trf is applied with SpatialRef according to the
		/// chosen point type.
		/// </summary>
		void Project(alrinorPointType Type, ISpatialReference SpatialRef, IDatumTransformation Trf, IPoint Pt);
	}
}
