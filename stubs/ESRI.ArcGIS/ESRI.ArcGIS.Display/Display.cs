// Stand-in for ArcObjects' ESRI.ArcGIS.Display, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack; symbols and displays come from the host's document.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    public enum esriSimpleFillStyle
    {
        esriSFSSolid = 0,
        esriSFSNull = 1,
    }

    public interface IColor
    {
        int RGB { get; set; }
        bool NullColor { get; set; }
    }

    public interface IFontDisp
    {
        string Name { get; }
    }

    public interface ISymbol { }

    public interface ILineSymbol : ISymbol
    {
        IColor Color { get; set; }
        double Width { get; set; }
    }

    public interface IMarkerSymbol : ISymbol
    {
        IColor Color { get; set; }
        double Size { get; set; }
    }

    public interface IFillSymbol : ISymbol
    {
        IColor Color { get; set; }
        ILineSymbol Outline { get; set; }
    }

    public interface ISimpleFillSymbol : IFillSymbol
    {
        esriSimpleFillStyle Style { get; set; }
    }

    public interface ISimpleLineSymbol : ILineSymbol { }

    public interface ISimpleMarkerSymbol : IMarkerSymbol { }

    public interface IMultiLayerFillSymbol : IFillSymbol { }

    public interface IMultiLayerLineSymbol : ILineSymbol { }

    public interface IMultiLayerMarkerSymbol : IMarkerSymbol
    {
        IMarkerSymbol get_Layer(int Index);
    }

    public interface ICharacterMarkerSymbol : IMarkerSymbol
    {
        int CharacterIndex { get; set; }
        IFontDisp Font { get; set; }
    }

    /// <summary>
    /// These are plain interfaces here, with no ComImport or CoClass attribute, so code cannot
    /// create one with new, unlike ArcObjects, where each is a coclass interface that new creates.
    /// </summary>
    public interface LineFillSymbol : IFillSymbol { }
    public interface SimpleFillSymbol : ISimpleFillSymbol { }
    public interface SimpleLineSymbol : ISimpleLineSymbol { }
    public interface SimpleMarkerSymbol : ISimpleMarkerSymbol { }
    public interface MultiLayerFillSymbol : IMultiLayerFillSymbol { }
    public interface MultiLayerLineSymbol : IMultiLayerLineSymbol { }
    public interface MultiLayerMarkerSymbol : IMultiLayerMarkerSymbol { }
    public interface CharacterMarkerSymbol : ICharacterMarkerSymbol { }

    public interface IDisplayTransformation
    {
        IPoint ToMapPoint(int X, int Y);
    }

    public interface IScreenDisplay
    {
        IDisplayTransformation DisplayTransformation { get; }
    }
}
