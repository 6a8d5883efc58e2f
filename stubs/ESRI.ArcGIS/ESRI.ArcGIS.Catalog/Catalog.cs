// Stand-in for ArcObjects' ESRI.ArcGIS.Catalog, which is not served; only the members this project calls.
// ArcGIS (ArcCatalog) is a host these machines lack; catalog objects are what its selection hands in.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    public interface IGxObject
    {
        string Name { get; }
    }

    public interface IEnumGxObject
    {
        IGxObject Next();
        void Reset();
    }

    public interface IGxDataset
    {
        IDataset Dataset { get; }
        IDatasetName DatasetName { get; }
    }

    /// <summary>A raster dataset in the catalog tree (the coclass's interface).</summary>
    public interface GxRasterDataset : IGxObject, IGxDataset { }
}
