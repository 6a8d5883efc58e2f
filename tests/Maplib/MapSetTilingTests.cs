/*
 * Tiles a small georeferenced PNG into a map set with Raster.ChopAndAppendImageToMapSet, then
 * reads the set back through MapSet to check its zone and bounds. Each test instance gets its own
 * temporary folder with a tiles subfolder, which Dispose removes, and it collects the step texts
 * the raster reports through its Progress event. The world file fixes a 2 m pixel and the top-left
 * corner, so the expected bounds follow from the image's 40 x 30 size. A missing world file must
 * stop the chop before any tile or set file is written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GARRALIA.GeoDb;
using GARRALIA.Maplib.Raster;
using GARRALIA.Raster;
using Xunit;

namespace GARRALIA.Tests.Maplib
{
    public class MapSetTilingTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder for each test instance keeps runs from seeing each other's
        /// tiles.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "maplib-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled from the raster's Progress event; the no-world-file test looks for the
        /// georeference failure here.
        /// </summary>
        readonly List<string> _progress = new List<string>();

        public MapSetTilingTests() { Directory.CreateDirectory(Path.Combine(_dir, "tiles")); }
        /// <summary>
        /// Deletes recursively, so the tiles and set files go with the folder.
        /// </summary>
        public void Dispose() { Directory.Delete(_dir, true); }

        // A 40 x 30 image with 2 m pixels whose top-left pixel lies at (500000, 4000000).
        string MakeImage(string worldFileExtension)
        {
            string image = Path.Combine(_dir, "map.png");
            using (var bmp = new Bitmap(40, 30))
                bmp.Save(image, ImageFormat.Png);
            // Null writes no world file, which gives the refused case. The six lines are x pixel
            // size, two rotation terms, y pixel size (negative because rows run downward), then x
            // and y of the top-left pixel.
            if (worldFileExtension != null)
                File.WriteAllLines(Path.ChangeExtension(image, worldFileExtension), new[] { "2", "0", "0", "-2", "500000", "4000000" });
            return image;
        }

        RASTER_HRESULTS Chop(string image, string set, int downSampling)
        {
            var raster = new GARRALIA.Raster.Raster();
            raster.Progress += (step, i, n) => _progress.Add(step);
            int wgs84 = (int)GeoDbDatum.WGS_84;
            // Zone 3 is what the read-back test expects from Zone, and the two 16s match the
            // 16-pixel tiles counted there.
            return raster.ChopAndAppendImageToMapSet(image, Path.Combine(_dir, "tiles"), set, (int)GeoDbProjection.UPF_Lcc,
                wgs84, wgs84, 3, 0, 0, 80, 16, 16, downSampling, false);
        }

        [Fact]
        public void ImageIsTiledIntoSetThatReadsBack()
        {
            string set = Path.Combine(_dir, "master.set");
            Assert.Equal(RASTER_HRESULTS.S_OK, Chop(MakeImage(".pgw"), set, 1));
            // 40 x 30 in tiles of 16: three columns, two rows.
            Assert.Equal(6, Directory.GetFiles(Path.Combine(_dir, "tiles"), "map-x*y*.jpg").Length);
            // Tiles are named by zero-based column and row, so x2y1 is the last of three columns
            // in the second row.
            Assert.True(File.Exists(Path.Combine(_dir, "tiles", "map-x2y1.jpg")));

            var mapset = new MapSet();
            // The test expects ReformatMapset to return 0 before the set is opened for reading.
            Assert.Equal(0, mapset.ReformatMapset(set));
            using (var read = new MapSet(set))
            {
                int zone = 0;
                double top = 0, left = 0, bottom = 0, right = 0;
                Assert.True(read.Zone(ref zone));
                Assert.True(read.Bounds(ref top, ref left, ref bottom, ref right));
                Assert.Equal(3, zone);
                // Bottom is 4000000 - 30 x 2 = 3999940 and right is 500000 + 40 x 2 = 500080.
                Assert.Equal(new[] { 4000000d, 500000d, 3999940d, 500080d }, new[] { top, left, bottom, right });
            }
        }

        [Fact]
        public void DownsampledTilesKeepTheImageBounds()
        {
            // Downsampling 2 gives 20 x 15 pixels of 4 m: the tiles must still cover 80 m x 60 m.
            string set = Path.Combine(_dir, "down.set");
            Assert.Equal(RASTER_HRESULTS.S_OK, Chop(MakeImage(".pgw"), set, 2));
            // At 20 x 15 pixels the image needs two 16-pixel columns and one row, and the folder
            // holds exactly two files.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(_dir, "tiles")).Length);
            double top = 0, left = 0, bottom = 0, right = 0;
            using (var read = new MapSet(set))
                Assert.True(read.Bounds(ref top, ref left, ref bottom, ref right));
            // The bounds are the same as at full size: 20 x 4 m = 80 m wide and 15 x 4 m = 60 m
            // high.
            Assert.Equal(new[] { 4000000d, 500000d, 3999940d, 500080d }, new[] { top, left, bottom, right });
        }

        [Fact]
        public void ImageWithoutWorldFileIsRefusedAndNothingIsCatalogued()
        {
            string set = Path.Combine(_dir, "none.set");
            // The refusal must come before anything is catalogued, so no set file is made and the
            // tiles folder stays empty.
            Assert.Equal(RASTER_HRESULTS.E_PATH_NOT_FOUND, Chop(MakeImage(null), set, 1));
            Assert.Contains(_progress, p => p.StartsWith("Unable to open Georeference file"));
            Assert.False(File.Exists(set));
            Assert.Empty(Directory.GetFiles(Path.Combine(_dir, "tiles")));
        }

        [Fact]
        public void WorldFileLinesGivePixelSizeThenTopLeft()
        {
            string image = MakeImage(".wld");
            double pixelX = 0, pixelY = 0, left = 0, top = 0;
            int bands = 0;
            // A .wld file is read as well as .pgw; the bands out-parameter is not checked.
            new MapSet().ReadGeoReferenceFile(image, ref pixelX, ref pixelY, ref left, ref top, ref bands);
            Assert.Equal(new[] { 2d, -2d, 500000d, 4000000d }, new[] { pixelX, pixelY, left, top });
        }

        [Fact]
        public void MissingSetLeavesPlaceholderBounds()
        {
            double top = 0.1, left = 0.2, bottom = 0.3, right = 0.4;
            int zone = 7;
            // A set file that does not exist can still be opened. Bounds and Zone then return
            // false and leave their ref arguments untouched, which the odd starting values prove.
            using (var missing = new MapSet(Path.Combine(_dir, "absent.set")))
            {
                Assert.False(missing.Bounds(ref top, ref left, ref bottom, ref right));
                Assert.False(missing.Zone(ref zone));
            }
            Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.4 }, new[] { top, left, bottom, right });
            Assert.Equal(7, zone);
        }
    }
}
