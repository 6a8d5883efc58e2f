// Stand-in for ArcObjects' ESRI.ArcGIS.CatalogUI, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack: its spatial reference dialog cannot be created here.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.CatalogUI
{
    public interface IGxSelection
    {
        IEnumGxObject SelectedObjects { get; }
    }

    public interface IGxApplication
    {
        IGxSelection Selection { get; }
    }

    /// <summary>The datasets of the layers and tables in a map document.</summary>
    public interface IDocumentDatasets
    {
        IEnumDataset Datasets { get; }
    }

    public interface ISpatialReferenceDialog
    {
        ISpatialReference DoModalCreate(bool allowModify, bool isHighPrecision, bool hasZ, int hParentWnd);
    }

    [ComImport, Guid("E3E7F6B1-2F6A-11D3-9F5B-00C04F6BDD7F"), CoClass(typeof(SpatialReferenceDialogClass))]
    public interface SpatialReferenceDialog : ISpatialReferenceDialog { }

    public class SpatialReferenceDialogClass : SpatialReferenceDialog
    {
        public SpatialReferenceDialogClass()
        {
            throw new COMException("Retrieving the COM class factory for component SpatialReferenceDialog failed: class not registered (ArcGIS is not installed).", unchecked((int)0x80040154));
        }
        public ISpatialReference DoModalCreate(bool allowModify, bool isHighPrecision, bool hasZ, int hParentWnd) { return null; }
    }
}
