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
	/// Values are not contiguous and are passed to the engine as raw integers, so each number must
	/// stay exactly as declared.
	/// </summary>
	[Guid("ADDB746F-BF27-44CE-85AA-775D6E1B07F0")]
	public enum esriProductCode
	{
		// ESRI.ArcGIS.esriSystem.esriProductCode
		esriProductCodeReader = 90,
		esriProductCodeReaderPro = 91,
		esriProductCodeBasic = 100,
		esriProductCodeStandard = 200,
		esriProductCodeAdvanced = 300,
		/// <summary>
		/// Extension codes start at 4 and skip 11, 41 and 42, so code must never assume a dense
		/// range or count members.
		/// </summary>
		esriProductCodeArcPress = 4,
		esriProductCodeTIFFLZW = 5,
		esriProductCodeGeoStats = 6,
		esriProductCodeMrSID = 7,
		esriProductCodeNetwork = 8,
		esriProductCodeTIN = 9,
		esriProductCodeGrid = 10,
		esriProductCodeStreetMap = 12,
		esriProductCodeCOGO = 13,
		esriProductCodeMLE = 14,
		esriProductCodePublisher = 15,
		esriProductCodeAllEurope = 16,
		esriProductCodeAustria = 17,
		esriProductCodeBelgium = 18,
		esriProductCodeDenmark = 19,
		esriProductCodeFrance = 20,
		esriProductCodeGermany = 21,
		esriProductCodeItaly = 22,
		esriProductCodeLuxembourg = 23,
		esriProductCodeNetherlands = 24,
		esriProductCodePortugal = 25,
		esriProductCodeSpain = 26,
		esriProductCodeSweden = 27,
		esriProductCodeSwitzerland = 28,
		esriProductCodeUnitedKingdom = 29,
		/// <summary>
		/// This member lacks the "Code" infix its neighbours use; callers refer to it by this exact
		/// name.
		/// </summary>
		esriProductPostCodesMajorRoads = 30,
		esriProductCodeArcMapServer = 31,
		esriProductCodeTracking = 32,
		esriProductCodeBusinessStandard = 33,
		esriProductCodeArcScan = 34,
		esriProductCodeBusiness = 35,
		esriProductCodeSchematics = 36,
		esriProductCodeSchematicsSDK = 37,
		esriProductCodeVirtualEarthEng = 38,
		esriProductCodeVBAExtension = 39,
		esriProductCodeWorkflowManager = 40,
		esriProductCodeDesigner = 43,
		esriProductCodeVector = 44,
		esriProductCodeDataInteroperability = 45,
		esriProductCodeProductionMapping = 46,
		esriProductCodeDataReViewer = 47,
		esriProductCodeMPSAtlas = 48,
		esriProductCodeDefense = 49,
		esriProductCodeNautical = 50,
		esriProductCodeIntelAgency = 51,
		esriProductCodeMappingAgency = 52,
		esriProductCodeAeronautical = 53,
		esriProductCodeVirtualEarth = 54,
		esriProductCodeServerStandardEdition = 55,
		esriProductCodeServerAdvancedEdition = 56,
		esriProductCodeServerEnterprise = 57,
		esriProductCodeImageExt = 58,
		esriProductCodeBingMaps = 59,
		esriProductCodeBingMapsEng = 60,
		esriProductCodeDefenseUS = 61,
		esriProductCodeDefenseINTL = 62,
		esriProductCodeAGINSPIRE = 63,
		esriProductCodeRuntimeBasic = 64,
		esriProductCodeRuntimeStandard = 65,
		esriProductCodeRuntimeAdvanced = 66,
		esriProductCodeHighways = 67,
		esriProductCodeVideo = 68,
		esriProductCodeBathymetry = 69,
		esriProductCodeAirports = 70,
	}

	#endregion

}  // namespace ESRI.ArcGIS.esriSystem
