/*
 * Checks that PFOExportConfig writes an export setup into the current user's registry for a geoid
 * altitude reference, and that the top-level call fails at the licence seat. The class shares the
 * PostProcessingConfiguration collection, so the settings-folder setup never runs in parallel with
 * it. The test creates the setup's Coordinate System key itself and deletes the whole setup tree
 * afterwards.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GARRALIA.Util;
using Microsoft.Win32;
using TalraFen;
using Xunit;

namespace GARRALIA.Tests.PostProcessing
{
    [Collection("PostProcessingConfiguration")]
    public class PFOExportConfigTests
    {
        /// <summary>
        /// Holds per-user export settings; every setup the test touches is a subkey of this key.
        /// </summary>
        const string ExportKey = @"Software\Trimble\Pathfinder\Office\Export";

        [Fact]
        public void ExportSetup_IsWrittenForTheGeoid_BehindTheExportServersLicenceSeat()
        {
            // Points Configuration at a new cache root, from which the expected projection file
            // path is built.
            PostProcessingSettingsTests.NewAppSettings();
            string cacheRoot = Configuration.Instance.CacheRoot;
            var config = new PFOExportConfig();
            // The front door creates an export object, which holds a licence seat; none is granted.
            COMException refused = Assert.Throws<COMException>(() => config.SetExportConfig(PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE, ""));
            // The HRESULT is compared as unsigned because COMException.ErrorCode is a signed int.
            Assert.Equal(2148007941u, (uint)refused.ErrorCode);

            string setup = ExportKey + @"\Setup917";
            // SetStandardProperties writes only into a setup that already exists, so the key is
            // created first. Close releases the handle at once.
            Registry.CurrentUser.CreateSubKey(setup + @"\Coordinate System").Close();
            try
            {
                Assert.True(config.SetStandardProperties(917, PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID, "GEOID12B (Conus)"));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(setup))
                using (RegistryKey coordinates = Registry.CurrentUser.OpenSubKey(setup + @"\Coordinate System"))
                {
                    Assert.Equal(9, (int)key.GetValue("LatLongDecimalPlaces"));
                    // The PDOP limit is stored as a string with six decimals.
                    Assert.Equal("999.990000", key.GetValue("PositionFilterMaxPDOP"));
                    string prj = (string)key.GetValue("ShapeProjectionFile");
                    Assert.Equal(Path.Combine(cacheRoot, "Coordinate  Systems", "WGS 1984.prj"), prj);
                    // The call itself creates the folder of the .prj file under the cache root.
                    Assert.True(Directory.Exists(Path.GetDirectoryName(prj)));
                    Assert.Equal(0, (int)coordinates.GetValue("Altitude reference"));
                    Assert.Equal("GEOID12B (Conus)", coordinates.GetValue("Geoid name"));
                    Assert.Equal("WGS 1984", coordinates.GetValue("Datum name"));
                }
                Assert.Equal("GARRALIA Post Processing -- GEOID12B (Conus)", config.ExportSetupName(PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID, "GEOID12B (Conus)"));
                // A setup that is not there is not written.
                Assert.False(config.SetStandardProperties(918, PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE, ""));
            }
            finally
            {
                // Passing false means no exception is thrown if the tree is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(setup, false);
            }
        }
    }
}
