// Stand-in for ArcObjects' ESRI.ArcGIS.System, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using System.Runtime.InteropServices.ComTypes;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.esriSystem
{
	#region Interfaces declarations 

	[Guid("68F0AB65-E2B7-40D8-AA3B-3B7764607DD3")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public  interface IMemoryBlobStreamVariant
	{
		/// <summary>
		/// Interface method order sets the vtable layout, so ExportToVariant must stay before
		/// ImportFromVariant.
		/// </summary>
		void ExportToVariant(
			[MarshalAs(UnmanagedType.Struct)] out object Value);

		/// <summary>
		/// The value is marshalled as a VARIANT, so the engine receives a COM variant rather than a
		/// managed reference.
		/// </summary>
		void ImportFromVariant(
			[In, MarshalAs(UnmanagedType.Struct)] object Value);

	}	// end interface IMemoryBlobStreamVariant

	#endregion  // Interfaces declarations 

}  // namespace ESRI.ArcGIS.esriSystem
