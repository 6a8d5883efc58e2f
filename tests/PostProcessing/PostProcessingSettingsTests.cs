/*
 * Checks the XML files that hold post-processing settings and the base station list in
 * Configuration's AppSettings folder. NewAppSettings initializes Configuration once, points
 * CacheRoot at a new temporary folder and clears AppSettings, so that AppSettings then yields the
 * folder for that root; another test class calls it too. The tests save settings, then read them
 * back through PostProcessingArgs.Create or BaseStationSettings.Load. They also cover a damaged
 * file, an empty list and a read-only file.
 */
using System;
using System.IO;
using GARRALIA.PostProcessing;
using GARRALIA.PostProcessing.Automation;
using GARRALIA.Project;
using GARRALIA.Util;
using TalraFen;
using Xunit;

namespace GARRALIA.Tests.PostProcessing
{
    /// <summary>
    /// The settings files of post-processing, behind the licence check. They live in the shared
    /// Configuration's AppSettings folder, so these tests run one at a time.
    /// </summary>
    [Collection("PostProcessingConfiguration")]
    public class PostProcessingSettingsTests
    {
        /// <summary>A new cache root; returns its AppSettings folder.</summary>
        internal static string NewAppSettings()
        {
            // Initialize runs only once per process; later calls reuse the instance and only move
            // its cache root.
            if (!Configuration.Initialized)
            {
                Configuration.Initialize(SoftwareType.FieldServer, OEMType.GARRALIA, null, null);
            }
            string dir = Path.Combine(Path.GetTempPath(), "garralia-pp-settings", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Configuration.Instance.CacheRoot = dir;
            // Clearing AppSettings makes the next read derive it again from the new CacheRoot.
            Configuration.Instance.AppSettings = null;
            return Configuration.Instance.AppSettings;
        }

        [Fact]
        public void SavedSettings_AreWhatTheNextPostProcessingRunUses()
        {
            string dir = NewAppSettings();
            var saved = new PostProcessingSettings
            {
                MaxDistance = 55,
                NumSingleBaseStationRetries = 2,
                AltitudeMeasuredFrom = PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID,
                GeoidName = "GEOID12B",
                UseMultipleHStarProviders = true,
            };
            saved.Save();
            Assert.True(File.Exists(Path.Combine(dir, "PostProcessingSettings.xml")));

            // Create reads the saved file; the group name comes from the argument, not from the
            // file.
            PostProcessingArgs args = PostProcessingArgs.Create(new ProjectModel("Survey", dir), true, "WAAS");
            Assert.Equal(55, args.MaxDistance);
            Assert.Equal(2, args.NumSingleBaseStationRetries);
            Assert.Equal(PFOExportConfig.ALTITUDE_MEASURED_FROM.MSL_OTHER_GEOID, args.AltitudeMeasuredFrom);
            Assert.Equal("GEOID12B", args.GeoidName);
            Assert.True(args.UseMultipleHStarProviders);
            Assert.Equal("WAAS", args.BaseStationGroupName);
            // A damaged file is reported as no settings rather than thrown.
            File.WriteAllText(Path.Combine(dir, "PostProcessingSettings.xml"), "<PostProcessingSettings MaxDistance=");
            // A truncated XML file makes GetSettings return null.
            Assert.Null(PostProcessingSettings.GetSettings());
            // Post-processing then starts from the default settings.
            Assert.Equal(200.0, PostProcessingArgs.Create(new ProjectModel("Survey", dir), true, "WAAS").MaxDistance);
        }

        [Fact]
        public void BaseStationList_SavesAndLoads_AnEmptyListDeletesTheFile_AReadOnlyFileIsKept()
        {
            string dir = NewAppSettings();
            // With no file yet, Load returns defaults with Exclude as the list type.
            BaseStationSettings settings = BaseStationSettings.Load(null);
            Assert.Equal(ListType.Exclude, settings.ListType);
            settings.ListType = ListType.Include;
            settings.BaseStations.Add("Boulder CORS");
            settings.BaseStations.Add("Austin CORS");
            settings.Save();

            BaseStationSettings loaded = BaseStationSettings.Load(null);
            Assert.Equal(ListType.Include, loaded.ListType);
            // The stations were added Boulder first, yet they load in name order.
            Assert.Equal(new[] { "Austin CORS", "Boulder CORS" }, loaded.BaseStations);
            Assert.False(loaded.ReadOnly);

            // A read-only file marks the loaded settings ReadOnly, and Save then keeps the file
            // even when the list is empty.
            File.SetAttributes(BaseStationSettings.FileName, FileAttributes.ReadOnly);
            loaded = BaseStationSettings.Load(null);
            Assert.True(loaded.ReadOnly);
            loaded.BaseStations.Clear();
            loaded.Save();
            Assert.True(File.Exists(BaseStationSettings.FileName));

            File.SetAttributes(BaseStationSettings.FileName, FileAttributes.Normal);
            loaded = BaseStationSettings.Load(null);
            loaded.BaseStations.Clear();
            loaded.Save();
            // Once the file is writable again, saving an empty list removes it.
            Assert.False(File.Exists(Path.Combine(dir, "PostProcessingStations.xml")));
        }
    }
}
