// Stand-in for ArcObjects' ESRI.ArcGIS.Geometry, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ESRI.ArcGIS;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geometry
{
	#region ESRI enums

	/// <summary>
	/// Formerly embedded in 022 as a COM interop type; the Guid is the type library's.
	/// </summary>
	[Guid("8448501B-9284-11D1-B987-080009EE4E51")]
	public enum esriTransformDirection
	{
		// ESRI.ArcGIS.Geometry.esriTransformDirection
		esriTransformForward = 0,
		esriTransformReverse = 1,
	}

	#endregion

}  // namespace ESRI.ArcGIS.Geometry
