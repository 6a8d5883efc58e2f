/*
 * Describes one source table inside a Database for the transfer-and-merge process: which
 * attributes it carries, how its geometry is stored (discrete X/Y/Z/M columns, one shape column,
 * or none), how its records are selected and filtered, and how it is exported to and merged back
 * from a GeoDb table. Most setters raise _isChangedFromAutoScan, which decides whether Save writes
 * the full settings. Setters also clear any geometry fields that conflict with a new type, storage
 * type or coordinate choice. Export runs through a per-table AsyncMethodWrapper that Database's
 * export calls in turn, and merging walks the GeoDb table's modified records, handing each as a
 * TransferDefRow to the subclass's MergeRowImp. StaticTable supplies an in-memory, export-only
 * implementation whose rows are added in code and read through its own DataReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Project;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.Base
{
	public abstract partial class Database
	{
        #region Inner Classes (3)

		public abstract class Table : TransferMergeItem, ITable, ISpatialXformable, IPersistable, IValidate, IDisposable
		{
			#region Fields (2)

			/// <summary>
			/// Element name written by Save; Database.Load matches child elements named "Table" and
			/// hands each to the existing table with the same Name.
			/// </summary>
			public const String XML_ELEMENT_NAME = "Table";

			private GeoDbTableType _type;
			/// <summary>
			/// The attachment configuration only counts while _isAttachmentTable is true, because
			/// the AttachmentConfig getter returns null otherwise.
			/// </summary>
			protected internal bool _isLookupTable;
			protected internal bool _isAttachmentTable;
			protected internal AttachmentConfiguration _attachmentConfiguration;
			protected TableEditFlags _flags;
			/// <summary>
			/// Created once in the constructor and never replaced; subclasses and Load add members
			/// to it, and Load resolves the geometry fields below by name through this collection.
			/// </summary>
			protected internal readonly IAttributeCollection _attributes;
			protected int _mergeOrder;
			protected string _whereClause;
			/// <summary>
			/// The four discrete coordinate fields and _shapeAttribute are kept apart by the
			/// setters: assigning any discrete coordinate drops the shape attribute, and assigning
			/// a shape attribute drops all four coordinates.
			/// </summary>
			protected internal IAttribute _xAttribute;
			protected internal IAttribute _yAttribute;
			protected internal IAttribute _zAttribute;
			protected internal IAttribute _mAttribute;
			protected internal IAttribute _shapeAttribute;
			protected FeatureStorageType _featureStorageType;
			protected SelectionType _selectionType;
			protected bool _useSymbology;
			protected TableSymbolProperties _symbolProperties;
			protected XformSpec _spatialTransformation;
			/// <summary>
			/// Wraps ExportToDbTableImp so callers can run the export with progress, cancellation
			/// and an instance id; exposed through ExportToDbTable.
			/// </summary>
			private readonly AsyncMethodWrapper<Int32, ExportTableArgs> _exportToDbTable;

			protected Boolean _isDisposed;

			protected string _cropLayerName;

			/// <summary>
			/// Default binary layout, also restored when BinaryFeatureFormatString receives an
			/// empty string.
			/// </summary>
			protected GARRALIA.GeoDb.BinaryFeatureFormat _binaryFeatureFormat = GARRALIA.GeoDb.BinaryFeatureFormat.MidaLiaDirect;

			#endregion Fields 

			#region Properties (44)

			/// <summary>
			/// 
			/// </summary>
			public abstract Database Database { get; protected set; }

			/// <summary>
			/// 
			/// </summary>
			public override String QualifiedQueryName { get { return this.Database.QualifiedQueryName + '.' + this.QueryName; } }
			/// <summary>
			/// Prefixes the database's CP name and a dot, so database "Survey" and table "Parcels"
			/// give "Survey.Parcels". UniqueInternalName below uses the raw Names in brackets
			/// instead, such as "[Survey].[dbo.Parcels]". That form is the key CropLayer uses to
			/// find a crop table.
			/// </summary>
			public String QualifiedCPName { get { return this.Database.CPName + '.' + this.CPName; } }

			/// <summary>
			/// Unique internal name.  For when the TransferDef is open, but _TempTables table name is just the QueryName and may be duplicated.
			/// </summary>
			public String UniqueInternalName { get { return string.Format("[{0}].[{1}]", Database.Name, this.Name); } }

			/// <summary>
			/// 
			/// </summary>
			public override String CPName
			{
				get { return base.CPName; }
				set
				{

					// Before the new name is stored, each TransferDef role that contains this
					// table gets its friendly name updated, but only if the friendly name still
					// equals the old CPName or the raw Name; any other friendly name is left as it
					// is. This reads _cpName before base.CPName assigns the new value, so the
					// order of these steps matters.
					foreach (Role role in Database.TransferDef.Roles)
					{
						if (role.Contains(this))
						{
							if (role[this].FriendlyName == this._cpName || role[this].FriendlyName == this._name)
							{
								role[this].FriendlyName = value;
							}
						}
					}

					base.CPName = value;
				}
			}
			public override IComparable ComparableParent { get { return this.Database; } }
			public abstract string Description { get; set; }

			/// <summary>
			/// Like most setters here, this marks the table as changed from the automatic scan,
			/// which makes Save write the full set of table settings rather than only the name.
			/// </summary>
			public String WhereClause
			{
				get { return _whereClause; }
				set
				{
					this._isChangedFromAutoScan = true;
					_whereClause = value;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public int MergeOrder
			{
				get { return _mergeOrder; }
				set
				{
					this._isChangedFromAutoScan = true;
					_mergeOrder = value;
				}
			}

			/// <summary>
			/// Sets the type without the CanModifyTypeAndGeometry check that Type applies, so it
			/// can be used on tables whose flags lock geometry, as StaticTable's copy constructor
			/// does. It also clears geometry attributes that the new type cannot use and keeps the
			/// TransferDef's z-order list in step.
			/// </summary>
			protected GeoDbTableType ProtectedType
			{
				get { return this.Type; }
				set
				{
					this._type = value;
					switch (this._type)
					{
						case GeoDbTableType.GeoDb_nonDataTable:
							// No type -- nullify all geometry attributes
							this._featureStorageType = FeatureStorageType.None;
							this._xAttribute = null;
							this._yAttribute = null;
							this._zAttribute = null;
							this._mAttribute = null;
							this._shapeAttribute = null;
							break;

						// A point table with measures keeps X, Y and M but loses any Z column.
						// Multipoint, line and area types, with or without Z or M, clear all four
						// discrete coordinates. Values not listed keep their attributes as they
						// are.
						case GeoDbTableType.GeoDb_pointTable | GeoDbTableType.GeoDb_mTable:
							this._zAttribute = null;
							break;
						case GeoDbTableType.GeoDb_multiPointTable:
						case GeoDbTableType.GeoDb_multiPointTable | GeoDbTableType.GeoDb_ZTable:
						case GeoDbTableType.GeoDb_multiPointTable | GeoDbTableType.GeoDb_mTable:
						case GeoDbTableType.GeoDb_lineTable:
						case GeoDbTableType.GeoDb_lineTable | GeoDbTableType.GeoDb_ZTable:
						case GeoDbTableType.GeoDb_lineTable | GeoDbTableType.GeoDb_mTable:
						case GeoDbTableType.GeoDb_areaTable:
						case GeoDbTableType.GeoDb_areaTable | GeoDbTableType.GeoDb_ZTable:
						case GeoDbTableType.GeoDb_areaTable | GeoDbTableType.GeoDb_mTable:
							this._xAttribute = null;
							this._yAttribute = null;
							this._zAttribute = null;
							this._mAttribute = null;
							break;
					}

					//if there is no shape/geometry, this toplevel asserts shape zOrder exclusion
					if (this.Database.TransferDef != null)
					{
						// A type value of zero takes the table out of the TransferDef's z-order,
						// and any other value adds it once. The Contains checks avoid removing an
						// absent entry or adding a duplicate. The whole step is skipped when the
						// database has no TransferDef.
						if (value == 0)
						{
							if (this.Database.TransferDef.ZOrder.Contains(this)) this.Database.TransferDef.RemoveFromZOrder(this);
						}
						else
						{
							if (!this.Database.TransferDef.ZOrder.Contains(this)) this.Database.TransferDef.AddToZOrder(this);
						}
					}

					_isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// 
			/// </summary>
			public GeoDbTableType Type
			{
				get { return this._type; }
				set
				{
					// The non-data type is always accepted, since it only removes geometry. Any
					// other type needs the CanModifyTypeAndGeometry flag, otherwise
					// InvalidOperationException is thrown before anything changes.
					if (value != GeoDbTableType.GeoDb_nonDataTable && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");

					this.ProtectedType = value;
				}
			}

			public String TypeString
			{
				get { return Enum.GetName(typeof(GeoDbTableType), _type); }
				set
				{
					// Matches an enum name exactly and case-sensitively, such as
					// "GeoDb_lineTable"; text with no match is ignored and the type stays
					// unchanged. A match goes through Type, so the flag check still applies.
					foreach (GeoDbTableType type in Enum.GetValues(typeof(GeoDbTableType)))
					{
						if (value == Enum.GetName(typeof(GeoDbTableType), type))
						{
							this.Type = type;
							break;
						}
					}
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public Boolean IsLookupTable
			{
				get { return _isLookupTable; }
				set
				{
					this._isChangedFromAutoScan = true;
					_isLookupTable = value;
				}
			}

			public Boolean IsAttachmentTable
			{
				get { return _isAttachmentTable; }
				set
				{
					this._isChangedFromAutoScan = true;
					_isAttachmentTable = value;
					// Turning the flag on creates a default AttachmentConfiguration only when none
					// is set. Turning it off discards the configuration, so re-enabling it later
					// starts from defaults.
					if (value && this.AttachmentConfig == null)
						this.AttachmentConfig = new AttachmentConfiguration();
					else if (!value) _attachmentConfiguration = null;
				}
			}

			public AttachmentConfiguration AttachmentConfig
			{
				get
				{
					// Returns null for a non-attachment table even when a configuration sits in
					// the field. MergeDbTable and Save test this for null, so they ignore
					// attachment settings on other tables.
					if (!this.IsAttachmentTable) return null;

					return _attachmentConfiguration;
				}
				set
				{
					this._isChangedFromAutoScan = true;
					_attachmentConfiguration = value;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="flag"></param>
			/// <returns></returns>
			public Boolean FlagIsSet(TableEditFlags flag)
			{
				// True only when every bit of flag is set; a combined flag needs all of its bits,
				// and a zero flag is always reported as set.
				return (this._flags & flag) == flag;
			}

			/// <summary>
			/// 
			/// </summary>
			public TableEditFlags Flags
			{
				get { return this._flags; }
				set
				{
					this._isChangedFromAutoScan = true;
					_flags = value;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public IAttributeCollection Attributes
			{
				get { return this._attributes; }
			}
			public IAttributeCollection MergeAttributes
			{
				get
				{
					// These filtered views (merge, export, non-spatial export, autonumber) build a
					// new collection on every call, in the order of _attributes. Adding to a
					// returned collection does not add to the table.
					IAttributeCollection mergeAttrs = new AttributeCollection();
					foreach (IAttribute attr in _attributes)
					{
						if (attr.Merge) mergeAttrs.Add(attr);
					}

					return mergeAttrs;
				}
			}
			public IAttributeCollection ExportAttributes
			{
				get
				{
					IAttributeCollection exportAttrs = new AttributeCollection();
					foreach (IAttribute attr in _attributes)
					{
						if (attr.Export)
							exportAttrs.Add(attr);
					}

					return exportAttrs;
				}
			}
			public IAttributeCollection NonSpatialTransferAttributes
			{
				get
				{
					IAttributeCollection exportAttrs = new AttributeCollection();
					foreach (IAttribute attr in _attributes)
					{
						if (attr.Export && attr.SpatialAttributeType == SpatialAttributeType.None)
							exportAttrs.Add(attr);
					}
					return exportAttrs;
				}
			}

			public IAttributeCollection AutonumberAttributes
			{
				get
				{
					IAttributeCollection autonumberAttributes = new AttributeCollection();
					foreach (IAttribute attr in _attributes)
					{
						if (attr.IsAutoIncrement)
							autonumberAttributes.Add(attr);
					}
					return autonumberAttributes;
				}
			}
			public IAttribute KeyAttribute
			{
				get
				{
					//Attempt to return primary key first:
					IAttribute autonumberAttribute = null;
					// The first PrimaryKey attribute is returned at once. Without one, the last
					// Autonumber attribute seen is returned, or null if there is neither. For
					// [Autonumber A, PrimaryKey B, Autonumber C] the result is B; for [Autonumber
					// A, Autonumber C] it is C.
					foreach (IAttribute attr in _attributes)
					{
						if (attr.KeyType == GeoDbKeyType.PrimaryKey)
							return attr;

						if (attr.KeyType == GeoDbKeyType.Autonumber)
							autonumberAttribute = attr;
					}
					return autonumberAttribute;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public IAttribute XAttribute
			{
				get { return this._xAttribute; }
				set
				{
					// Clearing with null is always allowed; a non-null value needs
					// CanModifyTypeAndGeometry. Any assignment, even of null, switches storage to
					// Discrete and drops the shape attribute. The chosen column is also forced to
					// export and merge. Y, Z and M follow the same rules.
					if (value != null && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");

					this._xAttribute = value;

					this._shapeAttribute = null;
					this._featureStorageType = FeatureStorageType.Discrete;

					if (this._xAttribute != null)
					{
						this._xAttribute.Export = true;
						this._xAttribute.Merge = true;
					}
					this._isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// 
			/// </summary>
			public IAttribute YAttribute
			{
				get { return this._yAttribute; }
				set
				{
					if (value != null && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");

					this._yAttribute = value;

					this._shapeAttribute = null;
					this._featureStorageType = FeatureStorageType.Discrete;

					if (this._yAttribute != null)
					{
						this._yAttribute.Export = true;
						this._yAttribute.Merge = true;
					}
					this._isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// 
			/// </summary>
			public IAttribute ZAttribute
			{
				get { return this._zAttribute; }
				set
				{
					if (value != null && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");

					this._zAttribute = value;

					this._shapeAttribute = null;
					this._featureStorageType = FeatureStorageType.Discrete;

					if (this._zAttribute != null)
					{
						this._zAttribute.Export = true;
						this._zAttribute.Merge = true;
					}
					this._isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// 
			/// </summary>
			public IAttribute MAttribute
			{
				get { return this._mAttribute; }
				set
				{
					if (value != null && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");

					this._mAttribute = value;

					this._shapeAttribute = null;
					this._featureStorageType = FeatureStorageType.Discrete;

					if (this._mAttribute != null)
					{
						this._mAttribute.Export = true;
						this._mAttribute.Merge = true;
					}
					this._isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// 
			/// </summary>
			public IAttribute ShapeAttribute
			{
				get { return this._shapeAttribute; }
				set
				{
					if (value != null && !this.FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
						throw new InvalidOperationException("Cannot modify geometry for this table.");
					//Make sure the CPName of the old shape attribute is a valid name (if someone just enters "Shape" as the name, it will end up identical to the template spatial column name)
					if (_shapeAttribute != value && _shapeAttribute != null)
						_shapeAttribute.CPName = CustomConversions.GetCPAllowedName(_shapeAttribute.Name);

					// Assigning a shape attribute clears all four discrete coordinates but leaves
					// _featureStorageType as it was; a non-null shape column is forced to export
					// and merge.
					this._shapeAttribute = value;
					this._xAttribute = null;
					this._yAttribute = null;
					this._zAttribute = null;
					this._mAttribute = null;

					if (this._shapeAttribute != null)
					{
						this._shapeAttribute.Export = true;
						this._shapeAttribute.Merge = true;
					}
					this._isChangedFromAutoScan = true;
				}
			}
			/// <summary>
			/// The base returns an empty array; the property is virtual so a subclass can list
			/// shape candidates.
			/// </summary>
			public virtual IAttribute[] ValidShapeAttributes { get { return new IAttribute[0]; } }

			public FeatureStorageType FeatureStorageType
			{
				get { return this._featureStorageType; }
				set
				{
					this._featureStorageType = value;

					// The new storage type decides which geometry fields survive. None clears all
					// five; Discrete keeps X/Y/Z/M and drops the shape; Binary and Native keep the
					// shape and drop the coordinates. A value outside the enum throws
					// ArgumentException.
					switch (this._featureStorageType)
					{
						case FeatureStorageType.None:
							this._shapeAttribute = null;
							this._xAttribute = null;
							this._yAttribute = null;
							this._zAttribute = null;
							this._mAttribute = null;
							break;
						case FeatureStorageType.Discrete:
							this._shapeAttribute = null;
							break;
						case FeatureStorageType.Binary:
							this._xAttribute = null;
							this._yAttribute = null;
							this._zAttribute = null;
							this._mAttribute = null;
							break;
						case FeatureStorageType.Native:
							this._xAttribute = null;
							this._yAttribute = null;
							this._zAttribute = null;
							this._mAttribute = null;
							break;
						default:
							throw new ArgumentException("Unrecognized storage type");
					}
					this._isChangedFromAutoScan = true;
				}
			}

			public String FeatureStorageTypeString
			{
				get { return Enum.GetName(typeof(FeatureStorageType), this._featureStorageType); }
				set
				{
					// Matches exact, case-sensitive enum names. An empty string maps to None, and
					// any other unknown text is ignored. A match goes through FeatureStorageType,
					// so it also clears conflicting geometry fields. Load uses this for the saved
					// "FeatureStorageType" value.
					foreach (FeatureStorageType type in Enum.GetValues(typeof(FeatureStorageType)))
					{
						if (value == Enum.GetName(typeof(FeatureStorageType), type))
						{
							this.FeatureStorageType = type;
						}
					}
					if (value == "")
					{
						this.FeatureStorageType = FeatureStorageType.None;
					}
				}
			}

			public virtual GARRALIA.GeoDb.BinaryFeatureFormat BinaryFeatureFormat
			{
				get { return this._binaryFeatureFormat; }
				set
				{
					this._binaryFeatureFormat = value;
					this._isChangedFromAutoScan = true;
				}
			}
			public String BinaryFeatureFormatString
			{
				get { return Enum.GetName(typeof(GARRALIA.GeoDb.BinaryFeatureFormat), this._binaryFeatureFormat); }
				set
				{
					foreach (GARRALIA.GeoDb.BinaryFeatureFormat type in Enum.GetValues(typeof(GARRALIA.GeoDb.BinaryFeatureFormat)))
					{
						if (value == Enum.GetName(typeof(GARRALIA.GeoDb.BinaryFeatureFormat), type))
						{
							this.BinaryFeatureFormat = type;
						}
					}
					// Other unrecognised names leave the current format unchanged.
					if (value == "")
					{
						this.BinaryFeatureFormat = GARRALIA.GeoDb.BinaryFeatureFormat.MidaLiaDirect;
					}
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public SelectionType SelectionType
			{
				get { return _selectionType; }
				set
				{
					this._isChangedFromAutoScan = true;
					this._selectionType = value;
				}
			}
			public String SelectionTypeString
			{
				get { return Enum.GetName(typeof(SelectionType), _selectionType); }
				// Older saved names are mapped first: "WithinLayer" becomes IntersectsLayer, and
				// "WithinScreen" and "IntersectsScreen" become IntersectsAoi. Anything else goes
				// to Enum.Parse, which here is case-sensitive and throws for unknown or null text,
				// and Load does not catch that exception.
				set
				{
					// Backwards compatibility for values renamed in this enum.
					if (value == "WithinLayer")
						this.SelectionType = SelectionType.IntersectsLayer;
					else if (value == "WithinScreen" || value == "IntersectsScreen")
						this.SelectionType = SelectionType.IntersectsAoi;
					else
						this.SelectionType = (SelectionType)Enum.Parse(typeof(SelectionType), value);
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public String CropLayerName
			{
				get { return _cropLayerName; }
				set
				{
					this._isChangedFromAutoScan = true;
					_cropLayerName = value;
				}
			}
			public ITable CropLayer
			{
				// Looks up the crop table through the TransferDef by its stored
				// UniqueInternalName. The link therefore depends on the crop table's database Name
				// and table Name, not on their CP names.
				get { return this.Database.TransferDef.FindTableByUniqueInternalName(_cropLayerName); }
				set
				{
					// Writes the field directly, so unlike CropLayerName this does not mark the
					// table as changed.
					if (value != null)
						_cropLayerName = value.UniqueInternalName;
					else
						_cropLayerName = null;
				}
			}

			public XformSpec SpatialTransformation
			{
				get { return _spatialTransformation; }
				set
				{
					_spatialTransformation = value;
				}
			}
			public XformSpec SpatialTransformationToApply
			{
				// Resolution chain for the coordinate transformation: the table's own spec, else
				// the database's SpatialTransformationToApply, which in turn falls back to the
				// TransferDef's spec.
				get { return _spatialTransformation ?? this.Database.SpatialTransformationToApply; }
			}

			// Cacheing of Schema.ini data is currently disabled for all Table providers.
			// These things should really be abstracts protected property, protected internal method,
			// but all this really affects is whether UncacheSchema() gets called for DisplayMapOverlay,
			// so this seems like an acceptable solution until Schema caching is used properly.
			public virtual Boolean SchemaIsCached { get { return false; } }
			public virtual void UncacheSchema() { }
			#region Metadata Attributes

			/// <summary>
			/// Builds the list of metadata types offered for one attribute. NO_MAPPING is always
			/// offered. Every other type must suit this table's type, have info that can be
			/// fetched, accept the given data type and length, and not already be mapped. An
			/// exception from GetMetadataAttributeInfo just drops that type.
			/// </summary>
			public MetadataAttribute[] AvailableMetadataAttributeTypes(GeoDbAttributeType attributeType, Int32 length)
			{
				List<MetadataAttribute> availAttrs = new List<MetadataAttribute>();
				foreach (MetadataAttribute attr in Enum.GetValues(typeof(MetadataAttribute)))
				{
					// always have none
					if (attr == MetadataAttribute.NO_MAPPING)
					{
						availAttrs.Add(attr);
						continue;
					}
					else if (!IsValidMetadataAttributeType(attr))
						continue;
					MetadataAttributeInfo attrInfo;
					try
					{
						attrInfo = MetadataAttributeInfo.GetMetadataAttributeInfo(attr);
					}
					catch { continue; }

					if (!attrInfo.IsCompatibleType(attributeType, length))
						continue;

					// If this type is already defined, it can't be chosen, so don't add it.
					Boolean alreadyMapped = false;
					// Every attribute of the table counts here, so a type that any attribute
					// already uses is left out, including one held by the attribute the caller
					// wants to remap.
					foreach (IAttribute alreadyMappedAttr in this._attributes)
					{
						if (alreadyMappedAttr.MetadataAttributeMapping == attr)
						{
							alreadyMapped = true;
							break;
						}
					}
					// otherwise, it's valid
					if(!alreadyMapped)
						availAttrs.Add(attr);
				}
				return availAttrs.ToArray();
			}
			public Boolean IsValidMetadataAttributeType(MetadataAttribute attribute)
			{
				// Only exact type values are matched. Non-data tables get a fixed whitelist plus
				// two ranges of the enum. Plain line and plain area tables refuse SURFACE_BEARING
				// and SLOPE_RADIANS. Every other value, including Z or M variants of line and
				// area, accepts all types.
				switch (this._type)
				{
					case GeoDbTableType.GeoDb_nonDataTable:
						if (attribute == MetadataAttribute.NO_MAPPING
						|| attribute == MetadataAttribute.TIME
						|| attribute == MetadataAttribute.DATE
						|| attribute == MetadataAttribute.RECORD_ID
						|| attribute == MetadataAttribute.FLAGS
						|| attribute == MetadataAttribute.EDIT_TIME
						|| attribute == MetadataAttribute.TABLET_USER_NAME
						|| attribute == MetadataAttribute.EDIT_DATE
						|| attribute == MetadataAttribute.LINK_RECORD_ID
						|| attribute == MetadataAttribute.LINK_LINK_ID
						|| attribute == MetadataAttribute.LINK_POSITION
						|| attribute == MetadataAttribute.LINK_POSITION_STRING
						|| attribute == MetadataAttribute.TIME_STRING)
							return true;
						// The range tests rely on enum ordinal order: every member declared
						// between LAST_EDIT_TIME and LAST_EDIT_DATE, or between GPS_LATITUDE and
						// GPS_SPEED, is accepted. A member inserted into the enum inside a range
						// is accepted too.
						if (attribute >= MetadataAttribute.LAST_EDIT_TIME && attribute <= MetadataAttribute.LAST_EDIT_DATE)
							return true;
						if (attribute >= MetadataAttribute.GPS_LATITUDE && attribute <= MetadataAttribute.GPS_SPEED)
							return true;
						return false;
					case GeoDbTableType.GeoDb_lineTable:
						if (attribute == MetadataAttribute.SURFACE_BEARING ||
							attribute == MetadataAttribute.SLOPE_RADIANS)
							return false;
						return true;
					case GeoDbTableType.GeoDb_areaTable:
						if (attribute == MetadataAttribute.SURFACE_BEARING ||
							attribute == MetadataAttribute.SLOPE_RADIANS)
							return false;
						return true;
					default:
						return true;
				}
			}
			#endregion

			public Boolean UseSymbology
			{
				get { return _useSymbology; }
				set
				{
					this._isChangedFromAutoScan = true;
					_useSymbology = value;
				}
			}
			public TableSymbolProperties SymbolProperties
			{
				get { return this._symbolProperties; }
			}

			public Int32 BytesPerRecord
			{
				get
				{
					// Besides the fixed 21 bytes, each export attribute takes one bit, rounded up
					// to whole bytes, plus its own size. With 10 export attributes of 8, 4 and
					// eight times 2 bytes (28 in all), this gives 21 + (1 + 1) + 28 = 51 bytes.
					Int32 byteCount = 21; // for everything that is not an attribute, including...
					// ...flags (4), error bits (8), $$LAYER (2), RGB (3), update mask? (4)
					byteCount += (this.ExportAttributes.Count / 8) + ((this.ExportAttributes.Count % 8) == 0 ? 0 : 1);
					foreach (IAttribute attr in this.ExportAttributes)
						byteCount += attr.Bytes;
					return byteCount;
				}
			}

			public override String ToString() { return _name; }

			#endregion Properties 

			#region Constructors (1)

			/// <summary>
			/// 
			/// </summary>
			/// <param name="name"></param>
			/// <param name="queryName"></param>
			/// <param name="database"></param>
			/// <param name="flags"></param>
			protected Table(String name, String queryName, Database database, TableEditFlags flags)
				: base(name, queryName)
			{
				// The async wrapper is created first, then flags and the attribute collection, and
				// only then is Database assigned through the abstract setter. _symbolProperties is
				// built last, so TableSymbolProperties receives this table with its attributes and
				// database already set.
				this._exportToDbTable = new AsyncMethodWrapper<Int32, ExportTableArgs>(this.ExportToDbTableImp);

				_flags = flags;

				_attributes = new AttributeCollection();
				this.Database = database;
				this._symbolProperties = new TableSymbolProperties(this);
			}

			#endregion Constructors 

			#region Methods (44)

			/// <summary>
			/// Load problems are passed up the chain, from table to Database to
			/// TransferDef.RaiseLoadError.
			/// </summary>
			protected void RaiseLoadError(string errorObject, string errorMessage)
			{
				this.Database.RaiseLoadError(errorObject, errorMessage);
			}
			#region Public Methods

			~Table()
			{
				Dispose(false);
			}
			/// <summary>
			/// Base implementation of IDisposable. Looks like this should be changed...
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Dispose method that should be called by all disposable subclasses. These subclasses
			/// should override this method and call base.Dispose after handling local resources.
			/// </summary>
			/// <param name="disposing"></param>
			protected virtual void Dispose(Boolean disposing)
			{
				// The base holds no resources of its own, so the finalizer and Dispose both only
				// set the flag; a second call does nothing.
				if (!this._isDisposed)
				{
					this._isDisposed = true;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract class DataReader : IDataReader, IDisposable
			{
				#region Fields (3)

				/// <summary>
				/// Row count per block, available to reader subclasses.
				/// </summary>
				protected const int BLOCK_SIZE = 500;

				protected Boolean _isDisposed;

				/// <summary>
				/// The current row, marked volatile so a value written during Next is seen by other
				/// threads reading Row. StaticTable's reader sets it to null after the last row.
				/// </summary>
				protected volatile TransferDefRow _transferDefRow;

				#endregion Fields 

				#region Properties (2)

				/// <summary>
				/// 
				/// </summary>
				public abstract ITable Table { get; }
				public TransferDefRow Row { get { return _transferDefRow; } }

				#endregion Properties 

				#region Methods (5)

				// Public Methods (2) 

				/// <summary>
				/// 
				/// </summary>
				public abstract Boolean Next();
				public abstract void Reset();
				public abstract Int32 NumRows { get; }



				/// <summary>
				/// 
				/// </summary>
				~DataReader()
				{
					Dispose(false);
				}
				/// <summary>
				/// Base implementation of IDisposable. Looks like this should be changed...
				/// </summary>
				public void Dispose()
				{
					Dispose(true);
					System.GC.SuppressFinalize(this);
				}

				/// <summary>
				/// Dispose method that should be called by all disposable subclasses. These subclasses
				/// should override this method and call base.Dispose after handling local resources.
				/// </summary>
				/// <param name="disposing"></param>
				protected virtual void Dispose(Boolean disposing)
				{
					if (!this._isDisposed)
					{
						this._isDisposed = true;
					}
				}

				/// <summary>
				/// 
				/// </summary>
				protected DataReader() { }

				#endregion Methods 
			}


			/// <summary>
			/// 
			/// </summary>
			/// <param name="numRecords"></param>
			/// <returns></returns>
			public abstract TableTransferList GetSampleTransferList(Int32 numRecords);
			public abstract TableTransferList GetFilteredTransferList(String filter);
			public abstract IDataReader GetDataReader(TableTransferList transferSet);
			protected abstract RecordMergeResult MergeRowImp(TransferDefRow row);

			/// <summary>
			/// Joins the trimmed WhereClause (null counts as empty) and a condition from each
			/// attribute with a WhereVal using AND, leaving '%name%' placeholders as they are.
			/// WhereClause " Status = 1 " plus attribute [Zone] with WhereVal "= '%zone%'" gives
			/// "Status = 1 AND  [Zone] = '%zone%'", with two spaces because each attribute part
			/// starts with one.
			/// </summary>
			public String GenerateWhereStringWithPlaceholderValues()
			{
				String filter = this._whereClause == null ? "" : this._whereClause.Trim();
				foreach (IAttribute attribute in this._attributes)
				{
					if (attribute.WhereVal != null && attribute.WhereVal.Length > 0)
					{
						if (filter.Length > 0)
							filter += " AND ";
						filter += ' ' + attribute.QueryName + ' ' + attribute.WhereVal;
					}
				}
				return filter;
			}


			public virtual RequiredSelectionCriteria RequiredSelectionCriteria
			{
				get
				{
					RequiredSelectionCriteria reqSelCriteria = new RequiredSelectionCriteria();

					// An area of interest is required only for IntersectsAoi selection.
					reqSelCriteria.RequiresAoi = this.SelectionType == Base.SelectionType.IntersectsAoi;

					// A placeholder is a quoted token of letters, digits and underscores between
					// percent signs, such as '%Zone_1%'. Trimming the quotes and percent signs and
					// lowercasing turns it into "zone_1". Each name is listed once.
					System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("'%[A-Za-z0-9_]+%'");
					System.Text.RegularExpressions.MatchCollection matches = r.Matches(this.GenerateWhereStringWithPlaceholderValues());
					foreach (System.Text.RegularExpressions.Match match in matches)
					{
						if (!reqSelCriteria.RequiredFilterValues.Contains(match.Value.Trim("'%".ToCharArray()).ToLower()))
						{
							reqSelCriteria.RequiredFilterValues.Add(match.Value.Trim("'%".ToCharArray()).ToLower());
						}
					}

					return reqSelCriteria;
				}
			}

			/// <summary>
			/// Every placeholder from RequiredSelectionCriteria is replaced with the caller's
			/// value, quoted with single quotes doubled, so zone = "O'Neil" turns '%zone%' into
			/// 'O''Neil'. Names are looked up in lowercase, so the dictionary's keys must be
			/// lowercase unless it compares without case. A missing name throws; a null value
			/// becomes ''.
			/// </summary>
			public String GenerateWhereString(IDictionary<String, String> filterPlaceholderValues)
			{
				String filter = this.GenerateWhereStringWithPlaceholderValues();

				foreach (String placeholderName in this.RequiredSelectionCriteria.RequiredFilterValues)
				{
					if (!filterPlaceholderValues.ContainsKey(placeholderName))
						throw new Exception("Not all required filters supplied. (Missing: " + placeholderName);

					var replaceStr = "'%" + placeholderName + "%'";
					String placeholderValue = filterPlaceholderValues[placeholderName] == null ? null : filterPlaceholderValues[placeholderName].Replace("'", "''");
					Int32 pos = -1;
					// IndexOf finds a match ignoring case, then Replace swaps every occurrence
					// with exactly that casing. The loop repeats until no casing is left, so
					// '%ZONE%' and '%zone%' are both replaced.
					while ((pos = filter.IndexOf(replaceStr, StringComparison.CurrentCultureIgnoreCase)) >= 0)
						filter = filter.Replace(filter.Substring(pos, replaceStr.Length), "'" + placeholderValue + "'");
				}

				return filter;
			}
			/// <summary>
			/// Any exception from MergeRowImp becomes an Error result instead of escaping. The
			/// result carries the row's key value as text if the row has one. It carries a fixed
			/// message if converting the key fails, or "Primary Key not set" if the key attribute
			/// is missing from the row.
			/// </summary>
			public RecordMergeResult MergeRow(TransferDefRow row)
			{
				try
				{
					return MergeRowImp(row);
				}
				catch (Exception e)
				{
					String pkvalue;
					if (row.Contains(KeyAttribute))
					{
						try { pkvalue = row.GetMidaLiaString(KeyAttribute); }
						catch { pkvalue = "Exception converting primary key value."; }
					}
					else
						pkvalue = "Primary Key not set";

					return new RecordMergeResult(Database.QueryName, QueryName, KeyAttribute.QueryName, pkvalue, row,
						RecordMergeType.Error)
					{
						Message = "Unexpected/unhandled error merging row:\n" + e.ToString()
					};
				}
			}

			/// <summary>
			/// Applies user-supplied constant values to a row before merging. An item applies when
			/// its database name is "*" or matches this database's CPName, its table name is "*" or
			/// matches this table's CPName (trimmed, ignoring case), and its attribute is a merge
			/// attribute. Any existing value for that attribute is replaced, and items with a null
			/// part are skipped. ("*", "Parcels", "Status", "Done") sets Status on table Parcels in
			/// every database.
			/// </summary>
			protected void AddConstantMergeValues(FullyQualifiedAttributeValue[] constantMergeValues, TransferDefRow row)
			{
				IAttributeCollection mergeattrs = this.MergeAttributes;

				foreach (FullyQualifiedAttributeValue item in constantMergeValues)
				{
					//See if the ConstantMergeValue is for this table
					if (item.DatabaseName == null || item.TableName == null || item.AttributeName == null)
						continue;
					if (!(item.DatabaseName.Trim() == "*" || item.DatabaseName.Trim().Equals(Database.CPName, StringComparison.CurrentCultureIgnoreCase)))
						continue;
					if (!(item.TableName.Trim() == "*" || item.TableName.Trim().Equals(this.CPName, StringComparison.CurrentCultureIgnoreCase)))
						continue;
					if (!mergeattrs.ContainsCP(item.AttributeName))
						continue;

					// Get the correct attribute
					IAttribute attribute = mergeattrs.Find(item.AttributeName)[0];

					// Remove any previous pairings for this attribute
					if (row.Contains(attribute)) row.Remove(attribute);

					// Now add it.
					row.AddNativeValue(attribute, item.Value);
				}
			}

			public delegate void UpdateObjectIDDelegate( Int32 OID );

			public AsyncMethodWrapper<Int32, ExportTableArgs> ExportToDbTable { get { return _exportToDbTable; } }

			/// <summary>
			/// Streams the transfer list into the target GeoDb database's content directory and
			/// waits for the streamer to finish; only after that is the table added to the
			/// database. A fresh instance id tags this run, so progress events with another id are
			/// ignored and cancelling stops only this streamer run.
			/// </summary>
			private Int32 ExportToDbTableImp(AsyncMethodWrapperHandle<Int32, ExportTableArgs> h, ExportTableArgs args)
			{
				DbTableStreamer streamer = new DbTableStreamer(this);

				var instanceId = Guid.NewGuid();

				streamer.StreamToFile.ProgressChanged += delegate(ProgressChangedEventArgs e)
				{
					if (e.InstanceID == instanceId)
						h.FireUpdate(e);
				};

				h.Cancelled += delegate
				{
					streamer.StreamToFile.Cancel(instanceId);
				};

				streamer.StreamToFile.InvokeAsync(new DbTableStreamer.StreamArgs(args.TransferList, args.Database.ContentDirectory), instanceId);
				Int32 records = streamer.StreamToFile.EndInvokeAsync(instanceId);

				// A cancelled export returns 0 and neither adds the table nor writes symbology.
				if (h.IsCancelled)
					return 0;

				args.Database.AddTable(CPName);

				// A symbology file is written only when symbology is on and something can be
				// symbolised. That means a font name, or a symbol attribute that has a positive
				// length or is neither memo nor string and has at least one symbol link.
				if (UseSymbology &&
					(!String.IsNullOrEmpty(SymbolProperties.FontName) ||
					(SymbolProperties.SymbolAttribute != null && (SymbolProperties.SymbolAttribute.Length > 0 ||
					(SymbolProperties.SymbolAttribute.MidaLiaDataType != GeoDbAttributeType.Memo &&
					SymbolProperties.SymbolAttribute.MidaLiaDataType != GeoDbAttributeType.String &&
					SymbolProperties.SymbolLinks.Count > 0)))))
				{
					SymbolProperties.CreateSymFile(args.Database, this.CPName);
				}

				// The count returned is what the streamer reported; ExportDbaseImp adds these
				// counts up across tables.
				return records;
			}

			/// Merge a table
			public void MergeDbTable(TransferDefMergeResult result, GARRALIA.GeoDb.Project project, Boolean ppMerge, FullyQualifiedAttributeValue[] constantMergeValues, DbTable table)
			{
				// Callback that pushes a new primary key value back into the field GeoDb table. It
				// throws for a read-only table, and does nothing if the table lacks the key column
				// or no record has the given record id. Otherwise it writes the key and sets a
				// flag bit inside a checkpoint, committed on success and reverted then rethrown on
				// any failure.
				UpdatePrimaryKeyDelegate callback = delegate(Guid recordID, object newValue)
				{
					if ((table.Flags & TableFlag.ReadOnly) == TableFlag.ReadOnly)
						throw new InvalidOperationException("Table is readonly. Cannot update primary key");

					int keyAttrNum = table.Attributes.Find(this.KeyAttribute.CPName);

					if (keyAttrNum < 0) return;

					// The checkpoint is taken before any write, so RevertData in the catch can
					// undo a change that was only partly applied.
					project.CheckPointData();
					try
					{
						GARRALIA.GeoDb.TableQuery query = new GARRALIA.GeoDb.TableQuery(table);
						query.Include_GUID(GeoDbReservedAttributes.RECORD_ID_ATTRIBUTE, QueryType.EqualTo, recordID);

						if (query.NumResults < 1) return;

						// Handle setting TabletUserName
						String tabletUserNameAttrName = MetadataAttributeInfo.GetMetadataAttributeInfo(MetadataAttribute.TABLET_USER_NAME).CPName;
						int tabletUserNameAttrIndex = table.Attributes.Find(tabletUserNameAttrName);

						string username;
						// For backwards compatibility with earlier than v37, user may not have assembled the package under project.username.
						// So set the argument of "ChangeAttribute" to set username only IF tablet user name attribute exists.
						if (tabletUserNameAttrIndex >= 0)
						{
							// project.UserName is taken from the record's tablet user name before
							// the key is written; tables without that column leave it unchanged.
							username = table.GetString(query.EntryNum(0), tabletUserNameAttrName);
							project.UserName = username;
						}
						table.SetValue(query.EntryNum(0), keyAttrNum, newValue);

						Int32 entFlags = (Int32)table.GetValue(query.EntryNum(0), GeoDbReservedAttributes.FLAGS_ATTRIBUTE);
						// 0x10000000 is ORed into the record's existing flags, leaving the other
						// bits as they were.
						entFlags |= 0x10000000;
						table.SetValue(query.EntryNum(0), GeoDbReservedAttributes.FLAGS_ATTRIBUTE, entFlags);
						project.CommitData(false);

						result.AddToLog("Updating primary key in field database.  Table: {0}, Record ID: {1}, New Value: {2}", CPName, recordID, newValue);
					}
					catch
					{
						project.RevertData();
						throw;
					}
				};


				// Only query on modified
				GARRALIA.GeoDb.TableQuery modifiedQuery = new GARRALIA.GeoDb.TableQuery(table);
				// Only records the GeoDb reports as modified are considered; with none, the table
				// is skipped before any attribute matching.
				modifiedQuery.Include_Modified();
				if (modifiedQuery.NumResults == 0)
				{
					result.AddToLog("Table has no modified records...skipping.");
					return;
				}

				// Merge attributes are paired with their GeoDb column index by CP name. Left out
				// are, under ppMerge, all but the primary key and metadata-mapped attributes. Also
				// left out are the attachment file-path attribute (written during blob export
				// instead), spatial and extension attributes, and attributes with no matching
				// column.
				SortedList<IAttribute, int> matches = new SortedList<IAttribute, int>();
				DateTime date;
				foreach (IAttribute attr in this.MergeAttributes)
				{
					// Reasons for excluding attributes
					// ...not found in database
					// ...if ppmerge and attribute is neither the primarykey nor a metadata attribute
					// ...spatial and extension attributes

					if (ppMerge && attr.KeyType != GeoDbKeyType.PrimaryKey
									&& attr.MetadataAttributeMapping == MetadataAttribute.NO_MAPPING)
						continue;

					if (AttachmentConfig != null && attr.Name.Equals(AttachmentConfig.FilePathAttribute, StringComparison.CurrentCultureIgnoreCase))
						continue;

					if (attr.SpatialAttributeType != SpatialAttributeType.None
						|| attr.IsExtensionAttribute)
						continue;

					int i = table.Attributes.Find(attr.CPName);
					if (i >= 0)
						matches.Add(attr, i);
				}
				if (matches.Count == 0)
				{
					result.AddToLog("No attribute matches found to merge...skipping.");
					return;
				}

				// Column of the reserved record-id attribute; its GUID value is read for each
				// record and handed to the update callback to identify that record.
				int keyMatch = table.Attributes.Find(GeoDbReservedAttributes.RECORD_ID_ATTRIBUTE);

				result.AddToLog("Found: " + modifiedQuery.NumResults + " modified records and " + matches.Count + " matching attributes.");

				int resultIndex;
				for (resultIndex = 0; resultIndex < modifiedQuery.NumResults; resultIndex++)
				{
					RecordMergeResult row_result = null;
					try
					{
						// Each modified record becomes a TransferDefRow of its matched values.
						// Attachment columns also add their extension through
						// AttachmentExtensionAttribute, and tables with geometry carry the
						// record's feature.
						int record = modifiedQuery.EntryNum(resultIndex);

						// Construct value list
						TransferDefRow row = new TransferDefRow();
						foreach (KeyValuePair<IAttribute, Int32> attrMatch in matches)
						{
							row.AddMidaLiaValue(attrMatch.Key, table.GetValue(record, attrMatch.Value));
							//If the attribute is of attachment type, also set its extension
							if (attrMatch.Key.MidaLiaDataType == GeoDbAttributeType.Attachment)
								row.AddMidaLiaValue(attrMatch.Key.AttachmentExtensionAttribute, table.GetBlobExtension(record, attrMatch.Key.CPName));
						}
						if (table.Type != GeoDbTableType.GeoDb_nonDataTable)
							row.Feature = table.GetFeature(record);

						// If this is an attachment table, and the device is set to export the
						// files, do that here.
						if (IsAttachmentTable && !String.IsNullOrEmpty(AttachmentConfig.RootFileSystemFolder))
						{
							try
							{
								// Get the datetime to use as another part of filename
								date = DateTime.Now;
								// The time part of the file name comes from the record's DATE
								// metadata column if the table has one, else from the current
								// time. Year, month and day are written unpadded, and hour, minute
								// and second as two digits each, in the form Y-M-D_hhmmss.
								String dateName = MetadataAttributeInfo.GetMetadataAttributeInfo(MetadataAttribute.DATE).CPName;
								int dateAttrNum = table.Attributes.Find(dateName);
								if (dateAttrNum != -1) // Only if the database contains a reference date field
									date = (DateTime)table.GetValue(record, dateAttrNum);
								String datestr = String.Format("{0}-{1}-{2}_{3}{4}{5}",
									date.Year, date.Month, date.Day, String.Format("{0:00}",date.Hour), String.Format("{0:00}", date.Minute), String.Format("{0:00}", date.Second));

								// Get the attachment
								int blobattr = table.Attributes.Find(Attributes[AttachmentConfig.BlobAttribute].CPName);
								// Only a non-empty byte[] value of the blob column is written; a
								// missing column or a value of another type skips the file export
								// without an error.
								Object blobval = null;
								byte[] attachment = null;
								if (blobattr != -1)
								{
									blobval = table.GetValue(record, blobattr);
									attachment = blobval as byte[];
								}

								// Export the attachment to a file
								if (attachment != null && attachment.Length > 0)
								{
									IAttribute fileNameAttribute = this.Attributes[AttachmentConfig.FileNameAttribute];
									int filenameattr = table.Attributes.Find(fileNameAttribute.CPName);
									Object fileNameVal = table.GetValue(record, filenameattr);
									String filenameBase = String.Format("{0}__{1}",
										fileNameVal, datestr);

									IAttribute fileExtAttribute = this.Attributes[AttachmentConfig.FileExtensionAttribute];
									Object extValue = row.GetMidaLiaValue(fileExtAttribute);

									for (int copyNumber = 0; copyNumber < Int32.MaxValue; copyNumber++)
									{
										string newFilename = filenameBase + ((copyNumber == 0) ? "" : "_" + copyNumber) + extValue;
										string filePath = Path.Combine(AttachmentConfig.RootFileSystemFolder, Path.GetFileName(newFilename));
										if (File.Exists(filePath)) continue;  // If the file exists, set up the next filename, and try again.
										if (!String.IsNullOrEmpty(AttachmentConfig.FilePathAttribute))
											row.AddMidaLiaValue(this.Attributes[AttachmentConfig.FilePathAttribute], filePath);
										File.WriteAllBytes(filePath, attachment);
										row_result = new RecordMergeResult(Database.QueryName, QueryName, "File System Blob", "n/a", "n/a", RecordMergeType.Update, "BLOB exported successfully. File: " + filePath);
										break;
									}
								}
							}
							catch
							{
								// A failed export is recorded as its own Error result, and the
								// record still goes on to the merge below.
								row_result = new RecordMergeResult(Database.QueryName, QueryName, "File System Blob", "n/a", "n/a", RecordMergeType.Error, "BLOB export to File System Folder: " + AttachmentConfig.RootFileSystemFolder + " failed.");
								result.AddRecordMergeResult(row_result);
							}

						}
						// add the update mask stuff:
						row.SetUpdateDelegate(callback, this, (Guid)table.GetValue(record, keyMatch));

						// add the const merge values
						AddConstantMergeValues(constantMergeValues, row);

						//merge the row
						row_result = this.MergeRow(row);

						//Remove the unneeded blob and extension value before writing the error log (all cases pass through here)
						TransferDefRow rst = (TransferDefRow)row_result.TransferDefRow;
						rst.FlattenBlobs();

					}
					catch (Exception e)
					{
						// An exception anywhere in the per-record work yields an Error result, so
						// one bad record does not stop the loop over the rest.
						row_result = new RecordMergeResult(Database.QueryName, QueryName, KeyAttribute.QueryName, "n/a", "n/a", RecordMergeType.Error, "Unexpected exception merging row:\r\n\r\n" + e.ToString());
					}

					// One result per record is added here, besides any blob-export failure already
					// added above.
					result.AddRecordMergeResult(row_result);	
				}
			}

			#endregion

			#region IPersistable Members

			/// <summary>
			/// 
			/// </summary>
			/// <param name="document"></param>
			/// <returns></returns>
			public virtual XmlElement Save(XmlDocument document)
			{
				// Name is always written so Database.Load can match the element to a table. The
				// remaining table settings are written only when the table itself, not just one of
				// its attributes, has changed from the scan. The transformation, each attribute's
				// element and the symbol properties are written in every case.
				if (null == document) return null;

				XmlElement tableElement = document.CreateElement(Table.XML_ELEMENT_NAME);
				tableElement.SetAttribute("Name", this.Name);

				if (this._isChangedFromAutoScan)
				{
					tableElement.SetAttribute("CPName", this.CPName);
					tableElement.SetAttribute("Type", this.TypeString);
					tableElement.SetAttribute("LookupTable", this.IsLookupTable.ToString());
					tableElement.SetAttribute("TransferConfiguration", this.TransferConfigurationString);
					tableElement.SetAttribute("FeatureStorageType", this.FeatureStorageTypeString);
					tableElement.SetAttribute("SelectionType", this.SelectionTypeString);
					tableElement.SetAttribute("CropLayerName", this.CropLayerName);
					tableElement.SetAttribute("UseSymbology", this._useSymbology.ToString());
					tableElement.SetAttribute("MergeOrder", this.MergeOrder.ToString());
					tableElement.SetAttribute("WhereClause", this.WhereClause);
					tableElement.SetAttribute("IsAttachmentTable", this.IsAttachmentTable.ToString());
					if (AttachmentConfig != null)
					{
						XmlElement config = this.AttachmentConfig.Save(document);
						tableElement.AppendChild(config);
					}

					if (this.XAttribute != null)
						tableElement.SetAttribute("XAttribute", this.XAttribute.Name.ToString());

					if (this.YAttribute != null)
						tableElement.SetAttribute("YAttribute", this.YAttribute.Name.ToString());

					if (this.ZAttribute != null)
						tableElement.SetAttribute("ZAttribute", this.ZAttribute.Name.ToString());

					if (this.MAttribute != null)
						tableElement.SetAttribute("MAttribute", this.MAttribute.Name.ToString());

					if (this.ShapeAttribute != null)
						tableElement.SetAttribute("ShapeAttribute", this.ShapeAttribute.Name.ToString());
				}

				if (this._spatialTransformation != null)
					tableElement.AppendChild(_spatialTransformation.Save(document));

				foreach (IAttribute attr in _attributes)
				{
					XmlElement attrElement = ((IPersistable)attr).Save(document);
					if (null != attrElement) tableElement.AppendChild(attrElement);
				}

				tableElement.AppendChild(_symbolProperties.Save(document));

				return tableElement;
			}


			/// <summary>
			/// 
			/// </summary>
			/// <param name="savedData"></param>
			public virtual void Load(System.Xml.XmlElement savedData)
			{
				if (null == savedData) return;

				String cpName = null;
				foreach (System.Xml.XmlAttribute da in savedData.Attributes)
				{
					switch (da.Name)
					{
						case "CPName":
							cpName = da.Value;
							break;
						case "Type":
							// A saved geometry type is applied only when the table allows geometry
							// changes, except that the non-data type is always accepted. This
							// mirrors the check in Type, so loading never throws for that reason.
							if (FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry)
								|| da.Value == GeoDbTableType.GeoDb_nonDataTable.ToString())
								this.TypeString = da.Value;
							break;
						case "LookupTable":
							this.IsLookupTable = Convert.ToBoolean(da.Value);
							break;
						case "IsAttachmentTable":
							this.IsAttachmentTable = Convert.ToBoolean(da.Value);
							break;
						case "Transfer":
							this.Export = Convert.ToBoolean(da.Value);
							break;
						case "Merge":
							this.Merge = Convert.ToBoolean(da.Value);
							break;
						case "TransferConfiguration":
							this.TransferConfigurationString = da.Value;
							break;
						case "CropLayerName":
							this.CropLayerName = da.Value;
							break;
						case "LayerSelectionType":
						case "SelectionType":
							this.SelectionTypeString = da.Value;
							break;
						case "UseSymbology":
							this._useSymbology = Convert.ToBoolean(da.Value);
							break;
						case "XAttribute":
							// Geometry column names are ignored when geometry is locked, and any
							// exception from the lookup or the setter is swallowed. XML attributes
							// are handled in document order, so later entries win. A
							// ShapeAttribute after XAttribute clears X, and a FeatureStorageType
							// that comes later clears whichever side it does not use.
							if (!FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
								continue;
							try { this.XAttribute = this.Attributes[da.Value]; }
							catch { }
							break;
						case "YAttribute":
							if (!FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
								continue;
							try { this.YAttribute = this.Attributes[da.Value]; }
							catch { }
							break;
						case "ZAttribute":
							if (!FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
								continue;
							try { this.ZAttribute = this.Attributes[da.Value]; }
							catch { }
							break;
						case "MAttribute":
							if (!FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
								continue;
							try { this.MAttribute = this.Attributes[da.Value]; }
							catch { }
							break;
						case "ShapeAttribute":
							if (!FlagIsSet(TableEditFlags.CanModifyTypeAndGeometry))
								continue;
							try { this.ShapeAttribute = this.Attributes[da.Value]; }
							catch { }
							break;
						// Older files used the booleans IsShape and IsDiscrete; a true value maps
						// to Binary or Discrete storage.
						case "IsShape":
							if (Convert.ToBoolean(da.Value))
								this.FeatureStorageType = FeatureStorageType.Binary;
							break;
						case "IsDiscrete":
							if (Convert.ToBoolean(da.Value))
								this.FeatureStorageType = FeatureStorageType.Discrete;
							break;
						case "FeatureStorageType":
							this.FeatureStorageTypeString = da.Value;
							break;
						case "MergeOrder":
							this.MergeOrder = Int32.Parse(da.Value);
							break;
						case "WhereClause":
							this.WhereClause = da.Value;
							break;
					}
				}
				// CPName is applied once, after all other XML attributes, through the setter that
				// also renames matching role friendly names.
				if (null != cpName) this.CPName = cpName;

				foreach (XmlElement element in savedData.ChildNodes)
				{
					switch (element.Name)
					{
						case "Attributes":
							foreach (XmlElement attrElement in element.ChildNodes)
							{
								// Saved attribute settings only update attributes the table
								// already has, matched by Name, whether wrapped in an Attributes
								// element or given as single Attribute elements; unknown names are
								// skipped. TempAttribute elements instead create new attributes
								// unless one with that name exists.
								if (this._attributes.Contains(attrElement.GetAttribute("Name")))
								{
									IAttribute attr = this._attributes[attrElement.GetAttribute("Name")];
									((IPersistable)attr).Load(attrElement);
								}
							}
							break;
						case "Attribute":
							if (!this._attributes.Contains(element.GetAttribute("Name"))) break;
							IAttribute attr2 = this._attributes[element.GetAttribute("Name")];
							((IPersistable)attr2).Load(element);
							break;
						case "TempAttribute":
							TempAttribute tempAttr = new TempAttribute(this, element);
							if (!this._attributes.Contains(tempAttr.Name)) this._attributes.Add(tempAttr);
							break;
						case "XformSpec":
							_spatialTransformation = new XformSpec();
							_spatialTransformation.Load(element);
							break;
						case "AttachmentConfig":
							this._attachmentConfiguration = new AttachmentConfiguration();
							this._attachmentConfiguration.Load(element);
							break;
					}
				}

				// Load the symbol properties --currently handled in an exceptional way
				_symbolProperties = new TableSymbolProperties(this);
				// Symbol properties are rebuilt on every Load, so saved data without a
				// SymbolProperties element resets them to those of a new TableSymbolProperties.
				XmlNode sym = savedData.SelectSingleNode("SymbolProperties");
				if (null != sym && sym is XmlElement) _symbolProperties.Load((XmlElement)sym);
			}

			#endregion

			#region IValidate Members

			/// <summary>
			/// 
			/// </summary>
			public override Boolean IsChangedFromAutoScan
			{
				get
				{
					// True when the table itself or any of its attributes differs from the scanned
					// state.
					if (this._isChangedFromAutoScan)
						return true;

					foreach (IAttribute attribute in _attributes)
						if (attribute.IsChangedFromAutoScan) return true;

					return false;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public virtual ValidationResult Validate()
			{
				// some tables are excluded from validation
				ValidationResult result = new ValidationResult();
				// Tables neither exported nor merged get an empty result. All other checks run
				// inside one try, so an unexpected exception becomes a failed message instead of
				// escaping.
				if (!Export && !Merge) return result;

				try
				{
					if (null != this.SpatialTransformation
						&& !this.SpatialTransformation.IsValid())
						result.AddFailedMessage(this.SpatialTransformation.ValidationErrors(), "Proj4CfsDefn", this.SpatialTransformation);

					// Both transfer directions need a key attribute, found by the KeyAttribute
					// rules (primary key first, else an autonumber).
					if (null == this.KeyAttribute)
						result.AddFailedMessage("Cannot transfer or merge table without a key attribute. Please select a key attribute or set not to transfer / merge.", null, this);

					if (null == this._cpName
						|| this._cpName.Length == 0
						|| CustomConversions.GetCPAllowedName(this._cpName) != this._cpName)
						result.AddFailedMessage("Table " + GARRALIA.Util.Configuration.OEM.ShortName + " Name \"" + this._cpName + "\" is invalid.\r\n", PropertyStrings.MIDALIA_NAME, this);

					if (this._type != GeoDbTableType.GeoDb_nonDataTable && this.FeatureStorageType == FeatureStorageType.None)
						result.AddFailedMessage("Table type is marked as non-data but a feature storage type is not defined.", "Storage Format", this);

					if (null != this.KeyAttribute
						&& ((this.Export && !this.KeyAttribute.Export)
						|| (this.Merge && !this.KeyAttribute.Merge)))
						result.AddFailedMessage("Key attribute set not to transfer or merge.", "Transfer Configuration", this.KeyAttribute);

					// A table cropped by layer needs a crop table that resolves, is exported and
					// has the area-table bit. The next check also requires the crop table's
					// database to have the same runtime type as this one.
					if (this._type != GeoDbTableType.GeoDb_nonDataTable
						&& this.SelectionType == Base.SelectionType.IntersectsLayer
						&& (this.CropLayer == null
						|| !this.CropLayer.Export
						|| (this.CropLayer.Type & GeoDbTableType.GeoDb_areaTable) != GeoDbTableType.GeoDb_areaTable))
						result.AddFailedMessage("Cannot find crop table, table not polygon type, or table set not to export: " + this.CropLayerName, "Crop By Layer Name", this);

					if (this._type != GeoDbTableType.GeoDb_nonDataTable
						&& this.SelectionType == Base.SelectionType.IntersectsLayer
						&& !String.IsNullOrEmpty(CropLayerName)
						&& CropLayer != null
						&& CropLayer.Database.GetType() != Database.GetType())
						result.AddFailedMessage("Crop table " + CropLayerName + " is in a different database architecture.  This is not supported.", "Crop By Layer Name", this);

					switch (this._featureStorageType)
					{
						case FeatureStorageType.Discrete:
							// Discrete storage works only for types with the point bit. X and Y
							// always, and M and Z when the type has those bits, must be defined,
							// exported and of type double. Only the first problem per coordinate
							// is reported.
							if ((this.Type & GeoDbTableType.GeoDb_pointTable) != GeoDbTableType.GeoDb_pointTable)
								result.AddFailedMessage("Non-point table cannot be Transferred with discrete mappings.  Must use binary / native storage.", "Storage Format", this);
							else
							{
								if (this._xAttribute == null)
									result.AddFailedMessage("Table of " + this._type.ToString() + " requires an X attribute to be defined.", "X-Attribute", this);
								else if (!this._xAttribute.Export)
									result.AddFailedMessage("Table of " + this._type.ToString() + " requires the X attribute to be set to transfer.", "Transfer Configuration", this._xAttribute);
								else if (this._xAttribute.MidaLiaDataType != GeoDbAttributeType.Double)
									result.AddFailedMessage("X-Attribute must be of type double.", "X-Attribute", this);

								if (this._yAttribute == null)
									result.AddFailedMessage("Table of " + this._type.ToString() + " requires an Y attribute to be defined.", "Y-Attribute", this);
								else if (!this._yAttribute.Export)
									result.AddFailedMessage("Table of " + this._type.ToString() + " requires the y attribute to be set to transfer.", "Transfer Configuration", this._yAttribute);
								else if (this._yAttribute.MidaLiaDataType != GeoDbAttributeType.Double)
									result.AddFailedMessage("Y-Attribute must be of type double.", "Y-Attribute", this);

								if ((this._type & GeoDbTableType.GeoDb_mTable) == GeoDbTableType.GeoDb_mTable)
								{
									if (this._mAttribute == null)
										result.AddFailedMessage("Table of " + this._type.ToString() + " requires an M attribute to be defined.", "M-Attribute", this);
									else if (!this._mAttribute.Export)
										result.AddFailedMessage("Table of " + this._type.ToString() + " requires the M attribute to be set to transfer.", "Transfer Configuration", this._mAttribute);
									else if (this._mAttribute.MidaLiaDataType != GeoDbAttributeType.Double)
										result.AddFailedMessage("M-Attribute must be of type double.", "M-Attribute", this);
								}

								if ((this._type & GeoDbTableType.GeoDb_ZTable) == GeoDbTableType.GeoDb_ZTable)
								{
									if (this._zAttribute == null)
										result.AddFailedMessage("Table of " + this._type.ToString() + " requires an Z attribute to be defined.", "Z-Attribute", this);
									else if (!this._zAttribute.Export)
										result.AddFailedMessage("Table of " + this._type.ToString() + " requires the Z attribute to be set to transfer.", "Transfer Configuration", this._zAttribute);
									else if (this._zAttribute.MidaLiaDataType != GeoDbAttributeType.Double)
										result.AddFailedMessage("Z-Attribute must be of type double.", "Z-Attribute", this);
								}
							}
							break;

						case FeatureStorageType.Binary:
							// Binary storage needs an exported shape attribute; Native and None
							// storage add no check here.
							if (this._shapeAttribute == null)
								result.AddFailedMessage("Must define a shape attribute or change the table type to Data", "Geometry Attribute", this);
							else if (!this._shapeAttribute.Export)
								result.AddFailedMessage("Shape attribute is not set to export", "Transfer Configuration", this.ShapeAttribute);
							break;
					}

					// validate attributes
					foreach (IAttribute attr in _attributes)
						result.AddChild(attr.Validate());

					// Validate table symbol configurations
					if (this._useSymbology)
						result.AddChild(this.SymbolProperties.Validate());

					// The length of a fixed sample attachment path is added to the project,
					// database and table name lengths plus 10 and compared with 160. If the sample
					// is L characters long, the warning appears once the three names together
					// exceed 150 - L characters, the limit the message gives.
					var attachmentPathLen = @"\\$$Attachments\\00\00}\{D31BD2AA-068B-46d0-892E-4690832DEE90}".Length;

					if ((attachmentPathLen + Database.TransferDef.ProjectName.Length + Database.CPName.Length + CPName.Length + 10)
						> 160)
						result.AddWarning("Attachments or memos may exceed max path constraints on mobile device.  Please shorten your project, database and table names to be less than " + (160 - attachmentPathLen - 10)
						+ " characters.  (Current Length: "
						+ (Database.TransferDef.ProjectName.Length + Database.CPName.Length + CPName.Length)
						+ " characters.)", PropertyStrings.MIDALIA_NAME, this);

					// Validate all the indicies
					SortedList<Int32, Object> indices = new SortedList<Int32, Object>();
					// Attribute indexes must be unique; each repeat after the first adds a failure
					// naming that attribute.
					foreach (IAttribute attr in _attributes)
					{
						if (indices.ContainsKey(attr.Index))
							result.AddFailedMessage("Internal error.  Duplicate attribute indicies.  Attribute: " + attr.Name, null, this);
						else
							indices.Add(attr.Index, null);
					}

					// The checks below apply only when both this table and its database are
					// exported; merge-only tables stop here.
					if (!this.Export || !this.Database.Export)
						return result;


					// Attachment tables need blob, file name and extension attribute names that
					// are set and found among exported attributes by exact, case-sensitive name. A
					// blob folder, when set, must exist, and a file-path attribute is accepted
					// only together with a folder.
					if (this.IsAttachmentTable)
					{
						// The tests are IAttributeCollection.Any()...
						// http://stackoverflow.com/questions/1808033/using-linq-to-query-a-datatable
						if (String.IsNullOrEmpty(AttachmentConfig.BlobAttribute))
							result.AddFailedMessage("Blob attribute can't be empty for an attachment table", "Blob Attribute", this);

						if (String.IsNullOrEmpty(AttachmentConfig.FileNameAttribute))
							result.AddFailedMessage("File name attribute can't be empty for an attachment table", "Attachment File Name", this);

						if (String.IsNullOrEmpty(AttachmentConfig.FileExtensionAttribute))
							result.AddFailedMessage("File extension attribute can't be empty for an attachment table", "File Extension", this);

						if (String.IsNullOrEmpty(AttachmentConfig.RootFileSystemFolder))
							result.AddWarning("Blob extraction folder not specified for attachment table: " + this.Name, "Attachment File Name", this);

						if (!this.ExportAttributes.Any(attr => attr.Name == AttachmentConfig.BlobAttribute))
							result.AddFailedMessage("Blob attribute (" + AttachmentConfig.BlobAttribute + ") does not exist in table " + this.Name, "Blob Attribute", this);

						if (!this.ExportAttributes.Any(attr => attr.Name == AttachmentConfig.FileNameAttribute))
							result.AddFailedMessage("File name attribute (" + AttachmentConfig.FileNameAttribute + ") does not exist in table " + this.Name, "Attachment File Name", this);

						if (!this.ExportAttributes.Any(attr => attr.Name == AttachmentConfig.FileExtensionAttribute))
							result.AddFailedMessage("File extension (" + AttachmentConfig.FileExtensionAttribute + ") does not exist in table " + this.Name, "File Extension", this);

						if (!String.IsNullOrEmpty(AttachmentConfig.RootFileSystemFolder))
						{

							if (!Directory.Exists(AttachmentConfig.RootFileSystemFolder))
								result.AddFailedMessage("Blob extraction folder " + AttachmentConfig.RootFileSystemFolder + " does not exist", "BLOB Extraction Folder", this);

							if (!String.IsNullOrEmpty(AttachmentConfig.FilePathAttribute))
							{
								if (!this.ExportAttributes.Any(attr => attr.Name.Equals(AttachmentConfig.FilePathAttribute)))
									result.AddFailedMessage("Table is set to export attachments, but the File Path Attribute is invalid", "File Path Attribute", this);
							}
							else
								result.AddWarning("File path will not be stored in the database", "File Path Attribute", this);
						}
						else if (!String.IsNullOrEmpty(AttachmentConfig.FilePathAttribute))
							result.AddFailedMessage("File path can only be stored if there is a valid path on disk specified in the 'BLOB Extraction Folder' property", "File Path Attribute", this);
					}

					// validate attribute CPNames
					foreach (IAttribute attr in this.ExportAttributes)
					{
						// Exported attribute CP names must differ ignoring case. Both members of a
						// clashing pair get a failure, so one clash yields two messages.
						IEnumerable<IAttribute> duplicateNamedAttrs = this.ExportAttributes.Where(it => it.CPName.Equals(attr.CPName, StringComparison.CurrentCultureIgnoreCase)
																								&& attr != it);
						if (duplicateNamedAttrs.Count() > 0)
							result.AddFailedMessage("Duplicate CPName in Attribute column: " + attr.Name, PropertyStrings.MIDALIA_NAME, attr);
					}

					// validate WhereClause
					String stringtest = null;
					try
					{
						// The where clause is test-built with a sample value per placeholder: the
						// example from the FilterTemplate whose name matches ignoring case, else a
						// fixed alphanumeric string. If a matching template fails its own
						// validation, the test is skipped. The clause is only generated, not run,
						// so only errors raised while building it are reported.
						Dictionary<String, String> filterPlaceholdersAndExampleValues = new Dictionary<string, string>();
						Boolean foundAnInvalidFilter = false;
						foreach(String requiredFilter in this.RequiredSelectionCriteria.RequiredFilterValues)
						{
							GARRALIA.Project.Selection.FilterTemplate filter = this.Database.TransferDef.FilterTemplates.Where(f => requiredFilter.Equals(f.FilterPlaceholderName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
							if(filter != null)
							{
								if(filter.Validate().ValidationFailed)
								{
									foundAnInvalidFilter = true;
									break;
								}
								filterPlaceholdersAndExampleValues.Add(requiredFilter, filter.GetExampleValue());
							}
							else
							{
								filterPlaceholdersAndExampleValues.Add(requiredFilter, "abdefghijklmnopqrstuvwxyz0123456789");
							}
						}
						if (!foundAnInvalidFilter) stringtest = this.GenerateWhereString(filterPlaceholdersAndExampleValues);
					}
					catch (Exception e)
					{
						result.AddFailedMessage("Error processing where clause (test where clause: " + stringtest + ")" + e.ToString(), "Effective Where Clause", this);
					}
				}
				catch (Exception e)
				{
					result.AddFailedMessage("Exception while validating: " + e.ToString(),null,this);
				}

				return result;
			}

			#endregion

			/// <summary>
			/// Attribute view, visible to derived classes and this assembly, with a settable
			/// RealDecimalLength and NativeType; StaticTable.AddAttribute casts its new attributes
			/// to it.
			/// </summary>
			internal protected interface IAttributeInternal : IAttribute
			{
				int RealDecimalLength { get; set; }
				new string NativeType { get; set; }
			}
			#endregion Methods 
		}

		/// <summary>
		/// Arguments for Database.ExportDbase: the GeoDb project to export into, and the transfer
		/// set that ExportDbaseImp uses to pick tables and their transfer lists.
		/// </summary>
		internal class ExportDbaseArgs
		{
			public GARRALIA.GeoDb.Project Project;
			public TransferSet TransferSet;

			public ExportDbaseArgs(GARRALIA.GeoDb.Project project, TransferSet transferSet )
			{
				this.Project = project;
				this.TransferSet = transferSet;
			}
		}		

		/// <summary>
		/// Table built in code: always read-only, exported but never merged, with rows kept in a
		/// list and served through its own DataReader.
		/// </summary>
		public class StaticTable : Table
		{
			#region Fields (2)

			protected Database _database;

			protected internal String _description = "Static table";
			protected List<TransferDefRow> _rows = new List<TransferDefRow>();

			#endregion

			#region Properties (3)

			public override Database Database
			{
				get { return this._database; }
				protected set { this._database = value; }
			}
			public Int32 RecordCount
			{
				get { return _rows.Count; }
			}

			#endregion Properties

			/// <summary>
			/// Name-only form: the query name equals the name, the CP name is the name made
			/// CP-safe, and the table is marked as a lookup table.
			/// </summary>
			public StaticTable(String name, Database database)
				: base(name, name, database, TableEditFlags.IsAlwaysReadOnly)
			{
				this._cpName = CustomConversions.GetCPAllowedName(name);
				this.TransferConfiguration = TransferFlags.Export;
				this._isLookupTable = true;
			}

			/// <summary>
			/// Copies another table's definition, not its data. Attributes are recreated as
			/// CDIAttribute with indexes 0, 1, 2 and so on. The second loop then links each
			/// attachment extension attribute to its copy, which needs every copy to exist first.
			/// </summary>
			public StaticTable(ITable table, Database database)
				: base(table.Name, table.QueryName, database, TableEditFlags.IsAlwaysReadOnly)
			{
				this._cpName = table.CPName;

				this.TransferConfiguration = TransferFlags.Export;

				foreach (IAttribute attr in table.Attributes)
					_attributes.Add(new CDIAttribute(this, attr, this._attributes.Count));
				foreach (IAttribute attr in table.Attributes)
				{
					if (attr.AttachmentExtensionAttribute != null)
					    _attributes[attr.Name].AttachmentExtensionAttribute = _attributes[attr.AttachmentExtensionAttribute.Name];
				}
				this._binaryFeatureFormat = table.BinaryFeatureFormat;
				this._description = table.Description;
				this._featureStorageType = table.FeatureStorageType;
				this._isLookupTable = table.IsLookupTable;
				// ProtectedType is used because the read-only flags would make Type reject a
				// geometry type; it also clears unusable geometry fields and updates the z-order.
				// The geometry references are set after it, by name, so they point at this table's
				// own copies and are not erased by that clearing.
				this.ProtectedType = table.Type;
				if (table.MAttribute != null)
					this._mAttribute = this._attributes[table.MAttribute.Name];
				if (table.ShapeAttribute != null)
					this._shapeAttribute = this._attributes[table.ShapeAttribute.Name];
				if (table.XAttribute != null)
					this._xAttribute = this._attributes[table.XAttribute.Name];
				if (table.YAttribute != null)
					this._yAttribute = this._attributes[table.YAttribute.Name];
				if (table.ZAttribute != null)
					this._zAttribute = this._attributes[table.ZAttribute.Name];
			}

			/// <summary>
			/// The new attribute's index is the count before it was added, so the third attribute
			/// added gets index 2. Added attributes are not merged; RealDecimalLength is set
			/// through IAttributeInternal.
			/// </summary>
			public IAttribute AddAttribute(String attributeName, Type type, Int32 length, Int32 decLength = 0, GeoDbKeyType keyType = GeoDbKeyType.None)
			{
				IAttribute attribute = new CDIAttribute(this, attributeName, attributeName, _attributes.Count);

				_attributes.Add(attribute);

				attribute.DataType = type;
				attribute.Length = length;
				((IAttributeInternal)attribute).RealDecimalLength = decLength;
				attribute.KeyType = keyType;
				attribute.Merge = false;

				return attribute;
			}

			/// <summary>
			/// Every attribute in the row must belong to this table, otherwise ArgumentException is
			/// thrown and nothing is added. The row object itself is stored in the list.
			/// </summary>
			public void AddRow(TransferDefRow row)
			{
				foreach (IAttribute a in row)
					if (!_attributes.Contains(a))
						throw new ArgumentException("Attribute not found in table: " + a.Name);
				_rows.Add(row);
			}

			/// <summary>
			/// Reads a StaticTable's rows in order. It holds a reference to the table's own list,
			/// so rows added after the reader is created are still read.
			/// </summary>
			public class DataReader : Table.DataReader
			{
				#region Fields (4)

				private StaticTable _table;

				private int index;

				private List<TransferDefRow> _rows;

				#endregion

				#region Properties (2)

				public override ITable Table
				{
					get { return this._table; }
				}
				public override int NumRows
				{
					get { return _rows.Count; }
				}

				#endregion Properties

				#region Constructors (1)

				// Public Constructors (1) 

				public DataReader(StaticTable table)
				{
					this._table = table;
					this._rows = table._rows;
				}

				#endregion Constructors

				#region Methods (2)

				public override bool Next()
				{
					// At the end Row becomes null and false is returned; every later call returns
					// false again until Reset.
					if (index == _rows.Count)
					{
						_transferDefRow = null;
						return false;
					}
					// Each returned row is a clone from which attributes not set to export are
					// then removed.
					_transferDefRow = (TransferDefRow)_rows[index].Clone();

					foreach (IAttribute attrib in this.Table.Attributes)
						if (!attrib.Export && _transferDefRow.Contains(attrib))
							_transferDefRow.Remove(attrib);

					index++;
					return true;
				}



				public override void Reset() { index = 0; }

				#endregion Methods

			}

			public List<TransferDefRow> Rows
			{
				get { return _rows; }
			}

			/// <summary>
			/// Both transfer-list methods ignore their argument and return a list for this table
			/// with an empty key array.
			/// </summary>
			public override TableTransferList GetSampleTransferList(Int32 numRecords)
			{
				return new TableTransferList(this,this.KeyAttribute,new Object[0]);
			}

			public override TableTransferList GetFilteredTransferList(String filter)
			{
				return new TableTransferList(this, this.KeyAttribute, new Object[0]);
			}

			/// <summary>
			/// The transfer list is ignored; the reader always covers all rows.
			/// </summary>
			public override IDataReader GetDataReader(TableTransferList transferList)
			{
				return new DataReader(this);
			}

			public override string Description
			{
				get
				{
					return _description;
				}
				set
				{ _description = value; }
			}

			/// <summary>
			/// MergeRow catches this exception and turns it into an Error result.
			/// </summary>
			protected override RecordMergeResult MergeRowImp(TransferDefRow row)
			{
				throw new InvalidOperationException("Cannot merge on a static table.");
			}

			/// <summary>
			/// Static tables can only be exported, never merged.
			/// </summary>
			public override TransferFlags TransferConfiguration
			{
				get
				{
					return base.TransferConfiguration;
				}
				set
				{
					// Any value containing the Merge bit throws InvalidOperationException; other
					// values are passed on to the base.
					if ((value & TransferFlags.Merge) == TransferFlags.Merge)
						throw new InvalidOperationException("Cannot merge static tables");

					base.TransferConfiguration = value;
				}
			}

			public override void Load(XmlElement savedData)
			{
				base.Load(savedData);

				//Key attributes are incorrectly set on older packages from the 6.21 release (RC/hotfix.) Deserialization for legacy reasons read the 'attributes' as part of the table, not the database.
				//Therefore, even if we serialize the $sd_SurveyExt to corrctly reflect the KeyAttribute of StoreValue, it will load on the In-Memory database as the $$REC_ID still
				if (_name.StartsWith("$sd_") && this.Attributes.Contains("StoreValue") && !this.Attributes.Contains("$$REC_ID"))
				{
					// For legacy $sd_ tables with StoreValue but no $$REC_ID, StoreValue becomes
					// the primary key after loading.
					this.Attributes["StoreValue"].KeyType = GeoDbKeyType.PrimaryKey;
				}
			}
		}

		#endregion Inner Classes 
	}
}
