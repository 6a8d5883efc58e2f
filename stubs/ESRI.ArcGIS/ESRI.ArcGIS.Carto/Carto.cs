// Stand-in for ArcObjects' ESRI.ArcGIS.Carto, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack; maps, layers and views come from the host's document (MapClass: a map held in memory).
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public interface ILayer
    {
        string Name { get; set; }
    }

    public interface IEnumLayer
    {
        ILayer Next();
        void Reset();
    }

    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int Index);
    }

    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; set; }
    }

    public interface IFeatureRenderer { }

    public interface ISimpleRenderer : IFeatureRenderer
    {
        ISymbol Symbol { get; set; }
    }

    public interface IGeoFeatureLayer : IFeatureLayer
    {
        IFeatureRenderer Renderer { get; set; }
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; set; }
    }

    public interface IMap
    {
        string Name { get; set; }
        int LayerCount { get; }
        IEnumLayer get_Layers(UID uid, bool recursive);
        void AddLayer(ILayer Layer);
    }

    public interface IMaps
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("Item")]
        IMap this[int Index] { get; }
    }

    public interface IActiveView
    {
        IEnvelope Extent { get; set; }
        IScreenDisplay ScreenDisplay { get; }
        void Refresh();
    }

    public delegate void IActiveViewEvents_ContentsChangedEventHandler();
    public delegate void IActiveViewEvents_ItemAddedEventHandler(object Item);

    /// <summary>The events a map (as its active view) raises.</summary>
    public interface IActiveViewEvents_Event
    {
        event IActiveViewEvents_ContentsChangedEventHandler ContentsChanged;
        event IActiveViewEvents_ItemAddedEventHandler ItemAdded;
    }

    /// <summary>
    /// A map of a document, held in memory: its layers and its visible extent (the whole world
    /// until the host zooms). A map is also its document's active view.
    /// </summary>
    public class MapClass : IMap, IActiveView, IActiveViewEvents_Event
    {
        readonly List<ILayer> _layers = new List<ILayer>();
        public string Name { get; set; } = "Layers";
        public int LayerCount { get { return _layers.Count; } }
        public IEnumLayer get_Layers(UID uid, bool recursive) { return new LayerEnumerator(_layers); }
        public void AddLayer(ILayer Layer) { _layers.Add(Layer); ItemAdded?.Invoke(Layer); }
        public IEnvelope Extent { get; set; } = new EnvelopeClass { XMin = -180, YMin = -90, XMax = 180, YMax = 90 };
        public IScreenDisplay ScreenDisplay { get { return null; } }
        public void Refresh() { }
#pragma warning disable 67 // raised when the host redraws changed contents; this host draws none
        public event IActiveViewEvents_ContentsChangedEventHandler ContentsChanged;
#pragma warning restore 67
        public event IActiveViewEvents_ItemAddedEventHandler ItemAdded;

        class LayerEnumerator : IEnumLayer
        {
            readonly List<ILayer> _list;
            int _next;
            public LayerEnumerator(List<ILayer> list) { _list = list; }
            public ILayer Next() { return _next < _list.Count ? _list[_next++] : null; }
            public void Reset() { _next = 0; }
        }
    }
}
