/*
 * Tests the imagery library and the batch tiling control. Most tests build a small folder of TIFF
 * source images with MakeSourceFolder, analyse it through a MapsetConfig and cut it into JPEG
 * tiles with Mapset. They then check the .set catalogue, the tile files and the mapset XML written
 * under the test folder. Other tests check the coordinate helpers in GDALUtil, world and
 * projection file parsing, and XML escaping of names that contain apostrophes and ampersands. The
 * WinForms progress and tiling controls run on a shown form, and the tests wait for them with
 * Pump.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GARRALIA.Imagery;
using RasterProcess;
using Xunit;
using static GARRALIA.Tests.Imagery.ImageryTestKit;

namespace GARRALIA.Tests.Imagery
{
    /// <summary>The imagery library (038) on its own, and the batch tiling control of RasterProcess (018).</summary>
    public class ImageryLibraryTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's files apart, since xUnit builds a fresh
        /// instance for every test.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "imagery-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs before every test: it makes the test folder and initialises GDAL, so each test can
        /// call the raster and reprojection code directly.
        /// </summary>
        public ImageryLibraryTests()
        {
            Directory.CreateDirectory(_dir);
            GDALUtil.Init();
        }

        public void Dispose()
        {
            // No Exists check is needed, because the constructor always creates the folder; the
            // recursive delete also removes every tile, .set and XML file the tests wrote.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Builds the configuration of a mapset named Single from two source images, tiled at 64 ×
        /// 64 pixels and 1 unit per pixel in zone 17; the negative Y pixel size makes rows run
        /// southward from the top edge.
        /// </summary>
        MapsetConfig SourceConfig(SourceDatum datum)
        {
            var config = new MapsetConfig
            {
                BaseDirectory = Path.Combine(_dir, "GARRALIAImagery"),
                MapsetName = "Single",
                SourceDirectory = MakeSourceFolder(Path.Combine(_dir, "source"), 2),
                SourceImageType = ImageType.TIFF,
                Datum = datum,
                Zone = 17,
                PixelSizeX = 1,
                PixelSizeY = -1,
                TileSizeWidth = 64,
                TileSizeHeight = 64,
            };
            // The analysis belongs to the config and needs its own zone and datum; Analyse without
            // a zone throws, as Analyse_WithoutZone_IsRefused shows, so both are set before the
            // call.
            MapsetAnalysis analysis = config.MapsetAnalysis;
            analysis.Zone = 17;
            analysis.Datum = datum;
            analysis.DesiredUpperThreshold = 500;
            analysis.Analyse();
            return config;
        }

        [Fact]
        public void CreateSet_Subsampled_WritesTilesSetXmlAndRegistration()
        {
            MapsetConfig config = SourceConfig(SourceDatum.WGS_84);
            var mapset = new Mapset();
            int tiles = 0;
            // ProgressTile fires once per tile written, so counting the calls counts the tiles.
            mapset.ProgressTile += (s, i, n) => tiles++;
            // An empty Extent takes the whole source area: the written extent below spans 500000
            // to 500400, which is two 200-pixel images side by side at 1 m per pixel.
            mapset.CreateSet(config, new Extent(), 2, 1);

            string folder = Path.Combine(_dir, "GARRALIAImagery", "Single");
            string[] set = File.ReadAllLines(Path.Combine(folder, "Single.set"));
            // Two 200 x 160 images at 2:1 are 100 x 80 each: two 64-pixel columns (36 > 32) by one row.
            Assert.Equal(4, tiles);
            // The .set file holds one header line and then one line per tile.
            Assert.Equal(1 + 4, set.Length);
            Assert.Equal("MAPSET\tSingle\t2\t23\t17", set[0]);
            Assert.True(File.Exists(Path.Combine(folder, "img1_1X_0Y.jpg")));
            var written = new MapsetConfig();
            // The configuration is also registered as Mapsets/Single.xml next to the mapset
            // folder, and reading it back gives the sampling and the extent in UTM metres.
            written.Read(Path.Combine(_dir, "GARRALIAImagery", "Mapsets", "Single.xml"));
            Assert.Equal(2u, written.Sampling);
            Assert.Equal(500000, written.Extent.dblLeft, 6);
            Assert.Equal(500400, written.Extent.dblRight, 6);
            Assert.Equal(4400000, written.Extent.dblTop, 6);
        }

        [Fact]
        public void CreateSet_InTheBackground_StopsWhenTheReprojectionFails()
        {
            MapsetConfig config = SourceConfig(SourceDatum.WGS_84);
            var mapset = new Mapset();
            int tiles = 0;
            mapset.ProgressTile += (s, i, n) => tiles++;
            // The handler returns CE_Failure, so every reprojection the mapset asks for fails.
            mapset.ReprojectImageEvent += (src, dst, wktSrc, wktDst) => OSGeo.GDAL.CPLErr.CE_Failure;

            // The trailing true runs the creation in the background; the failure still reaches the
            // caller as an exception, and no tile is reported before it.
            Assert.ThrowsAny<Exception>(() => mapset.CreateSet(config, new Extent(), 2, 1, true));
            Assert.Equal(0, tiles);
        }

        [Fact]
        public void CreateGroupSet_NineAtRatio2_StoresAndReportsTheSegmentsItNames()
        {
            MapsetConfig config = SourceConfig(SourceDatum.WGS_84);
            config.Group = "G";
            // Nine segments at ratio 2 collapse to four, as
            // GroupSegments_CollapseWithTheSamplingRatio shows (9 at ratio 1, 4 at ratio 2).
            config.GroupSegmentation = MapsetGroupSegmentation.Nine;
            var mapset = new Mapset();
            var reported = new System.Collections.Generic.List<string>();
            mapset.ProgressSegment += (name, i, n) => reported.Add(name);
            mapset.CreateGroupSet(config, new Extent(), 2, 1);

            // Distinct collapses repeated reports of the same segment; the remaining names must
            // come in the order NE, SE, SW, NW.
            Assert.Equal(new[] { "NE_2", "SE_2", "SW_2", "NW_2" }, reported.Distinct());
            string[] written = Directory.GetFiles(Path.Combine(_dir, "GARRALIAImagery", "Mapsets"), "G_*.xml");
            Assert.NotEmpty(written);
            foreach (string xml in written)
            {
                var segment = new MapsetConfig();
                segment.Read(xml);
                // Each segment file is named from the group, its segment and the ratio, for
                // example G_NE_2.
                Assert.Equal("G_" + segment.Segment + "_2", segment.MapsetName);
            }
        }

        [Fact]
        public void MapsetConfigWrite_ToANewFile_CreatesTheMapsetsFile()
        {
            string path = Path.Combine(_dir, "New.xml");
            var config = new MapsetConfig { Group = "G", Zone = 12, Datum = SourceDatum.NAD_83 };
            // The target path does not exist yet, so Write must create the file; after writing,
            // the config is no longer marked Dirty.
            config.Write("New", path);

            var read = new MapsetConfig();
            Assert.True(File.Exists(path));
            read.Read(path);
            Assert.Equal("G", read.Group);
            Assert.Equal(SourceDatum.NAD_83, read.Datum);
            Assert.False(config.Dirty);
        }

        [Fact]
        public void MapsetConfigWrite_WithAnApostropheOrAmpersandInItsText_LoadsBackTheSameText()
        {
            // The file name, mapset name, group, notice and source path all hold characters that
            // XML must escape, so the read-back checks that each one is escaped on write and
            // unescaped on read.
            string path = Path.Combine(_dir, "O'Neil & Sons_NE_2.xml");
            var config = new MapsetConfig { Group = "O'Neil & Sons", CopyrightNotice = "(c) O'Neil & Sons", SourceDirectory = Path.Combine(_dir, "Smith's & Co") };
            config.Write("O'Neil & Sons_NE_2", path);

            var read = new MapsetConfig();
            Assert.True(read.Read(path));
            Assert.Equal("O'Neil & Sons_NE_2", read.MapsetName);
            Assert.Equal("O'Neil & Sons", read.Group);
            Assert.Equal("(c) O'Neil & Sons", read.CopyrightNotice);
            Assert.Equal(Path.Combine(_dir, "Smith's & Co"), read.SourceDirectory);
        }

        [Fact]
        public void Analyse_WithoutZone_IsRefused()
        {
            // Every other analysis input is set, so the missing zone is the only cause;
            // Assert.Throws requires exactly the base Exception type, and Analyzed stays false.
            var analysis = new MapsetAnalysis { ImagerySourceDirectory = _dir, ImageType = ImageType.TIFF, DesiredUpperThreshold = 500, Datum = SourceDatum.WGS_84 };
            Exception ex = Assert.Throws<Exception>(() => analysis.Analyse());
            Assert.Equal("The zone has not been specified.", ex.Message);
            Assert.False(analysis.Analyzed);
        }

        [Fact]
        public void ReprojectToUTMWGS84_MovesANad27PointOntoWgs84()
        {
            int zone = 17;
            double lat = 4400000, east = 500000;
            // Zone, northing and easting are passed by ref and overwritten with WGS 84 values.
            GDALUtil.ReprojectToUTMWGS84(SourceDatum.NAD_27, ref zone, ref lat, ref east);
            // NAD 27 to WGS 84 here (PROJ without datum grids): about 17 m east and 213 m north.
            Assert.InRange(east - 500000, 10, 25);
            Assert.InRange(lat - 4400000, 200, 225);

            lat = 4400000; east = 500000;
            // With a WGS 84 source the easting comes back unchanged.
            GDALUtil.ReprojectToUTMWGS84(SourceDatum.WGS_84, ref zone, ref lat, ref east);
            Assert.Equal(500000, east);

            // Lat/long (zone 0) goes into the UTM zone of the top-left corner (81W: 17), for both corners.
            var extent = new Extent { dblLeft = -81, dblTop = 40, dblRight = -77, dblBottom = 39 };
            zone = 0;
            // The extent overload converts both corners and writes the chosen zone back; 81W is
            // the central meridian of zone 17, so the left edge lands on exactly 500000, while the
            // right edge, 4 degrees further east, lands between 800000 and 900000.
            GDALUtil.ReprojectToUTMWGS84(SourceDatum.WGS_84, ref zone, ref extent);
            Assert.Equal(17, zone);
            Assert.Equal(500000, extent.dblLeft, 3);
            Assert.InRange(extent.dblRight, 800000, 900000);
        }

        [Fact]
        public void WorldFile_UnderACommaDecimalCulture_ReadsAndWritesDotDecimals()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as its decimal mark; the original culture is restored in
            // finally, so later tests on this thread are not affected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string path = Path.Combine(_dir, "a.tfw");
                // Six world-file lines: pixel size X, two rotation terms, pixel size Y, then the X
                // and Y of the origin.
                File.WriteAllLines(path, new[] { "0.5", "0", "0", "-0.5", "500000.25", "4400000.75" });
                var file = new WorldFile();
                file.Read(path);
                Assert.Equal(0.5, file.PixelSizeX);
                Assert.Equal(500000.25, file.Long);
                // Write takes the Y origin before the X origin and writes six decimals with a dot
                // whatever the current culture is, as the first line shows.
                file.Write(path, 4400000.75, 500000.25, 0.5, -0.5);
                Assert.Equal("0.500000", File.ReadAllLines(path)[0]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Proj4String_NamesDatumAndZone_AndIsEmptyForAnUnknownDatum()
        {
            Assert.Equal("+proj=UTM +datum=NAD83 +zone=17 +no_def", GDALUtil.Proj4String(SourceDatum.NAD_83, 17));
            Assert.Equal("+proj=latlong +datum=NAD27 +no_def", GDALUtil.Proj4String(SourceDatum.NAD_27, 0));
            // An unknown datum yields an empty string rather than an exception.
            Assert.Equal("", GDALUtil.Proj4String(SourceDatum.Unknown, 17));
        }

        [Fact]
        public void GroupSegments_CollapseWithTheSamplingRatio()
        {
            var mapset = new Mapset();
            // Nine segments at ratio 1 become four at ratio 2, and Four segments become one; index
            // 8 of a Nine grouping is the N segment.
            Assert.Equal(9, mapset.MapsetSegmentationCount(MapsetGroupSegmentation.Nine, 1));
            Assert.Equal(4, mapset.MapsetSegmentationCount(MapsetGroupSegmentation.Nine, 2));
            Assert.Equal(1, mapset.MapsetSegmentationCount(MapsetGroupSegmentation.Four, 2));
            Assert.Equal("G_NE_2", mapset.MapsetName("G", MapsetGroupSegmentation.Four, 0, 2));
            Assert.Equal(MapsetConfig.GroupSegment.N, mapset.SegmentFromIndex(MapsetGroupSegmentation.Nine, 8));
        }

        [Fact]
        public void ProjectionFile_ReadsDatumAndSouthernZone()
        {
            string prj = Path.Combine(_dir, "a.prj");
            // The zone name ends in 17S, so the southern zone is reported as -17, and the North
            // American 1983 geographic system maps to NAD_83.
            File.WriteAllText(prj, "PROJCS[\"NAD_1983_UTM_Zone_17S\",GEOGCS[\"GCS_North_American_1983\"]]");
            var file = new ProjectionFile();
            file.Read(prj);
            Assert.True(file.ValidData);
            Assert.True(file.IsUTM);
            Assert.Equal(SourceDatum.NAD_83, file.Datum);
            Assert.Equal(-17, file.Zone);
        }

        [Fact]
        public void ProcessTiles_BatchTilesAFolderIntoAMapsetAndWritesAutoMapsets()
        {
            MakeSourceFolder(Path.Combine(_dir, "source"), 2);
            string output = Path.Combine(_dir, "out");
            var properties = new MAPSET_PROPERTIES
            {
                m_strInputDirectory = Path.Combine(_dir, "source"), m_strRootOutputDirectory = output, m_strMapsetName = "Batch",
                m_strDataDirectory = "Batch", m_iZone = 17, m_iTileSize = 128, m_iSourceDatum = (int)GARRALIA.GeoDb.GeoDbDatum.WGS_84,
                m_iQuality = 80, m_iRasterDownScale = 1, m_iLowerThreshold = 100, m_iUpperThreshold = 5000,
            };
            // -1 means not finished; the Complete handler stores the number of images processed.
            int processed = -1;
            using (var form = new Form())
            {
                var control = new ucProcessTiles();
                form.Controls.Add(control);
                // The control runs on a shown form; Pump keeps processing messages until Complete
                // has fired, and its true result means that it did.
                form.Show();
                control.UpdateProperties(properties);
                control.Complete += n => processed = n;
                control.StartProcessing();
                Assert.True(Pump(() => processed >= 0));
            }

            Assert.Equal(2, processed);
            string[] set = File.ReadAllLines(Path.Combine(output, "Imagery", "Batch", "Batch.set"));
            // One header line plus four tiles per image: a 200 × 160 image in 128-pixel tiles is
            // two columns by two rows, and there are two images.
            Assert.Equal(1 + 2 * 4, set.Length);
            var xml = new System.Xml.XmlDocument();
            xml.Load(Path.Combine(output, "Mapsets", "Batch.xml"));
            // The auto mapset record is found by its .set file name; its zone and upper threshold
            // come from the properties given to the control.
            var mapset = xml.SelectSingleNode("/Mapsets/Mapset[@Name='Batch.set']");
            Assert.Equal("17", mapset.SelectSingleNode("Zone/@Value").Value);
            Assert.Equal("5000", mapset.SelectSingleNode("Thresholds/Upper/@Value").Value);
            Assert.Equal(500400.5, double.Parse(mapset.SelectSingleNode("Extent/Right/@Value").Value), 3);
        }

        [Fact]
        public void AutoMapsets_ForASetNameWithAnAmpersand_AreWrittenWithItsRecord()
        {
            string data = Path.Combine(_dir, "data");
            Directory.CreateDirectory(data);
            // A .set file with one tile whose right edge is 500100, the value the record's extent
            // must report.
            File.WriteAllLines(Path.Combine(data, "Roads & Rivers.set"), new[] { "MAPSET\tRoads & Rivers\t2\t23\t17", "t.jpg\t500000\t4400000\t500100\t4399900\t100\t100" });
            string file = Path.Combine(_dir, "Roads & Rivers.xml");
            var auto = new AutoMapsetsClass();
            // The file is first written empty, then the record is added from the .set file in the
            // data folder; Single checks that the record appears exactly once.
            auto.CreateEmptyAutoMapsetFile("Roads & Rivers.set", file);
            auto.AddAutoMapsetFileRecord(file, data, "Roads & Rivers.set", 100, 5000);

            var xml = new System.Xml.XmlDocument();
            xml.Load(file);
            var mapset = xml.SelectSingleNode("/Mapsets/Mapset[@Name='Roads & Rivers.set']");
            Assert.Single(xml.SelectNodes("/Mapsets/Mapset[@Name='Roads & Rivers.set']").Cast<System.Xml.XmlNode>());
            Assert.Equal("17", mapset.SelectSingleNode("Zone/@Value").Value);
            Assert.Equal(500100, double.Parse(mapset.SelectSingleNode("Extent/Right/@Value").Value), 3);
        }

        [Fact]
        public void ChopAndAppendImageToMapSet_IntoAMissingOutputDirectory_FailsAndCataloguesNoTile()
        {
            string image = Path.Combine(MakeSourceFolder(Path.Combine(_dir, "source"), 1), "img0.tif");
            string set = Path.Combine(_dir, "chop.set");
            int wgs84 = (int)GARRALIA.GeoDb.GeoDbDatum.WGS_84;
            var raster = new GARRALIA.Raster.Raster();
            var progress = new System.Collections.Generic.List<string>();
            // The step texts are collected so the test can look for the save-failure message.
            raster.Progress += (step, i, n) => progress.Add(step);

            // The output directory does not exist, so saving the first tile fails: the call
            // returns E_PATH_NOT_FOUND, reports the failure through Progress and writes no .set
            // file.
            Assert.Equal(GARRALIA.Raster.RASTER_HRESULTS.E_PATH_NOT_FOUND, raster.ChopAndAppendImageToMapSet(image, Path.Combine(_dir, "missing"), set,
                (int)GARRALIA.GeoDb.GeoDbProjection.UPF_Lcc, wgs84, wgs84, 17, 0, 0, 80, 128, 128, 1, false));
            Assert.Contains(progress, p => p.StartsWith("Unable to save tile file"));
            Assert.False(File.Exists(set));
        }

        [Fact]
        public void RasterImportProgress_CancelClickedWhileTheWorkRuns_IsSeenAtTheNextStep()
        {
            using (var progress = new GARRALIA.Raster.frmProgress())
            {
                progress.Init();
                progress.Show();
                progress.InitProgressBar(3);
                Button cancel = (Button)progress.Controls.Find("buttonCancel", true).Single();
                // The click waits in the thread's queue, as the import keeps the thread busy.
                cancel.BeginInvoke(new Action(cancel.PerformClick));
                progress.StepProgressBar();
                Assert.True(progress.Cancel);
            }
        }
    }
}
