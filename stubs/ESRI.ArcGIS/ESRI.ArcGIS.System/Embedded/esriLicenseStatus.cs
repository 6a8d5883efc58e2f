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
	/// Each status is a multiple of ten; a default value of zero matches no member and means no
	/// status was ever set.
	/// </summary>
	[Guid("A5C6D87F-15CE-4CCF-82A1-C9EBC599E3DC")]
	public enum esriLicenseStatus
	{
		// ESRI.ArcGIS.esriSystem.esriLicenseStatus
		esriLicenseAvailable = 10,
		esriLicenseNotLicensed = 20,
		esriLicenseUnavailable = 30,
		esriLicenseFailure = 40,
		esriLicenseAlreadyInitialized = 50,
		esriLicenseNotInitialized = 60,
		esriLicenseCheckedOut = 70,
		esriLicenseCheckedIn = 80,
		esriLicenseUntrusted = 90,
	}

	#endregion

}  // namespace ESRI.ArcGIS.esriSystem
