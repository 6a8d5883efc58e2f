/*
 * Adds raster layers to an image set by having each layer chop and export tiles into the set's
 * path, run through an asynchronous wrapper. The first added layer fixes the set's resolution and
 * yields the map set, which every later layer exports into. Progress and cancellation pass between
 * the wrapper handle and the layer's export, matched by a per-call identifier.
 */
using System;
using GARRALIA.GeoDb;
using GARRALIA.GeoDb.Projection;
using GARRALIA.Maplib.Layer;
using GARRALIA.Project;
using GARRALIA.Maplib.Raster;
using GARRALIA.Maplib;
using GARRALIA.Maplib.Geometry;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using System.IO;

namespace GARRALIA.DataInterchange {
    public class ImageSetIO {
        private ImageSet _imageSet;
        private MapSet _mapSet;

        /// <summary>
        /// Callers invoke this wrapper; the work runs in AddRasterLayerImp.
        /// </summary>
        public readonly AsyncMethodWrapper<VoidType, AddRasterLayerArgs> AddRasterLayer;
        public class AddRasterLayerArgs {
            public IRasterLayer RasterLayer;
            public Rectangle Llwgs84Aoi;
            public int ExportZone;

            public AddRasterLayerArgs(IRasterLayer rasterLayer, Rectangle llwgs84Aoi, int exportZone) {
                this.RasterLayer = rasterLayer;
                this.Llwgs84Aoi = llwgs84Aoi;
                this.ExportZone = exportZone;
            }
        }

        public ImageSetIO(ImageSet imageSet) {
            _imageSet = imageSet;

            AddRasterLayer = new AsyncMethodWrapper<VoidType, AddRasterLayerArgs>(AddRasterLayerImp);
        }
        private VoidType AddRasterLayerImp(AsyncMethodWrapperHandle<VoidType, AddRasterLayerArgs> h, AddRasterLayerArgs args) {
            var rasterLayer = args.RasterLayer;
            var llwgs84Aoi = args.Llwgs84Aoi;
            var exportZone = args.ExportZone;

            // While MetersPerPixel is -1 it takes the layer's value; after that a layer must lie
            // within 10% of it, measured against the layer's value. Example: set 10, layer 12
            // gives 2/12 ≈ 0.17, which throws; layer 10.5 gives 0.5/10.5 ≈ 0.05, which is
            // accepted.
            if (_imageSet.MetersPerPixel == -1) _imageSet.MetersPerPixel = rasterLayer.MetersPerPixel;
            else if (System.Math.Abs(_imageSet.MetersPerPixel - rasterLayer.MetersPerPixel) / rasterLayer.MetersPerPixel > .1)
                throw new InvalidOperationException(string.Format("Cannot add layer {0} to imageset.  Previous layer(s) have pixel resolution of {1} m/p and {0} has {2}",
                    rasterLayer.Name, _imageSet.MetersPerPixel, rasterLayer.MetersPerPixel));

            // Tags this call, so progress events from other exports on the same layer are ignored,
            // and cancelling stops only this export.
            var instanceID = Guid.NewGuid();

            rasterLayer.ChopAndExport.ProgressChanged += delegate(ProgressChangedEventArgs e) {
                if (e.UserState.Equals(instanceID))
                    h.FireUpdate(e.Message, e.ProgressPercentage);
            };
            h.Cancelled += delegate() {
                rasterLayer.ChopAndExport.Cancel(instanceID);
            };
            
            // The first export's result supplies the map set; later exports reuse it, and IsValid
            // is OR-ed, so it stays true once any export has produced tiles.
            if (_mapSet == null) {
                rasterLayer.ChopAndExport.InvokeAsync(new ChopAndExportArgs(_imageSet.Path, llwgs84Aoi, exportZone), instanceID);
                ChopAndExportResult result = rasterLayer.ChopAndExport.EndInvokeAsync(instanceID);
                _mapSet = result.MapSet;
                _imageSet.IsValid = result.TilesExported;
            }
            else {
                rasterLayer.ChopAndExport.InvokeAsync(new ChopAndExportArgs(_imageSet.Path, llwgs84Aoi, exportZone, _mapSet), instanceID);
                ChopAndExportResult result = rasterLayer.ChopAndExport.EndInvokeAsync(instanceID);
                _imageSet.IsValid |= result.TilesExported;
            }
            return VoidType.Value;
        }        
    }
}
