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
	/// Embedded COM interop type; the Guid and TypeIdentifier must match the type library so it is
	/// treated as equivalent to the library's own enum.
	/// </summary>
	[Guid("8448501B-9284-11D1-B987-080009EE4E51")]
	[TypeIdentifier("c4b094c2-ff32-4fa1-abcb-7820f8d6fb68", "ESRI.ArcGIS.Geometry.esriTransformDirection")]
	public enum esriTransformDirection
	{
		// ESRI.ArcGIS.Geometry.esriTransformDirection
		esriTransformForward = 0,
		esriTransformReverse = 1,
	}

	#endregion

}  // namespace ESRI.ArcGIS.Geometry
