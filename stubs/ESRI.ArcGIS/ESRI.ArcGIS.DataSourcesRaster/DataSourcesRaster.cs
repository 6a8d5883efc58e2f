// Stand-in for ArcObjects' ESRI.ArcGIS.DataSourcesRaster, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack: its raster engine is not there, so the geometry processor cannot be created.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterProps
    {
        IEnvelope Extent { get; }
        ISpatialReference SpatialReference { get; }
        int Width { get; }
        int Height { get; }
    }

    public interface IRasterGeometryProc
    {
        void ProjectFast(ISpatialReference newSpatialReference, rstResamplingTypes resampleTechnique, ref object cellsize, IRaster raster);
        void Clip(IEnvelope pEnvelope, IRaster raster);
    }

    [ComImport, Guid("C8E0B1F6-4B31-11D4-A1A6-00C04F6BC61A"), CoClass(typeof(RasterGeometryProcClass))]
    public interface RasterGeometryProc : IRasterGeometryProc { }

    public class RasterGeometryProcClass : RasterGeometryProc
    {
        public RasterGeometryProcClass()
        {
            throw new COMException("Retrieving the COM class factory for component RasterGeometryProc failed: class not registered (ArcGIS is not installed).", unchecked((int)0x80040154));
        }
        public void ProjectFast(ISpatialReference newSpatialReference, rstResamplingTypes resampleTechnique, ref object cellsize, IRaster raster) { }
        public void Clip(IEnvelope pEnvelope, IRaster raster) { }
    }
}
