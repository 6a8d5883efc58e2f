/*
 * Wraps one raster dataset for export and supplies the raster-specific pieces its base class
 * calls. The public constructor accepts only raster dataset types; the protected one leaves
 * _rasterDataset for a subclass to set, as CatalogRasterLayer does. MetersPerPixel and
 * CalculateMetersPerPixel find the ground size of a pixel by projecting the raster into the UTM
 * zone around its centre. ExportRasterToFile cuts the area of interest into tiles. Every member
 * that touches ArcObjects first moves onto the owning database's dedicated thread.
 */
using System;
using System.Runtime.InteropServices;

using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Threading;
using GARRALIA.GeoDb;
using GARRALIA.Maplib.Raster;
using GARRALIA.DataInterchange.Base;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesRaster;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.ArcGIS
{
    public partial class ArcDatabase
    {
        public class RasterLayer : Base.Database.RasterLayer, IDisposable
        {
            /// <summary>
            /// Released on dispose. It must be set before MetersPerPixel, an export or Validate
            /// runs.
            /// </summary>
            protected IRasterDataset _rasterDataset;
            protected readonly ArcDatabase _database;
            /// <summary>
            /// -1 means "not computed yet"; the first successful read of MetersPerPixel replaces
            /// it.
            /// </summary>
            private double _metersPerPixel = -1;

            /// <summary>
            /// The base name comes from the dataset's full name, the same name ArcDatabase lists
            /// the raster under.
            /// </summary>
            public RasterLayer(IDataset rasterDataset, ArcDatabase database)
                : base(RelatedTable.GetTableNameFromDataset(rasterDataset))
            {
                try
                {
                    // Both checks run inside the try, so a rejected dataset still goes through
                    // Dispose before the exception leaves.
                    if (rasterDataset == null)
                    {
                        throw new UnexpectedException("Raster dataset is null.");
                    }
                    if (rasterDataset.Type != esriDatasetType.esriDTRasterDataset)
                    {
                        throw new UnexpectedException("Dataset is not a raster dataset, cannot create RasterLayer");
                    }

                    _database = database;
                    // CPName starts equal to the layer name, and the layer is export-only.
                    CPName = _name; TransferConfiguration = TransferFlags.Export;

                    try
                    {
                        _rasterDataset = (IRasterDataset)rasterDataset;
                    }
                    catch
                    {
                        // Lookup path: scans the workspace's raster datasets for one with the same
                        // browse name. Finding none, or any other failure, is wrapped with the
                        // dataset's name.
                        try
                        {
                            IEnumDataset enumDataset = rasterDataset.Workspace[
                                esriDatasetType.esriDTRasterDataset];

                            IRasterDataset oRasterDataset = (IRasterDataset)enumDataset.Next();

                            while (oRasterDataset != null)
                            {
                                if (((IDataset)oRasterDataset).BrowseName == rasterDataset.BrowseName)
                                {
                                    _rasterDataset = oRasterDataset;
                                    break;
                                }

                                oRasterDataset = (IRasterDataset)enumDataset.Next();
                            }

                            Marshal.FinalReleaseComObject(enumDataset);

                            if (_rasterDataset == null)
                            {
                                throw new ArgumentException("Raster dataset '" + rasterDataset.Name +
                                    "' not found in workspace.  Try removing and adding the raster layer to your workspace.");
                            }

                        }
                        catch (Exception e)
                        {
                            throw new Exception("raster dataset '" + rasterDataset.Name +
                                "' is in a stale or corrupted workspace.  Please remove it from your Document or Database and re-load.", e);
                        }
                    }
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Leaves _rasterDataset null; the derived constructor must assign it before any other
            /// member runs.
            /// </summary>
            protected RasterLayer(ArcDatabase database, string name)
                : base(name)
            {
                _database = database;
                CPName = _name; TransferConfiguration = TransferFlags.Export;
            }

            /// <summary>
            /// The base cleanup runs first. The dataset's COM object is then released and cleared,
            /// so repeated disposal is harmless; release errors are ignored.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    base.Dispose(disposing);

                    try
                    {
                        if (_rasterDataset != null)
                        {
                            Marshal.FinalReleaseComObject(_rasterDataset);
                            _rasterDataset = null;
                        }
                    }
                    catch { }
                }
            }

            public override Database Database
            {
                get
                {
                    return _database;
                }
            }

            public override double MetersPerPixel
            {
                get
                {
                    // Computed once and cached; later reads return the stored value.
                    if (_metersPerPixel == -1)
                    {
                        if (!_database.ArcObjectsThread.IsCurrentThread)
                        {
                            // Off the dedicated thread, the property is read there only so that
                            // the read fills _metersPerPixel, which this call then returns.
                            _database.ArcObjectsThread.Invoke(
                                new DedicatedThreadTask(delegate { double value = MetersPerPixel; }));
                        }
                        else
                        {
                            IRaster raster = _rasterDataset.CreateDefaultRaster();
                            IPoint upperLeft = ((IGeoDataset)_rasterDataset).Extent.UpperLeft;
                            IPoint lowerRight = ((IGeoDataset)_rasterDataset).Extent.LowerRight;
                            // A spatial reference named "Unknown" means the raster has no
                            // projection, so no UTM zone can be derived from it.
                            if (upperLeft.SpatialReference.Name == "Unknown")
                            {
                                throw new InvalidOperationException("Raster does not have a defined projection, cannot export.");
                            }

                            // The corners are projected to lat/long, so their X values are
                            // longitudes and their Y values latitudes.
                            upperLeft.Project(ArcDatabase.LLWgs84);
                            lowerRight.Project(ArcDatabase.LLWgs84);


                            RasterGeometryProc procFactory = new RasterGeometryProc();                            
                            // The zone comes from the mean longitude of the two corners and the
                            // hemisphere from the mean latitude. For example, corners at latitudes
                            // -3 and 1 average -1, so the southern variant is used.
                            int zone = GARRALIA.GeoDb.Util.CalculateZone((upperLeft.X + lowerRight.X) / 2);

                            _metersPerPixel = CalculateMetersPerPixel(zone, (((upperLeft.Y + lowerRight.Y) / 2) < 0));

                            Marshal.FinalReleaseComObject(raster);
                        }
                    }
                    return _metersPerPixel;
                }
            }


            /// <summary>
            /// Returns the pixel width in metres of the raster once projected into the given UTM
            /// zone and hemisphere.
            /// </summary>
            public double CalculateMetersPerPixel(int zone, bool isSouth)
            {
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    double result = 0;
                    _database.ArcObjectsThread.Invoke(
                         new DedicatedThreadTask(delegate { result = CalculateMetersPerPixel(zone, isSouth); }));
                    return result;
                }

                IRaster raster = (IRaster)_rasterDataset.CreateDefaultRaster();
                IRasterGeometryProc procFactory = new RasterGeometryProc();
                object noDataValue = null;
                ISpatialReference outCoordinateSystem = EsriUtil.GetUtmSpatialReference(zone, isSouth);
                IRasterProps rasterProperties = (IRasterProps)raster;
                double metersPerPixel;

                // Projection is skipped when the raster already carries a reference with the same
                // name.
                if (rasterProperties.SpatialReference.Name != outCoordinateSystem.Name)
                {
                    procFactory.ProjectFast(outCoordinateSystem, rstResamplingTypes.RSP_BilinearInterpolation, ref noDataValue, raster);
                }

                // Extent width divided by column count: an extent 30000 m wide with 1000 columns
                // gives 30 m per pixel.
                metersPerPixel = rasterProperties.Extent.Width / rasterProperties.Width;

                // Only the temporary raster is released; the dataset stays open.
                Marshal.FinalReleaseComObject(raster);

                return metersPerPixel;
            }

            /// <summary>
            /// Projects the raster into the UTM zone, clips it to the AOI and saves it as tiles of
            /// tileSize pixels, each with its world file.
            /// </summary>
            protected override ExportedFileInfo[] ExportRasterToFile(AsyncMethodWrapperHandle<ChopAndExportResult, ChopAndExportArgs> h, Rectangle area, int zone, string directory, string fileNameBase, RasterFileType fileType, int tileSize)
            {
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    ExportedFileInfo[] result = null;
                    _database.ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { result = ExportRasterToFile(h, area, zone, directory, fileNameBase, fileType, tileSize); }));
                    return result;
                }

                // Without a requested zone (0) the zone is taken from the centre of the area.
                if (zone == 0) { zone = GARRALIA.GeoDb.Util.CalculateZone((area.UpperLeft.X + area.LowerRight.X) / 2); }
                // The hemisphere follows the mean latitude of the area, so an area centred below
                // the equator uses the southern UTM variant.
                bool isSouth = (area.UpperLeft.Y + area.LowerRight.Y) / 2 < 0;
                ISpatialReference utm = EsriUtil.GetUtmSpatialReference(zone, isSouth);
                IRaster raster = _rasterDataset.CreateDefaultRaster();
                IRasterGeometryProc procFactory = new RasterGeometryProc();
                object noDataValue = null;
                // The whole raster is projected once to learn its UTM extent and cell size; each
                // tile later gets its own projected raster.
                procFactory.ProjectFast(utm, rstResamplingTypes.RSP_BilinearInterpolation, ref noDataValue, raster);

                ESRI.ArcGIS.Geometry.IEnvelope aoi = EsriUtil.DiscreteRectangleToEnvelope(area);
                aoi.SpatialReference = ArcDatabase.LLWgs84;
                // The area is built in lat/long and projected into the same UTM reference, so it
                // can be intersected with the raster extent.
                aoi.Project(utm);
                IRasterProps props = (IRasterProps)raster;
                // Cell size in metres per pixel, worked out the same way as in
                // CalculateMetersPerPixel.
                double cell = props.Extent.Width / props.Width;
                // The export window is the overlap of the area and the raster. When they do not
                // overlap, left is not below right or top is not above bottom, and no tile is
                // written.
                double left = Math.Max(aoi.XMin, props.Extent.XMin), top = Math.Min(aoi.YMax, props.Extent.YMax);
                double right = Math.Min(aoi.XMax, props.Extent.XMax), bottom = Math.Max(aoi.YMin, props.Extent.YMin);
                var files = new System.Collections.Generic.List<ExportedFileInfo>();
                // Worked example: left 0, right 2500, a 10 m cell and tileSize 100 give 1000 m
                // tiles. x runs 0, 1, 2, and the last column is clamped to 2500, so it is 500 m
                // and 50 pixels wide.
                double tileMeters = tileSize * cell;
                for (int x = 0; left + x * tileMeters < right; x++)
                {
                    // Rows run from the top edge downward, and the bottom row is clamped to the
                    // window the same way as the right column.
                    for (int y = 0; top - y * tileMeters > bottom; y++)
                    {
                        h.FireUpdate("Exporting tile " + (files.Count + 1), 0);
                        ESRI.ArcGIS.Geometry.IEnvelope tile = new EnvelopeClass();
                        tile.XMin = left + x * tileMeters;
                        tile.XMax = Math.Min(right, tile.XMin + tileMeters);
                        tile.YMax = top - y * tileMeters;
                        tile.YMin = Math.Max(bottom, tile.YMax - tileMeters);
                        // A fresh raster is projected for every tile because Clip changes the
                        // raster it is given.
                        IRaster tileRaster = _rasterDataset.CreateDefaultRaster();
                        procFactory.ProjectFast(utm, rstResamplingTypes.RSP_BilinearInterpolation, ref noDataValue, tileRaster);
                        procFactory.Clip(tile, tileRaster);
                        string fileName = TileFileName(directory, fileNameBase, x, y, fileType.ToString());
                        ((ISaveAs)tileRaster).SaveAs(fileName, null, "JPG");
                        // Records the tile's size in metres and in whole pixels (rounded),
                        // together with the zone used.
                        files.Add(new ExportedFileInfo(fileName, tile.Width, tile.Height, (int)Math.Round(tile.Width / cell), (int)Math.Round(tile.Height / cell), zone));
                        // Each tile raster is released as soon as it is written; the projected
                        // full raster is released after the loops.
                        Marshal.FinalReleaseComObject(tileRaster);
                    }
                }
                Marshal.FinalReleaseComObject(raster);
                return files.ToArray();
            }

            public override ValidationResult Validate()
            {
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    ValidationResult result = null;
                    _database.ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { result = Validate(); }));

                    return result;
                }

                ValidationResult returnValue = base.Validate();

                // Layers not marked for export skip the projection check.
                if (!Export)
                {
                    return returnValue;
                }

                IRaster raster = _rasterDataset.CreateDefaultRaster();
                IPoint testPoint = ((IGeoDataset)_rasterDataset).Extent.UpperLeft;

                // Uses the same test as MetersPerPixel, so a layer that would fail to export is
                // reported during validation instead.
                if (testPoint.SpatialReference.Name == "Unknown")
                {
                    returnValue.AddFailedMessage("Raster layer does not have a defined projection.  Cannot export.", null, this);
                }

 

                return returnValue;
            }
        }
    }
}
