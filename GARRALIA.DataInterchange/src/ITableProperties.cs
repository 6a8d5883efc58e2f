using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Project;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Schema, spatial and selection settings of a table that is transferred or merged.
    /// </summary>
    public interface ITableProperties
    {
        Database Database { get; }
        GeoDbTableType Type { get; set; }
        string TypeString { get; set; }
        string Description { get; }
        bool IsLookupTable { get; set; }
        int BytesPerRecord { get; }
        bool FlagIsSet(TableEditFlags flag);
        bool IsAttachmentTable { get; set; }
        AttachmentConfiguration AttachmentConfig { get; set; }
        
        IAttributeCollection Attributes { get; }
        /// <summary>
        /// Subsets of Attributes: the attributes that are merged, exported, or transferred without
        /// being spatial.
        /// </summary>
        IAttributeCollection MergeAttributes { get; }
        IAttributeCollection ExportAttributes { get; }
        IAttributeCollection NonSpatialTransferAttributes { get; }
        XformSpec SpatialTransformation { get; set; }
        /// <summary>
        /// SpatialTransformation is the configured transform; this property gives the one actually
        /// applied, so read this one when transferring.
        /// </summary>
        XformSpec SpatialTransformationToApply { get; }

        /// <summary>
        /// X, Y, Z and M attributes describe discrete point storage, while ShapeAttribute holds
        /// geometry; FeatureStorageType decides which of them are used.
        /// </summary>
        IAttribute XAttribute { get; set; }
        IAttribute YAttribute { get; set; }
        IAttribute ZAttribute { get; set; }
        IAttribute MAttribute { get; set; }
        IAttribute ShapeAttribute { get; set; }
        /// <summary>
        /// Each enum property here has a String twin for persistence, and both set the same value.
        /// </summary>
        FeatureStorageType FeatureStorageType { get; set; }
        string FeatureStorageTypeString { get; set; }
        BinaryFeatureFormat BinaryFeatureFormat { get; set; }
        string BinaryFeatureFormatString { get; set; }
        SelectionType SelectionType { get; set; }
        string SelectionTypeString { get; set; }
        /// <summary>
        /// Used when SelectionType is IntersectsLayer; CropLayer is resolved from this name.
        /// </summary>
        string CropLayerName { get; set; }
        ITable CropLayer { get; }
        string WhereClause { get; set; }
        /// <summary>
        /// Fills each filter placeholder with its stored placeholder value; GenerateWhereString
        /// substitutes the values supplied by the caller.
        /// </summary>
        string GenerateWhereStringWithPlaceholderValues();
        string GenerateWhereString(IDictionary<string, string> filterPlaceholderValues);

        IAttribute[] ValidShapeAttributes { get; }
        IAttributeCollection AutonumberAttributes { get; }
        IAttribute KeyAttribute { get; }
        /// <summary>
        /// Tables are merged in ascending MergeOrder, so tables that others depend on need a lower
        /// value.
        /// </summary>
        int MergeOrder { get; set; }

        TableTransferList GetSampleTransferList(int numRecords);
        TableTransferList GetFilteredTransferList(string filter);

        /// <summary>
        /// Retrieves a IDataReader that allows sequential access to a table.  Reads in data determined by the transferItems parameter.
        /// </summary>
        /// <remarks>
        /// Do not maintain open IDataReader objects in a non-exclusive fashion.  The database connection is established on-demand when this method
        /// is called; you should call this method whenever you need a new DataReader and dispose when you're done (like any other IDisposible).
        /// Calling Dispose on this object will release its connection for other processes.  
        /// NOTE: Multiple active readers on a single Table object is NOT SUPPORTED and MAY RESULT IN CORRUPTED DATA BEING READ.
        /// </remarks>
        /// <param name="transferItems">What data is to be read using the provided reader.</param>
        /// <returns>The properly initialized IDataReader object for this request.</returns>
        IDataReader GetDataReader(TableTransferList transferItems);

        RequiredSelectionCriteria RequiredSelectionCriteria { get; }

        /// <summary>
        /// Call UncacheSchema after a schema change so that the schema is read again.
        /// </summary>
        bool SchemaIsCached { get; }
        void UncacheSchema();

        MetadataAttribute[] AvailableMetadataAttributeTypes(GeoDbAttributeType attributeType, int length);
        bool IsValidMetadataAttributeType(MetadataAttribute attribute);

        bool UseSymbology { get; set; }
        TableSymbolProperties SymbolProperties { get; }

        string QualifiedCPName { get; }
        string UniqueInternalName { get; }
    }
}
