// Stand-in for ArcObjects' ESRI.ArcGIS.Geodatabase, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack: no workspace factory is registered, so no workspace, table or
// cursor ever comes into being here. Query and spatial filters are plain data and can be created.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriDatasetType
    {
        esriDTAny = 1,
        esriDTFeatureDataset = 4,
        esriDTFeatureClass = 5,
        esriDTTable = 10,
        esriDTRelationshipClass = 11,
        esriDTRasterDataset = 12,
        esriDTRasterCatalog = 16,
    }

    public enum esriFeatureType
    {
        esriFTSimple = 1,
        esriFTSimpleJunction = 7,
        esriFTSimpleEdge = 8,
        esriFTComplexJunction = 9,
        esriFTComplexEdge = 10,
    }

    public enum esriFieldType
    {
        esriFieldTypeSmallInteger = 0,
        esriFieldTypeInteger = 1,
        esriFieldTypeSingle = 2,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7,
        esriFieldTypeBlob = 8,
        esriFieldTypeRaster = 9,
        esriFieldTypeGUID = 10,
        esriFieldTypeGlobalID = 11,
        esriFieldTypeXML = 12,
    }

    public enum esriSpatialRelEnum
    {
        esriSpatialRelUndefined = 0,
        esriSpatialRelIntersects = 1,
    }

    [Flags]
    public enum esriSQLPredicates
    {
        esriSQLPredicates_In = 0x100,
    }

    public enum esriConnectionDBMS
    {
        esriDBMS_Unknown = 0,
        esriDBMS_Oracle = 1,
        esriDBMS_Informix = 2,
        esriDBMS_SQLServer = 3,
        esriDBMS_DB2 = 4,
    }

    public interface IWorkspaceFactory
    {
        IWorkspace Open(IPropertySet ConnectionProperties, int hWnd);
        UID GetClassID();
        esriWorkspaceType WorkspaceType { get; }
    }

    public interface IWorkspace
    {
        IPropertySet ConnectionProperties { get; }
        IWorkspaceFactory WorkspaceFactory { get; }
        [IndexerName("Datasets")]
        IEnumDataset this[esriDatasetType DatasetType] { get; }
        IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType);
        string PathName { get; }
        esriWorkspaceType Type { get; }
        void ExecuteSQL(string sqlStmt);
    }

    public interface IFeatureWorkspace
    {
        ITable OpenTable(string Name);
        IFeatureClass OpenFeatureClass(string Name);
        IRelationshipClass OpenRelationshipClass(string Name);
    }

    public interface IWorkspaceEdit
    {
        void StartEditing(bool withUndoRedo);
        void StopEditing(bool saveEdits);
        void StartEditOperation();
        void StopEditOperation();
        void AbortEditOperation();
        bool IsBeingEdited();
    }

    public interface IMultiuserWorkspaceEdit
    {
        bool SupportsMultiuserEditSessionMode(esriMultiuserEditSessionMode mode);
        void StartMultiuserEditing(esriMultiuserEditSessionMode sessionMode);
    }

    public interface IVersionedWorkspace
    {
        IEnumVersionInfo Versions { get; }
        IVersion FindVersion(string Name);
    }

    public interface IVersionedWorkspace2 : IVersionedWorkspace { }

    public interface IVersion
    {
        string VersionName { get; }
        esriVersionAccess Access { get; set; }
        IVersion CreateVersion(string newName);
        void Delete();
    }

    public interface IVersionInfo
    {
        string VersionName { get; }
    }

    public interface IEnumVersionInfo
    {
        IVersionInfo Next();
        void Reset();
    }

    public interface IWorkspaceProperty
    {
        bool IsSupported { get; }
    }

    public interface IWorkspaceProperties2
    {
        [IndexerName("Property")]
        IWorkspaceProperty this[esriWorkspacePropertyGroupType propertyGroup, int PropertyType] { get; }
    }

    public interface IDatabaseConnectionInfo2
    {
        esriConnectionDBMS ConnectionDBMS { get; }
    }

    public interface ISQLSyntax
    {
        string GetFunctionName(esriSQLFunctionName sqlFunc);
        string GetSpecialCharacter(esriSQLSpecialCharacters sqlSC);
        IEnumBSTR GetKeywords();
        int GetSupportedPredicates();
    }

    public interface IDataset
    {
        string Name { get; }
        string BrowseName { get; set; }
        esriDatasetType Type { get; }
        IName FullName { get; }
        IWorkspace Workspace { get; }
    }

    public interface IEnumDataset
    {
        IDataset Next();
        void Reset();
    }

    public interface IDatasetName
    {
        string Name { get; set; }
        esriDatasetType Type { get; }
        IEnumDatasetName SubsetNames { get; }
    }

    public interface IEnumDatasetName
    {
        IDatasetName Next();
        void Reset();
    }

    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
        IEnvelope Extent { get; }
    }

    public interface IGeoDatasetSchemaEdit
    {
        bool CanAlterSpatialReference { get; }
        void AlterSpatialReference(ISpatialReference spatialReference);
    }

    public interface IField
    {
        string Name { get; }
        string AliasName { get; }
        esriFieldType Type { get; }
        int Length { get; }
        bool IsNullable { get; }
        bool Editable { get; }
        IDomain Domain { get; }
        IGeometryDef GeometryDef { get; }
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int Index);
        int FindField(string Name);
    }

    public interface IGeometryDef
    {
        esriGeometryType GeometryType { get; }
        bool HasM { get; }
        bool HasZ { get; }
        ISpatialReference SpatialReference { get; }
    }

    public interface IIndex
    {
        IFields Fields { get; }
        bool IsUnique { get; }
    }

    public interface IIndexes
    {
        int IndexCount { get; }
        [IndexerName("Index")]
        IIndex this[int Index] { get; }
    }

    public interface IDomain
    {
        string Name { get; set; }
        esriDomainType Type { get; }
    }

    public interface ICodedValueDomain : IDomain
    {
        int CodeCount { get; }
        string get_Name(int Index);
        object get_Value(int Index);
    }

    public interface IEnumSubtype
    {
        /// <summary>The next subtype's name (null at the end) and its code.</summary>
        string Next(out int SubtypeCode);
    }

    public interface ISubtypes
    {
        bool HasSubtype { get; }
        int SubtypeFieldIndex { get; }
        IEnumSubtype Subtypes { get; }
        IDomain get_Domain(int SubtypeCode, string FieldName);
    }

    public interface IClass
    {
        IFields Fields { get; }
        int FindField(string Name);
        bool HasOID { get; }
        string OIDFieldName { get; }
        IIndexes Indexes { get; }
    }

    public interface ITable : IClass
    {
        IRow CreateRow();
        IRow GetRow(int OID);
        ICursor GetRows(object oids, bool Recycling);
        ICursor Search(IQueryFilter QueryFilter, bool Recycling);
    }

    public interface IObjectClass : IClass
    {
        int ObjectClassID { get; }
        [IndexerName("RelationshipClasses")]
        IEnumRelationshipClass this[esriRelRole role] { get; }
    }

    public interface IFeatureClass : IObjectClass
    {
        esriGeometryType ShapeType { get; }
        esriFeatureType FeatureType { get; }
        string ShapeFieldName { get; }
        IFeature CreateFeature();
        IFeatureCursor GetFeatures(object fids, bool Recycling);
        IFeatureCursor Search(IQueryFilter filter, bool Recycling);
    }

    public interface IRow
    {
        IFields Fields { get; }
        bool HasOID { get; }
        int OID { get; }
        object get_Value(int Index);
        void set_Value(int Index, object Value);
        void Store();
        void Delete();
    }

    public interface IObject : IRow
    {
        IObjectClass Class { get; }
    }

    public interface IFeature : IObject
    {
        IGeometry Shape { get; set; }
        IGeometry ShapeCopy { get; }
    }

    public interface ICursor
    {
        IRow NextRow();
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
        string SubFields { get; set; }
        void AddField(string SubField);
    }

    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        string GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }

    [ComImport, Guid("FDFEBD95-ED75-11D0-9A95-080009EC734B"), CoClass(typeof(QueryFilterClass))]
    public interface QueryFilter : IQueryFilter { }

    /// <summary>A query filter: a where clause and the fields asked for.</summary>
    public class QueryFilterClass : QueryFilter
    {
        public string WhereClause { get; set; } = "";
        public string SubFields { get; set; } = "*";
        public void AddField(string SubField)
        {
            SubFields = SubFields == "*" || string.IsNullOrEmpty(SubFields) ? SubField : SubFields + "," + SubField;
        }
    }

    [ComImport, Guid("B4D8FA8D-7C71-11D0-87EF-080009EC732A"), CoClass(typeof(SpatialFilterClass))]
    public interface SpatialFilter : ISpatialFilter { }

    /// <summary>A query filter with a geometry and a spatial relation.</summary>
    public class SpatialFilterClass : QueryFilterClass, SpatialFilter
    {
        /// <summary>
        /// Here SpatialFilterClass derives from QueryFilterClass, so a spatial filter also passes a
        /// type test for QueryFilterClass, unlike the ArcObjects interop classes, which do not
        /// derive from one another.
        /// </summary>
        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
    }

    public interface IRelationshipClass
    {
        IObjectClass OriginClass { get; }
        IObjectClass DestinationClass { get; }
        bool IsAttributed { get; }
        string OriginPrimaryKey { get; }
        string OriginForeignKey { get; }
        IEnumRelationship GetRelationshipsForObject(IObject anObject);
    }

    public interface IEnumRelationshipClass
    {
        IRelationshipClass Next();
        void Reset();
    }

    public interface IRelationship
    {
        IObject OriginObject { get; }
        IObject DestinationObject { get; }
    }

    public interface IEnumRelationship
    {
        IRelationship Next();
    }

    public interface IGeometricNetwork { }

    public interface INetworkClass
    {
        IGeometricNetwork GeometricNetwork { get; }
    }

    public interface ITopologyClass
    {
        bool IsInTopology { get; }
    }

    public interface IEnumIDs
    {
        /// <summary>The next id, -1 at the end.</summary>
        int Next();
        void Reset();
    }

    public interface ISelectionSet
    {
        int Count { get; }
        IEnumIDs IDs { get; }
    }

    public interface IRaster { }

    public interface IRasterDataset
    {
        IRaster CreateDefaultRaster();
    }

    public interface IRasterCatalog { }

    public interface IRasterCatalogItem
    {
        IRasterDataset RasterDataset { get; }
    }

    public interface ISaveAs
    {
        IDataset SaveAs(string Name, IWorkspace Workspace, string Format);
    }
}
