// Stand-in for ArcObjects' ESRI.ArcGIS.ArcMapUI, which is not served; only the members this project calls.
// ArcGIS (ArcMap) is a host these machines lack; its application is what a host hands in, and MxDocumentClass is a
// map document held in memory for a program that plays ArcMap.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication { }

    public interface IMxDocument
    {
        IMaps Maps { get; }
        IMap FocusMap { get; set; }
        IActiveView ActiveView { get; set; }
    }

    /// <summary>The ArcMap document (the coclass's interface).</summary>
    public interface MxDocument : IMxDocument, IDocument { }

    public delegate void IDocumentEvents_ActiveViewChangedEventHandler();
    public delegate void IDocumentEvents_MapsChangedEventHandler();
    public delegate void IDocumentEvents_NewDocumentEventHandler();
    public delegate void IDocumentEvents_OpenDocumentEventHandler();
    public delegate void IDocumentEvents_CloseDocumentEventHandler();

    /// <summary>The events an ArcMap document raises.</summary>
    public interface IDocumentEvents_Event
    {
        event IDocumentEvents_ActiveViewChangedEventHandler ActiveViewChanged;
        event IDocumentEvents_MapsChangedEventHandler MapsChanged;
        event IDocumentEvents_NewDocumentEventHandler NewDocument;
        event IDocumentEvents_OpenDocumentEventHandler OpenDocument;
        event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    /// <summary>
    /// An ArcMap document held in memory: a title and one map, which is the focus map and the
    /// active view. Its datasets are its map's layers that are datasets.
    /// </summary>
    public class MxDocumentClass : MxDocument, IDocumentEvents_Event, IDocumentDirty, ESRI.ArcGIS.CatalogUI.IDocumentDatasets
    {
        public MxDocumentClass(string title)
        {
            Title = title;
            MapClass map = new MapClass();
            FocusMap = map;
            ActiveView = map;
            Maps = new MapList(map);
        }

        public string Title { get; private set; }
        public IMaps Maps { get; private set; }
        public IMap FocusMap { get; set; }
        public IActiveView ActiveView { get; set; }
        public IEnumDataset Datasets { get { return new DatasetEnumerator(FocusMap); } }

        /// <summary>Set once the document has changes to save.</summary>
        public bool IsDirty { get; private set; }
        public void SetDirty() { IsDirty = true; }

#pragma warning disable 67 // raised by the host's document commands; this host runs none
        public event IDocumentEvents_ActiveViewChangedEventHandler ActiveViewChanged;
        public event IDocumentEvents_MapsChangedEventHandler MapsChanged;
        public event IDocumentEvents_NewDocumentEventHandler NewDocument;
        public event IDocumentEvents_OpenDocumentEventHandler OpenDocument;
        public event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
#pragma warning restore 67

        class MapList : IMaps
        {
            readonly IMap _map;
            public MapList(IMap map) { _map = map; }
            public int Count { get { return 1; } }
            public IMap this[int Index] { get { return _map; } }
        }

        /// <summary>
        /// ArcMap hands out the datasets as a COM object, which callers free with Marshal.FinalReleaseComObject.
        /// To Mono's Marshal this one is a COM object too: a managed class on a COM-imported base, whose COM part
        /// is the COM wrapper of a plain object (Mono warns once that it can't resolve the base's constructor).
        /// </summary>
        [ComImport, Guid("5b0e7c2a-8d4f-4a61-b3e9-2f6c1d7a9e04")]
        class ComObject { }

        class DatasetEnumerator : ComObject, IEnumDataset
        {
            static DatasetEnumerator() { ExtensibleClassFactory.RegisterObjectCreationCallback(aggregator => Marshal.GetIUnknownForObject(new object())); }
            readonly List<IDataset> _datasets = new List<IDataset>();
            int _next;
            public DatasetEnumerator(IMap map)
            {
                IEnumLayer layers = map.get_Layers(null, true);
                for (ILayer layer = layers.Next(); layer != null; layer = layers.Next())
                    if (layer is IDataset)
                        _datasets.Add((IDataset)layer);
            }
            public IDataset Next() { return _next < _datasets.Count ? _datasets[_next++] : null; }
            public void Reset() { _next = 0; }
        }
    }
}
