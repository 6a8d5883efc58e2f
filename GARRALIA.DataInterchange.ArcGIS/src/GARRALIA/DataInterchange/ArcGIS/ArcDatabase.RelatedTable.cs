/*
 * Wraps a geodatabase feature class, table or relationship class as a transferable table. The
 * constructor opens the ArcObjects object, makes one attribute per field, and collects coded-value
 * domains and subtype lookup tables into lists shared with the database; it then marks unique keys
 * and applies saved settings. Export works from OID lists: DataReader reads rows in OID blocks,
 * and _PopulateRelatedOIDS follows relationship classes to pull in related rows. MergeRowImp finds
 * a target row by OID or key and inserts or updates it inside an edit operation. ArcObjects work
 * runs on the database's dedicated thread, and readers are tracked so a merge can free their
 * cursors first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;

// GARRALIA Library References
using GARRALIA.Util;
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
        /// <summary>
        /// Base for ArcDatabase.Table and RelationshipClassTable. ArcDatabase also loads tables and
        /// relationship classes directly as this type, and Validate then limits such tables to the
        /// All selection type.
        /// </summary>
        public class RelatedTable : GARRALIA.DataInterchange.Base.Database.Table, IDisposable
        {
            #region Member Variables

            /// <summary>
            /// Owning database.  This variable is "volatile" and should
            /// never be modified outside the constructors and destructors.
            /// </summary>
            protected volatile ArcDatabase _database;
            /// <summary>
            /// Set by _ScanAttributes; true only when the dataset supports subtypes and defines at
            /// least one.
            /// </summary>
            protected internal volatile bool _hasSubTypes = false;
            /// <summary>
            /// For each attribute, the coded-value domains found on the field itself and under each
            /// subtype, with no two sharing a name. DomainStrings turns them into DomainTable
            /// names.
            /// </summary>
            protected internal volatile Dictionary<IAttribute, List<IDomain>> _domains = null;
            protected internal volatile IAttribute _subtypeAttribute = null;
            /// <summary>
            /// Maps the subtype attribute to its table of subtype codes and names. Each field whose
            /// domain differs per subtype maps to its own table of subtype, code and name rows.
            /// </summary>
            protected internal volatile Dictionary<IAttribute, StaticTable> _subtypeDomains = null;
            /// <summary>
            /// The dataset given to the constructor; its Type later decides whether DataReader
            /// opens feature or row cursors.
            /// </summary>
            protected internal IDataset _dataset;
            /// <summary>
            /// Set for every dataset kind. For feature classes it is the same COM object as
            /// _esriFeatureClass, so only this field is released on dispose.
            /// </summary>
            protected internal ESRI.ArcGIS.Geodatabase.ITable _esriTable;
            /// <summary>
            /// Null for plain tables and relationship classes. When set, merges create features and
            /// readers pull shapes.
            /// </summary>
            protected internal IFeatureClass _esriFeatureClass;
            /// <summary>
            /// The shape field's spatial reference, or null for non-spatial datasets. MergeRowImp
            /// projects incoming shapes into it when its name is known.
            /// </summary>
            protected internal ISpatialReference _spatialReference = null;
            /// <summary>
            /// Transformation code for the spatial reference factory; 0 means none. It is saved and
            /// loaded as an XML attribute.
            /// </summary>
            protected internal volatile int _geoTransformation = 0;
            /// <summary>
            /// Direction flag stored with the code and shown by Validate.
            /// </summary>
            protected internal volatile bool _geoTransformForwardToGeoDb = false;
            /// <summary>
            /// Built from _geoTransformation the first time GeoTransformation is read.
            /// </summary>
            private IGeoTransformation _iGeoTransformation = null;
            /// <summary>
            /// Every reader handed out by GetDataReader. CloseDataReaders releases their cursors
            /// and forgets them; Dispose disposes them.
            /// </summary>
            internal volatile List<DataReader> _dataReaders = new List<DataReader>();
            /// <summary>
            /// Relationship classes in which this table plays any role. Left null for relationship
            /// class datasets, in which case _PopulateRelatedOIDS finds nothing.
            /// </summary>
            private IEnumRelationshipClass _relationshipClasses = null;

            #endregion

            #region Constructors
			
			/// <summary>
			/// The query name wraps the table name in the workspace's delimited-identifier prefix
			/// and suffix, so "[" and "]" give "[Parcels]". When the workspace has neither, both
			/// are null and concatenate as empty strings, leaving the bare name.
			/// </summary>
			protected internal
            RelatedTable(   IDataset dataset, ArcDatabase database, XmlElement tableSettings  ) : 
                        base(   GetTableNameFromDataset(dataset), 
                                unchecked(database._sqlPrefix + GetTableNameFromDataset(dataset) + database._sqlSuffix), 
                                database, 
                                TableEditFlags.CanModifyReadOnly | TableEditFlags.CanModifyMerge
                            )
			{
                    try
                    {
                        if (dataset == null)
                        {
                            throw new ArgumentNullException("Dataset cannot be null.  RelatedTable::Constructor");
                        }

                        _dataset = dataset;


                        // ## Need to use this workspace because it might be used outside of the
                        // ## scope of the calling function.
                        IFeatureWorkspace workspace = (IFeatureWorkspace)_dataset.Workspace;


                        XmlNodeList tableSettingNodes = null;
                        if (tableSettings != null)
                        {
                            // Null settings leave the node list null.
                            tableSettingNodes = tableSettings.SelectNodes("Attribute");
                        }

                        switch (dataset.Type)
                        {
                            // Tries a direct cast first; if that fails, the class is reopened from
                            // the workspace by browse name.
                            case esriDatasetType.esriDTFeatureClass:

                                try
                                {
                                    _esriFeatureClass = (IFeatureClass)dataset;
                                    _esriTable = (ESRI.ArcGIS.Geodatabase.ITable)_esriFeatureClass;
                                }
                                catch
                                {
                                    try
                                    {
                                        _esriFeatureClass = workspace.OpenFeatureClass(dataset.BrowseName);
                                        _esriTable = (ESRI.ArcGIS.Geodatabase.ITable)_esriFeatureClass;
                                    }
                                    catch (Exception e)
                                    {
                                        throw new CouldNotScanTableException("Could not open feature class", e);
                                    }
                                }

                                // Only these feature types pass. Any other, such as annotation or
                                // dimension classes, ends construction with
                                // CouldNotScanTableException.
                                switch (_esriFeatureClass.FeatureType)
                                {
                                    case esriFeatureType.esriFTSimple:
                                    case esriFeatureType.esriFTSimpleJunction:
                                    case esriFeatureType.esriFTSimpleEdge:
                                    case esriFeatureType.esriFTComplexJunction:
                                    case esriFeatureType.esriFTComplexEdge:

                                        // Geometry is discovered before attributes are scanned, so
                                        // the table type is set first.
                                        _DiscoverGeometry();

                                        if (_esriFeatureClass is ISubtypes)
                                        {
                                            // Passing null instead of ISubtypes makes
                                            // _ScanAttributes skip the subtype tables.
                                            _ScanAttributes(_esriFeatureClass.Fields, (ISubtypes)_esriFeatureClass, tableSettingNodes);
                                        }
                                        else
                                        {
                                            _ScanAttributes(_esriFeatureClass.Fields, null, tableSettingNodes);
                                        }

                                        // Needs the attribute _ScanAttributes created for the
                                        // shape field; its Index is the field position, which then
                                        // fetches the geometry definition.
                                        _shapeAttribute = _attributes[_esriFeatureClass.ShapeFieldName];
                                        base.FeatureStorageType = FeatureStorageType.Native;
                                        _spatialReference = _esriFeatureClass.Fields.get_Field(_shapeAttribute.Index).GeometryDef.SpatialReference;
                                        _esriTable = (ESRI.ArcGIS.Geodatabase.ITable)_esriFeatureClass;

                                        break;
                                    default:
                                        throw new CouldNotScanTableException("Cannot transfer non-simple features.");
                                }


                                break;


                            // Plain tables are always opened from the workspace by browse name
                            // rather than cast.
                            case esriDatasetType.esriDTTable:

                                try
                                {
                                    _esriTable = workspace.OpenTable(dataset.BrowseName);
                                }
                                catch (Exception e)
                                {
                                    throw new CouldNotScanTableException("Could not open table", e);
                                }
                                if (_esriTable is ISubtypes)
                                {
                                    _ScanAttributes(_esriTable.Fields, (ISubtypes)_esriTable, tableSettingNodes);
                                }
                                else
                                {
                                    _ScanAttributes(_esriTable.Fields, null, tableSettingNodes);
                                }

                                break;


                            // A relationship class is opened from the workspace and cast to ITable
                            // so its rows can be read like a table's.
                            case esriDatasetType.esriDTRelationshipClass:

                                try
                                {
                                    _esriTable = (ESRI.ArcGIS.Geodatabase.ITable)workspace.OpenRelationshipClass(dataset.BrowseName);
                                }
                                catch (Exception e)
                                {
                                    throw new CouldNotScanTableException("Could not open table", e);
                                }
                                _ScanAttributes(_esriTable.Fields, (ISubtypes)_esriTable, tableSettingNodes);

                                break;

                            default: throw new UnsupportedTableTypeException("Unsupported layer type: " + dataset.Type.ToString());
                        }


                        // The object ID field becomes an auto-increment unique key, and its CP
                        // name gets a "$" prefix, so OBJECTID appears as $OBJECTID.
                        if (_esriTable.HasOID)
                        {
                            IAttribute idAttr = _attributes[_esriTable.OIDFieldName];
                            idAttr.IsAutoIncrement = true;
                            idAttr.KeyType = GeoDbKeyType.Unique;
                            idAttr.CPName = "$" + idAttr.Name;
                        }

                        // ## only check for unique indexes if the table settings are null AND this
                        // ## is a supported esri database type.
                        if (tableSettings == null)
                        {
                            // A unique index over a single non-spatial field makes that attribute
                            // Unique; for example, a unique index on FACILITYID. Indexes over two
                            // or more fields are ignored.
                            try
                            {
                                IIndexes indexes = _esriTable.Indexes;
                                for (int i = 0; i < indexes.IndexCount; i++)
                                {
                                    IIndex index = indexes[i];
                                    if (index.IsUnique && index.Fields.FieldCount <= 1)
                                    {
                                        for (int j = 0; j < index.Fields.FieldCount; j++)
                                        {
                                            // Unique spatial indexes are skipped.
                                            if (index.Fields.get_Field(j).GeometryDef == null)
                                            {
                                                _attributes[index.Fields.get_Field(j).Name].KeyType =
                                                    GeoDbKeyType.Unique;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (NotImplementedException) { /* There is no hope, this RDBMS doesn't support the indexes/unique indexes/whatever */ }
                        }



                        // Kept for _PopulateRelatedOIDS, which rewinds the enumeration before each
                        // walk.
                        if (dataset.Type != esriDatasetType.esriDTRelationshipClass)
                        {
                            IObjectClass objectClass = (IObjectClass)_esriTable;
                            _relationshipClasses = objectClass[esriRelRole.esriRelRoleAny];
                        }


                        // Marks the scanned state as unchanged; Load then applies any saved table
                        // settings on top of the scan.
                        _isChangedFromAutoScan = false;

                        Load(tableSettings);

                    }
                    catch
                    {
                        // Any failure, including an unsupported type or a dataset that cannot be
                        // opened, releases what was acquired and rethrows the same exception.
                        Dispose();
                        throw;
                    }
			}

            /// <summary>
            /// The base cleanup runs first. Then the table COM object (which also covers the
            /// feature class) and the spatial reference are released and cleared, and each reader
            /// is disposed. Errors in this part are ignored so disposal completes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    base.Dispose(disposing);

                    try
                    {
                        if (_esriTable != null)
                        {
                            Marshal.FinalReleaseComObject(_esriTable);
                            _esriTable = null;
                        }

                        if (_spatialReference != null)
                        {
                            Marshal.FinalReleaseComObject(_spatialReference);
                            _spatialReference = null;
                        }

                        foreach (DataReader reader in _dataReaders)
                        {
                            reader.Dispose();
                        }
                    }
                    catch { }
                }
            }
			#endregion

            #region Public Properties

            private bool SpatialReferenceKnown
            {
                // A reference named "Unknown" counts the same as no reference.
                get { return _spatialReference != null && _spatialReference.Name != "Unknown"; }
            }

            public bool HasSubTypes
            {
                get
                {
                    return _hasSubTypes;
                }
            }

            public Dictionary<IAttribute, GARRALIA.DataInterchange.Base.Database.StaticTable> SubTypeDomains
            {
                get
                {
                    // Returns the live dictionary, not a copy; it is null until a scan has run.
                    return _subtypeDomains;
                }
            }

            public IAttribute SubtypeAttribute
            {
                get
                {
                    return _subtypeAttribute;
                }
            }

            public Dictionary<IAttribute, List<IDomain>> Domains
            {
                get
                {
                    // Returns the live dictionary, not a copy; it is null until a scan has run.
                    return _domains;
                }
            }

            public Dictionary<IAttribute, List<string>> DomainStrings
            {
                get
                {
                    // Maps each attribute to the DomainTable names of its domains; a field with
                    // domain Material maps to ["$d_Material"]. Built on the ArcObjects thread;
                    // from another thread, the result of that run replaces the empty dictionary.
                    Dictionary<IAttribute, List<string>> retList = new Dictionary<IAttribute, List<string>>();

                    if (!_database.ArcObjectsThread.IsCurrentThread)
                    {
                        _database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { retList = DomainStrings; }));
                    }
                    else
                    {
                        foreach (KeyValuePair<IAttribute, List<IDomain>> kvp in _domains)
                        {
                            retList.Add(kvp.Key, new List<string>());
                            foreach (IDomain domain in kvp.Value)
                            {
                                retList[kvp.Key].Add(DomainTable.DomainNameFromIDomain(domain));
                            }
                        }
                    }

                    return retList;
                }
            }

            public override Database Database
            {
                get
                {
                    return _database;
                }

                protected set
                {
                    // A database that is not an ArcDatabase fails the cast with
                    // InvalidCastException.
                    _database = (ArcDatabase)value;
                }
            }

            /// <summary>
            /// Returns the geo transformation identified by the saved geoTransformation
            /// code, or null if none is set.
            /// </summary>
            protected internal ESRI.ArcGIS.Geometry.IGeoTransformation GeoTransformation
            {
                get 
                {
                    // Created on the first call with a non-zero code and cached, so later calls
                    // return the same object even if the code changes afterwards.
                    if (_iGeoTransformation != null)
                    {
                        return _iGeoTransformation;
                    }

                    if (_geoTransformation == 0)
                    {
                        return null;
                    }

                    // A new spatial reference environment builds the transformation from its
                    // numeric code.
                    ESRI.ArcGIS.Geometry.ISpatialReferenceFactory2 factory = (ESRI.ArcGIS.Geometry.ISpatialReferenceFactory2)new ESRI.ArcGIS.Geometry.SpatialReferenceEnvironment();
                    _iGeoTransformation = (ESRI.ArcGIS.Geometry.IGeoTransformation)factory.CreateGeoTransformation(_geoTransformation);
                    return _iGeoTransformation;
                }
            }
            #endregion


            #region Private Methods


            protected internal static void FindRelatedDatasets(IObjectClass objectClass, IncludedTableSetting scanMap, out List<KeyValuePair<IDataset, IncludedTableSetting>> relatedDatasets, out List<IRelationshipClass> attributedRelationshipClasses)
            {
                // Both lists are created first, so callers always receive non-null lists, empty
                // when scanMap excludes this class.
                relatedDatasets = new List<KeyValuePair<IDataset, IncludedTableSetting>>();
                attributedRelationshipClasses = new List<IRelationshipClass>();

                if (!scanMap.Include)
				{
					return;
				}

                IEnumRelationshipClass relationshipClasses = objectClass[esriRelRole.esriRelRoleAny];

                IRelationshipClass relationshipClass;
                while ((relationshipClass = relationshipClasses.Next()) != null)
                {
                    IObjectClass originClass = relationshipClass.OriginClass;
                    IObjectClass destinationClass = relationshipClass.DestinationClass;

                    // Relationships with an end that lacks object IDs are skipped, because rows
                    // are tracked by OID.
                    if (!originClass.HasOID || !destinationClass.HasOID)
                    {
                        continue;
                    }

                    // Self-relationships, where both ends are the same class, are skipped.
                    if (originClass.ObjectClassID != destinationClass.ObjectClassID)
                    {
                        IObjectClass child;

                        // The child is whichever end is not objectClass. A relationship in which
                        // objectClass is neither end is skipped.
                        if (originClass.ObjectClassID == objectClass.ObjectClassID)
                        {
                            child = destinationClass;
                        }
                        else if (destinationClass.ObjectClassID == objectClass.ObjectClassID)
                        {
                            child = originClass;
                        }
                        else
                        {
                            continue;
                        }

                        // Only children named in the settings and marked Include are returned;
                        // other related classes are ignored.
                        if (scanMap != null && scanMap.HasChild(GetTableNameFromDataset((IDataset)child)))
                        {
                            IncludedTableSetting childsSetting = scanMap.FindChild(GetTableNameFromDataset((IDataset)child));

                            if (!childsSetting.Include)
                            {
                                continue;
                            }

                            relatedDatasets.Add(new KeyValuePair<IDataset, IncludedTableSetting>((IDataset)child, childsSetting));

                            // Attributed relationship classes are also recorded, so their own rows
                            // can be transferred.
                            if (relationshipClass.IsAttributed)
                            {
                                attributedRelationshipClasses.Add(relationshipClass);
                            }
                        }
                    }
                }


                if (relationshipClasses != null)
                {
                    // Releases the enumeration; the relationship class objects collected above are
                    // kept.
                    Marshal.FinalReleaseComObject(relationshipClasses);
                }

            }

            protected internal static List<IRelationshipClass> FindAttributedRelationshipClasses(IObjectClass objectClass)
            {
                // Collects every attributed relationship class in which objectClass plays either
                // role.
                List<IRelationshipClass> retList = new List<IRelationshipClass>();

                IEnumRelationshipClass relationshipClasses = objectClass[esriRelRole.esriRelRoleAny];

                IRelationshipClass relationshipClass;
                while ((relationshipClass = relationshipClasses.Next()) != null)
                {
                    if (!relationshipClass.IsAttributed)
                    {
                        continue;
                    }

                    retList.Add(relationshipClass);
                }

                if (relationshipClasses != null)
                {
                    Marshal.FinalReleaseComObject(relationshipClasses);
                }

                return retList;
            }
            #endregion
            #region Public Static Methods
            /// <summary>
            /// Creates a user readable name that can be used on checkboxes, etc.
            /// </summary>
            /// <param name="dataset"></param>
            /// <returns></returns>
			public static
            string GetTableNameFromDataset(IDataset dataset)
			{
                // Uses the name from the dataset's FullName. ArcDatabase uses this same name as
                // the table key in listings and lookups.
                return GetTableNameFromDataset((IDatasetName)dataset.FullName);
			}

            /// <summary>
            /// Creates a user readable name that can be used on checkboxes, etc.
            /// </summary>
            /// <param name="datasetName"></param>
            /// <returns></returns>
            public static
            string GetTableNameFromDataset(IDatasetName datasetName)
            {
                return datasetName.Name;
            }

             /// <summary>
             /// Chooses which side of a relationship FindRelatedAttributes looks from.
             /// </summary>
             public enum FindRelatedAttributeType { Summary = 2, Combo = 3 }

             /// <summary>
             /// Records whether the object being walked is the origin or the destination of a
             /// relationship.
             /// </summary>
             private enum RelationshipRole { Origin = 0, Destination = 1 }

             public static List<IAttribute> FindRelatedAttributes(IAttribute attribute, FindRelatedAttributeType type)
             {
                 // Finds attributes in other loaded tables that are linked to this attribute
                 // through its table's relationship classes, matching by field name. Combo treats
                 // the attribute as the origin foreign key and returns the origin class's primary
                 // key attribute. Summary treats it as the origin primary key and returns the
                 // destination's foreign key attribute. For Owners.OwnerID to Parcels.OwnerFK,
                 // Combo on Parcels.OwnerFK gives Owners.OwnerID, and Summary on Owners.OwnerID
                 // gives Parcels.OwnerFK.
                 List<IAttribute> returnList = new List<IAttribute>();

                 // Attributes of other table kinds have no relationship classes to follow and get
                 // an empty list.
                 if (!(attribute.Table is ArcDatabase.RelatedTable))
                 {
                     return returnList;
                 }

                 ArcDatabase.RelatedTable relatedTable = ((ArcDatabase.RelatedTable)attribute.Table);

                 // Falls back to the feature class when no table object is set.
                 IObjectClass myTable = relatedTable._esriTable == null ? relatedTable._esriFeatureClass : (IObjectClass)relatedTable._esriTable;

                 IEnumRelationshipClass relationshipClasses = myTable[esriRelRole.esriRelRoleAny];

                 IRelationshipClass relationshipClass;
                 while ((relationshipClass = relationshipClasses.Next()) != null)
                 {
                     IObjectClass relClass = type == FindRelatedAttributeType.Combo ? relationshipClass.OriginClass : relationshipClass.DestinationClass;
                     string sourceAttribute = type == FindRelatedAttributeType.Combo ? relationshipClass.OriginPrimaryKey : relationshipClass.OriginForeignKey;
                     string destinationAttribute = type == FindRelatedAttributeType.Combo ? relationshipClass.OriginForeignKey : relationshipClass.OriginPrimaryKey;

                     if (destinationAttribute != attribute.Name)
                     {
                         continue;
                     }

                     // Skips related classes that are not loaded into the database, the
                     // attribute's own table, and tables that lack the field.
                     if (!attribute.Table.Database.Tables.Contains(GetTableNameFromDataset((IDataset)relClass)))
                     {
                         continue;
                     }

                     ITable table = attribute.Table.Database.Tables[GetTableNameFromDataset((IDataset)relClass)];
                     if (table == attribute.Table || !table.Attributes.Contains(sourceAttribute))
                     {
                         continue;
                     }

                     returnList.Add(table.Attributes[sourceAttribute]);
                 }

                 if (relationshipClasses != null)
                 {
                     // Releases the enumeration once all relationship classes have been checked.
                     Marshal.FinalReleaseComObject(relationshipClasses);
                 }

                 return returnList;
             }
            #endregion

            #region protected internal Methods

            protected void _DiscoverGeometry()
            {
                try
                {
                    // Sets the table type from the shape field's geometry definition. For spatial
                    // types it also makes intersecting the area of interest the default selection.
                    IField field = _esriFeatureClass.Fields.get_Field(_esriFeatureClass.Fields.FindField(_esriFeatureClass.ShapeFieldName));

                    IGeometryDef geoDef = field.GeometryDef;
                    // Polygons map to Polygon2d. Geometry types not listed, such as multipatch,
                    // leave NoGeometry.
                    switch (geoDef.GeometryType)
                    {
                        case esriGeometryType.esriGeometryPoint: ProtectedType = GeoDbTableType.Point; break;
                        case esriGeometryType.esriGeometryMultipoint: ProtectedType = GeoDbTableType.Multipoint; break;
                        case esriGeometryType.esriGeometryPolyline: ProtectedType = GeoDbTableType.Polyline; break;
                        case esriGeometryType.esriGeometryPolygon: ProtectedType = GeoDbTableType.Polygon2d; break;
                        default: ProtectedType = GeoDbTableType.NoGeometry; break;
                    }

                    // Z and M are added as flags, so a polyline with Z values becomes Polyline |
                    // Is3d.
                    if (geoDef.HasZ) { ProtectedType |= GeoDbTableType.Is3d; }
                    if (geoDef.HasM) { ProtectedType |= GeoDbTableType.IsMeasured; }

                    // NoGeometry keeps whatever selection type the base set.
                    if (Type != GeoDbTableType.NoGeometry)
                    {
                        _selectionType = SelectionType.IntersectsAoi;
                    }
                }
                catch (Exception e)
                {
                    // Any failure is rethrown with the table name attached.
                    throw new Exception("Unexpected error discovering geometry for table: " + _name, e);
                }
            }

            /// <summary>
            /// Makes one attribute per field (the attribute index is the field index) and collects
            /// the coded-value domains: a field's own domain, and with subtypes the subtype table
            /// (StoreValue, DisplayValue) and, for fields whose domain is set per subtype, a table of
            /// SubTypeValue, StoreValue and DisplayValue rows. Saved attribute settings are applied
            /// later by Load.
            /// </summary>
            protected void _ScanAttributes(IFields fields, ISubtypes subtypes, XmlNodeList tableSettingNodes)
            {
                // Both maps are rebuilt on each scan, so domain information always matches the
                // latest fields.
                _domains = new Dictionary<IAttribute, List<IDomain>>();
                _subtypeDomains = new Dictionary<IAttribute, StaticTable>();
                for (int i = 0; i < fields.FieldCount; i++)
                {
                    IField field = fields.get_Field(i);
                    // The attribute index is the field position, which row reads, row writes and
                    // the shape lookup all rely on.
                    CDIAttribute attribute = new CDIAttribute(this, field.Name, field.Name, i, field.AliasName);
                    attribute.DataType = FieldTypeToType(field.Type);
                    // Only string fields carry a length; other types keep the attribute's default.
                    if (field.Type == esriFieldType.esriFieldTypeString) { attribute.Length = field.Length; }
                    attribute.AllowDBNull = field.IsNullable;
                    attribute.IsReadOnly = !field.Editable;
                    _attributes.Add(attribute);
                    // The field's own coded-value domain, if any, is recorded before subtypes are
                    // examined.
                    _AddDomain(attribute, field.Domain);
                }

                _hasSubTypes = subtypes != null && subtypes.HasSubtype;
                if (!_hasSubTypes) { return; }

                // The subtype field is found by its index in the field list.
                _subtypeAttribute = _attributes[fields.get_Field(subtypes.SubtypeFieldIndex).Name];
                // One lookup table of subtype codes and names, named "$sd_<table>_<field>", with
                // the integer code as its primary key. It is registered with the database so
                // AddDomainTables can add it.
                StaticTable subtypeTable = new StaticTable(DomainTable.DomainNameFromAttribute(_subtypeAttribute), _database);
                IAttribute display = subtypeTable.AddAttribute(DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME, typeof(string), 255);
                IAttribute store = subtypeTable.AddAttribute(DomainTable.STORE_VALUE_ATTRIBUTE_NAME, typeof(int), 4, 0, GeoDbKeyType.Primary);
                _subtypeDomains.Add(_subtypeAttribute, subtypeTable);
                _database._subtypeDomainTables.Add(subtypeTable);

                IEnumSubtype enumSubtype = subtypes.Subtypes;
                int code;
                string subtypeName;
                // Next returns each subtype's name and passes its code through the out parameter;
                // null ends the walk.
                while ((subtypeName = enumSubtype.Next(out code)) != null)
                {
                    TransferDefRow subtypeRow = new TransferDefRow();
                    subtypeRow.AddNativeValue(display, subtypeName);
                    subtypeRow.AddNativeValue(store, code);
                    subtypeTable.AddRow(subtypeRow);

                    for (int i = 0; i < fields.FieldCount; i++)
                    {
                        // The domain a field has under this subtype. Domains of other kinds become
                        // null through the as-cast and are skipped, and so is the subtype field
                        // itself.
                        ICodedValueDomain domain = subtypes.get_Domain(code, fields.get_Field(i).Name) as ICodedValueDomain;
                        IAttribute attribute = _attributes[fields.get_Field(i).Name];
                        if (domain == null || attribute == _subtypeAttribute) { continue; }

                        StaticTable dependentTable;
                        // Each field gets one dependent table, created the first time any subtype
                        // gives it a coded-value domain. Its store column copies the field's type
                        // and length, and it has a Guid primary key named $$REC_ID.
                        if (!_subtypeDomains.TryGetValue(attribute, out dependentTable))
                        {
                            dependentTable = new StaticTable(DomainTable.DomainNameFromAttribute(_subtypeAttribute, attribute), _database);
                            dependentTable.AddAttribute(DomainTable.SUBTYPE_KEY_ATTRIBUTE_NAME, typeof(Guid), 0, 0, GeoDbKeyType.Primary);
                            dependentTable.AddAttribute(DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME, typeof(string), 255);
                            dependentTable.AddAttribute(DomainTable.STORE_VALUE_ATTRIBUTE_NAME, attribute.DataType, attribute.Length);
                            dependentTable.AddAttribute(DomainTable.SUBTYPE_VALUE_ATTRIBUTE_NAME, typeof(int), 4);
                            _subtypeDomains.Add(attribute, dependentTable);
                            _database._subtypeDomainTables.Add(dependentTable);
                        }

                        // One row per code per subtype: subtypes 1 and 2 whose domains have 3 and
                        // 2 codes give five rows, with SubTypeValue 1, 1, 1, 2, 2.
                        for (int j = 0; j < domain.CodeCount; j++)
                        {
                            TransferDefRow row = new TransferDefRow();
                            row.AddNativeValue(dependentTable.Attributes[DomainTable.SUBTYPE_VALUE_ATTRIBUTE_NAME], code);
                            row.AddNativeValue(dependentTable.Attributes[DomainTable.STORE_VALUE_ATTRIBUTE_NAME], domain.get_Value(j));
                            row.AddNativeValue(dependentTable.Attributes[DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME], domain.get_Name(j));
                            dependentTable.AddRow(row);
                        }
                        // The per-subtype domain also gets its own DomainTable through the shared
                        // domain list.
                        _AddDomain(attribute, domain);
                    }
                }
            }

            /// <summary>
            /// Records a coded-value domain for the attribute and for the database's domain tables,
            /// once per name. Other domain kinds have no lookup table.
            /// </summary>
            private void _AddDomain(IAttribute attribute, IDomain domain)
            {
                if (!(domain is ICodedValueDomain)) { return; }
                if (!_domains.ContainsKey(attribute)) { _domains.Add(attribute, new List<IDomain>()); }
                // When two domain objects share a name, the first one seen is kept, both per
                // attribute and in the database-wide list that all tables share.
                if (!_domains[attribute].Exists(d => d.Name == domain.Name)) { _domains[attribute].Add(domain); }
                if (!_database._referencedDomains.Exists(d => d.Name == domain.Name)) { _database._referencedDomains.Add(domain); }
            }

            private static Type FieldTypeToType(esriFieldType type)
            {
                // String, XML and any other field type not listed map to string. Geometry, blob
                // and raster fields map to byte arrays.
                switch (type)
                {
                    case esriFieldType.esriFieldTypeSmallInteger: return typeof(short);
                    case esriFieldType.esriFieldTypeInteger:
                    case esriFieldType.esriFieldTypeOID: return typeof(int);
                    case esriFieldType.esriFieldTypeSingle: return typeof(float);
                    case esriFieldType.esriFieldTypeDouble: return typeof(double);
                    case esriFieldType.esriFieldTypeDate: return typeof(DateTime);
                    case esriFieldType.esriFieldTypeGUID:
                    case esriFieldType.esriFieldTypeGlobalID: return typeof(Guid);
                    case esriFieldType.esriFieldTypeGeometry:
                    case esriFieldType.esriFieldTypeBlob:
                    case esriFieldType.esriFieldTypeRaster: return typeof(byte[]);
                    default: return typeof(string);
                }
            }

            /// <summary>
            /// Writes the row's values into the ArcObjects row by field index. The shape is set on
            /// the feature by the caller; read-only and temporary attributes are left alone. Blobs
            /// go in through a memory blob stream.
            /// </summary>
            protected void AssignRowValues(TransferDefRow transferDefRow, IRow row)
            {
                // Each value goes to the field at the attribute's index, since attributes were
                // created in field order.
                foreach (IAttribute attribute in transferDefRow)
                {
                    if (attribute is TempAttribute || attribute.Equals(_shapeAttribute) || attribute.IsReadOnly) { continue; }

                    object value = transferDefRow.GetNativeValue(attribute);
                    if (value is byte[])
                    {
                        IMemoryBlobStreamVariant blob = new MemoryBlobStream();
                        blob.ImportFromVariant(value);
                        value = blob;
                    }
                    // A null value is written as DBNull, which clears the field.
                    row.set_Value(attribute.Index, value ?? DBNull.Value);
                }
            }
			#endregion

			#region Public Methods

            #region close datareaders
            public void CloseDataReaders()
            {
                // Releases the cursors of every tracked reader and empties the list. A released
                // reader returns false from Next until Reset reopens its first block.
                try
                {
                    if (!_database.ArcObjectsThread.IsCurrentThread)
                    {
                        _database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { CloseDataReaders(); }));
                    }
                    else
                    {
                        foreach (DataReader reader in _dataReaders)
                        {
                            reader.ForceCursorRelease();
                        }
                        _dataReaders.Clear();
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including one in the run on the ArcObjects thread, surfaces as
                    // a single "Could not close data readers" exception.
                    throw new Exception("Could not close data readers", e);
                }
            }
            #endregion
          
			public override TableTransferList GetSampleTransferList(int numRecords)
			{
                // Collects up to numRecords object IDs from an unfiltered recycling cursor; 3
                // gives the first three OIDs. The loop fetches a row before checking the count,
                // and the last fetched row is released in finally.
                List<object> Oids = new List<object>();
				ICursor cursor = _esriTable.Search(null, true);
				IRow row = null;

				try
				{
                    while ((row = cursor.NextRow()) != null && Oids.Count < numRecords)
                    {
                        Oids.Add(row.OID);
                    }
				}
				finally
				{
					if (row != null)
					{
						Marshal.FinalReleaseComObject(row);
					}
					if (cursor != null)
					{
						Marshal.FinalReleaseComObject(cursor);
					}
				}

                // Keyed by the object ID attribute, which GetDataReader requires before it uses
                // the keys.
                return new TableTransferList(this, this.Attributes[_esriTable.OIDFieldName], Oids);
			}
			
			
			
			
			public override TableTransferList GetFilteredTransferList(string filter)
			{
                List<object> Oids = new List<object>();
				// The filter is used verbatim as the where clause of a recycling search, and every
				// matching OID is kept.
				IQueryFilter queryFilter = new QueryFilter();
				queryFilter.WhereClause = filter;

				ICursor cursor = _esriTable.Search(queryFilter, true);
				IRow row = null;

				try
				{
					while ((row = cursor.NextRow()) != null)
					{
                        Oids.Add(row.OID);
					}
				}
				finally
				{
					if (row != null)
					{
						Marshal.FinalReleaseComObject(row);
					}
					if (cursor != null)
					{
						Marshal.FinalReleaseComObject(cursor);
					}
				}

                return new TableTransferList(this, this.Attributes[_esriTable.OIDFieldName], Oids);
			}

            public override IDataReader GetDataReader(TableTransferList ttl)
            {
                List<int> oids = new List<int>();

                // Keys are used only when they are object IDs. Any other key attribute, or a null
                // list, gives a reader over no OIDs, whose Next returns false at once.
                if (ttl != null && ttl.KeyAttribute.Name == _esriTable.OIDFieldName)
                {
                    foreach (object oid in ttl.KeysToTransfer)
                    {
                        // Keys are cast to int, so they must be boxed integers.
                        oids.Add((int)oid);
                    }

                }
                DataReader retVal = new DataReader(this, oids.ToArray());
                // Tracked so a later merge can release this reader's cursor.
                _dataReaders.Add(retVal);
                return retVal;
            }

            protected void _PopulateRelatedOIDS(TransferSet transferSet, IObject obj, TableList relatedTablesToTransfer)
			{
                // Adds to the transfer set the OIDs of rows related to obj, walking relationship
                // classes recursively down the included-table tree in relatedTablesToTransfer.
                // Nothing happens when this table is not exported or the tree has no children at
                // this level, which is also what ends the recursion.
                if (!Export)
                {
                    return;
                }

                if (relatedTablesToTransfer == null || relatedTablesToTransfer.Count == 0)
                {
                    return;
                }

				if (!transferSet.Contains(this))
				{
                    // Makes sure this table has a list keyed by the object ID attribute, even when
                    // no related rows are found.
                    transferSet.Add(new TableTransferList(this, Attributes[_esriTable.OIDFieldName], null));
				}

				try
				{
					// Relationship class datasets have no enumeration, so they add nothing here.
					if (_relationshipClasses == null)
					{
						return;
					}
					// The enumeration is shared by every call for this table, so it is rewound
					// before each walk.
					_relationshipClasses.Reset();
					IRelationshipClass relationshipClass;
					while ((relationshipClass = _relationshipClasses.Next()) != null)
                    {
                        try
                        {
                            // Relationship classes whose ends cannot be read are skipped rather
                            // than failing the walk.
                            if (relationshipClass.OriginClass == null || relationshipClass.DestinationClass == null)
                            {
                                continue;
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }



                        RelationshipRole relationshipRole;
                        IDataset relatedClass;
                        // Class IDs show which end obj is on; related rows come from the other
                        // end. A relationship that does not touch obj's class is skipped.
                        if (relationshipClass.OriginClass.ObjectClassID == obj.Class.ObjectClassID)
                        {
                            relatedClass = (IDataset)relationshipClass.DestinationClass;
                            relationshipRole = RelationshipRole.Origin;
                        }
                        else if (relationshipClass.DestinationClass.ObjectClassID == obj.Class.ObjectClassID)
                        {
                            relatedClass = (IDataset)relationshipClass.OriginClass;
                            relationshipRole = RelationshipRole.Destination;
                        }
                        else
                        {
                            continue;
                        }


                        string relatedClassTableName = GetTableNameFromDataset(relatedClass);
                        // The related class must be loaded as a RelatedTable, be exported, and be
                        // named in the tree at this level.
                        if (!_database.Tables.Contains(relatedClassTableName) ||
                            !(_database.Tables[relatedClassTableName] is RelatedTable))
                        {
                            continue;
                        }
					 
						RelatedTable cpRelatedClass = (RelatedTable)(_database.Tables[relatedClassTableName]);

                        if ((!cpRelatedClass.Export) || !relatedTablesToTransfer.Contains(relatedClassTableName)) { continue; }


						IEnumRelationship relateds;
                        try
                        {
                            // Relationships that cannot be listed for obj are skipped.
                            relateds = relationshipClass.GetRelationshipsForObject(obj);
                        }
                        catch 
                        {
                            continue;
                        }

                        if (relateds != null)
                        {
                            try
                            {
                                IRelationship relationship;
                                while ((relationship = relateds.Next()) != null)
                                {
                                    try
                                    {
                                        // Relationships with an end object that is null or cannot
                                        // be read are skipped.
                                        if (relationship.OriginObject == null || relationship.DestinationObject == null)
                                        {
                                            continue;
                                        }
                                    }
                                    catch
                                    {
                                        continue;
                                    }

                                    IObject relatedObjectt;
                                    switch (relationshipRole)
                                    {
                                        case RelationshipRole.Origin:
                                            relatedObjectt = relationship.DestinationObject;
                                            break;
                                        default:
                                            relatedObjectt = relationship.OriginObject;
                                            break;
                                    }

                                    // Each attribute's WhereVal filters the related object. The
                                    // first word is the operator and the last word, stripped of
                                    // quotes, is the value, which is compared with the field's
                                    // text. "<> 'Retired'" keeps objects whose value is not
                                    // Retired. Other operators, empty filters and fields the
                                    // object lacks impose nothing, and every filter must hold.
                                    bool conditionsMet = true;
                                    foreach (IAttribute attribute in cpRelatedClass._attributes)
                                    {
                                        if (attribute.WhereVal == null || attribute.WhereVal.Length == 0)
                                        {
                                            continue;
                                        }
                                        
                                        if (!conditionsMet)
                                        {
                                            break;
                                        }

                                        int index = relatedObjectt.Fields.FindField(attribute.Name);
                                        if (index < 0) { continue; }

                                        string whereVal = attribute.WhereVal.Trim();
                                        string[] WhereVals = whereVal.Split(" ".ToCharArray());

                                        
                                        if (WhereVals.Length == 0) { continue; }

                                        string compareString = WhereVals[0];
                                        string compareValue = WhereVals[WhereVals.Length - 1];
                                        compareValue = compareValue.Trim("'\"".ToCharArray());

                                        switch (compareString)
                                        {
                                            case "=": if (!(relatedObjectt.get_Value(index).ToString() == compareValue)) { conditionsMet = false; } break;
                                            case "!=":
                                            case "<>": if (!(relatedObjectt.get_Value(index).ToString() != compareValue)) { conditionsMet = false; } break;
                                            default: continue;
                                        }
                                    }

                                    if (!conditionsMet)
                                    {
                                        continue;
                                    }

                                    if (!transferSet.Contains(cpRelatedClass))
                                    {
                                        transferSet.Add(new TableTransferList(cpRelatedClass, 
                                            cpRelatedClass.Attributes[cpRelatedClass._esriTable.OIDFieldName],  null));
                                    }
                                    // The related object's OID is added. Then its own related rows
                                    // are collected using the children of its class's entry in the
                                    // tree.
                                    transferSet[cpRelatedClass].AddKeyValue(relatedObjectt.OID);

                                    cpRelatedClass._PopulateRelatedOIDS(transferSet, relatedObjectt, relatedTablesToTransfer[GetTableNameFromDataset((IDataset)relatedObjectt.Class)].Children);


                                    // For attributed relationship classes that are loaded and
                                    // exported as tables, the OID of the relationship row itself
                                    // is added as well.
                                    if (relationshipClass.IsAttributed)
                                    {
                                        if (_database.Tables.Contains(GetTableNameFromDataset((IDataset)relationshipClass)))
                                        {
                                            ITable relationshipTable = _database.Tables[GetTableNameFromDataset((IDataset)relationshipClass)];
                                            if (relationshipTable is RelatedTable &&
                                                relationshipTable.Export)
                                            {
                                                if (!transferSet.Contains(relationshipTable))
                                                {
                                                    transferSet.Add(new TableTransferList(relationshipTable,
                                                        relationshipTable.Attributes[((RelatedTable)relationshipTable)._esriTable.OIDFieldName], null));
                                                }
                                                transferSet[relationshipTable].AddKeyValue(((IRow)relationship).OID);
                                            }
                                        }
                                    }
                                }

                                // Makes sure the related table is in the set even when obj had no
                                // related rows through this class.
                                if (!transferSet.Contains(cpRelatedClass))
                                {
									transferSet.Add(new TableTransferList(cpRelatedClass,
                                             cpRelatedClass.Attributes[cpRelatedClass._esriTable.OIDFieldName], null));
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Errors while walking one relationship class are swallowed, and
                                // its enumeration is always released. Errors outside that are
                                // wrapped with this table's name.
                                if (relateds != null)
                                {
                                    Marshal.FinalReleaseComObject(relateds);
                                    relateds = null;
                                }
                            }
                        }
                    }
                }
				catch (Exception e)
				{
					throw new Exception("Unexpected: Error finding related objects for table " + _name, e);
				}
			}
			#endregion

            #region merging

            public override string Description
            {
                get
                {
                    return "Related Table";
                }
                set { }
            }
            protected override RecordMergeResult MergeRowImp(TransferDefRow transferDefRow)
            {
                // Merges one incoming row. It decides between insert and update, writes inside one
                // edit operation, and reports data errors in the returned result instead of
                // throwing.
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    RecordMergeResult returnValue = null;
                    _database.ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { returnValue = MergeRowImp(transferDefRow); }));

                    return returnValue;
                }

                if (transferDefRow == null)
                {
                    // A null row is reported as an error result with "n/a" as its key.
                    return new RecordMergeResult(Database.QueryName, QueryName, KeyAttribute.QueryName, "n/a", null, RecordMergeType.Error, "Null row.");
                }

                // ## Data readers are not reset during a load, they might be holding hard locks on a destination database.
                CloseDataReaders();

                // The result starts with the database, table and key names and the row; MergeType
                // is decided below.
                RecordMergeResult mergeResult = new RecordMergeResult(Database.QueryName, QueryName, KeyAttribute.QueryName, null, transferDefRow);

                IRow row = null;
                IFeature feature = null;
                
                if (!transferDefRow.Contains(KeyAttribute) || transferDefRow.GetNativeValue(KeyAttribute) == null)
                {
                    // A row with no key value is always inserted.
                    mergeResult.MergeType = RecordMergeType.Insert;
                }
                else if (KeyAttribute.Name.Equals(_esriTable.OIDFieldName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (transferDefRow.FieldCreated)
                    {
                        mergeResult.Message = "OID primary key and record marked as field created. Forcing Insert.";
                        mergeResult.MergeType = RecordMergeType.Insert;
                    }
                    else
                    {
                        object oid = transferDefRow.GetNativeValue(KeyAttribute); int nativeOid = -1;

                        if (oid != null) { nativeOid = (int)oid; }

                        // A negative OID leaves row null, so the row is inserted later.
                        if (nativeOid >= 0)
                        {
                            mergeResult.SearchString = "ArcObjects: ITable.GetRow(" + nativeOid + ")";
                            mergeResult.PrimaryKeyValue = nativeOid.ToString();

                            try
                            {
                                // GetRow throws COMException for an OID that does not exist, which
                                // turns the merge into an insert.
                                row = _esriTable.GetRow(nativeOid);
                                mergeResult.MergeType = RecordMergeType.Update;
                            }
                            catch (COMException)
                            {
                                mergeResult.Message += "Row not found.";
                                mergeResult.MergeType = RecordMergeType.Insert;
                            }
                        }
                    }
                }
                else
                {
                    // Any other key is matched with a query built from the key's value, formatted
                    // by its type.
                    IQueryFilter query = new QueryFilter();
                    query.AddField(KeyAttribute.Name);


                    if (transferDefRow.GetNativeValue(KeyAttribute) == null)
                    {
                        query.WhereClause = KeyAttribute.QueryName + " IS NULL";
                    }
                    else
                    {
                        switch (KeyAttribute.MidaLiaDataType)
                        {
                            case GeoDbAttributeType.Char:
                            case GeoDbAttributeType.Memo:

                                // Text keys are quoted with embedded quotes doubled, so O'Brien
                                // becomes 'O''Brien'.
                                query.WhereClause = KeyAttribute.QueryName + " = '" + transferDefRow.GetNativeValue(KeyAttribute).ToString().Replace("'", "''") + "'";
                                break;

                            case GeoDbAttributeType.Logical:
                                // Logical keys compare on their first character only, so "True"
                                // becomes 'T'.
                                query.WhereClause = KeyAttribute.QueryName + " = '" + transferDefRow.GetNativeValue(KeyAttribute).ToString().Substring(0, 1).Replace("'", "''") + "'";
                                break;

                            case GeoDbAttributeType.Double:
                            case GeoDbAttributeType.Decimal:
                                query.WhereClause = KeyAttribute.QueryName + " = " + transferDefRow.GetNativeValue(KeyAttribute).ToString();
                                break;

                            case GeoDbAttributeType.Guid:
                            case GeoDbAttributeType.UniqueIdentifier:
                                // GUID keys are compared in lower case against both the braced and
                                // the bare form. Key text AB12 gives lower(KEY) = '{ab12}' OR
                                // lower(KEY) = 'ab12', using the lower-case function name from the
                                // workspace's SQL syntax.
                                ISQLSyntax sqlSyntax = (ISQLSyntax)((IDataset)_esriTable).Workspace;
                                string lowerFunction = sqlSyntax.GetFunctionName(esriSQLFunctionName.esriSQL_LOWER);
                                string guidValue = transferDefRow.GetMidaLiaValue(KeyAttribute).ToString().ToLower().Replace("'", "''");
                                query.WhereClause = lowerFunction + "(" + KeyAttribute.QueryName + ") = '{" + guidValue + "}'";
                                query.WhereClause = query.WhereClause + " OR " + lowerFunction + "(" + KeyAttribute.QueryName + ") = '" + guidValue + "'";
                                break;

                            default:
                                query.WhereClause = KeyAttribute.QueryName + " = " + transferDefRow.GetNativeValue(KeyAttribute).ToString();
                                break;
                        }
                    }

                    mergeResult.PrimaryKeyValue = transferDefRow.GetNativeValue(KeyAttribute).ToString();
                    mergeResult.SearchString = query.WhereClause;

                    // A non-recycling cursor, so each row it returns is a separate object.
                    ICursor cursor = _esriTable.Search(query, false);
                    try
                    {

                        row = cursor.NextRow();

                        // A single match becomes an update after the row is fetched again by OID.
                        // A second match with a different OID makes the merge an error, and
                        // nothing is written. No match means insert.
                        if (row != null)
                        {
                            int testRow = row.OID;
                            row = cursor.NextRow();

                            if (row == null)
                            {

                                row = _esriTable.GetRow(testRow);

                            }
                            else if (row.OID != testRow)
                            {
                                mergeResult.MergeType = RecordMergeType.Error;
                                mergeResult.Message += "Multiple records found.";
                                return mergeResult;
                            }

                            if (row != null)
                            {
                                mergeResult.MergeType = RecordMergeType.Update;
                            }
                        }
                        else
                        {
                            mergeResult.MergeType = RecordMergeType.Insert;
                        }
                    }
                    catch (Exception e)
                    {
                        // Search failures are reported as errors, and finally still releases the
                        // cursor.
                        mergeResult.MergeType = RecordMergeType.Error;
                        mergeResult.Message += "Exception searching for record. " + e.ToString();
                        return mergeResult;
                    }
                    finally
                    {
                        Marshal.FinalReleaseComObject(cursor);
                        cursor = null;
                    }
                }

                // If the row was inserted, it will get an OID, which will then cause a fatal error
                if (transferDefRow.Contains(_esriTable.OIDFieldName))
                {
                    transferDefRow.Remove(Attributes[_esriTable.OIDFieldName]);
                }

                // Insert/update the data.
                try
                {
                    // An edit operation needs the workspace to be in an edit session, which the
                    // database's StartTransaction opens.
                    _database._workspaceEdit.StartEditOperation();

                    if (row == null)
                    {
                        mergeResult.MergeType = RecordMergeType.Insert;

                        try
                        {
                            // Feature classes get a new feature, other tables a plain row; the new
                            // OID is added to the message.
                            if (_esriFeatureClass != null)
                            {
                                row = _esriFeatureClass.CreateFeature();
                            }
                            else
                            {
                                row = _esriTable.CreateRow();
                            }

                            mergeResult.Message = mergeResult.Message + " Inserted with OID = " + row.OID.ToString();
                        }
                        catch (Exception e)
                        {
                            mergeResult.MergeType = RecordMergeType.Error;
                            mergeResult.Message = "Could not create row in table.  Exception: " + e.ToString() + "\r\n" + mergeResult.Message;
                            return mergeResult;
                        }

                        if (KeyAttribute.Name.Equals(_esriTable.OIDFieldName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // When the key is the object ID, the row's key is replaced with the
                            // newly assigned OID, so later steps see the real value.
                            transferDefRow.UpdatePrimaryKey(row.OID);
                        }
                    }
                    else
                    {
                        mergeResult.Message += " Updating OID = " + row.OID + ".";
                    }

                    if (_esriFeatureClass != null && transferDefRow.Feature != null)
                    {
                        // The repair call on the feature mends invalid geometry in place and
                        // reports whether it changed anything.
                        if (transferDefRow.Feature.Fix())
                        {
                            mergeResult.Message += " Note: Feature had illegal geometry and has been repaired.";
                        }

                        // ## How should we handle matched rows without geometries in a featurelayer?
                        // ## we will insert the geometry or do nothing.
                        feature = _esriFeatureClass == null ? null : (IFeature)row;

                        // The shape is written only when the shape attribute is marked for
                        // merging. Otherwise an update keeps the stored geometry and an insert
                        // gets none.
                        if (feature != null && ShapeAttribute.Merge)
                        {
                            try
                            {
                                // Need to reproject from LLWGS84

                                byte[] binaryShape = transferDefRow.Feature.ExportBinary(BinaryFeatureFormat.XYZM, SpatialTransformationToApply);

                                IGeometry newGeometry = ImportGeometry(binaryShape);
                                // Projected only when this layer's reference is known and differs
                                // from the reference ImportGeometry assigned.
                                if (SpatialReferenceKnown && newGeometry.SpatialReference != _spatialReference)
                                {
                                    newGeometry.Project(_spatialReference);
                                }
                            
                                feature.Shape = newGeometry;
                            }
                            catch (Exception e)
                            {
                                mergeResult.Message = "Could not insert shape into feature class. Exception:\r\n" + e.ToString() + "\r\n" + mergeResult.Message;
                                mergeResult.MergeType = RecordMergeType.Error;

                                // On a shape failure the operation is aborted and ended before
                                // returning, so nothing from this row is stored.
                                _database._workspaceEdit.AbortEditOperation();
                                _database._workspaceEdit.StopEditOperation();
                                return mergeResult;
                            }
                        }
                    }

                    // Values are written after the shape and before Store, all within the same
                    // edit operation.
                    AssignRowValues(transferDefRow, row);

                    if (feature != null)
                    {
                        feature.Store();
                    }
                    else
                    {
                        row.Store();
                    }

                    // Ends the edit operation normally; the edit session itself stays open for the
                    // caller.
                    _database._workspaceEdit.StopEditOperation();
                }
                catch (COMException e)
                {
                    try
                    {
                        // An inserted row is deleted before the operation is aborted. Failures
                        // during this cleanup are ignored.
                        if (mergeResult.MergeType == RecordMergeType.Insert)
                        {
                            row.Delete();
                        }

                        _database._workspaceEdit.AbortEditOperation();
                        _database._workspaceEdit.StopEditOperation();
                    }
                    catch { }

                    mergeResult.MergeType = RecordMergeType.Error;

                    // The HRESULT selects a message. Codes not listed are shown in hexadecimal
                    // together with the exception text.
                    switch (e.ErrorCode)
                    {
                        case unchecked((int)(0x80040112)): 
                            mergeResult.Message = "Merge failed for this record.  Extension class not licensed for use.\r\n" + mergeResult.Message;
                            break;
                        case unchecked((int)(0x80040221)): 
                            mergeResult.Message = "Merge failed for this record.  Invalid geometry.\r\n" + mergeResult.Message;
                            break;
                        case unchecked((int)(0x80131500)): 
                            mergeResult.Message = "Merge failed for this record.  Coordinates out of bounds.\r\n" + mergeResult.Message;
                            break;
                        default: 
                            mergeResult.Message = String.Format("Merge failed for this record.  COM Exception Code: {0:x}\r\nException Text: {1}\r\n{2}",
                                e.ErrorCode, e.ToString(), mergeResult.Message); 
                            break;
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        if (mergeResult.MergeType == RecordMergeType.Insert)
                        {
                            row.Delete();
                        }

                        _database._workspaceEdit.AbortEditOperation();
                        _database._workspaceEdit.StopEditOperation();
                    }
                    catch { }

                    // Other failures get the exception text put in front of the message.
                    mergeResult.MergeType = RecordMergeType.Error;
                    mergeResult.Message = "Exception Merging: " + e.ToString() + "\r\n" + mergeResult.Message;
                }


                return mergeResult;
            }

            protected IGeometry ImportGeometry(byte[] shape)
            {
                // Uses the feature class's shape type, so this overload is only for feature
                // classes.
                return ImportGeometry(shape, _esriFeatureClass.ShapeType);
            }

            protected IGeometry ImportGeometry(byte[] shape, esriGeometryType type)
            {
                // Builds an ArcObjects geometry of the given type from an ArcObjects shape byte
                // buffer.
                IGeometry geometry;
                switch (type)
                {
                    case esriGeometryType.esriGeometryPoint:
                        geometry = new ESRI.ArcGIS.Geometry.Point();
                        break;
                    case esriGeometryType.esriGeometryMultipoint:
                        geometry = (IGeometry)new ESRI.ArcGIS.Geometry.Multipoint();
                        break;
                    case esriGeometryType.esriGeometryPolyline:
                        geometry = (IGeometry)new ESRI.ArcGIS.Geometry.Polyline();
                        break;
                    case esriGeometryType.esriGeometryPolygon:
                        geometry = (IGeometry)new ESRI.ArcGIS.Geometry.Polygon();
                        break;
                    // Only point, multipoint, polyline and polygon buffers are accepted.
                    default: throw new UnableToInsertOrUpdateDataException("Unknown layer type");
                }

                // Incoming coordinates are tagged as lat/long WGS84 when no spatial transformation
                // applies, and as this layer's reference otherwise. Callers project afterwards
                // when the tag differs from the layer's.
                geometry.SpatialReference = base.SpatialTransformationToApply == null ?
                    ArcDatabase.LLWgs84 :
                    _spatialReference;

                IESRIShape esriShape = (IESRIShape)geometry;

                int shapeLength = shape.Length;
                int wantShapeLength = shapeLength;

                // The import reports the byte count it used. If that differs from the buffer
                // length, the buffer is copied into one of the reported size (truncated or
                // zero-padded) and imported again; a 100-byte buffer reported as 96 is retried
                // with its first 96 bytes.
                esriShape.ImportFromESRIShape(ref shapeLength, ref shape[0]);

                if (shapeLength != wantShapeLength)
                {
                    byte[] newbuff = new byte[shapeLength];

                    System.Buffer.BlockCopy(shape, 0, newbuff, 0, Math.Min(shapeLength, wantShapeLength));
                    wantShapeLength = shapeLength;
                    esriShape.ImportFromESRIShape(ref shapeLength, ref newbuff[0]);
                }

                IGeometry returnValue;
                try
                {
                    // The result is a clone, so it stays valid after the shape object is released;
                    // the release in finally runs even if cloning throws.
                    returnValue = (IGeometry)((IClone)esriShape).Clone();
                }
                finally
                {
                    Marshal.FinalReleaseComObject(esriShape);
                }

                return returnValue;
            }
            #endregion

            #region IDatabaseRequiredLicense Members

            /// <summary>
            /// Editor is required for remote workspaces, for network classes that belong to a
            /// geometric network, and for classes in a topology. Everything else needs Reader.
            /// </summary>
            public ArcGisLicenseLevel RequiredLicenseLevel
            {
                get
                {
                    // Off the ArcObjects thread the level is computed there; Reader only holds the
                    // place until that run finishes.
                    if (!_database.ArcObjectsThread.IsCurrentThread)
                    {
                        ArcGisLicenseLevel returnValue = ArcGisLicenseLevel.Reader;
                        _database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { returnValue = RequiredLicenseLevel; }));

                        return returnValue;
                    }

                    if (((RelatedTable)this)._database._workspace.WorkspaceFactory.WorkspaceType == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                    {
                        return ArcGisLicenseLevel.Editor;
                    }

                    if (_esriFeatureClass == null)
                    {
                        return ArcGisLicenseLevel.Reader;
                    }

                    if ((_esriFeatureClass is INetworkClass && ((INetworkClass)_esriFeatureClass).GeometricNetwork != null) ||
                        (_esriFeatureClass is ITopologyClass && ((ITopologyClass)_esriFeatureClass).IsInTopology))
                    {
                        return ArcGisLicenseLevel.Editor;
                    }

                    return ArcGisLicenseLevel.Reader;
                }
            }

            #endregion

            #region Validation
            public override ValidationResult Validate()
            {
                // Adds ArcObjects-specific checks to the base validation. Tables not transferred
                // at all skip them.
                if (!_database.ArcObjectsThread.IsCurrentThread)
                {
                    ValidationResult returnValue = null;
                    _database.ArcObjectsThread.Invoke(
                        new DedicatedThreadTask(delegate { returnValue = Validate(); }));

                    return returnValue;
                }

                ValidationResult returnResult = base.Validate();

                if (this.TransferConfiguration == TransferFlags.None)
                {
                    return returnResult;
                }

                // Levels are compared as integers, so a merge fails validation when the
                // checked-out level ranks below the one this table needs.
                if (this.Merge && _database.Merge && (int)RequiredLicenseLevel > (int)ArcGisLicenseManager.CheckedOutLicenseLevel)
                {
                    returnResult.AddFailedMessage("Cannot merge table.  Requires an " + RequiredLicenseLevel.ToString() + " level license and the current license level is " + ArcGisLicenseManager.CheckedOutLicenseLevel.ToString() + ".",
                        "ESRI License Level", this);
                }

                // Without a known reference or a transformation, shapes are treated as lat/long
                // WGS84.
                if (_esriFeatureClass != null && !this.SpatialReferenceKnown && this.SpatialTransformationToApply == null)
                {
                    returnResult.AddWarning("Feature class " + _name + " does not have a defined projection, no spatial transformation specified.  Data assumed to be LL/WGS84.",
                        "Transfer Configuration", this);
                }

                if (_esriFeatureClass != null && this.GeoTransformation != null)
                {
                    returnResult.AddInformation("GeoTransformation applied: " + GeoTransformation.Name +
                        ". Direction going from native to WGS84: " + (this._geoTransformForwardToGeoDb ? "Forward" : "Reverse"), null, this);
                }

                // A DateTime key is a hard failure.
                if (base.KeyAttribute != null && base.KeyAttribute.DataType == typeof(DateTime))
                    {
                    returnResult.AddFailedMessage("Feature class " + _name + " uses a datetime field as its primary key.",
                        "Key Type", KeyAttribute);
                }
                // Tables without an object ID field fail, because every read and transfer list
                // here is keyed by OID.
                if (_esriTable.OIDFieldName == null || _esriTable.OIDFieldName.Length == 0 || _esriTable.FindField(_esriTable.OIDFieldName) < 0)
                {
                    returnResult.AddFailedMessage("Table does not have object ID field.  " + Configuration.OEM.ShortName + " cannot transfer tables without object IDs.",
                        null, this);
                }

                // Using the object ID as the merge key is allowed but reported as a warning.
                if (base.KeyAttribute != null &&  KeyAttribute.Name.Equals(_esriTable.OIDFieldName) && Merge)
                {
                    returnResult.AddWarning("Warning: Object ID Field used as merge key.", "Key Type", KeyAttribute);
                }

                // Only Table instances may use selection types other than All; other related
                // tables are reached only through relationships. Cropping by layer needs an
                // existing crop layer of polygon type that is not itself cropped by layer, so
                // Parcels cropped by Districts fails if Districts is cropped by Counties.
                if (!(this is Table) && SelectionType != SelectionType.All)
                {
                    returnResult.AddFailedMessage("Layers and Tables that are being cropped by relationship only must have their layer selection type set to 'All'.  Table: " + Name,
                        "Layer Selection Type", this);
                }
                else if (this.SelectionType == SelectionType.IntersectsLayer)
                {
                    if (this.CropLayer == null)
                    {
                        returnResult.AddFailedMessage("Could not find crop table: " + this.CropLayerName + " used to crop table " + this.Name,
                            "Crop By Layer Name", this);
                    }
                    else if ((CropLayer.Type & GeoDbTableType.Polygon2d) != GeoDbTableType.Polygon2d)
                    {
                        returnResult.AddFailedMessage("Crop table: " + this.CropLayerName + " used to crop table " + this.Name + " is of the incorrect table type.",
                            "Crop By Layer Name", this);
                    }
                    else if (this.CropLayer.SelectionType == SelectionType.IntersectsLayer)
                    {
                        returnResult.AddFailedMessage(Configuration.OEM.ShortName + " does not support nested cropping, Crop table: " + this.CropLayerName + " used to crop table " + this.Name + " is itself cropped.",
                            "Crop By Layer Name", this);
                    }
                }

                return returnResult;
            }

            #endregion

            #region Storing/loading

            public override XmlElement Save(XmlDocument document)
            {
                XmlElement returnElement = base.Save(document);

                // The transformation attributes are written only when a code is set, so a table
                // without one saves and loads without them.
                if (_geoTransformation != 0)
                {
                    returnElement.SetAttribute("GeoTransformation", _geoTransformation.ToString());
                    returnElement.SetAttribute("GeoTransformationForwardToGeoDb", _geoTransformForwardToGeoDb.ToString());
                }

                return returnElement;
            }

            public override void Load(XmlElement savedData)
            {
                // Base settings load first; then the two transformation attributes are parsed if
                // present. Parse throws on malformed text such as GeoTransformation="abc".
                base.Load(savedData);

                if (savedData == null) { return; }

                foreach (XmlAttribute attribute in savedData.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case "GeoTransformation":
                            _geoTransformation = Int32.Parse(attribute.Value);
                            break;
                        case "GeoTransformationForwardToGeoDb":
                            _geoTransformForwardToGeoDb = Boolean.Parse(attribute.Value);
                            break;
                    }
                }
            }

            #endregion



            /// <summary>
            /// Reads exported rows by object ID in blocks, with one cursor per block, and turns
            /// each row into a TransferDefRow. Cursors are opened and released on the ArcObjects
            /// thread.
            /// </summary>
            public class DataReader : GARRALIA.DataInterchange.Base.Database.Table.DataReader, IDataReader
            {
                protected ESRI.ArcGIS.Geodatabase.IFeatureCursor _readFeatureCursor;
                protected ESRI.ArcGIS.Geodatabase.ICursor _readTableCursor;
                protected RelatedTable _table;
                /// <summary>
                /// Index of the next block to open.
                /// </summary>
                private int _currentBlockIndex;
                /// <summary>
                /// The full OID list; NumRows reports its length.
                /// </summary>
                private readonly int[] _oidTransferList;
                /// <summary>
                /// The OID list cut into blocks of BLOCK_SIZE. With a block size of 2, OIDs 5, 7
                /// and 9 give [5, 7] and [9].
                /// </summary>
                private readonly List<int[]> _transferBlocks = new List<int[]>();
                
                /// <summary>
                /// Constructor is not to be directly accessible, and can only be instantiated
                /// by its owner table.
                /// </summary>
                /// <param name="table"></param>
                protected internal
                DataReader(RelatedTable table, int[] oidTransferList)
                {
                    // Both arguments are required; GetDataReader passes an empty array when it has
                    // no OIDs.
                    if (table == null || oidTransferList == null)
                    {
                        throw new ArgumentNullException("ArcDatabase::RelatedTable::DataReader Table or oidtransferlist is null");
                    }

                    try
                    {
                        _table = table;
                        _oidTransferList = oidTransferList;
                        List<int> priBuff = new List<int>();
                        foreach (int pri in oidTransferList)
                        {
                            priBuff.Add(pri);
                            if (priBuff.Count >= BLOCK_SIZE)
                            {
                                _transferBlocks.Add(priBuff.ToArray());
                                priBuff.Clear();
                            }
                        }

                        // The remainder shorter than a full block becomes the last block.
                        if (priBuff.Count > 0)
                        {
                            _transferBlocks.Add(priBuff.ToArray());
                        }

                        // Opens the first block, so the reader is ready for Next as soon as it
                        // exists.
                        Reset();
                    }
                    catch
                    {
                        Dispose();
                        throw;
                    }
                }

                protected override void Dispose(bool disposing)
                {
                    if (!_isDisposed)
                    {
                        base.Dispose(disposing);

                        try
                        {
                            // Disposal releases any open cursor; errors there are ignored.
                            ForceCursorRelease();
                        }
                        catch { }
                    }
                }

                /// <summary>
                /// Forcibly releases the cursor. This method is useful when attempting to free the cursor
                /// to edit the underlying data.
                /// </summary>
                public void ForceCursorRelease()
                {
                    // Releases whichever cursor is open and clears both fields, so Next returns
                    // false until NextBlock or Reset opens another.
                    if (!_table._database.ArcObjectsThread.IsCurrentThread)
                    {
                        _table._database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { ForceCursorRelease(); }));

                        return;
                    }

                    if (_readFeatureCursor != null)
                    {
                        Marshal.FinalReleaseComObject(_readFeatureCursor);
                    }

                    if (_readTableCursor != null)
                    {
                        Marshal.FinalReleaseComObject(_readTableCursor);
                    }

                    _readFeatureCursor = null;
                    _readTableCursor = null;
                }

                public override bool Next()
                {
                    if (!_table._database.ArcObjectsThread.IsCurrentThread)
                    {
                        bool returnValue = false;
                        _table._database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { returnValue = Next(); }));

                        return returnValue;
                    }

                    // At most one cursor is open at a time; NextBlock picks which kind from the
                    // dataset type.
                    if (this._readFeatureCursor != null)
                    {
                        IFeature feature = _readFeatureCursor.NextFeature();
                        if (feature == null)
                        {
                            // At the end of a block the next one is opened and reading continues.
                            // Once the blocks run out no cursor is open, and the recursive call
                            // returns false.
                            NextBlock();
                            return Next();
                        }

                        // The feature is passed as both feature and row, since a feature is also a
                        // row.
                        _transferDefRow = _GetTransferDefRow(feature, feature);

                        // A row that yields no values ends the read, because Next then returns
                        // false just as at the end of data.
                        if (_transferDefRow == null)
                        {
                            return false;
                        }

                        return true;
                    }
                    else if (_readTableCursor != null)
                    {
                        IRow row = _readTableCursor.NextRow();
                        if (row == null)
                        {
                            NextBlock();
                            return Next();
                        }

                        // Table rows have no feature, so null is passed for it.
                        _transferDefRow = _GetTransferDefRow(null, row);
                        if (_transferDefRow == null)
                        {
                            return false;
                        }

                        return true;
                    }

                    return false;
                }

                public override void Reset()
                {
                    if (!_table._database.ArcObjectsThread.IsCurrentThread)
                    {
                        _table._database.ArcObjectsThread.Invoke(new DedicatedThreadTask(Reset));
                        return;
                    }

                    this.ForceCursorRelease();
                    // An empty OID list opens nothing, so Next returns false straight away.
                    if (_oidTransferList.Length == 0)
                    {
                        return;
                    }

                    _currentBlockIndex = 0;
                    NextBlock();
                }

                private void NextBlock()
                {
                    if (!_table._database.ArcObjectsThread.IsCurrentThread)
                    {
                        _table._database.ArcObjectsThread.Invoke(new DedicatedThreadTask(NextBlock));
                        return;
                    }

                    // Any previous cursor is released before the next block is opened.
                    this.ForceCursorRelease();
                    if (_currentBlockIndex >= _transferBlocks.Count)
                    {
                        return;
                    }

                    try
                    {
                        // Feature classes read features, so shapes are available; tables and
                        // relationship classes read rows, and other types open nothing. The
                        // recycling cursors reuse one row object, so _GetTransferDefRow copies
                        // values out before the next fetch.
                        switch (_table._dataset.Type)
                        {
                            case esriDatasetType.esriDTFeatureClass:
                                _readFeatureCursor = _table._esriFeatureClass.GetFeatures(_transferBlocks[_currentBlockIndex++], true);
                                break;

                            case esriDatasetType.esriDTTable:
                            case esriDatasetType.esriDTRelationshipClass:
                                _readTableCursor = _table._esriTable.GetRows(_transferBlocks[_currentBlockIndex++], true);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // An open failure is wrapped with the table's qualified query name.
                        throw new Exception("Could not open datareader on table: " + _table.QualifiedQueryName, e);
                    }
                }

                public override int NumRows
                {
                    get
                    {
                        // The number of requested OIDs; OIDs no longer present in the table are
                        // not subtracted.
                        return _oidTransferList.Length;
                    }
                }

                #region GeoObject Creation Methods

                protected TransferDefRow _GetTransferDefRow(IFeature feature, IRow row)
                {
                    // Copies the exported attributes of the current row into a new TransferDefRow.
                    // feature is null for non-spatial reads.
                    TransferDefRow returnValue = new TransferDefRow();

                    foreach (IAttribute attribute in _table.ExportAttributes)
                    {
                        if (attribute is TempAttribute)
                        {
                            continue;
                        }

                        try
                        {
                            // The shape attribute becomes the row's Feature through _GetFeature,
                            // which needs a feature object.
                            if ( attribute.Equals(_table._shapeAttribute))
                            {
                                if (feature == null)
                                {
                                    throw new UnexpectedException("Shape attribute is defined for a non-spatial layer.");
                                }

                                    returnValue.Feature = _GetFeature(Table, feature);
                            }
                            else if (attribute.DataType == typeof(byte[]))
                            {
                                object myData = row.get_Value(attribute.Index);
                                // A null blob is normally exported as null.
                                if (myData is DBNull)
                                {
                                    byte[] nullBytes = null;

                                    // For attachment tables, a null blob is filled from the file
                                    // path when a file exists there. The path and blob are read
                                    // from the current record.
                                    if (_table.IsAttachmentTable)
                                    {
                                        // ## Determine if file exists
                                        IAttribute filepathAttribute = _table.Attributes[_table.AttachmentConfig.FilePathAttribute];
                                        // The file path comes from the configured attribute of the
                                        // same record; no bytes are read when no file exists at
                                        // that path.
                                        string filePath = Convert.ToString(row.get_Value(filepathAttribute.Index));
                                        bool fileExists = File.Exists(filePath);

                                        IAttribute blobAttribute = _table.Attributes[_table.AttachmentConfig.BlobAttribute];
                                        object blobValue = row.get_Value(blobAttribute.Index);
                                        byte[] blob = blobValue as byte[];
                                        // The stored blob may arrive as a memory blob stream and
                                        // is converted to bytes before the emptiness test.
                                        if (blobValue is IMemoryBlobStreamVariant)
                                        {
                                            object blobData;
                                            ((IMemoryBlobStreamVariant)blobValue).ExportToVariant(out blobData);
                                            blob = blobData as byte[];
                                        }

                                        // ## if the blob is empty, read the attachment from the file path
                                        if (  (blob == null || blob.Length == 0) && fileExists )
                                        {  
                                            nullBytes = File.ReadAllBytes(filePath); 
                                        }
                                    }
                                    returnValue.AddNativeValue(attribute, nullBytes);
                                    continue;
                                }
                                // Non-null blob fields arrive as memory blob streams and are
                                // exported as byte arrays.
                                IMemoryBlobStreamVariant streamVariant = (IMemoryBlobStreamVariant)myData;

                                object newWrapperedData;
                                streamVariant.ExportToVariant(out newWrapperedData);

                                byte[] bytes = (byte[])newWrapperedData;

                                returnValue.AddNativeValue(attribute, bytes);
                            }
                            else
                            {
                                // Other values are copied exactly as ArcObjects returns them.
                                returnValue.AddNativeValue(attribute, row.get_Value(attribute.Index));
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing attribute is logged with the table, the attribute and the
                            // OID, and left out of the row; the rest of the row still exports.
                            Logger.LogError(String.Format("Error exporting data.  Database: {0}, Table: {1}: Attribute: {2} ObjectID: {3}",
                                _table.Database.Name, _table.Name, attribute.Name,
                                row.HasOID ? row.OID.ToString() : "unknown"), e);
                        }
                    }

                    // An empty row gives null, which Next treats as the end of data.
                    if (returnValue.Count <= 0)
                    {
                        return null;
                    }

                    return returnValue;
                }

                internal static GARRALIA.GeoDb.Feature _GetFeature(ITable table, IFeature feature)
                {
                    // Converts an ArcObjects feature into the library's feature type, in lat/long
                    // WGS84 unless the table applies its own spatial transformation. A missing
                    // feature or shape gives an empty feature of the table's type rather than
                    // null.
                    if (feature == null || feature.Shape == null)
                    {
                        return new GARRALIA.GeoDb.Feature(table.Type);
                    }

                    // Works on a copy, so projecting never changes the feature object itself.
                    IESRIShape2 shape = (IESRIShape2)feature.ShapeCopy;

                    if (table.SpatialTransformationToApply == null)
                    {
                        ((IGeometry)shape).Project(LLWgs84);
                    }

                    // A projection that empties a non-empty shape means the data cannot be placed
                    // in lat/long WGS84, so reading fails.
                    if (feature.Shape.IsEmpty != ((IGeometry)shape).IsEmpty)
                    {
                        throw new InvalidOperationException("Feature reprojection resulted in empty geometry.  Please make sure that your data frame can be set to LL / WGS 84");
                    }

                    int size = shape.ESRIShapeSize;
                    int wantSize = size;

                    byte[] ESRIShapeBuffer = new byte[size];
                    // The export may report fewer bytes than the size estimate, in which case the
                    // buffer is trimmed to the reported size.
                    shape.ExportToESRIShapeEx2(64, ref size, out ESRIShapeBuffer[0]);

                    if (wantSize != size)
                    {
                        Array.Resize(ref ESRIShapeBuffer, size);
                    }

                    // The buffer is coerced to the table's geometry type and then imported with
                    // the table's transformation.
                    GARRALIA.GeoDb.Feature.CoerceShape(ESRIShapeBuffer, table.Type);
                    GARRALIA.GeoDb.Feature newFeature = new GARRALIA.GeoDb.Feature(table.Type);
                    newFeature.ImportBinary(BinaryFeatureFormat.XYZM, ESRIShapeBuffer, table.SpatialTransformationToApply);
                    return newFeature;
                }


                public override ITable Table
                {
                    get
                    {
                        return _table;
                    }
                }
                #endregion
            }
        }
    }
}
