/*
 * Root-level tables chosen for export. AddToTransferSet adds this table's object IDs to the
 * transfer set according to its selection type. For every selected row it then calls
 * _PopulateRelatedOIDS with this table's included children from the database's _includedTables, so
 * related rows follow. ArcDatabase.BuildTransferSet calls it for most selection types and defers
 * IntersectsLayer tables to AddCropByLayersToTransferSet, which runs once the crop layers' OIDs
 * are in the set. The work runs on the database's ArcObjects thread, and a cancelled handle makes
 * it return early.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;

// GARRALIA Library References
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Threading;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
using static GARRALIA.Util.Configuration;


using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesRaster;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.ArcGIS
{
    public partial class ArcDatabase
    {
        public class Table : RelatedTable, IDisposable
        {
            #region Member Variables
            /// <summary>
            /// Related datasets paired with their included-table settings, in the shape
            /// FindRelatedDatasets produces.
            /// </summary>
            protected internal List<KeyValuePair<IDataset, IncludedTableSetting>> _relatedDatasets
                = new List<KeyValuePair<IDataset, IncludedTableSetting>>();
            /// <summary>
            /// Attributed relationship classes; each is released and the list cleared on dispose,
            /// after the base cleanup.
            /// </summary>
            protected internal List<IRelationshipClass> _attributedRelationshipClasses
                = new List<IRelationshipClass>();
            #endregion

            #region Constructors
			
			public Table(   IDataset dataset, ArcDatabase database, XmlElement tableSettings  ) : 
              base(  dataset, database, tableSettings ) {	}

            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    base.Dispose(disposing);


                    try
                    {
                        foreach (IRelationshipClass rc in _attributedRelationshipClasses)
                        {
                            Marshal.FinalReleaseComObject(rc);
                        }
                        _attributedRelationshipClasses.Clear();
                    }
                    catch { }
                }
            }
			#endregion

            protected internal void AddToTransferSet(
                AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, 
                TransferDef.BuildTransferSetArgs args, TransferSet transferSet)
            {
				// Tables not marked for export add nothing, not even an empty list.
				if (!Export)
				{
					return;
				}

                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    _database.ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { AddToTransferSet(h, args, transferSet); }));
                    return;
                }

				// Every selection path below writes into this table's list, keyed by the object ID
				// attribute, so the list is created first.
				if (!transferSet.Contains(this))
				{
					transferSet.Add(new TableTransferList(this, Attributes[_esriTable.OIDFieldName], null));
				}

                ICursor cursor = null;

				try
				{

					// Selection types without a case here, such as WhereClause, leave only the
					// list created above.
					switch (SelectionType)
					{
						case SelectionType.All:

                           
							IQueryFilter queryFilter;
							// An empty where string becomes a null filter, which returns every
							// row.
							string filterString = GenerateWhereString(args.FilterValues);

							if (filterString.Length == 0)
							{
								queryFilter = null;
							}
							else
							{
								queryFilter = new QueryFilter();
								queryFilter.WhereClause = filterString;
							}

                            if (h.IsCancelled) { return; }

                            try
                            {
                                // Feature classes are searched through the feature class, other
                                // tables through the table.
                                if (_esriFeatureClass != null)
                                {
                                    cursor = (ICursor)_esriFeatureClass.Search(queryFilter, true);
                                }
                                else
                                {
                                    cursor = _esriTable.Search(queryFilter, true);
                                }
                            }
                            catch (Exception e)
                            {
                                throw new Exception("Error querying table: " + QueryName + ". Please verify your where statements are valid.", e);
                            }

							IRow row;

							try
							{
								while ((row = cursor.NextRow()) != null)
								{
                                    if (h.IsCancelled) { return; }
                                    transferSet[this].AddKeyValue(row.OID);

									// Each selected row's related rows are collected right away,
									// walking the included-table tree below this table.
									_PopulateRelatedOIDS(transferSet, (IObject)row, _database._includedTables[this.Name].Children);    
								}
							}
							finally
							{
								Marshal.FinalReleaseComObject(cursor);
							}
							break;
                        case SelectionType.IntersectsLayer:
                            // Cropping by layer applies only to feature classes; plain tables add
                            // nothing here.
                            if (_esriFeatureClass == null)
                            {
                                break;
                            }

                            // A row must intersect a crop shape and also satisfy the where string
                            // from the filter values.
                            ISpatialFilter cropFilter = new SpatialFilter();
                            cropFilter.WhereClause = GenerateWhereString(args.FilterValues);
                            cropFilter.GeometryField = _esriFeatureClass.ShapeFieldName;
                            cropFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                            if (CropLayer == null || !(CropLayer is RelatedTable))
                            {
                                throw new InvalidOperationException("Crop table not found, is not correct type, or resides in an incompatible database.");
                            }

                            RelatedTable cropTable = (RelatedTable)CropLayer;
                            // The crop layer's OIDs must already be in the set; a crop layer with
                            // none selects nothing here.
                            if (transferSet[cropTable].Count == 0)
                            {
                                break;
                            }

                            if (h.IsCancelled) { return; }

                            List<int> cropOidList = new List<int>();
                            foreach (object oid in transferSet[cropTable].KeysToTransfer)
                            {
                                cropOidList.Add((int)oid);
                            }

                            // Only the selected crop features are read, and one search runs per
                            // crop feature; three selected districts mean three searches.
                            IFeatureCursor cropCursor = cropTable._esriFeatureClass.GetFeatures(cropOidList.ToArray(), true);
                            try
                            {
                                IFeature cropFeature;
                                while ((cropFeature = cropCursor.NextFeature()) != null)
                                {
                                    if (h.IsCancelled) { return; }

                                    try
                                    {
                                        // Each crop shape is converted to the library's feature
                                        // form and back into an ArcObjects geometry of the crop
                                        // layer's shape type, so it gets the same reference
                                        // handling as merged shapes.
                                        GARRALIA.GeoDb.Feature cropShape = RelatedTable.DataReader._GetFeature(cropTable, cropFeature);
                                        cropFilter.Geometry = ImportGeometry(cropShape.ExportBinary(BinaryFeatureFormat.XYZM, SpatialTransformationToApply), cropTable._esriFeatureClass.ShapeType);
                                        // The cursor from the previous crop feature is released
                                        // before the next one is opened; the last is released in
                                        // the finally block.
                                        if (cursor != null)
                                        {
                                            Marshal.FinalReleaseComObject(cursor);
                                            cursor = null;
                                        }
                                        cursor = (ICursor)_esriFeatureClass.Search(cropFilter, true);

                                        while ((row = cursor.NextRow()) != null)
                                        {
                                            if (h.IsCancelled) { return; }
                                            transferSet[this].AddKeyValue(row.OID);

                                            _PopulateRelatedOIDS(transferSet, (IObject)row, _database._includedTables[this.Name].Children);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A crop feature that fails is logged with its OID, and
                                        // the remaining crop features still run.
                                        Logger.LogError("Error cropping by geometry (ArcDatabase.Table).  Cropping table: " + cropTable.Name + ", OID: " + cropFeature.OID, e);
                                    }
                                }
                            }
                            finally
                            {
                                Marshal.FinalReleaseComObject(cropCursor);
                            }
                            break;
						case SelectionType.IntersectsAoi:
							// Without a feature class or an extent, the rows already selected are
							// used instead, as for Selected.
							if (_esriFeatureClass == null || args.LlWgs84Extents == null)
							{
								goto case SelectionType.Selected;
							}

							queryFilter = new SpatialFilter();

                            // A polygon is built from the four corners of the lat/long extents,
                            // for example longitudes 10 to 11 and latitudes 50 to 51, and used as
                            // the search geometry.
                            GARRALIA.GeoDb.Feature tempFeature = new GARRALIA.GeoDb.Feature(GeoDbTableType.Polygon2d);
                            tempFeature.AddVertex(0, args.LlWgs84Extents.UpperLeft);
                            tempFeature.AddVertex(0, new GARRALIA.GeoDb.Point(args.LlWgs84Extents.MaxX, args.LlWgs84Extents.MaxY, 0, 0));
                            tempFeature.AddVertex(0, args.LlWgs84Extents.LowerRight);
                            tempFeature.AddVertex(0, new GARRALIA.GeoDb.Point(args.LlWgs84Extents.MinX, args.LlWgs84Extents.MinY, 0, 0));

                            ((SpatialFilter)queryFilter).Geometry = ImportGeometry(tempFeature.ExportBinary(BinaryFeatureFormat.XYZM, SpatialTransformationToApply), esriGeometryType.esriGeometryPolygon);
                            ((SpatialFilter)queryFilter).SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                            
							ISQLSyntax sqlSyntax = (ISQLSyntax)((IDataset)_esriFeatureClass).Workspace;
							((SpatialFilter)queryFilter).WhereClause = GenerateWhereString(args.FilterValues);

							((SpatialFilter)queryFilter).GeometryField = _esriFeatureClass.ShapeFieldName;
							((SpatialFilter)queryFilter).SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                            if (h.IsCancelled) { return; }
							// Rows that intersect the polygon and meet the where string are added,
							// each followed by its related rows.
							cursor = (ICursor)_esriFeatureClass.Search(queryFilter, true);

							while ((row = cursor.NextRow()) != null)
							{
                                if (h.IsCancelled) { return; }
								transferSet[this].AddKeyValue(row.OID);

								_PopulateRelatedOIDS(transferSet, (IObject)row, _database._includedTables[this.Name].Children);
							}
							break;
                        // Selected uses the OIDs already in this table's list, such as keys
                        // BuildTransferSet copied from the selection, and only adds their related
                        // rows. An empty list adds nothing.
                        case SelectionType.Selected:
                            List<int> OidList;

                            if(transferSet[this].Count != 0)
                            {
                                OidList = new List<int>();
                                foreach (int oid in transferSet[this].KeysToTransfer)
                                {
                                    OidList.Add(oid);
                                }

                                cursor = _esriTable.GetRows(OidList.ToArray(), true);

                                while ((row = cursor.NextRow()) != null)
                                {
                                    _PopulateRelatedOIDS(transferSet, (IObject)row, _database._includedTables[this.Name].Children);
                                }
                            }
                            break;
                            
					}
				}
				finally
				{
					// The last cursor opened on any path is released here, including after an
					// early return on cancellation.
					if (cursor != null)
					{
						Marshal.FinalReleaseComObject(cursor);
					}

					cursor = null;
				}
			}

            public override string Description
            {
                get
                {
                    return "Table";
                }
            }
        }
    }
}
