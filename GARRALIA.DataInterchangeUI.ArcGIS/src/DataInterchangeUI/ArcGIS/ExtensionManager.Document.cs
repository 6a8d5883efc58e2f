using System.Collections.Generic;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
	/// <summary>
	/// The extension's link to the host's document: its events, the visible area and the selected features.
	/// </summary>
	public partial class ExtensionManager
	{
		/// <summary>
		/// Listens to the application's document (a new active view relinks the map's events,
		/// closing drops the definition) and links the map's events at once.
		/// </summary>
		private void SetDocumentEvents()
		{
			_documentEvents = _application.Document as IDocumentEvents_Event;
			if (_documentEvents != null)
			{
				_documentEvents.ActiveViewChanged += _documentEvents_ActiveViewChanged;
				_documentEvents.CloseDocument += documentEvents_CloseDocument;
				_documentEvents.MapsChanged += _documentEvents_MapsChanged;
				_documentEvents.NewDocument += documentEvents_NewDocument;
				_documentEvents.OpenDocument += documentEvents_OpenDocument;
			}
			_LinkActiveView();
		}

		/// <summary>
		/// Moves the map listeners (contents changed, item added) to the document's focus map.
		/// </summary>
		private void _LinkActiveView()
		{
			if (_activeViewEvents != null)
			{
				_activeViewEvents.ContentsChanged -= _activeViewEvents_ContentsChanged;
				_activeViewEvents.ItemAdded -= _activeViewEvents_ItemAdded;
			}
			MxDocument document = CurrentDocument;
			_activeViewEvents = document == null ? null : document.FocusMap as IActiveViewEvents_Event;
			if (_activeViewEvents == null)
				return;
			_activeViewEvents.ContentsChanged += _activeViewEvents_ContentsChanged;
			_activeViewEvents.ItemAdded += _activeViewEvents_ItemAdded;
		}

		/// <summary>
		/// The visible extent of the document's active view in LL/WGS84; null without a document.
		/// </summary>
		public GARRALIA.GeoDb.Rectangle CurrentLlWgs84Aoi
		{
			get
			{
				MxDocument document = CurrentDocument;
				if (document == null || document.ActiveView == null)
					return null;
				ESRI.ArcGIS.Geometry.IEnvelope extent = document.ActiveView.Extent;
				extent.Project(ArcDatabase.LLWgs84);
				return EsriUtil.EnvelopeToDiscreteRectangle(extent);
			}
		}

		/// <summary>
		/// The features selected in the focus map, by OID, for each layer whose table is in the
		/// transfer definition. Empty without a definition or a document.
		/// </summary>
		public TransferSet CurrentFeatureSelection
		{
			get
			{
				TransferSet selection = new TransferSet();
				MxDocument document = CurrentDocument;
				if (_transferDef == null || document == null)
					return selection;

				IEnumLayer layers = document.FocusMap.get_Layers(null, true);
				ILayer layer;
				while ((layer = layers.Next()) != null)
				{
					IFeatureLayer featureLayer = layer as IFeatureLayer;
					IFeatureSelection featureSelection = layer as IFeatureSelection;
					if (featureLayer == null || featureSelection == null || featureSelection.SelectionSet.Count == 0)
						continue;
					IDataset dataset = (IDataset)featureLayer.FeatureClass;
					string databaseName = ArcDatabase.DatabaseNameFromWorkspace(dataset.Workspace);
					string tableName = ArcDatabase.RelatedTable.GetTableNameFromDataset(dataset);
					if (!_transferDef.Databases.Contains(databaseName) || !_transferDef.Databases[databaseName].Tables.Contains(tableName))
						continue;
					GARRALIA.DataInterchange.ITable table = _transferDef.Databases[databaseName].Tables[tableName];
					if (selection.Contains(table))
						continue;

					List<object> oids = new List<object>();
					IEnumIDs ids = featureSelection.SelectionSet.IDs;
					for (int id = ids.Next(); id != -1; id = ids.Next())
						oids.Add(id);
					selection.Add(new TableTransferList(table, table.Attributes[featureLayer.FeatureClass.OIDFieldName], oids));
				}
				return selection;
			}
		}
	}
}
