/*
 * Creates or updates a named export setup for the desktop export tool by writing registry keys
 * under the current user, with one setup per altitude reference choice. SetExportConfig drives the
 * sequence: it builds the setup name, asks the export COM object whether that name is listed, then
 * finds the setup's numbered registry key or creates a new one, and finally overwrites all of its
 * values. The COM lookups and the registry writes share only the setup name and the numbered Setup
 * key path. Each COM object created here is released on every normal return path.
 */
using System;
using MelsaVex;
using Microsoft.Win32;

namespace TalraFen
{
	public class PFOExportConfig
	{
		/// <summary>
		/// This is the root of the export settings under HKEY_CURRENT_USER. Each setup lives in a
		/// child key named Setup followed by a number counted from zero, for example Export\Setup0.
		/// </summary>
		private const string EXPORT_SUBKEY = "Software\\Trimble\\Pathfinder\\Office\\Export";

		/// <summary>
		/// Both the setup name and the altitude reference written to the Coordinate System subkey
		/// are chosen from this value. The last member only counts the others and matches no case
		/// in either switch.
		/// </summary>
		public enum ALTITUDE_MEASURED_FROM
		{
			HAE,
			MSL_EGM96,
			MSL_OTHER_GEOID,
			NUM_ALTITUDE_MEASURED_FROMS
		}
		public const string EXPORT_SETUP_NAME_PREFIX = "GARRALIA Post Processing";

		
		/// <summary>
		/// The method returns false only when no usable index is found. For example, HAE with any
		/// geoid name looks up or creates the setup named GARRALIA Post Processing -- HAE and then
		/// fills it in.
		/// </summary>
		public bool SetExportConfig(ALTITUDE_MEASURED_FROM altitude_measured_from, string strGeoidName)
		{
			string strExportSetupName = ExportSetupName(altitude_measured_from, strGeoidName);
			int iIndex;
			if (ExportSetupExists(strExportSetupName))
			{
				iIndex = SetupIndex(strExportSetupName);
			}
			else
			{
				iIndex = AddNewSetup(strExportSetupName);
			}
			// Only SetupIndex can produce -1, when the COM object lists the name but no registry
			// key below the count has a matching Name value. AddNewSetup never returns a negative
			// index.
			if (iIndex < 0)
			{
				return false;
			}

			// This runs for new and existing setups alike, so values a user changed in an existing
			// setup are overwritten with the standard ones.
			return SetStandardProperties(iIndex, altitude_measured_from, strGeoidName);
		}

		const string SETUP_PREFIX     = "\\Setup";

		private bool ExportSetupExists(string strExportName)
		{
			// The COM object numbers its setup names from 1, so the loop runs from 1 through
			// NumberOfSetupNames inclusive and casts each index to short.
			Export mobjPFOExport = new ExportClass();
			for (int iSetup = 1; iSetup <= mobjPFOExport.NumberOfSetupNames; iSetup++)
			{
				if (mobjPFOExport.GetSetupName((short)iSetup) == strExportName)
				{
                    // FinalReleaseComObject drops every runtime reference to the COM object at
                    // once, so the server is let go now rather than when the garbage collector
                    // runs. The object must not be used afterwards.
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mobjPFOExport);
					return true;
				}
			}
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mobjPFOExport);
            return false;
		}
		/// <summary>
		/// HAE and MSL_EGM96 each map to one fixed name and ignore strGeoidName; for example,
		/// MSL_EGM96 gives GARRALIA Post Processing -- MSL.
		/// </summary>
		public string ExportSetupName(ALTITUDE_MEASURED_FROM altitude_measured_from, string strGeoidName)
		{
			switch (altitude_measured_from)
			{
				case ALTITUDE_MEASURED_FROM.HAE:
					return EXPORT_SETUP_NAME_PREFIX + " -- HAE";
				case ALTITUDE_MEASURED_FROM.MSL_EGM96:
					return EXPORT_SETUP_NAME_PREFIX + " -- MSL";
				case ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID:
					// Each geoid gets its own setup, e.g. "GARRALIA Post Processing -- GEOID03
					// (Conus)".
					return EXPORT_SETUP_NAME_PREFIX + " -- " + strGeoidName;
                default:
                    return "";
			}
		}
		private int SetupIndex(string strExportName)
		{
			// The COM object supplies only the setup count here. The names themselves are read
			// from the registry keys Setup0, Setup1 and so on, and only keys numbered below that
			// count are checked.
			Export mobjPFOExport = new ExportClass();
			string strSetupName = "";
			for (int iSetup = 0; iSetup < mobjPFOExport.NumberOfSetupNames; iSetup++)
			{
				string strSubKey = EXPORT_SUBKEY + SETUP_PREFIX + iSetup.ToString();
				using (RegistryKey UserKey = Registry.CurrentUser.OpenSubKey(strSubKey))
				{
					// A missing numbered key is skipped rather than ending the scan, so a gap in
					// the numbering does not hide later setups that fall under the count.
					if (UserKey != null)
					{
						strSetupName = UserKey.GetValue("Name").ToString();
						if (strSetupName == strExportName)
						{
							System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mobjPFOExport);
							return iSetup;
						}
					}
				}
			}
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(mobjPFOExport);
			return -1;
		}

		private int AddNewSetup(string strExportName)
		{
			string strSubKey = EXPORT_SUBKEY + SETUP_PREFIX;
			int iIndex = 0;
			RegistryKey UserKey = null;
			// The loop probes Setup0, Setup1 and so on until a key is absent and uses that number,
			// so a gap is filled before the list grows. With Setup0 and Setup1 present and Setup2
			// absent, the new setup becomes Setup2 and 2 is returned.
			while ((UserKey = Registry.CurrentUser.OpenSubKey(strSubKey + iIndex.ToString())) != null)
			{
				iIndex++;
			}
			UserKey = Registry.CurrentUser.CreateSubKey(strSubKey + iIndex.ToString());
			UserKey.SetValue("Name", strExportName);
			// The empty Coordinate System child is created now because SetStandardProperties later
			// opens it with OpenSubKey. OpenSubKey returns null for a missing key, which would
			// make that method fail.
			UserKey = UserKey.CreateSubKey("Coordinate System");
			// The key is opened writable so Setup Count can be updated. The Export key exists at
			// this point, because CreateSubKey above creates any missing parent keys.
			using (RegistryKey HKLM = Registry.CurrentUser.OpenSubKey(EXPORT_SUBKEY, true))
			{
				// An absent "Setup Count" is taken as zero; throws if it is not a DWORD. The count
				// is kept in step with the subkey just created.
				Int32 iSetupCount = (Int32)HKLM.GetValue("Setup Count", 0);
				iSetupCount++;
				HKLM.SetValue("Setup Count", iSetupCount, RegistryValueKind.DWord);
			}

			return iIndex;
		}

		/// <summary>
		/// Writes a fixed set of values into the setup key and its Coordinate System child. Any
		/// exception, including a null key from OpenSubKey when either key is missing, is swallowed
		/// and reported as false, possibly after some values were already written.
		/// </summary>
		public bool SetStandardProperties(int iIndex, ALTITUDE_MEASURED_FROM altitude_measured_from, string strGeoidName)
		{
			try
			{
				string strSubKey = EXPORT_SUBKEY + SETUP_PREFIX + iIndex.ToString();
				using (RegistryKey UserKey = Registry.CurrentUser.OpenSubKey(strSubKey, true))
				{
					// These options are written exactly as they stand. Only the projection file
					// path and the altitude block further down vary with configuration or
					// arguments.
					UserKey.SetValue("LastNotebookPage", 5, RegistryValueKind.DWord);
					UserKey.SetValue("TargetFormat", 0, RegistryValueKind.DWord);
					UserKey.SetValue("EntitySelection", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionEntityType", 0, RegistryValueKind.DWord);
					UserKey.SetValue("FeatureEntityType", 0, RegistryValueKind.DWord);
					UserKey.SetValue("StartingEntityID", 1, RegistryValueKind.DWord);
					UserKey.SetValue("LastUsedEntityID", 1, RegistryValueKind.DWord);
					UserKey.SetValue("IncrementMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportVelocityPoints", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportTextPoints", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportSensorPoints", 0, RegistryValueKind.DWord);
					UserKey.SetValue("FeatureSelection", 0, RegistryValueKind.DWord);
					UserKey.SetValue("OutputFileFormat", 0, RegistryValueKind.DWord);
					UserKey.SetValue("OutputOption", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPDOPAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportCorrectionAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportReceiverTypeAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportDateRecordedAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportTimeRecordedAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportFeatureNameAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportDataFileNameAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportTotalPositionsAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportFilteredPositionsAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportDataDictionaryNameAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportGpsWeekRecordedAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportGpsSecondRecordedAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportFeatureStatusAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportStandardDeviationAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportHeightAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportHorizontalPrecisionAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportVerticalPrecisionAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPositionAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPointID", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLengthAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLength3DAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLineAvgHorizPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLineAvgVertPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLineWorstHorizPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLineWorstVertPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportLineID", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPerimeterAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPerimeter3DAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaAvgHorizPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaAvgVertPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaWorstHorizPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaWorstVertPrecisionAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportAreaID", 0, RegistryValueKind.DWord);
					UserKey.SetValue("MenuAttributeExportType", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportEDOPAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportNDOPAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportVDOPAttribute", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportHDOPAttribute", 1, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterMethod", 0, RegistryValueKind.DWord);
					// Values given RegistryValueKind.String keep their text exactly, such as
					// 999.990000 or Any, while every other value here is stored as a 32-bit DWORD.
					UserKey.SetValue("PositionFilterMaxPDOP", "999.990000", RegistryValueKind.String);
					UserKey.SetValue("PositionFilterMinSV", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterUncorrected", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterPY", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterPPDifferential", 1, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterRTDifferential", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterPhase", 1, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterPhaseFixed", 1, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterRTKFine", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterRTKCoarse", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterMinHorzPrecision", "Any", RegistryValueKind.String);
					UserKey.SetValue("PositionFilterMinVertPrecision", "Any", RegistryValueKind.String);
					UserKey.SetValue("PositionFilterNonGPS", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportPositionlessFeatures", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterRTWAAS", 0, RegistryValueKind.DWord);
					UserKey.SetValue("PositionFilterMaxHDOP", "999.990000", RegistryValueKind.String);
					UserKey.SetValue("CoordSystemChoice", 0, RegistryValueKind.DWord);
					UserKey.SetValue("WorldCoordSystem", 2, RegistryValueKind.DWord);
					UserKey.SetValue("CoordUnits", 0, RegistryValueKind.DWord);
					UserKey.SetValue("HeightUnits", 0, RegistryValueKind.DWord);
					UserKey.SetValue("AltitudeReference", 0, RegistryValueKind.DWord);
					UserKey.SetValue("IncludeAltitude", 1, RegistryValueKind.DWord);
					UserKey.SetValue("CoordinateSystemKey", "", RegistryValueKind.String);
					UserKey.SetValue("UnitsChoice", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DistanceUnits", 0, RegistryValueKind.DWord);
					UserKey.SetValue("AreaUnits", 0, RegistryValueKind.DWord);
					UserKey.SetValue("VelocityUnits", 0, RegistryValueKind.DWord);
					UserKey.SetValue("NorthEastDecimalPlaces", 3, RegistryValueKind.DWord);
					UserKey.SetValue("LatLongDecimalPlaces", 9, RegistryValueKind.DWord);
					UserKey.SetValue("HeightDecimalPlaces", 3, RegistryValueKind.DWord);
					UserKey.SetValue("DistanceDecimalPlaces", 3, RegistryValueKind.DWord);
					UserKey.SetValue("AreaDecimalPlaces", 3, RegistryValueKind.DWord);
					UserKey.SetValue("VelocityDecimalPlaces", 3, RegistryValueKind.DWord);
					UserKey.SetValue("PrecisionDecimalPlaces", 1, RegistryValueKind.DWord);
					UserKey.SetValue("TimeInMilliseconds", 0, RegistryValueKind.DWord);
					UserKey.SetValue("LatLongFormat", 0, RegistryValueKind.DWord);
					UserKey.SetValue("Quadrant", 1, RegistryValueKind.DWord);
					UserKey.SetValue("ExportDateFormat", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ExportTimeFormat", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFLayerMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFLayerName", "0", RegistryValueKind.String);
					UserKey.SetValue("DXFUseBlocks", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DXFInsertionPoint", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFUseUnderscores", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DXFFileStructureMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFTextSizeMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFTextSizeFromUser", "0.000000", RegistryValueKind.String);
					UserKey.SetValue("DXFStartingBlockID", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DXFNextBlockID", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DXFBlockIDIncrementMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DXFBaseBlockNamesOnFeatureNames", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DGNFileStructureMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DGNGlobalOriginMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DGNGlobalOriginX", "0.000000", RegistryValueKind.String);
					UserKey.SetValue("DGNGlobalOriginY", "0.000000", RegistryValueKind.String);
					UserKey.SetValue("DGNGlobalOriginZ", "0.000000", RegistryValueKind.String);
					UserKey.SetValue("DGNUORMethod", 1000, RegistryValueKind.DWord);
					UserKey.SetValue("DGNUOR", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DGNMakeSnappable", 1, RegistryValueKind.DWord);
					UserKey.SetValue("DGNDisplayAllTags", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DGNTextSize", 340, RegistryValueKind.DWord);
					UserKey.SetValue("MGALFileStructureMethod", 0, RegistryValueKind.DWord);
					UserKey.SetValue("MGALAngleSeparator", 0, RegistryValueKind.DWord);
					UserKey.SetValue("DecimalSymbolType", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ShapeIsTracking", 0, RegistryValueKind.DWord);
					UserKey.SetValue("ShapeTrackID", "", RegistryValueKind.String);
					// The folder name contains two spaces. The folder is created if missing, but
					// only the path to WGS 1984.prj inside it is stored, and no file is written
					// here.
					string strDir = System.IO.Path.Combine(GARRALIA.Util.Configuration.Instance.CacheRoot, "Coordinate  Systems");
					System.IO.Directory.CreateDirectory(strDir);
					strDir = System.IO.Path.Combine(strDir, "WGS 1984.prj");
					UserKey.SetValue("ShapeProjectionFile", strDir, RegistryValueKind.String);
					UserKey.SetValue("MDBFormatVersion", 4, RegistryValueKind.DWord);
				}
				// This is the child key AddNewSetup creates for new setups. For an existing setup
				// it must already exist, or the first write below throws and the method returns
				// false.
				strSubKey += "\\Coordinate System";
				using (RegistryKey UserKey = Registry.CurrentUser.OpenSubKey(strSubKey, true))
				{
					UserKey.SetValue("Site name", "", RegistryValueKind.String);
					UserKey.SetValue("System name", "Latitude/Longitude", RegistryValueKind.String);
					UserKey.SetValue("Zone name", "", RegistryValueKind.String);
					UserKey.SetValue("Datum name", "WGS 1984", RegistryValueKind.String);
					UserKey.SetValue("Coordinate units", 0, RegistryValueKind.DWord);
					UserKey.SetValue("Altitude units", 0, RegistryValueKind.DWord);
					// HAE writes reference 1 and leaves any earlier Geoid name in place. Both MSL
					// cases write 0 plus a geoid name, which is fixed for EGM96 and taken from the
					// argument otherwise. NUM_ALTITUDE_MEASURED_FROMS writes neither value.
					switch (altitude_measured_from)
					{
						case ALTITUDE_MEASURED_FROM.HAE:
							UserKey.SetValue("Altitude reference", 1, RegistryValueKind.DWord);
							break;
						case ALTITUDE_MEASURED_FROM.MSL_EGM96:
							UserKey.SetValue("Altitude reference", 0, RegistryValueKind.DWord);
							UserKey.SetValue("Geoid name", "EGM96 (Global)", RegistryValueKind.String);
							break;
						case ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID:
							UserKey.SetValue("Altitude reference", 0, RegistryValueKind.DWord);
							UserKey.SetValue("Geoid name", strGeoidName, RegistryValueKind.String);
							break;
					}

					UserKey.SetValue("Datum type", 5, RegistryValueKind.DWord);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}

		}
	}
}
