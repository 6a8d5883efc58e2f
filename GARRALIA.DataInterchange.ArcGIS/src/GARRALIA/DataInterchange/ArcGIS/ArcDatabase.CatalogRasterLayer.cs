/*
 * Turns a raster catalog into an exportable raster layer. The constructor resolves the catalog,
 * reads it as a feature class of catalog items, and keeps the first item that carries a raster
 * dataset in the inherited _rasterDataset; it throws NoRastersInCatalogException when no item has
 * one. ChopAndExportImp runs on the database's ArcObjects thread and selects catalog items with a
 * spatial filter. It then exports each item through a temporary RasterLayer, and every item shares
 * one MapSet, output path, area and zone, so all tiles land in the same set.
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

namespace GARRALIA.DataInterchange.ArcGIS
{
    public partial class ArcDatabase
    {
        public class CatalogRasterLayer : RasterLayer
        {
            /// <summary>
            /// The catalog as given, or the workspace's catalog with the same browse name when the
            /// lookup path below is taken.
            /// </summary>
            private IRasterCatalog _rasterCatalog;
            /// <summary>
            /// The same COM object as _rasterCatalog, viewed as a feature class. Each row it
            /// returns is an IRasterCatalogItem whose RasterDataset can be exported.
            /// </summary>
            private IFeatureClass _rasterCatalogOutlines;

            private ISpatialFilter _spatialFilter;
            /// <summary>
            /// Write-only. ChopAndExportImp uses it only when the arguments carry no usable area of
            /// interest; left null, the search returns every catalog item.
            /// </summary>
            public ISpatialFilter SpatialFilter
            {
                set { _spatialFilter = value; }
            }

            public CatalogRasterLayer(IRasterCatalog rasterCatalog, ArcDatabase database)
                : base(database, ((IDataset)rasterCatalog).BrowseName)
            {
                try
                {
                    _rasterCatalog = rasterCatalog;
                }
                catch
                {
                    // Lookup path: walks the workspace's raster catalogs and keeps the one whose
                    // browse name equals the given catalog's. Any failure here, including finding
                    // no match, is rethrown wrapped in an exception that names the catalog.
                    try
                    {
                        IEnumDataset enumDataset = ((IDataset)rasterCatalog).Workspace[esriDatasetType.esriDTRasterCatalog];

                        IRasterCatalog oRasterCatalog;
                        while ((oRasterCatalog = (IRasterCatalog)enumDataset.Next()) != null)
                        {
                            if (((IDataset)oRasterCatalog).BrowseName == ((IDataset)rasterCatalog).BrowseName)
                            {
                                _rasterCatalog = oRasterCatalog;
                                break;
                            }
                        }

                        // The enumeration is released whether or not a match was found, and before
                        // the null check below can throw.
                        Marshal.FinalReleaseComObject(enumDataset);

                        if (_rasterCatalog == null)
                        {
                            throw new InvalidOperationException("Raster catalog '" + ((IDataset)rasterCatalog).Name +
                                "' not found in workspace.  Try removing and adding the raster layer to your workspace.");
                        }

                    }
                    catch (Exception e)
                    {
                        throw new Exception("raster catalog '" + ((IDataset)rasterCatalog).Name +
                            "' is in a stale or corrupted workspace.  Please remove it from your Document or Database and re-load.", e);
                    }
                }

                _rasterCatalogOutlines = (IFeatureClass)_rasterCatalog;

                // A null filter returns every item. The recycling cursor reuses one row object, so
                // RasterDataset is read before the next call to NextFeature.
                IFeatureCursor cursor = _rasterCatalogOutlines.Search(null, true);

                IRasterCatalogItem feature;
                while ((feature = (IRasterCatalogItem)cursor.NextFeature()) != null)
                {
                    // Only the first raster in the catalog is used.
                    if (feature.RasterDataset != null)
                    {
                        _rasterDataset = feature.RasterDataset;
                        break;
                    }
                }

                // Released after the loop in both cases: when a raster was found and the loop
                // broke, and when the cursor ran out.
                Marshal.FinalReleaseComObject(cursor);

                // Null here means the catalog is empty or none of its items has a raster dataset.
                if (_rasterDataset == null)
                {
                    throw new NoRastersInCatalogException("No rasters in dataset.");
                }
            }

          

            /// <summary>
            /// Lets callers tell an empty catalog apart from a stale or damaged workspace, which
            /// the constructor reports as a plain Exception.
            /// </summary>
            public class NoRastersInCatalogException : System.Exception, InternalException
            {
                public NoRastersInCatalogException()
                {
                }
                public NoRastersInCatalogException(string Message) : base(Message)
                {
                }

                public NoRastersInCatalogException(string Message, Exception ex) : base(Message, ex)
                {
                }
            }

            #region ChopAndExport

            /// <summary>
            /// Chops the data in the layer and exports it to an output path(file locations, xml files, etc.).
            /// </summary>
            protected override ChopAndExportResult ChopAndExportImp(AsyncMethodWrapperHandle<ChopAndExportResult, ChopAndExportArgs> h, ChopAndExportArgs args)
            {
                // ArcObjects objects are used only on the database's dedicated thread. Called from
                // any other thread, the method re-runs itself there and copies the result out of
                // the delegate.
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    ChopAndExportResult result = new ChopAndExportResult();
                    _database.ArcObjectsThread.Invoke(
                         new DedicatedThreadTask(delegate { result = ChopAndExportImp(h, args); }));
                    return result;
                }


                string outputPath = args.OutputPath;
                Rectangle llWgs84Aoi = args.LlWgs84Aoi;
                int zone = args.Zone;
                // One MapSet is reused for every item so all exported tiles land in the same set.
                // When the arguments carry none, a new one is built from the output path.
                MapSet mapset = (args.Mapset != null ? args.Mapset : new MapSet(GenerateMapSetData(outputPath)));

                ChopAndExportResult returnResult = new ChopAndExportResult();
                returnResult.MapSet = mapset;

                ISpatialFilter spatialFilter = _spatialFilter;
                // A non-null, non-empty area of interest replaces the preset filter. Otherwise
                // _spatialFilter, which may be null, stays in force.
                if (llWgs84Aoi != null && !llWgs84Aoi.IsNull)
                {
                    
                    spatialFilter = new ESRI.ArcGIS.Geodatabase.SpatialFilter();
                    spatialFilter.Geometry = EsriUtil.DiscreteRectangleToEnvelope(llWgs84Aoi);
                    // The envelope's coordinates are lat/long, so the WGS84 reference is attached
                    // to the geometry before the search compares it with the item outlines.
                    spatialFilter.Geometry.SpatialReference = ArcDatabase.LLWgs84;
                    spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                }

                // ## we only want the cursor once.
                IFeatureCursor myRasterCatalogOutlinesCursor = _rasterCatalogOutlines.Search(spatialFilter, true);
                
                IRasterCatalogItem feature;
                int numberOfRastersProcessed = 0;
                while ((feature = (IRasterCatalogItem)myRasterCatalogOutlinesCursor.NextFeature()) != null)
                {
                    // The percentage stays at 50; only the message counts, for example "Exporting
                    // raster feature 3" for the third matching item.
                    h.FireUpdate("Exporting raster feature " + (++numberOfRastersProcessed).ToString(), 50);

                    // Each item's dataset goes through the public RasterLayer constructor, which
                    // checks its type. CPName is copied so the item's output carries the catalog's
                    // name. The OR on TilesExported below makes the result true as soon as any
                    // item exported tiles.
                    RasterLayer tempRasterLayer = new RasterLayer((IDataset)feature.RasterDataset, _database);
                    tempRasterLayer.CPName = CPName;

                    // ## Call in the form of a method wrapper so it shows up correctly in the logs
                    returnResult.TilesExported |= tempRasterLayer.ChopAndExport.Invoke(new ChopAndExportArgs(outputPath, llWgs84Aoi, zone, mapset)).TilesExported;

                
                // Cancellation is checked only after an item finishes, so the item being exported
                // when cancel is requested still completes.
                if (h.IsCancelled) { return returnResult; }
                }

                Marshal.FinalReleaseComObject(myRasterCatalogOutlinesCursor);

                return returnResult;
            }

            #endregion
        }
    }
}
