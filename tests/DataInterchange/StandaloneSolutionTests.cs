/*
 * Covers loading, validating, editing, saving and reloading .csn solutions written to a temporary
 * folder. Each test instance gets its own folder, which contains Imagery and Maps subfolders.
 * WriteCsn writes a minimal solution file into that folder, and Open loads it through
 * StandaloneTransferDef and requires that the load reports no errors. The callback passed to Open
 * decides what happens when a database folder is missing.
 */
using System;
using System.IO;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using Xunit;

namespace GARRALIA.Tests.DataInterchange
{
    /// <summary>
    /// A .csn solution through 024's StandaloneTransferDef: loaded, validated, edited (folder
    /// databases, roles), saved and loaded again.
    /// </summary>
    public class StandaloneSolutionTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own fresh GUID-named
        /// folder.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public StandaloneSolutionTests()
        {
            // CreateDirectory also creates _dir itself, because it builds any missing parent
            // folders.
            Directory.CreateDirectory(Path.Combine(_dir, "Imagery"));
            Directory.CreateDirectory(Path.Combine(_dir, "Maps"));
            Field.Configure();
        }

        public void Dispose()
        {
            // Deletes the whole folder recursively, including any .csn files and tiles a test
            // wrote.
            Directory.Delete(_dir, true);
        }

        string WriteCsn(string projectName, string imageryPath)
        {
            // Replaces '/' with '_' so that a project name such as "North/Field" still gives a
            // valid file name, North_Field.csn.
            string csn = Path.Combine(_dir, projectName.Replace('/', '_') + ".csn");
            File.WriteAllText(csn,
                "<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"" + projectName + "\">" +
                "<Database Name=\"Imagery\" CPName=\"Imagery\" ConnectionString=\"Path=" + imageryPath + "\" Architecture=\"XML\" Provider=\"Default\" />" +
                "<Role Name=\"CREW\" PrintedName=\"Crew\" Password=\"\" /></TransferDefinition>");
            return csn;
        }

        static StandaloneTransferDef Open(string csn, UpdateConnectionStringEventHandler callback)
        {
            var doc = new XmlDocument();
            doc.Load(csn);
            string errors;
            // FileName is set so that a later Save() writes back to the same .csn file.
            var td = new StandaloneTransferDef(doc, callback, out errors) { FileName = csn };
            Assert.Equal("", errors);
            return td;
        }

        [Fact]
        public void Csn_EditSaveAndLoad_RoundTrips()
        {
            string csn = WriteCsn("Field", Path.Combine(_dir, "Imagery"));
            StandaloneTransferDef td = Open(csn, null);
            Assert.False(td.Validate().ValidationFailed);

            Database maps = td.AddDatabase("Maps", "Path=" + Path.Combine(_dir, "Maps"), "XML", "Default");
            td.AddRole("Surveyors");
            // Removes the CREW role through its printed name Crew, so after the reload only the
            // default role and Surveyors remain.
            td.RemoveRole("Crew");
            Database temp = td.AddDatabase("Temp", "Path=" + _dir, "XML", "Default");
            td.RemoveDatabase(temp);
            td.Save();

            StandaloneTransferDef loaded = Open(csn, null);
            Assert.IsType<FolderDatabase>(loaded.Databases["Maps"]);
            Assert.False(loaded.Databases.Contains("Temp"));
            Assert.Equal(new[] { "Default", "Surveyors" }, loaded.RoleNames);
            // A freshly loaded solution reports no changes, which shows that the reload itself
            // does not mark it as edited.
            Assert.False(loaded.HasChanged);
        }

        [Fact]
        public void NewConnection_OffersOnlyUsableArchitecturesAndProviders()
        {
            // No ArcGIS licence is checked out here, so ArcGIS is not offered.
            Assert.Equal(new[] { "AdoDotNet", "XML", "RestEndpoint" }, new StandaloneTransferDef().Architectures);
            string[] adoProviders = GenericTransferDef.GetProviders("AdoDotNet");
            Assert.Contains("SQLServer", adoProviders);
            Assert.DoesNotContain("ArcSde", adoProviders);
            Assert.DoesNotContain("DirectConnection", adoProviders);
        }

        [Fact]
        public void BrokenCsn_ReportsItsErrors()
        {
            StandaloneTransferDef td = Open(WriteCsn("North/Field", Path.Combine(_dir, "Imagery")), null);

            var result = td.Validate();
            Assert.True(result.ValidationFailed);
            Assert.Contains("Project Name \"North/Field\" is not valid.", result.ToString());
            // With no callback, a missing Imagery folder cannot be replaced, so the load throws
            // instead of reporting errors.
            Assert.Throws<CouldNotOpenConnectionException>(() => Open(WriteCsn("Field", Path.Combine(_dir, "Gone")), null));
        }

        [Fact]
        public void MissingFolder_IsAskedForAgainThroughTheCallback()
        {
            string asked = null;
            StandaloneTransferDef td = Open(WriteCsn("Field", Path.Combine(_dir, "Gone")),
                delegate (IConnectionStringInfo info, string dbName, DatabaseClass dbClass, string provider, ref string connectionString, out bool cancel)
                {
                    asked = dbName + ": " + connectionString;
                    // Points the database to the existing Imagery folder. Setting cancel to false
                    // lets the load continue with the new string.
                    connectionString = "Path=" + Path.Combine(_dir, "Imagery");
                    cancel = false;
                });

            Assert.Equal("Imagery: Path=" + Path.Combine(_dir, "Gone"), asked);
            Assert.Equal("Path=" + Path.Combine(_dir, "Imagery"), td.Databases["Imagery"].ConnectionString);
        }

        [Fact]
        public void FolderRaster_ChoppedIntoTiles_PlacesEachTileByTheResolution()
        {
            // 1300 x 10 pixels at 0.5 m per pixel: two tiles across, the second 1200 pixels = 600 m east.
            string imagery = Path.Combine(_dir, "Imagery"), tiles = Path.Combine(_dir, "Tiles");
            Directory.CreateDirectory(tiles);
            using (var bmp = new System.Drawing.Bitmap(1300, 10))
                bmp.Save(Path.Combine(imagery, "ortho.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            // The world file gives 0.5 m pixels, no rotation, a y step of -0.5 and an origin of
            // (1000, 2000).
            File.WriteAllText(Path.Combine(imagery, "ortho.jgw"), "0.5\n0\n0\n-0.5\n1000\n2000\n");
            string csn = Path.Combine(_dir, "Ortho.csn");
            File.WriteAllText(csn, "<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"Field\"><Database Name=\"Imagery\" ConnectionString=\"Path=" + imagery +
                "\" Architecture=\"XML\" Provider=\"Default\" TransferConfiguration=\"Export\"><RasterLayer Name=\"ortho.jpg\" CPName=\"Ortho\" Transfer=\"True\" /></Database></TransferDefinition>");

            var layer = (Database.RasterLayer)Open(csn, null).Databases["Imagery"].RasterLayers["ortho.jpg"];
            Guid id = Guid.NewGuid();
            // EndInvokeAsync with the same id waits for the chop started here to finish before the
            // tile is read.
            layer.ChopAndExport.InvokeAsync(new ChopAndExportArgs(tiles, null, 0), id);
            layer.ChopAndExport.EndInvokeAsync(id);

            // Tile x1y0 begins at pixel 1200, so its x origin is 1000 + 1200 × 0.5 = 1600. Its y
            // origin stays 2000 because the image has only one row of tiles.
            Assert.Equal(new[] { "0.5", "0.00000000000000", "0.00000000000000", "-0.5", "1600", "2000" }, File.ReadAllLines(Path.Combine(tiles, "ortho.jpg-x1y0.jgw")));
        }
    }
}
