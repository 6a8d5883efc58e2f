// Stand-in for ArcObjects' ESRI.ArcGIS.System, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using System.Runtime.InteropServices.ComTypes;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.esriSystem
{
	#region ESRI enums

	/// <summary>
	/// Codes step by ten from 10 to 60; zero is no member, so a default-initialised field holds no
	/// valid product.
	/// </summary>
	[Guid("06870014-A87E-48F0-81E4-41EB502E7470")]
	public enum esriLicenseProductCode
	{
		// ESRI.ArcGIS.esriSystem.esriLicenseProductCode
		esriLicenseProductCodeEngine = 10,
		esriLicenseProductCodeEngineGeoDB = 20,
		esriLicenseProductCodeArcServer = 30,
		esriLicenseProductCodeBasic = 40,
		esriLicenseProductCodeStandard = 50,
		esriLicenseProductCodeAdvanced = 60,
	}

	#endregion

}  // namespace ESRI.ArcGIS.esriSystem
