using System;
using System.Linq;
using GARRALIA.Util;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Holds strings used in serializing and deserializing side-generic properties of objects in
	/// this assembly, so that tools can load objects and manipulate properties
	/// on the objects without having a perfect internal grasp of what they're dealing with.
	/// </summary>
	public static class PropertyStrings
	{
		/// <summary>
		/// Gets the name of the property holding the name of the active product, built from
		/// the OEM short name.
		/// </summary>
		public static string MIDALIA_NAME
		{
			get
			{
				// The name depends on OEM.ShortName at run time, so it is a property rather than a
				// constant.
				return OEM.ShortName + " Name";
			}
		}
		/// <summary>
		/// These unlabelled names are keys for saved settings; changing a string breaks loading of
		/// settings saved under the old text.
		/// </summary>
		public const string PROJECT_NAME = "Project Name";
		public const string ESRI_LICENSE_LEVEL = "ESRI License Level";
		/// <summary>
		/// The doubled ampersand is part of the stored key text, so it must be kept as it is.
		/// </summary>
		public const string MM_LICENSE_LEVEL = "Miner && Miner License Level";
		public const string LINKED_PROJECTS = "Linked Projects";
		public const string SPLIT_ATTACHMENT_PROJECT = "Split Attachment Project";
		public const string CACHE_TABLES = "Cache Tables";
		public const string TRANSFER_CONFIG = "Transfer Configuration";
		/// <summary>
		/// Used in serializing connection strings to XML for transfer sets.
		/// </summary>
		public const string CONNECTION_STRING = "Connection String";

		/// <summary>
		/// Corresponds to GARRALIA.GeoDB.VersionedDatabase.VersionExportName.
		/// </summary>
		public const string VERSION_EXPORT = "Version to export from";
		/// <summary>
		/// Corresponds to GARRALIA.GeoDB.VersionedDatabase.VersionMergeName.
		/// </summary>
		public const string VERSION_MERGE = "Version to merge to";
		/// <summary>
		/// Corresponds to GARRALIA.GeoDB.VersionedDatabase.UseVersioning.
		/// </summary>
		public const string USE_VERSIONING = "Create Version for Each Download";
		/// <summary>
		/// Indicates whether the connection string for a database should be encrypted, or whether
		/// the connection string should be left as-is (un-encrypted).  Encryption is recommended
		/// for connection strings that include login columns.
		/// </summary>
		public const string ENCRYPT_CONNECTION_STRING = "Store Connection String Encrypted";
		/// <summary>
		/// Gets and sets whether this database will use default (non-versioned) editing mode.
		/// </summary>
		public const string USE_NON_VERSIONED_EDITING_MODE = "Use Non-Versioned Editing Mode";
		/// <summary>
		/// Gets the list of tables in a database that existed at the time the list was saved
		/// but did not exist when loading tables.
		/// </summary>
		public const string MISSING_TABLES = "Missing tables";
		/// <summary>
		/// Used in serializing and deserializing whether a <see cref="GARRALIA.GeoDb.Table"/> that
		/// is a <see cref="GARRALIA.GeoDb.FeatureClass"/> is a <see cref="GARRALIA.GeoDb.LocationTable"/>,
		/// a <see cref="GARRALIA.GeoDb.LineworkTable"/>, or a <see cref="GARRALIA.GeoDb.PolyTable"/>.
		/// </summary>
		public const string TABLE_TYPE = "Table Type";
		/// <summary>
		/// For exporting databases in folders, this indicates whether files that contain only
		/// metadata should be included in the output (<c>False</c>) 
		/// or discarded (<c>True</c>).  For most transfers this can be <c>True</c>, since in most
		/// cases schema-only files are a nuisance unless other tools need them to exist.  For backups, this
		/// should be <c>False</c> since otherwise strange things will happen when trying to import
		/// databases with no files in them.
		/// </summary>
		public const string IGNORE_SCHEMA_ONLY = "Ignore Schema Only";
		/// <summary>
		/// Used in serializing and deserializing what the data type of columns storing spatial
		/// properties in various relational databases, for various transfers containing
		/// spatial data.  The value should be one of <c>"WKB"</c>, <c>"WKT"</c>, as understood in many databases,
		/// or <c>"XY"</c>, <c>"XYZ"</c>, <c>"XYZM"</c>, as understood by Oracle.
		/// </summary>
		public const string STORAGE_FORMAT = "Storage Format";
		/// <summary>
		/// Used for Oracle to specify what column is used to store a feature's geometry,
		/// as opposed to the Object ID.
		/// </summary>
		public const string SHAPE_ATTR = "Geometry Attribute";
		/// <summary>
		/// Used for <c>System.Byte[]</c> columns that contain spatial data to specify the binary
		/// format of the geometry.  The value should be either <c>"WKB"</c> or <c>"XY"</c>.
		/// </summary>
		public const string BINARY_FORMAT = "Binary Format";
		/// <summary>
		/// For vertex tables, contains the name of the X coordinate column.
		/// </summary>
		public const string X_ATTR = "X-Attribute";
		/// <summary>
		/// For vertex tables, contains the name of the Y coordinate column.
		/// </summary>
		public const string Y_ATTR = "Y-Attribute";
		/// <summary>
		/// For vertex tables, contains the name of the Z coordinate column.
		/// </summary>
		public const string Z_ATTR = "Z-Attribute";
		/// <summary>
		/// For vertex tables, contains the name of the M coordinate column.
		/// </summary>
		public const string M_ATTR = "M-Attribute";
		/// <summary>
		/// In UI, corresponds to how a deliverable (set of output files) should be split into different files.
		/// </summary>
		public const string LYR_SELECT_TYPE = "Layer Selection Type";
		/// <summary>
		/// For Cropped-by-layers transfers, contains the name of the layer to use as a mask for a particular output file.
		/// </summary>
		public const string CROP_LYR_NAME = "Crop By Layer Name";
		/// <summary>
		/// In deserializing text symbols, the set of symbols to use.
		/// </summary>
		public const string SYMBOLS = "Symbols";
		/// <summary>
		/// In deliverables, stores a numeric array index that, in exported displayer files, controls the order in which
		/// layers are displayed, with largest values drawn <b>last</b> and therefore closer to the foreground.  For merges,
		/// this value corresponds to the sorting order (greatest first) used to determine which transferred value will
		/// be used when an attribute value is not null for more than one source row when it is being transferred to the
		/// same destination table.
		/// </summary>
		public const string MERGE_ORDER = "Merge Order Index";
		/// <summary>
		/// For server transfers, corresponds to the where clause of an attribute.
		/// </summary>
		public const string WHERE_CLAUSE = "Where Clause";		
		/// <summary>
		/// For server transfers, corresponds to the value saved in <see cref="WHERE_CLAUSE"/>, with
		/// any unsupported alias references removed or replaced.
		/// </summary>
		public const string EFFECTIVE_WHERE_CLAUSE = "Effective Where Clause";
		/// <summary>
		/// For Oracle attachments, stores whether this is an "advanced attachment" table; if so, then
		/// this table should hold file names in attributes as opposed to BLOBs.
		/// </summary>
		public const string IS_ATTACHMENT_TABLE = "Enable Advanced Attachment Config";
		/// <summary>
		/// For Advanced Attachments transferred as BLOBs, stores the name of the attribute from which the file name
		/// should be derived.
		/// </summary>
		public const string ATTACHMENT_FILENAME_ATTR = "Attachment File Name";
		/// <summary>
		/// For advanced attachments, stores the name of the attribute defining the file extension.
		/// </summary>
		public const string ATTACHMENT_EXTENSION_ATTR = "File Extension";
		/// <summary>
		/// For Oracle attachments, stores the name of the attribute containing the BLOB.
		/// </summary>
		public const string ATTACHMENT_BLOB_ATTR = "Blob Attribute";
		/// <summary>
		/// During transfers where attachments are saved out to BLOBs, stores the location where the
		/// attachments saved out will be saved.
		/// </summary>
		public const string ATTACHMENT_FOLDER_LOCATION = "BLOB Extraction Folder";
		/// <summary>
		/// For transfers where attachments are exported, stores the name of the attribute that will contain
		/// the full path to the attachment (including FilePrefix and subfolder) for advanced attachments.
		/// </summary>
		public const string ATTACHMENT_FILE_PATH_ATTR = "File Path Attribute";
		/// <summary>
		/// Alias of a column as displayed in client programs; corresponds to <see cref="GARRALIA.GeoDb.CDIAttribute.Alias"/>.
		/// </summary>
		public const string ALIAS = "Alias";
		/// <summary>
		/// Data type of column as type name in English.  Converted to UI as user friendly text.
		/// </summary>
		public const string DATA_TYPE = "Data Type";
		/// <summary>
		/// For attachment tables, this is an indicator of whether the ObjectId or GlobalId is used to match
		/// attachments to features.  Corresponds to the <see cref="GARRALIA.GeoDb.Table.AttachmentMatchKeyType"/>
		/// property.
		/// </summary>
		public const string KEY_TYPE = "Key Type";
		/// <summary>
		/// Whether a column is auto-incremented in its database; corresponds to
		/// <see cref="GARRALIA.GeoDb.CDIAttribute.IsAutoIncrement"/>.
		/// </summary>
		public const string AUTO_NUMBER = "Auto Number";
		/// <summary>
		/// Length of the column in characters (strings) or bytes (binary columns); corresponds to
		/// <see cref="GARRALIA.GeoDb.CDIAttribute.Length"/>.
		/// </summary>
		public const string LENGTH = "Length";
		/// <summary>
		/// In databases that care about the split between whole and fractional parts of decimals, corresponds
		/// to the second part of the decimal length.  Otherwise corresponds to the default decimal length
		/// of a column with type <c>System.Decimal</c>.
		/// </summary>
		public const string DEC_LENGTH = "Decimal Length";
		/// <summary>
		/// Indicates the default value for a column; corresponds to
		/// <see cref="GARRALIA.GeoDb.CDIAttribute.DefaultValue"/>.
		/// </summary>
		public const string DEFAULT_VALUE = "Default Value";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.CDIAttribute.SQLFilter"/>, as opposed to the detailed dictionary list in
		/// <see cref="GARRALIA.GeoDb.CDIAttribute.QueryFilter"/>.
		/// </summary>
		public const string SQL_FILTER = "SQL Filter";
		/// <summary>
		/// For combines and appends, corresponds to <see cref="GARRALIA.GeoDb.CDIAttribute.MergeSQL"/>.
		/// </summary>
		public const string MERGE_SQL = "Merge SQL";
		/// <summary>
		/// Stores the string representation of <see cref="GARRALIA.GeoDb.MetadataAttribute"/>, or <c>null</c>
		/// if the value doesn't exist.
		/// </summary>
		public const string METADATA_TYPE = "Metadata Type";
		/// <summary>
		/// When transferring attributes with <see cref="System.Boolean"/> to other columns
		/// with a different data type, indicates how to derive <see cref="System.Boolean"/>
		/// from the text in the other column.
		/// </summary>
		public const string TYPE_CONVERSION = "Type Conversion";
		/// <summary>
		/// When transferring attributes from another data type to a column of data type
		/// <see cref="System.Boolean"/>, and the converting column is blank and neither
		/// <see cref="TYPE_CONVERSION_DEFAULT_BOOLEAN_TRUE_POSSIBLE"/> nor
		/// <see cref="TYPE_CONVERSION_DEFAULT_BOOLEAN_FALSE_POSSIBLE"/> indicate the
		/// row should match the data, controls the value to use as the value of the
		/// boolean column.  If <c>True</c>, <c>True</c> is used; if <c>False</c>,
		/// <c>False</c>; if <c>Null</c>, the row is skipped.  Corresponds to
		/// <see cref="GARRALIA.GeoDb.TypeConversionDefinition.TrueDefault"/>.
		/// </summary>
		public const string TYPE_CONVERSION_DEFAULT_BOOLEAN_TRUE = "Default True Value";
		/// <summary>
		/// When transferring attributes from another data type to a column of data type
		/// <see cref="System.Boolean"/>, and the converting column is blank and neither
		/// <see cref="TYPE_CONVERSION_DEFAULT_BOOLEAN_TRUE_POSSIBLE"/> nor
		/// <see cref="TYPE_CONVERSION_DEFAULT_BOOLEAN_FALSE_POSSIBLE"/> indicate the
		/// row should match the data, controls the value to use as the value of the
		/// boolean column.  If <c>True</c>, <c>True</c> is used; if <c>False</c>,
		/// <c>False</c>; if <c>Null</c>, the row is skipped.  Corresponds to
		/// <see cref="GARRALIA.GeoDb.TypeConversionDefinition.FalseDefault"/>.
		/// </summary>
		public const string TYPE_CONVERSION_DEFAULT_BOOLEAN_FALSE = "Default False Value";
		/// <summary>
		/// When transferring attributes from another data type to a column of data type
		/// <see cref="System.Boolean"/>, specifies a comma-delimited list of strings
		/// that, when present in the converting column, should interpret the converting
		/// column as <c>True</c>.  Corresponds to
		/// <see cref="GARRALIA.GeoDb.TypeConversionDefinition.TrueValues"/>.
		/// </summary>
		public const string TYPE_CONVERSION_DEFAULT_BOOLEAN_TRUE_POSSIBLE = "Possible True Values";
		/// <summary>
		/// When transferring attributes from another data type to a column of data type
		/// <see cref="System.Boolean"/>, specifies a comma-delimited list of strings
		/// that, when present in the converting column, should interpret the converting
		/// column as <c>False</c>.  Corresponds to
		/// <see cref="GARRALIA.GeoDb.TypeConversionDefinition.FalseValues"/>.
		/// </summary>
		public const string TYPE_CONVERSION_DEFAULT_BOOLEAN_FALSE_POSSIBLE = "Possible False Values";
		/// <summary>
		/// When tables retrieved from a source are added to a transfer, each table may contain a
		/// column that, if not <c>Null</c> at time of transfer, contains the cartographic symbol
		/// of that feature; this property indicates the column containing that value so the
		/// symbol can be transferred as well.
		/// </summary>
		public const string SYMBOL_ATTR = "Symbol Attribute";
		/// <summary>
		/// For raster transfers, stores the compression on the output file; corresponds to
		/// <see cref="GARRALIA.GeoDb.RasterDataExport.CompressionQuality"/>.
		/// </summary>
		public const string QUALITY = "Compression";
		/// <summary>
		/// For roles, stores the name of the role itself; corresponds to <see cref="GARRALIA.GeoDb.Role.Name"/>.
		/// </summary>
		public const string ROLE_NAME = "Name";
		/// <summary>
		/// For roles, corresponds to <see cref="GARRALIA.GeoDb.Role.ReadOnlyData"/>.
		/// </summary>
		public const string RO_DATA = "Read Only Data";
		/// <summary>
		/// For roles, corresponds to <see cref="GARRALIA.GeoDb.Role.ReadOnlySpatialData"/>.
		/// </summary>
		public const string SPATIAL_RO_DATA = "Spatial Read Only Data";
		/// <summary>
		/// For roles, corresponds to <see cref="GARRALIA.GeoDb.Role.ReadOnlySchema"/>.
		/// </summary>
		public const string RO_SCHEMA = "Read Only Schema";
		/// <summary>
		/// For roles, corresponds to <see cref="GARRALIA.GeoDb.Role.DisableInsert"/>.
		/// </summary>
		public const string DISABLE_PLUS = "Disable + Button";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.FormsLibrary"/>.
		/// </summary>
		public const string FORMS_LIBRARY = "Forms Library";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.Visible"/>.
		/// </summary>
		public const string VISIBLE = "Visible";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.DisplayThreshold"/>.
		/// </summary>
		public const string DISPLAY_THRESHOLD = "Display Threshold";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LowerDisplayThreshold"/>.
		/// </summary>
		public const string LOWER_DISPLAY_THRESHOLD = "Lower Display Threshold";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.ShowLabels"/>.
		/// </summary>
		public const string SHOW_LABELS = "Show Labels";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LabelAttribute"/>.
		/// </summary>
		public const string LABEL_ATTR = "Label Attribute";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LabelThreshold"/>.
		/// </summary>
		public const string LABEL_THRESHOLD = "Label Threshold";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LineWidth"/>.
		/// </summary>
		public const string LINE_WIDTH = "Line / Border Width";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LineStyle"/>.
		/// </summary>
		public const string LINE_STYLE = "Line Style";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.LineColor"/>.
		/// </summary>
		public const string LINE_COLOR = "Line Color";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.FillPolygons"/>.
		/// </summary>
		public const string FILL_POLY = "Fill";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.PolygonColor"/>.
		/// </summary>
		public const string POLY_COLOR = "Fill Color";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryAttribute"/>.
		/// </summary>
		public const string SUMMARY_ATTR = "Summary Attribute";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryColumnWidth"/>.
		/// </summary>
		public const string SUMMARY_ATTR_WIDTH = "Summary Column Width";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.Multiselectable"/>.
		/// </summary>
		public const string MULTISELECTABLE = "Include in Multi-Layer Identify";
		/// <summary>
		/// This key has no matching documented member. Its text is still a stored key and must stay
		/// stable.
		/// </summary>
		public const string MULTISELECTABLE_BY_PROX = "Include in Multi-Layer Proximity Search";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.CaseSensitiveFiltering"/>.
		/// </summary>
		public const string CASE_SENSITIVE_FILTERING = "Case Sensitive Filtering";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.UndergroundAsset"/>.
		/// </summary>
		public const string UNDERGROUND_ASSET = "Underground Asset";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryFilter"/>.
		/// </summary>
		public const string SUMMARY_FILTER = "Summary Filter";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryFilterMax"/>.
		/// </summary>
		public const string SUMMARY_FILTER_MAX = "Summary Filter Max";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryFilterType"/>.
		/// </summary>
		public const string SUMMARY_FILTER_TYPE = "Summary Filter Type";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummarySortColIndex"/>.
		/// </summary>
		public const string SUMMARY_SORT_COL_INDEX = "Sort Column Index";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummarySortMode"/>.
		/// </summary>
		public const string SUMMARY_SORT_MODE = "Sort Mode";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.ProximityDistanceUnits"/>.
		/// </summary>
		public const string PROXIMITY_DISTANCE_UNITS = "Proximity Filter Distance Units";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.ProximityDistance"/>.
		/// </summary>
		public const string PROXIMITY_DISTANCE = "Proximity Filter Distance";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.ShowFilterTab"/>.
		/// </summary>
		public const string SHOW_FILTER_TAB = "Show Filter Tab";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.ShowColumnsTab"/>.
		/// </summary>
		public const string SHOW_COLUMNS_TAB = "Show Columns Tab";
		/// <summary>
		/// For forms, corresponds to <see cref="GARRALIA.GeoDb.Dataset.DefaultSummaryFormName"/>.
		/// </summary>
		public const string DEFAULT_SUMMARY_FORM = "Default Summary Form";
		/// <summary>
		/// For forms, corresponds to <see cref="GARRALIA.GeoDb.Dataset.SummaryFormQueries"/>.
		/// </summary>
		public const string SUMMARY_FORM_QUERIES = "Summary Queries";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.AutoCalcMeasure"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.AutoCalcMeasurePersonal"/>.
		/// </summary>
		public const string AUTO_CALC_MEASURE = "Auto measure line";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.Measure3D"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.Measure3DPersonal"/>.
		/// </summary>
		public const string MEASURE_3D = "Measure in 3-d";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.DisplayMeasurePrompt"/>.
		/// </summary>
		public const string DISPLAY_MEASURE = "Prompt for Measure";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.MeasureIsContinuous"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.MeasureIsContinuousPersonal"/>.
		/// </summary>
		public const string MEASURE_IS = "Measure is";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.MeasureUnits"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.MeasureUnitsPersonal"/>.
		/// </summary>
		public const string MEASURE_UNITS = "Measure units";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.MeasureStartsAtZero"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.MeasureStartsAtZeroPersonal"/>.
		/// </summary>
		public const string MEASURE_STARTS_AT_ZERO = "Measure Starts at Zero";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Attribute.QueryDatabaseName"/>.
		/// </summary>
		public const string QUERY_DATABASE = "Query Database";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Attribute.QueryTableName"/>.
		/// </summary>
		public const string QUERY_TABLE = "Query Table";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Attribute.QueryAttributeName"/>.
		/// </summary>
		public const string DISPLAY_ATTRIBUTE = "Display Attribute";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Attribute.QueryStoreAttributeName"/>.
		/// </summary>
		public const string STORE_ATTRIBUTE = "Store Attribute";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Attribute.QueryFilter"/>.
		/// </summary>
		public const string TABLE_FILTER = "Table Filter";
		/// <summary>
		/// Corresponds to a value that indicates whether features can be deleted (<see cref="GARRALIA.GeoDb.Dataset.DisableFeatureDeletePersonal"/>
		/// and <see cref="GARRALIA.GeoDb.Dataset.DisableFeatureDelete"/>).
		/// </summary>
		public const string DISABLE_FEATURE_DELETE = "Disable Feature Delete";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.DisableFeatureMovePersonal"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.DisableFeatureMove"/>.
		/// </summary>
		public const string DISABLE_FEATURE_MOVE = "Disable Feature Move";
		/// <summary>
		/// Corresponds to <see cref="GARRALIA.GeoDb.Dataset.DisableFeatureRotationPersonal"/> and
		/// <see cref="GARRALIA.GeoDb.Dataset.DisableFeatureRotation"/>.
		/// </summary>
		public const string DISABLE_FEATURE_ROTATE = "Disable Feature Rotate";
		/// <summary>
		/// Indicates whether symbol settings and fonts should be transferred to the destination
		/// product, whose name is taken from the OEM short name.
		/// </summary>
		public static string ENABLE_SYMBOLS
		{
			get
			{
				// The text changes with OEM.ShortName, so settings saved under one OEM name will
				// not match the key under another.
				return "Transfer Symbol Settings and Fonts to " + OEM.ShortName;
			}
		}
	}
}
