/*
 * Models a single source-table field for data exchange with MidaLia: it holds the field's source
 * type, lengths, key, extension and metadata settings, and a type conversion that decides the
 * MidaLia-side type, width and storage size. ConvertToMidaLiaType and ConvertToNativeType move
 * values between the two sides by switching on _typeConversion. ConvertedType, MidaLiaLength and
 * MidaLiaDataType derive the target description from that same setting together with DataType and
 * Length, so changing any of these shifts what the others report. Many setters raise
 * _isChangedFromAutoScan, and Save writes an element only when that flag is set. Load reapplies
 * saved XML attributes in the order they appear, partly through property setters and partly by
 * writing fields directly. Validate gathers failures, warnings and notes into a ValidationResult
 * and can switch Merge off for read-only fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using System.Linq;
using static GARRALIA.DataInterchange.Base.Database.Table;
using GARRALIA.Util.Validation;
using Fare;
using GARRALIA.Project;
using static GARRALIA.Util.Configuration;
using OEM = GARRALIA.Util.Configuration.OEM;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Describes one table field in a data-exchange configuration: maps the source type to the
	/// MidaLia type through a type conversion, converts values in both directions, persists
	/// settings as XML and validates them before transfer or merge.
	/// </summary>
	public class CDIAttribute : TransferMergeItem, IAttribute, IAttributeInternal, IPersistable
	{
		#region XML Constants
		/// <summary>
		/// Element name Save uses, unless a derived class overrides XmlElementName.
		/// </summary>
		public const string XML_ELEMENT_NAME = "Attribute";
		#endregion

		#region Boolean Type Conversion Defaults
		/// <summary>
		/// Texts written to the source field for false and true under ToBoolean; Save leaves out
		/// the per-field values when they equal these.
		/// </summary>
		public const string DefaultBooleanTypeConversionDefaultTrueValue = "Y";
		public const string DefaultBooleanTypeConversionDefaultFalseValue = "N";
		/// <summary>
		/// Texts read as true or false under ToBoolean. Each instance starts with its own copy of
		/// these lists, so editing one field's list leaves the static lists unchanged.
		/// </summary>
		public static readonly List<string> DefaultBooleanTypeConversionPossibleTrueValues = new List<string>(new string[] { "T", "Y", "t", "y", "1" });
		public static readonly List<string> DefaultBooleanTypeConversionPossibleFalseValues = new List<string>(new string[] { "F", "N", "f", "n", "0" });
		#endregion

		#region Fields
		/// <summary>
		/// Owning table, used for sibling scans, database limits and spatial roles.
		/// SpatialAttributeType treats a null table as no spatial role; the other members that use
		/// it do not check for null.
		/// </summary>
		protected ITable _table;
		private string _alias;
		/// <summary>
		/// Position CompareTo uses to order attributes; fixed at construction.
		/// </summary>
		protected internal readonly int _index;
		/// <summary>
		/// Drives conversion in both directions and every derived MidaLia property. Load and the
		/// copy constructor assign it directly, skipping the checks in the TypeConversion setter.
		/// </summary>
		public AttributeTypeConversion _typeConversion;
		private bool _isUnique;
		private bool _isReadOnly;
		private GeoDbKeyType _keyType;
		private bool _isAutoIncrement;
		/// <summary>
		/// Source field length; ValidTypeConversions, MidaLiaLength and the string checks in
		/// Validate all read it.
		/// </summary>
		protected int _length;
		protected int _decimalLength;
		private string _whereVal;
		private string _mergeSql;
		protected IAttribute _attachmentExtensionAttribute;
		private bool _isExtensionAttribute;
		protected string _defaultValue;
		private Type _dataType = typeof(string);
		public string _booleanTypeConversionDefaultTrueValue = DefaultBooleanTypeConversionDefaultTrueValue;
		public string _booleanTypeConversionDefaultFalseValue = DefaultBooleanTypeConversionDefaultFalseValue;
		public List<string> _booleanTypeConversionPossibleTrueValues = new List<string>(DefaultBooleanTypeConversionPossibleTrueValues);
		public List<string> _booleanTypeConversionPossibleFalseValues = new List<string>(DefaultBooleanTypeConversionPossibleFalseValues);
		private bool _allowDBNull = true;
		/// <summary>
		/// Decimal length reported for the source, kept apart from _decimalLength so the
		/// TypeConversion setter can restore it. Stays -1 until set through
		/// IAttributeInternal.RealDecimalLength or a floating-point DataType.
		/// </summary>
		private int _realDecimalLength = -1;
		/// <summary>
		/// While this is not None, CPName is taken from the metadata info and cannot be changed to
		/// another name.
		/// </summary>
		protected MetadataAttribute _metadataAttributeMapping = MetadataAttribute.None;
		/// <summary>
		/// Maps a related table name to an attribute name in that table; RelatedTableAttributes
		/// resolves the pairs against the database.
		/// </summary>
		protected Dictionary<string, string> _relatedTableAttributeNames = new Dictionary<string, string>();
		#endregion

		#region Attributes
		#region Properties
		#region Name
		public string Alias
		{
			get
			{
				return _alias;
			}
			set
			{
				_alias = value;
				// Marks the attribute as edited so Save writes it, as several setters below also
				// do.
				_isChangedFromAutoScan = true;
			}
		}

		#endregion

		#region Qualified Name
		public override string QualifiedQueryName
		{
			get
			{
				// Example: table query name T and field query name F give T.F.
				return Table.QualifiedQueryName + "." + QueryName;
			}
		}
		#endregion

		#region Parameter Name
		public virtual string ParameterName
		{
			get
			{
				// The pattern also matches the empty string between characters, so the evaluator
				// turns only non-empty runs into a single underscore and returns empty matches
				// unchanged.
				Regex r = new Regex(@"[^A-Za-z0-9]*");
				// Example: Name "Unit Cost-2" becomes "Unit_Cost_2", and a run such as "--"
				// collapses to one underscore.
				string value = r.Replace(Name, new MatchEvaluator(delegate(Match m)
				{
					if (m.Value.Length > 0)
						return "_";
					else
						return m.Value;
				}));
				// Cut to one less than the database identifier limit so the trailing underscore
				// still fits. Example: with a limit of 30, 29 characters are kept and the
				// underscore makes 30.
				if (value.Length > (Table.Database.MaxIdentifierLength - 1))
					value = value.Remove(Table.Database.MaxIdentifierLength - 1);
				// Example: "Unit_Cost_2" becomes "UNIT_COST_2_". Different names can clean to the
				// same result, and Validate reports such clashes when the database uses named
				// parameters.
				return (value + '_').ToUpper();
			}
		}
		#endregion

		#region Merge SQL Parameter Placeholder
		public virtual string MergeSqlParameterPlaceholder
		{
			get
			{
				// Same cleaning as ParameterName, but without truncation, upper-casing or trailing
				// underscore.
				Regex r = new Regex(@"[^A-Za-z0-9]*");
				string value = r.Replace(Name, new MatchEvaluator(delegate(Match m)
				{
					if (m.Value.Length > 0)
						return "_";
					else
						return m.Value;
				}));
				// Example: "Unit Cost" gives "%Unit_Cost%". MergeSqlWithParameters compares it in
				// upper case.
				return '%' + value + '%';
			}
		}
		#endregion

		#region Index
		public int Index
		{
			get
			{
				return _index;
			}
		}
		#endregion

		#region Table
		public ITable Table
		{
			get
			{
				return _table;
			}
		}
		#endregion

		#region Data type
		public string NativeType { get; set; }

		public Type DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				_dataType = value;
				// Floating-point types start with two decimals, in both the current and the
				// remembered decimal length.
				if (_dataType == typeof(double) || _dataType == typeof(float))
				{
					_decimalLength = 2;
					_realDecimalLength = 2;
				}
				// CanSetDefaultValue reads MidaLiaDataType, which already reflects the new type,
				// so a stored default is dropped when the new type maps to Binary, Memo, Guid or
				// Autonumber.
				if (!this.CanSetDefaultValue)
				{
					_defaultValue = null;
				}
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Type Conversion
		public AttributeTypeConversion TypeConversion
		{
			get
			{
				return _typeConversion;
			}
			set
			{
				// Assigning the current conversion again returns here without any validation.
				if (_typeConversion == value)
					return;

				// The allowed set depends on DataType and Length, so those must be set first.
				// Example: a string field of length 10 cannot take StringToInteger64, which needs
				// length 20.
				if (!ValidTypeConversions.Contains(value))
					throw new System.InvalidCastException("Invalid type conversion.  Type Conversion '" + value.ToString() + "' is not valid for a " + _dataType.ToString() + " field.");

				// For non-floating types the decimal length goes back to the value reported for
				// the source, undoing decimals set for an earlier conversion.
				if (_dataType != typeof(float) && _dataType != typeof(double))
				{
					// get rid of decimals for non-decimal data types.
					_decimalLength = _realDecimalLength;
				}

				_typeConversion = value;
				// A Guid primary key becomes auto-increment, which makes MidaLiaDataType report
				// Autonumber from then on.
				if (this.KeyType == GeoDbKeyType.Primary && this.MidaLiaDataType == GeoDbAttributeType.Guid)
				{
					this.IsAutoIncrement = true;
				}
			}
		}
		#endregion

		#region Allow database null
		public bool AllowDBNull
		{
			get
			{
				return _allowDBNull;
			}
			set
			{
				_allowDBNull = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Uniqueness
		public bool IsUnique
		{
			get
			{
				return _isUnique;
			}
			set
			{
				_isUnique = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Is Read Only
		public bool IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				_isReadOnly = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Key Type
		public GeoDbKeyType KeyType
		{
			get
			{
				return _keyType;
			}
			set
			{
				// The type check runs before the equality test, so even re-setting the current key
				// on a Binary or Memo field throws.
				if (value != GeoDbKeyType.None)
				{
					if (MidaLiaDataType == GeoDbAttributeType.Binary ||
						 MidaLiaDataType == GeoDbAttributeType.Memo)
						throw new Exception("Invalid data type for a key field.");
				}

				if (_keyType == value)
					return;

				_keyType = value;

				// A table keeps one primary key: any other attribute holding Primary is demoted to
				// Unique through its own setter.
				if (_keyType == GeoDbKeyType.Primary)
				{
					foreach (IAttribute a in _table.Attributes)
					{
						if ((!(a.Equals(this))) && (a.KeyType == GeoDbKeyType.Primary))
							a.KeyType = GeoDbKeyType.Unique;
					}

					//Guid field are set to autoincrement so auto-edit maintains primary key properly.
					if (this.MidaLiaDataType == GeoDbAttributeType.Guid)
						this.IsAutoIncrement = true;
				}

				_isChangedFromAutoScan = true;
			}
		}

		public string KeyTypeString
		{
			get
			{
				// Enum name that Save writes and the setter below reads back.
				return System.Enum.GetName(typeof(GeoDbKeyType), _keyType);
			}
			set
			{
				// Matches the enum name exactly and case-sensitively; a name that matches nothing
				// leaves KeyType unchanged without an error.
				foreach (GeoDbKeyType i in Enum.GetValues(typeof(GeoDbKeyType)))
				{
					if (value == Enum.GetName(typeof(GeoDbKeyType), i))
					{
						this.KeyType = i;
						break;
					}
				}
			}
		}
		#endregion

		#region Is Autoincrement
		public bool IsAutoIncrement
		{
			get
			{
				return _isAutoIncrement;
			}
			set
			{
				_isAutoIncrement = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Length
		public virtual bool CanSetLength
		{
			get
			{
				// Length is editable only for a converted field whose MidaLia type is Number, such
				// as DoubleToNumeric. Save and Load write and apply Length only under this same
				// condition.
				return TypeConversion != AttributeTypeConversion.None && MidaLiaDataType == GeoDbAttributeType.Number;
			}
		}

		public int Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Decimal Length
		public virtual bool CanSetDecimalLength
		{
			get
			{
				// Any exception while working out MidaLiaDataType is read as not settable.
				try
				{
					return MidaLiaDataType == GeoDbAttributeType.Double ||
						MidaLiaDataType == GeoDbAttributeType.Single ||
						(TypeConversion != AttributeTypeConversion.None && MidaLiaDataType == GeoDbAttributeType.Number);
				}
				catch
				{
					return false;
				}
			}
		}

		public int DecimalLength
		{
			get
			{
				return _decimalLength;
			}
			set
			{
				// Throws instead of ignoring the value; Load checks CanSetDecimalLength first, so
				// a saved value it cannot apply is skipped.
				if (!CanSetDecimalLength)
					throw new InvalidOperationException("Cannot set decimal length on this field.");

				_decimalLength = value;
				_isChangedFromAutoScan = true;
			}
		}

		int IAttributeInternal.RealDecimalLength
		{
			get { return _realDecimalLength; }
			set
			{
				// Sets both the remembered and the current decimal length, without the
				// CanSetDecimalLength check and without raising the change flag.
				_realDecimalLength = value;
				_decimalLength = value;
			}
		}
		#endregion

		#region Where Clause
		public virtual string WhereVal
		{
			get
			{
				return _whereVal;
			}
			set
			{
				_whereVal = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Merge SQL
		public virtual string MergeSql
		{
			get
			{
				return _mergeSql;
			}
			set
			{
				_mergeSql = value;
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Merge SQL with parameter placeholders replaced.
		public virtual string MergeSqlWithParameters
		{
			get
			{
				string result = MergeSql.ToUpper();
				foreach (IAttribute a in _table.MergeAttributes)
				{
					result = result.Replace(a.MergeSqlParameterPlaceholder.ToUpper(), a.ParameterName);
				}
				return result;
			}
		}
		#endregion

		#region Attachment Extension Attribute
		public IAttribute AttachmentExtensionAttribute
		{
			get
			{
				return _attachmentExtensionAttribute;
			}
			set
			{
				// Only string fields can hold a file extension; a non-string value throws before
				// anything changes.
				if (value != null && value.DataType != typeof(string))
					throw new System.ArgumentException("Extension attribute must be a string field.");

				// Assigning the same attribute again, or null when already null, changes nothing.
				if (object.ReferenceEquals(_attachmentExtensionAttribute, value))
					return;

				// An attribute can serve as extension for one field at a time.
				if (value != null && value.IsExtensionAttribute)
					throw new System.ArgumentException("Extension attribute is already in use as an extension attribute on another field.");

				// Frees the previous extension so another field can use it. The casts require both
				// attributes to be CDIAttribute instances.
				if (_attachmentExtensionAttribute != null)
					((CDIAttribute)(object)_attachmentExtensionAttribute).IsExtensionAttribute = false;

				_attachmentExtensionAttribute = value;

				if (_attachmentExtensionAttribute != null)
				{
					((CDIAttribute)(object)_attachmentExtensionAttribute).IsExtensionAttribute = true;
					// The extension takes this field's transfer settings, which Validate later
					// requires to match.
					_attachmentExtensionAttribute.TransferConfiguration = this.TransferConfiguration;
				}

				_isChangedFromAutoScan = true;
			}
		}

		public bool IsExtensionAttribute
		{
			get
			{
				return _isExtensionAttribute;
			}
			private set
			{
				_isExtensionAttribute = value;
			}
		}
		#endregion

		#region Metadata Attribute Mapping
		public MetadataAttribute MetadataAttributeMapping
		{
			get
			{
				return _metadataAttributeMapping;
			}
			set
			{
				// Clearing a mapping restores the name derived from _name. Clearing when already
				// None changes nothing and leaves the change flag as it was.
				if (value == MetadataAttribute.None)
				{
					if (_metadataAttributeMapping != MetadataAttribute.None)
					{
						_metadataAttributeMapping = MetadataAttribute.None;
						_cpName = CustomConversions.GetCPAllowedName(_name);
					}
					return;
				}
				else
				{
					if (!_table.IsValidMetadataAttributeType(value))
						throw new InvalidMetadataAttributeException("This table does not support this type of metadata.");

					// Types must match, with two exceptions: a Guid metadata kind on an Autonumber
					// field and a DateUTC kind on a Date field.
					if ((MetadataAttributeInfo.GetMetadataAttributeInfo(value).Type != this.MidaLiaDataType))
					{
						if (((MetadataAttributeInfo.GetMetadataAttributeInfo(value).Type) != GeoDbAttributeType.Guid) || (MidaLiaDataType != GeoDbAttributeType.Autonumber))
						{
							if (((MetadataAttributeInfo.GetMetadataAttributeInfo(value).Type) != GeoDbAttributeType.DateUTC) || (MidaLiaDataType != GeoDbAttributeType.Date))
								throw new InvalidMetadataAttributeException("Metadata attribute type differs from the attribute type.");
						}
					}

					//make sure that table doesn't already have this metadata attribute mapped.
					foreach (IAttribute a in _table.Attributes)
					{
						if (a.MetadataAttributeMapping == value && (!object.ReferenceEquals(a, this)))
							throw new InvalidMetadataAttributeException("There is already an attribute mapped to this metadata getValue.");
					}

					// Mapping replaces the stored CPName with the metadata's own name.
					_cpName = MetadataAttributeInfo.GetMetadataAttributeInfo(value).CPName;
					_metadataAttributeMapping = value;
				}
				_isChangedFromAutoScan = true;
			}
		}
		#endregion

		#region Midalia Name
		/// <summary>
		/// Precedence: a metadata mapping wins, then the table's shape role, then the stored name.
		/// </summary>
		public override string CPName
		{
			get
			{
				//override from base
				if (_metadataAttributeMapping != MetadataAttribute.None)
					return MetadataAttributeInfo.GetMetadataAttributeInfo(_metadataAttributeMapping).CPName;
				else if (this.SpatialAttributeType == SpatialAttributeType.Shape)
					return "$$Feature";
				else
					return base.CPName;
			}
			set
			{
				// The change flag is raised before the check, so it stays set even when the
				// assignment throws. Assigning the metadata's own name again is allowed.
				_isChangedFromAutoScan = true;
				if ((_metadataAttributeMapping != MetadataAttribute.None) && (MetadataAttributeInfo.GetMetadataAttributeInfo(_metadataAttributeMapping).CPName != value))
					throw new InvalidMetadataAttributeException("Cannot set CPName on metadata attributes.");
				base.CPName = value;
			}
		}
		#endregion

		#region Default Value
		public string DefaultValue
		{
			get
			{
				// Reports null for types that cannot take a default, even when a value is stored.
				if (this.CanSetDefaultValue)
					return _defaultValue;
				else
					return null;
			}

			set
			{
				// Ignored without error when the type cannot take a default.
				if (this.CanSetDefaultValue)
					_defaultValue = value;
			}
		}
		#endregion

		#region Can set default value
		public bool CanSetDefaultValue
		{
			get
			{
				// Binary, Memo, Autonumber and Guid take no default; every other MidaLia type
				// does.
				switch (this.MidaLiaDataType)
				{
					case GeoDbAttributeType.Binary:
					case GeoDbAttributeType.Memo:
					case GeoDbAttributeType.Autonumber:
					case GeoDbAttributeType.Guid:
						return false;
					default:
						return true;
				}
			}
		}
		#endregion

		#region Boolean Type Conversion Values
		public string BooleanTypeConversionDefaultTrueValue
		{
			get
			{
				return _booleanTypeConversionDefaultTrueValue;
			}
			set
			{
				// These boolean setters do not raise the change flag, so editing only boolean
				// settings does not by itself make Save write the attribute.
				_booleanTypeConversionDefaultTrueValue = value;
			}
		}

		public string BooleanTypeConversionDefaultFalseValue
		{
			get
			{
				return _booleanTypeConversionDefaultFalseValue;
			}
			set
			{
				_booleanTypeConversionDefaultFalseValue = value;
			}
		}

		public List<string> BooleanTypeConversionPossibleTrueValues
		{
			get
			{
				return _booleanTypeConversionPossibleTrueValues;
			}
			set
			{
				// Stores the given list itself, not a copy, so later edits to that list show up
				// here.
				_booleanTypeConversionPossibleTrueValues = value;
			}
		}

		public List<string> BooleanTypeConversionPossibleFalseValues
		{
			get
			{
				return _booleanTypeConversionPossibleFalseValues;
			}
			set
			{
				_booleanTypeConversionPossibleFalseValues = value;
			}
		}
		#endregion
		#endregion

		#region Valid Type Conversions
		public List<AttributeTypeConversion> ValidTypeConversions
		{
			get
			{
				// Every data type accepts None and ToBoolean; the other options depend on DataType
				// and, for strings, on Length.
				List<AttributeTypeConversion> conversions = new List<AttributeTypeConversion>();

				conversions.Add(AttributeTypeConversion.None);
				conversions.Add(AttributeTypeConversion.ToBoolean);

				if (_dataType == typeof(string))
				{
					// text fields : only some types make sense
					if (this.Length >= 36)
					{
						conversions.Add(AttributeTypeConversion.UpperCaseStringToGuid);
						conversions.Add(AttributeTypeConversion.LowerCaseStringToGuid);
						if (this.Length >= 38)
						{
							conversions.Add(AttributeTypeConversion.LowerCaseStringWithCurliesToGuid);
							conversions.Add(AttributeTypeConversion.UpperCaseStringWithCurliesToGuid);
						}
					}

					// Integer thresholds equal the longest signed text of each width: 4 for
					// "-128", 6 for "-32768", 11 for "-2147483648", 20 for "-9223372036854775808".
					// Example: length 11 offers Integer8, Integer16 and Integer32.
					if (this.Length >= 4)
						conversions.Add(AttributeTypeConversion.StringToInteger8);
					if (this.Length >= 6)
						conversions.Add(AttributeTypeConversion.StringToInteger16);
					if (this.Length >= 15)
						conversions.Add(AttributeTypeConversion.StringToSingle);
					if (this.Length >= 11)
						conversions.Add(AttributeTypeConversion.StringToInteger32);
					if (this.Length >= 27)
						conversions.Add(AttributeTypeConversion.StringToDouble);
					if (this.Length >= 20)
						conversions.Add(AttributeTypeConversion.StringToInteger64);
				}
				else if ((_dataType == typeof(short)) || (_dataType == typeof(int)) || (_dataType == typeof(long)))
				{
					if (_dataType == typeof(short))
						conversions.Add(AttributeTypeConversion.Int16ToInt8);
					else if (_dataType == typeof(int))
						conversions.Add(AttributeTypeConversion.Int32ToInt8);

					conversions.Add(AttributeTypeConversion.IntegerToString);
				}
				else if ((_dataType == typeof(float)) || (_dataType == typeof(double)))
				{
					if (_dataType == typeof(double))
						conversions.Add(AttributeTypeConversion.DoubleToSingle);
					else
						conversions.Add(AttributeTypeConversion.SingleToDouble);
					conversions.Add(AttributeTypeConversion.DoubleToNumeric);
					conversions.Add(AttributeTypeConversion.DoubleToString);
					conversions.Add(AttributeTypeConversion.DoubleToInt64);
				}
				else if (_dataType == typeof(decimal))
				{
					conversions.Add(AttributeTypeConversion.NumericToString);
					//numeric that looks like long
					if ((Length != 0) && ( ((IAttributeInternal)this).RealDecimalLength == 0) )
					{
						conversions.Add(AttributeTypeConversion.NumericToInt16);
						conversions.Add(AttributeTypeConversion.NumericToInt32);
						conversions.Add(AttributeTypeConversion.NumericToInt64);
					}
					else
					{
						conversions.Add(AttributeTypeConversion.NumericToSingle);
						conversions.Add(AttributeTypeConversion.NumericToDouble);
					}
				}
				else if (_dataType == typeof(Guid))
				{
					conversions.Add(AttributeTypeConversion.GuidToUpperCaseGuid);
					conversions.Add(AttributeTypeConversion.GuidToLowerCaseGuid);
				}

				return conversions;
			}
		}
		#endregion

		#region Convert
		public string ConvertToMidaLiaXmlString(object value)
		{
			// Null becomes an empty string.
			if (value == null)
				return "";

			// A value not of the field's own type is written with ToString, skipping the date and
			// binary formats below.
			if (value.GetType() != _dataType)
				return value.ToString();

			if (_dataType == typeof(System.DateTime))
				return GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate((System.DateTime?)value);
			if (_dataType == typeof(byte[]))
				return Convert.ToBase64String((byte[])value);

			return value.ToString();
		}

		public object ConvertFromMidaLiaXmlString(string value)
		{
			try
			{
				// Parsing is left to GARRALIAConvert; any failure is rethrown as
				// InvalidCastException naming database, table and field, with the first exception
				// kept as inner exception.
				return GARRALIAConvert.ConvertType(value, _dataType);
			}
			catch (Exception ex)
			{
				throw new System.InvalidCastException("Could not convert getValue for attribute : " + _table.Database.Name + "." + _table.Name + "." + _name, ex);
			}
		}

		/// <summary>
		/// Converts a MidaLia-side value to the source type for the current conversion. Null
		/// always stays null, and a wrong input type throws.
		/// </summary>
		public object ConvertToNativeType(object value)
		{
			// Null returns before the switch, so no case below sees it.
			if (value == null)
			{
				return null;
			}

			switch (_typeConversion)
			{
				#region None
				case AttributeTypeConversion.None:
					// With no conversion, decimals are parsed from their text when they arrive as
					// another type, a DateTime is wrapped into a DateTimeOffset and an sbyte
					// becomes a byte; every other value passes through unchanged.
					if (_dataType == typeof(decimal))
					{
						if (value.GetType() == typeof(decimal))
							return value;
						else
							return decimal.Parse(value.ToString());
					}
					else if (_dataType == typeof(System.DateTimeOffset))
					{
						return new System.DateTimeOffset((DateTime)value);
					}
					else if (_dataType == typeof(byte) && value.GetType() == typeof(sbyte))
					{
						return Convert.ToByte(value);
					}
					else
						return value;
				#endregion

				#region Lower-case string guid
				case AttributeTypeConversion.LowerCaseStringToGuid:
					if (!(value is System.Guid))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					// Example: a Guid becomes its 36-character hyphenated text in lower case; the
					// curly variants add braces to reach 38.
					return ((Guid)value).ToString().ToLower();
				#endregion

				#region lower-case string curly guid
				case AttributeTypeConversion.LowerCaseStringWithCurliesToGuid:
					if (!(value is System.Guid))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return ("{" + ((Guid)value).ToString().ToLower()) + "}";
				#endregion

				#region Upper-case string guid
				case AttributeTypeConversion.UpperCaseStringToGuid:
					if (!(value is System.Guid))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return ((Guid)value).ToString().ToUpper();
				#endregion

				#region Upper-case string curly guid
				case AttributeTypeConversion.UpperCaseStringWithCurliesToGuid:
					if (!(value is System.Guid))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return ("{" + ((Guid)value).ToString().ToUpper()) + "}";
				#endregion

				#region None (guid fields)
				case AttributeTypeConversion.GuidToUpperCaseGuid:
				case AttributeTypeConversion.GuidToLowerCaseGuid:
					if (!(value is System.Guid))
						throw new System.InvalidOperationException("When using " + _typeConversion.ToString() + " type conversion, the value must be a Guid.");
					return value;
					#endregion

				#region boolean conversion
				case AttributeTypeConversion.ToBoolean:
					if (!(value is bool))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					// The true or false text is parsed into the field's own type, so a numeric
					// field with texts "1" and "0" receives numbers. A text that does not parse
					// throws from ConvertFromMidaLiaXmlString.
					if (((bool)value) == false)
						return ConvertFromMidaLiaXmlString(BooleanTypeConversionDefaultFalseValue);
					else
						return ConvertFromMidaLiaXmlString(BooleanTypeConversionDefaultTrueValue);
				#endregion

				#region 16-bit integer to 8-bit integer conversion
				case AttributeTypeConversion.Int16ToInt8:
					if (!(value is sbyte))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToInt16(value);
				#endregion

				#region 32-bit integer to 8-bit integer conversion
				case AttributeTypeConversion.Int32ToInt8:
					if (!(value is sbyte))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToInt32(value);
				#endregion

				#region Numeric (fixed-decimal) to Int16
				case AttributeTypeConversion.NumericToInt16:
					if (!(value is short))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToDecimal(value);
				#endregion

				#region Numeric (fixed-decimal) to Int32
				case AttributeTypeConversion.NumericToInt32:
					if (!(value is int))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToDecimal(value);
				#endregion

				#region Numeric (fixed-decimal) to Int64
				case AttributeTypeConversion.NumericToInt64:
					if (!(value is long))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToDecimal(value);
				#endregion

				#region Numeric (fixed-decimal) to Single
				case AttributeTypeConversion.NumericToSingle:
					if (!(value is float))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToDecimal(value);
				#endregion

				#region Numeric (fixed-decimal) to Double
				case AttributeTypeConversion.NumericToDouble:
					if (!(value is Double))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					return Convert.ToDecimal(value);
				#endregion

				#region [8,16,32,64]-bit integer to string-converted integer
				case AttributeTypeConversion.IntegerToString:
					if (!(value is decimal) && !(value is string))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					// The result type follows DataType, not the type of the incoming value.
					if (_dataType == typeof(short))
						return Convert.ToInt16(value);
					else if (_dataType == typeof(int))
						return Convert.ToInt32(value);
					else if (_dataType == typeof(long))
						return Convert.ToInt64(value);
					else
						throw new System.InvalidCastException("Error converting to native type.  Invalid Attribute Type Conversion?");
				#endregion

				#region [float,doube]-converted double (fixed decimal) / string
				case AttributeTypeConversion.DoubleToNumeric:
				case AttributeTypeConversion.DoubleToInt64:
				case AttributeTypeConversion.SingleToDouble:
				case AttributeTypeConversion.DoubleToString:
				case AttributeTypeConversion.DoubleToSingle:
					if (!(value is decimal) && !(value is string) && !(value is int) && !(value is long) && !(value is double) && !(value is float))
						throw new System.InvalidCastException("Error converting value to native type.  Foreign type was incorrect.");
					// As above, the result type follows DataType; a decimal field under these
					// conversions throws.
					if (_dataType == typeof(float))
						return Convert.ToSingle(value);
					else if (_dataType == typeof(double))
						return Convert.ToDouble(value);
					else
						throw new System.InvalidCastException("Error converting to native type.  Invalid Attribute Type Conversion?");
				#endregion

				#region String to single / double
				case AttributeTypeConversion.StringToSingle:
				case AttributeTypeConversion.StringToDouble:
					string nativeValue = value.ToString();
					// Text longer than the field is rewritten in the general "g" format; the
					// result is not cut to Length.
					if (nativeValue.Length > Length)
					{
						nativeValue = string.Format("{0:g}", value);
					}
					return nativeValue;
				#endregion

				#region String to [8,16,32,64]-bit integer
				case AttributeTypeConversion.StringToInteger8:
				case AttributeTypeConversion.StringToInteger16:
				case AttributeTypeConversion.StringToInteger32:
				case AttributeTypeConversion.StringToInteger64:
					// Integers go back as plain text, with no length check here.
					return value.ToString();
				#endregion

				#region Decimal to string
				case AttributeTypeConversion.NumericToString:
					// The incoming value must be a string; the cast throws otherwise.
					return decimal.Parse((string)value);
				#endregion

				#region Unknown!
				default:
					throw new System.InvalidCastException("Unknown attribute type conversion");
				#endregion
			}
		}

		/// <summary>
		/// Converts a source value to its MidaLia form. Null always stays null.
		/// </summary>
		public object ConvertToMidaLiaType(object value)
		{
			if (value == null)
			{
				return null;
			}

			// Builds the fixed-decimal format from MidaLiaDecimalLength. Example: 3 decimals
			// gives "#0.000", so 5 is written as "5.000" and left-padded to MidaLiaLength.
			string numericFormat = "#0";
			if (this.MidaLiaDecimalLength > 0)
				numericFormat = numericFormat + '.' + "".PadLeft(this.MidaLiaDecimalLength, '0');

			switch (_typeConversion)
			{
				#region None
				case AttributeTypeConversion.None:
					if (_dataType == typeof(decimal))
					{
						decimal nativeValue = ((decimal)value);
						// The result is right-aligned to MidaLiaLength, so it keeps a fixed
						// width. A value whose text is longer than that width is left unpadded,
						// not cut.
						return nativeValue.ToString(numericFormat).PadLeft(this.MidaLiaLength);
					}
					else if (_dataType == typeof(System.DateTimeOffset))
					{
						// A DateTimeOffset goes to MidaLia as its DateTime part, dropping the
						// offset.
						return ((System.DateTimeOffset)value).DateTime;
					}
					else
						return value;
				#endregion

				#region Guid
				case AttributeTypeConversion.LowerCaseStringToGuid:
				case AttributeTypeConversion.LowerCaseStringWithCurliesToGuid:
				case AttributeTypeConversion.UpperCaseStringToGuid:
				case AttributeTypeConversion.UpperCaseStringWithCurliesToGuid:
					if (!(value is string))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Expecting string.");
					// The Guid constructor accepts either case and the braced form, so all four
					// string conversions read back the same way.
					return new System.Guid((string)value);
				#endregion

				#region Guid
				case AttributeTypeConversion.GuidToUpperCaseGuid:
				case AttributeTypeConversion.GuidToLowerCaseGuid:
					if (!(value is System.Guid))
						throw new System.InvalidOperationException("When using " + _typeConversion.ToString() + " type conversion, the value must be a Guid.");
					return value;
				#endregion

				#region Boolean
				case AttributeTypeConversion.ToBoolean:
					// The value is compared as text, wrapped in commas and looked up in the
					// comma-separated form of each list, true list first. Empty text, or text
					// found in neither list, gives null rather than a boolean.
					value = value.ToString();
					if (string.IsNullOrEmpty((string)value))
						return null;
					if (Tools.StringArrayToCSL(BooleanTypeConversionPossibleTrueValues).Contains("," + (string)value + ","))
						return true;
					if (Tools.StringArrayToCSL(BooleanTypeConversionPossibleFalseValues).Contains("," + (string)value + ","))
						return false;
					return null;
				#endregion

				#region 16-bit integer to 8-bit integer conversion
				case AttributeTypeConversion.Int16ToInt8:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToSByte(value);
				#endregion

				#region 32-bit integer to 8-bit integer conversion
				case AttributeTypeConversion.Int32ToInt8:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToSByte(value);
				#endregion

				#region Numeric (fixed-decimal) to Int16
				case AttributeTypeConversion.NumericToInt16:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToInt16(value);
				#endregion

				#region Numeric (fixed-decimal) to Int32
				case AttributeTypeConversion.NumericToInt32:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToInt32(value);
				#endregion

				#region Numeric (fixed-decimal) to Int64
				case AttributeTypeConversion.NumericToInt64:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToInt64(value);
				#endregion

				#region Numeric (fixed-decimal) to Single
				case AttributeTypeConversion.NumericToSingle:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToSingle(value);
				#endregion

				#region Numeric (fixed-decimal) to Double
				case AttributeTypeConversion.NumericToDouble:
					if (!(value is decimal))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					return Convert.ToDouble(value);
				#endregion

				#region Single to double
				case AttributeTypeConversion.SingleToDouble:
					// No input type check here; Convert handles any convertible value.
					return Convert.ToDouble(value);
				#endregion

				#region Double to Single
				case AttributeTypeConversion.DoubleToSingle:
					return Convert.ToSingle(value);
				#endregion

				#region Single / double to fixed decimal
				case AttributeTypeConversion.DoubleToNumeric:
					if (!(value is float) && !(value is double))
						throw new System.InvalidCastException("Error converting value to " + OEM.ShortName + " type.  Native type was incorrect.");
					// Same fixed-width formatting as an unconverted decimal, but the width comes
					// from Length or 255. Example: 3.14159 with 2 decimals becomes "3.14",
					// right-aligned.
					return Convert.ToDecimal(value).ToString(numericFormat).PadLeft(this.MidaLiaLength);
				#endregion

				#region Single / double to Int64
				case AttributeTypeConversion.DoubleToInt64:
					return Convert.ToInt64(value);
				#endregion

				#region String (decimal) to number
				case AttributeTypeConversion.StringToSingle:
					// The casts here require string input; any other type throws
					// InvalidCastException.
					return Convert.ToSingle((string)value);
				case AttributeTypeConversion.StringToDouble:
					return Convert.ToDouble((string)value);
				#endregion

				#region String to [8,16,32,64]-bit integer
				case AttributeTypeConversion.StringToInteger8:
					// Parses as byte, the same type ConvertedType reports for this conversion.
					return Convert.ToByte((string)value);
				case AttributeTypeConversion.StringToInteger16:
					return Convert.ToInt16((string)value);
				case AttributeTypeConversion.StringToInteger32:
					return Convert.ToInt32((string)value);
				case AttributeTypeConversion.StringToInteger64:
					return Convert.ToInt64((string)value);
				#endregion

				#region Integer/Decimal/Double to String
				case AttributeTypeConversion.NumericToString:
				case AttributeTypeConversion.IntegerToString:
				case AttributeTypeConversion.DoubleToString:
					// Every source type in these cases becomes its ToString text.
					return value.ToString();
				#endregion

				#region Unknown!
				default:
					throw new System.InvalidCastException("Unknown attribute type conversion");
				#endregion
			}
		}

		/// <summary>
		/// The MidaLia-side type produced by the current conversion. MidaLiaDataType is derived
		/// from it.
		/// </summary>
		private Type ConvertedType
		{
			get
			{
				// Each conversion names the MidaLia-side type it yields; MidaLiaDataType then maps
				// that type to a GeoDbAttributeType.
				switch (_typeConversion)
				{
					#region Strings
					case AttributeTypeConversion.LowerCaseStringToGuid:
					case AttributeTypeConversion.LowerCaseStringWithCurliesToGuid:
					case AttributeTypeConversion.UpperCaseStringToGuid:
					case AttributeTypeConversion.UpperCaseStringWithCurliesToGuid:
						return typeof(System.Guid);
					#endregion

					#region Booleans
					case AttributeTypeConversion.ToBoolean:
						return typeof(bool);
					#endregion

					#region 16 -> 8
					case AttributeTypeConversion.Int16ToInt8:
						return typeof(byte);
					#endregion

					#region 32 -> 8
					case AttributeTypeConversion.Int32ToInt8:
						return typeof(byte);
					#endregion

					#region numeric to 16
					case AttributeTypeConversion.NumericToInt16:
						return typeof(Int16);
					#endregion

					#region numeric to 32
					case AttributeTypeConversion.NumericToInt32:
						return typeof(Int32);
					#endregion

					#region numeric to 64
					case AttributeTypeConversion.NumericToInt64:
						return typeof(Int64);
					#endregion

					#region numeric to single
					case AttributeTypeConversion.NumericToSingle:
						return typeof(float);
					#endregion

					#region numeric to double
					case AttributeTypeConversion.SingleToDouble:
						return typeof(double);

					case AttributeTypeConversion.DoubleToSingle:
						return typeof(float);

					case AttributeTypeConversion.NumericToDouble:
						return typeof(double);
					#endregion

					#region single/double to numeric
					case AttributeTypeConversion.DoubleToNumeric:
						return typeof(decimal);
					#endregion

					#region single/double to Int64
					case AttributeTypeConversion.DoubleToInt64:
						return typeof(Int64);
					#endregion

					#region STRING TO NUMBER
					case AttributeTypeConversion.StringToSingle:
						return typeof(float);
					case AttributeTypeConversion.StringToDouble:
						return typeof(double);
					#endregion

					#region STRING TO [8,16,32,64]-bit integer
					case AttributeTypeConversion.StringToInteger8:
						return typeof(byte);
					case AttributeTypeConversion.StringToInteger16:
						return typeof(short);
					case AttributeTypeConversion.StringToInteger32:
						return typeof(int);
					case AttributeTypeConversion.StringToInteger64:
						return typeof(long);
					#endregion

					#region Converted to string
					case AttributeTypeConversion.NumericToString:
					case AttributeTypeConversion.IntegerToString:
					case AttributeTypeConversion.DoubleToString:
						return typeof(string);
					#endregion

					#region None
					case AttributeTypeConversion.None:
					default:
						// With no conversion, decimal still maps to string because
						// ConvertToMidaLiaType writes decimals as padded formatted text. This
						// makes MidaLiaDataType report Number for them.
						if (_dataType == typeof(decimal))
							return typeof(string);
						else
							return _dataType;
					#endregion
				}
			}
		}

		/// <summary>
		/// Width on the MidaLia side: fixed byte sizes for binary numeric targets, text widths for
		/// string targets, and Length plus room for sign and point when unconverted.
		/// </summary>
		public int MidaLiaLength
		{
			get
			{
				switch (_typeConversion)
				{
					#region Strings
					case AttributeTypeConversion.LowerCaseStringToGuid:
					case AttributeTypeConversion.LowerCaseStringWithCurliesToGuid:
					case AttributeTypeConversion.UpperCaseStringToGuid:
					case AttributeTypeConversion.UpperCaseStringWithCurliesToGuid:
						// A Guid read from text takes 16 bytes, not its 36 or 38 characters.
						return 16;
					#endregion

					#region Booleans
					case AttributeTypeConversion.ToBoolean:
					case AttributeTypeConversion.Int32ToInt8:
					case AttributeTypeConversion.Int16ToInt8:
						return 1;
					#endregion

					#region numeric to 16
					case AttributeTypeConversion.NumericToInt16:
						return 2;
					#endregion

					#region numeric to 32
					case AttributeTypeConversion.NumericToInt32:
						return 4;
					#endregion

					#region numeric to 64
					case AttributeTypeConversion.NumericToInt64:
					case AttributeTypeConversion.DoubleToInt64:
						return 8;
					#endregion

					#region numeric to single
					case AttributeTypeConversion.NumericToSingle:
					case AttributeTypeConversion.DoubleToSingle:
						return 4;
					#endregion

					#region numeric/single to double
					case AttributeTypeConversion.NumericToDouble:
					case AttributeTypeConversion.SingleToDouble:
						return 8;
					#endregion

					#region integer/decimal to string
					case AttributeTypeConversion.IntegerToString:
						// Widths of the longest signed text for each integer size; long, and any
						// other type, fall to 20.
						if (_dataType == typeof(short))
							return 6;
						else if (_dataType == typeof(int))
							return 11;
						else
							return 20;
					#endregion

					#region single/double to string
					case AttributeTypeConversion.DoubleToString:
						return 255;
					#endregion

					#region single/double to numeric
					case AttributeTypeConversion.DoubleToNumeric:
						// A Length of 0 falls back to 255.
						if (this.Length == 0)
							return 255;
						return Length;
					#endregion

					#region None
					case AttributeTypeConversion.None:
					default:
						// For decimals one extra place holds the sign and another the point when
						// decimals exist. Example: Length 10 with 2 decimals gives 12; with 0
						// decimals, 11.
						int additionalBytes = 0;
						if (_dataType == typeof(decimal))
						{
							additionalBytes++;
							if (this.MidaLiaDecimalLength > 0)
								additionalBytes++;
						}

						return _length + additionalBytes;
					#endregion
				}
			}
		}

		public int MidaLiaDecimalLength
		{
			get
			{
				// Always the current _decimalLength; the conversion does not change it.
				return _decimalLength;
			}
		}

		public GeoDbAttributeType MidaLiaDataType
		{
			get
			{
				// Checked first: an auto-increment field whose converted type is Guid reports
				// Autonumber, not Guid.
				if (_isAutoIncrement && this.ConvertedType == typeof(Guid))
					return GeoDbAttributeType.Autonumber;

				Type type = this.ConvertedType;

				// A string converted type maps to Number when the source is decimal, because None
				// on a decimal field yields a padded text form. A MidaLiaLength above 255 or
				// below 0 maps to Memo.
				if (type == typeof(string))
				{
					// If decimal, then this is a decimal!
					if (_dataType == typeof(decimal))
						return GeoDbAttributeType.Number;
					else if (this.MidaLiaLength > 255 || this.MidaLiaLength < 0)
						return GeoDbAttributeType.Memo;
					else
						return GeoDbAttributeType.String;

				}
				else if (type == typeof(byte))
					return GeoDbAttributeType.Byte;
				else if (type == typeof(Int16))
					return GeoDbAttributeType.Short;
				else if (type == typeof(Int32) || type == typeof(int))
					return GeoDbAttributeType.Integer;
				else if (type == typeof(Int64) || type == typeof(long))
					return GeoDbAttributeType.Long;
				else if (type == typeof(float))
					return GeoDbAttributeType.Single;
				else if (type == typeof(double))
					return GeoDbAttributeType.Double;
				else if (type == typeof(decimal))
					return GeoDbAttributeType.Number;
				else if (type == typeof(System.DateTime))
					return GeoDbAttributeType.Date;
				else if (type == typeof(System.DateTimeOffset))
					return GeoDbAttributeType.Date;
				else if (type == typeof(bool))
					return GeoDbAttributeType.Boolean;
				else if (type == typeof(System.Guid))
					return GeoDbAttributeType.Guid;
				else if (type == typeof(byte[]) || type == typeof(object))
					return GeoDbAttributeType.Binary;
				else
					return GeoDbAttributeType.None;
			}
		}
		#endregion

		#region IsSpatialAttribute
		public SpatialAttributeType SpatialAttributeType
		{
			get
			{
				// With no table there is no spatial role. Otherwise roles are tested by reference
				// in the order X, Y, Z, M, Shape, and the first match wins.
				if (_table == null)
					return SpatialAttributeType.None;

				else if (object.ReferenceEquals(this, _table.XAttribute))
					return SpatialAttributeType.X;
				else if (object.ReferenceEquals(this, _table.YAttribute))
					return SpatialAttributeType.Y;
				else if (object.ReferenceEquals(this, _table.ZAttribute))
					return SpatialAttributeType.Z;
				else if (object.ReferenceEquals(this, _table.MAttribute))
					return SpatialAttributeType.M;
				else if (object.ReferenceEquals(this, _table.ShapeAttribute))
					return SpatialAttributeType.Shape;
				else
					return SpatialAttributeType.None;
			}
		}
		#endregion
		#endregion

		#region Methods
		#region Equality
		public bool Equals(IAttribute attribute)
		{
			// Equality is whatever the base class defines.
			return base.Equals(attribute);
		}
		#endregion

		/// <summary>
		/// Comparison treats the owning table as the parent.
		/// </summary>
		public override IComparable ComparableParent
		{
			get { return Table; }
		}

		public override int CompareTo(object obj)
		{
			// Same reference gives 0; otherwise attributes are ordered by _index. The argument
			// must be a CDIAttribute or the cast throws.
			if (object.ReferenceEquals(obj, this))
				return 0;

			CDIAttribute a = (CDIAttribute)obj;
			if (_index < a._index)
				return -1;
			else if (_index == a._index)
				return 1;
			else return 1;
		}

		#region Related Tables/Attributes
		protected internal Dictionary<string, string> RelatedTableAttributeNames
		{
			get
			{
				return _relatedTableAttributeNames;
			}
		}

		protected internal IAttributeCollection RelatedTableAttributes()
		{
			IAttributeCollection attributes = new AttributeCollection();

			// Entries whose table or attribute is not found are skipped, so the result can be
			// shorter than the dictionary, or empty.
			foreach (KeyValuePair<string, string> kvp in _relatedTableAttributeNames)
			{
				if (_table.Database.Tables.Contains(kvp.Key))
				{
					ITable t = _table.Database.Tables[kvp.Key];
					if (t.Attributes.Contains(kvp.Value))
					{
						attributes.Add(t.Attributes[kvp.Value]);
					}
				}
			}
			return attributes;
		}

		public List<GARRALIA.DataInterchange.Base.RelationshipInfo> RelationshipInfo
		{
			get
			{
                // Databases without relationship support give an empty list, never null.
                if (!(Table.Database is IDatabaseRelationships))
                    return new List<RelationshipInfo>();
                return ((IDatabaseRelationships)Table.Database).GetRelationships(this);
			}
		}
		#endregion
		#endregion

		#region XML
		#region Loading
		/// <summary>
		/// Derived classes can override this to store under another element name.
		/// </summary>
		protected virtual string XmlElementName
		{
			get
			{
				return XML_ELEMENT_NAME;
			}
		}

		public XmlElement Save(XmlDocument document)
		{
			if (document == null)
				return null;

			// Attributes still matching the automatic scan return null, so only edited attributes
			// are stored.
			if (!_isChangedFromAutoScan)
				return null;

			XmlElement el = document.CreateElement(this.XmlElementName);
			// Load has no case for Name, so the name given at construction is kept.
			el.SetAttribute("Name", _name);
			el.SetAttribute("Alias", _alias);
			// A mapped attribute takes its name from the metadata info, so CPName is not written
			// for it.
			if (_metadataAttributeMapping == MetadataAttribute.None)
				el.SetAttribute("CPName", _cpName);

			// DataType is written before TypeConversion, so on load the saved TypeConversion
			// overrides any conversion the DataType entry implied.
			el.SetAttribute("DataType", _dataType.ToString());
			el.SetAttribute("TypeConversion", _typeConversion.ToString());
			// Boolean settings are written only when they differ from the class defaults; when
			// they are absent, Load leaves the defaults in place.
			if (this.BooleanTypeConversionDefaultFalseValue != DefaultBooleanTypeConversionDefaultFalseValue)
				el.SetAttribute("BooleanTypeConversionDefaultFalseValue", this.BooleanTypeConversionDefaultFalseValue);
			if (this.BooleanTypeConversionDefaultTrueValue != DefaultBooleanTypeConversionDefaultTrueValue)
				el.SetAttribute("BooleanTypeConversionDefaultTrueValue", this.BooleanTypeConversionDefaultTrueValue);

			if (!Tools.StringCSLsAreEqual(BooleanTypeConversionPossibleFalseValues, DefaultBooleanTypeConversionPossibleFalseValues))
				el.SetAttribute("BooleanTypeConversionPossibleFalseValues", Tools.StringArrayToCSL(this.BooleanTypeConversionPossibleFalseValues));
			if (!Tools.StringCSLsAreEqual(BooleanTypeConversionPossibleTrueValues, DefaultBooleanTypeConversionPossibleTrueValues))
				el.SetAttribute("BooleanTypeConversionPossibleTrueValues", Tools.StringArrayToCSL(this.BooleanTypeConversionPossibleTrueValues));

			// Length and DecimalLength are written only when settable, matching the checks Load
			// makes before applying them.
			if (this.CanSetLength)
				el.SetAttribute("Length", _length.ToString());

			if (this.CanSetDecimalLength)
				el.SetAttribute("DecimalLength", _decimalLength.ToString());

			el.SetAttribute("TransferConfiguration", TransferConfiguration.ToString());
			el.SetAttribute("IsAutoIncrement", _isAutoIncrement.ToString());
			el.SetAttribute("WhereValue", _whereVal);
			el.SetAttribute("MergeSql", _mergeSql);
			el.SetAttribute("KeyType", KeyTypeString);

			if (_attachmentExtensionAttribute != null)
				el.SetAttribute("AttachmentExtensionAttribute", _attachmentExtensionAttribute.Name);

			el.SetAttribute("MetadataAttributeType", _metadataAttributeMapping.ToString());
			el.SetAttribute("DefaultValue", _defaultValue);

			return el;
		}

		public virtual void Load(XmlElement savedData)
		{
			// A null element leaves every setting as it is.
			if (savedData == null)
				return;

			// Attributes are applied in the order they appear, so later entries can overwrite
			// conversions set by earlier ones.
			foreach (XmlAttribute att in savedData.Attributes)
			{
				switch (att.Name)
				{
					case "Alias":
						this.Alias = att.Value;
						break;

					case "DataType":
						// Only a Guid or Boolean value has an effect, and only for a string field
						// of suitable length; DataType itself is never changed here. Example:
						// "System.Guid" on a string field of length 36 or more selects
						// LowerCaseStringWithCurliesToGuid.
						switch (att.Value.ToLower().ToLower())
						{
							case "system.guid":
								if (DataType == typeof(string) && Length >= 36)
									_typeConversion = AttributeTypeConversion.LowerCaseStringWithCurliesToGuid;
								break;
							case "system.boolean":
								if (DataType == typeof(string) && Length == 1)
									_typeConversion = AttributeTypeConversion.ToBoolean;
								break;
						}
						break;

					case "IsStringGuid":
						// Case and braces come from two sibling attributes; a missing one counts
						// as false, so IsStringGuid alone gives LowerCaseStringToGuid.
						if (DataType == typeof(string))
						{
							if (Convert.ToBoolean(att.Value))
							{
								string attr = savedData.GetAttribute("StringGuidUpperCase");
								bool isUpper = !string.IsNullOrEmpty(attr) ? Convert.ToBoolean(attr) : false;
								attr = savedData.GetAttribute("StringGuidIncludeCurlies");
								bool isCurlies = !string.IsNullOrEmpty(attr) ? Convert.ToBoolean(attr) : false;
								if (isUpper)
								{
									if (isCurlies)
										_typeConversion = AttributeTypeConversion.UpperCaseStringWithCurliesToGuid;
									else
										_typeConversion = AttributeTypeConversion.UpperCaseStringToGuid;
								}
								else
								{
									if (isCurlies)
										_typeConversion = AttributeTypeConversion.LowerCaseStringWithCurliesToGuid;
									else
										_typeConversion = AttributeTypeConversion.LowerCaseStringToGuid;
								}
							}
						}
						break;

					#region Type
					case "TypeConversion":
						// Two named forms set ToBoolean with fixed true and false texts. Any other
						// value must be an AttributeTypeConversion name, or Enum.Parse throws.
						if (att.Value == "StringYNToBoolean")
						{
							_typeConversion = AttributeTypeConversion.ToBoolean;
							this.BooleanTypeConversionDefaultTrueValue = "Y";
							this.BooleanTypeConversionDefaultFalseValue = "N";
						}
						else if (att.Value == "StringTFToBoolean")
						{
							_typeConversion = AttributeTypeConversion.ToBoolean;
							this.BooleanTypeConversionDefaultTrueValue = "T";
							this.BooleanTypeConversionDefaultFalseValue = "F";
						}
						else
							_typeConversion = (AttributeTypeConversion)Enum.Parse(typeof(AttributeTypeConversion), att.Value);
						break;

					case "BooleanTypeConversionPossibleFalseValues":
						// Replaces the whole list; Save writes the list only when it differs from
						// the default.
						this.BooleanTypeConversionPossibleFalseValues = new List<string>(Tools.StringArrayFromCSL(att.Value));
						break;

					case "BooleanTypeConversionPossibleTrueValues":
						this.BooleanTypeConversionPossibleTrueValues = new List<string>(Tools.StringArrayFromCSL(att.Value));
						break;

					case "BooleanTypeConversionDefaultFalseValue":
						this.BooleanTypeConversionDefaultFalseValue = att.Value;
						break;

					case "BooleanTypeConversionDefaultTrueValue":
						this.BooleanTypeConversionDefaultTrueValue = att.Value;
						break;
					#endregion

					#region CPNAME / Metadata fields
					case "CPName":
						try
						{
							// The CPName setter throws when a metadata mapping with another name
							// is already set; that exception is dropped and the mapped name stays
							// in force.
							this.CPName = att.Value;
						}
						catch (InvalidMetadataAttributeException)
						{
							//ignore (wait until metadatamapping is set)
						}
						break;

					case "IsAutoIncrement":
						this.IsAutoIncrement = Convert.ToBoolean(att.Value);
						break;

					case "WhereValue":
						this.WhereVal = att.Value;
						break;

					case "MergeSql":
						this.MergeSql = att.Value;
						break;
					#endregion

					#region Transfer/ Merge Fields
					// Transfer and Merge set the individual flags; Save itself writes
					// TransferConfiguration instead.
					case "Transfer":
						this.Export = Convert.ToBoolean(att.Value);
						break;

					case "Merge":
						this.Merge = Convert.ToBoolean(att.Value);
						break;

					case "TransferConfiguration":
						TransferConfigurationString = att.Value;
						break;
					#endregion

					#region Length
					case "Length":
						// Applied only when CanSetLength holds, which depends on the conversion
						// read earlier in the same element.
						if (this.CanSetLength)
							this.Length = Convert.ToInt32(att.Value);
						break;

					case "DecimalLength":
						if (CanSetDecimalLength)
							this.DecimalLength = Convert.ToInt32(att.Value);
						break;
					#endregion

					#region Primary Key Stuff
					case "KeyType":
						this.KeyTypeString = att.Value;
						break;
					#endregion

					#region Attachments / Extensions
					case "AttachmentExtensionAttribute":
						// Looked up by name in the same table, and skipped when not found. The
						// setter's checks still apply and can throw.
						if (_table.Attributes.Contains(att.Value))
							this.AttachmentExtensionAttribute = _table.Attributes[att.Value];
						break;
					#endregion

					case "MetadataAttributeType":
						//Start out with new enum values added in 5.9, returning backup parsing value if the old enum values are used
						try
						{
							// Parsed straight into the field, skipping the setter's type and
							// uniqueness checks; a name that fails to parse goes through the
							// fallback table below.
							_metadataAttributeMapping = (MetadataAttribute)Enum.Parse(typeof(MetadataAttribute), att.Value);
						}
						catch
						{
							switch (att.Value)
							{
								case "CreationDatetime":
									_metadataAttributeMapping = MetadataAttribute.CreatedOn;
									break;
								case "CreationUTCDatetime":
									_metadataAttributeMapping = MetadataAttribute.CreatedOnUtc;
									break;
								case "ModifiedDatetime":
									_metadataAttributeMapping = MetadataAttribute.ModifiedOn;
									break;
								case "ModifiedUTCDatetime":
									_metadataAttributeMapping = MetadataAttribute.ModifiedOnUtc;
									break;
                                case "LastCdiProjectID":
								case "LastCDIProjectID":
									_metadataAttributeMapping = MetadataAttribute.GarraliaProjectId;
									break;
								default:
									// Unrecognised names clear the mapping.
									_metadataAttributeMapping = MetadataAttribute.None;
									break;
							}
						}
						break;

					case "DefaultValue":
						// Stored directly, so the value is kept even for types whose DefaultValue
						// getter reports null.
						this._defaultValue = att.Value;
						break;
				}
			}
		}
		#endregion

		#region Bytes
		/// <summary>
		/// Storage size per MidaLia type. String and Number use MidaLiaLength.
		/// </summary>
		public int Bytes
		{
			get
			{
				// Binary and Memo count a fixed 18, Guid and Autonumber 16, and types not listed
				// give 0. Example: an unconverted decimal with Length 10 and 2 decimals is Number
				// and counts 12.
				switch (this.MidaLiaDataType)
				{
					case GeoDbAttributeType.Binary:
					case GeoDbAttributeType.Memo:
						return 18;
					case GeoDbAttributeType.Guid:
					case GeoDbAttributeType.Autonumber:
						return 16;
					case GeoDbAttributeType.Double:
					case GeoDbAttributeType.Date:
					case GeoDbAttributeType.Long:
					case GeoDbAttributeType.AutonumberLong:
					case GeoDbAttributeType.DateUTC:
						return 8;
					case GeoDbAttributeType.String:
						return this.MidaLiaLength;
					case GeoDbAttributeType.Byte:
						return 1;
					case GeoDbAttributeType.Short:
						return 2;
					case GeoDbAttributeType.Integer:
					case GeoDbAttributeType.Single:
						return 4;
					case GeoDbAttributeType.Boolean:
						return 1;
					case GeoDbAttributeType.Number:
						return this.MidaLiaLength;
					default:
						return 0;
				}
			}
		}
		#endregion
		#endregion

		#region Validation
		public static bool IsValidValueForType(string value, GeoDbAttributeType type, int length, int decimalLength)
		{
			// Null or empty text is valid for every type, including types that would otherwise
			// fail.
			if (string.IsNullOrEmpty(value))
				return true;

			switch (type)
			{
				case GeoDbAttributeType.Single:
				case GeoDbAttributeType.Double:
					double d;
					// Single and Double use the same double parse.
					return double.TryParse(value, out d);
				case GeoDbAttributeType.Byte:
				case GeoDbAttributeType.Short:
				case GeoDbAttributeType.Integer:
				case GeoDbAttributeType.Long:
					long l;
					// Every integer width is checked with the same long parse.
					return long.TryParse(value, out l);
				case GeoDbAttributeType.Memo:
					return true;
				case GeoDbAttributeType.String:
					// String length counts characters against the given length; Memo has no limit.
					return (value.Length <= length);
				case GeoDbAttributeType.Date:
				case GeoDbAttributeType.DateUTC:
					try
					{
						GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(value, false);
						return true;
					}
					catch
					{
						return false;
					}
				case GeoDbAttributeType.Boolean:
					// Accepted boolean texts, compared ignoring case under the current culture.
					if (	value.Equals("T", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("F", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("Y", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("N", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("True", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("False", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("Yes", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("No", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("0", StringComparison.CurrentCultureIgnoreCase) ||
							value.Equals("1", StringComparison.CurrentCultureIgnoreCase)
						)
						return true;
					else
						return false;
				case GeoDbAttributeType.Number:
					// Splits on the point: at most two parts, each must parse as a long, the whole
					// text must fit in length and the fraction in decimalLength. Example: with
					// length 8 and 2 decimals, "123.45" passes, "123.456" fails on decimals, and
					// ".5" fails because the empty first part does not parse.
					string[] split = value.Split(".".ToCharArray());
					if (split.Length == 0)
						return true;
					else if (split.Length > 2)
						return false;
					foreach (string s in split)
					{
						if (!long.TryParse(s, out l))
							return false;
					}

					if (value.Length > length)
						return false;
					if (split.Length > 1 && split[1].Length > decimalLength)
						return false;

					return true;
				case GeoDbAttributeType.Autonumber:
				case GeoDbAttributeType.Guid:
					try
					{
						// Guid and Autonumber values must parse as a Guid; the constructor's
						// exception means invalid.
						new Guid(value);
						return true;
					}
					catch
					{
						return false;
					}
				default:
					return false;
			}
		}

		public bool IsValidValueForType(string value)
		{
			// Checks against the MidaLia-side type and sizes, not the source type.
			return CDIAttribute.IsValidValueForType(value, MidaLiaDataType, MidaLiaLength, MidaLiaDecimalLength);
		}

		public virtual ValidationResult Validate()
		{
			ValidationResult result = new ValidationResult();
			// Attributes that are neither transferred nor merged are not checked at all.
			if (TransferConfiguration == TransferFlags.None)
				return result;

			try
			{
				// A CPName the allowed-name function would alter fails, unless the field is mapped
				// to metadata and the name is ':' followed by an allowed name.
				if (CustomConversions.GetCPAllowedName(_cpName) != _cpName)
				{
					if ((this.MetadataAttributeMapping == MetadataAttribute.None) ||
						 (":" + CustomConversions.GetCPAllowedName(_cpName.TrimStart(':')) != _cpName))
					{
						result.AddFailedMessage("Invalid midalia name.", PropertyStrings.MIDALIA_NAME, this);
					}
				}

				// A shape attribute on a data table fails here and still runs the type checks
				// below like any other field.
				if (object.ReferenceEquals(this, this._table.ShapeAttribute) && this._table.Type == GARRALIA.GeoDb.GeoDbTableType.Data)
					result.AddFailedMessage("Attribute set to Shape attribute, but table type is data.", "Table Type", this.Table);

				// A shape attribute on a non-data table skips these type checks.
				if ((!object.ReferenceEquals(this, this._table.ShapeAttribute)) ||
					 this._table.Type == GeoDbTableType.Data)
				{
					#region Untransferrable / binary attribute where extension attribute must exist
					if (MidaLiaDataType == GeoDbAttributeType.None)
					{
						result.AddFailedMessage("Unsupported data type: \"" + _dataType.ToString() + "\" please set not to export / merge", "Transfer Configuration", this);
						// Stops at once for unsupported types, because the later checks depend on
						// the MidaLia type.
						return result;
					}
					else if (MidaLiaDataType == GeoDbAttributeType.Binary)
					{
						// A binary field needs an extension attribute with identical transfer
						// settings.
						if (_attachmentExtensionAttribute == null)
							result.AddFailedMessage("This is a binary attribute and does not have an extension attribute defined.  Please define an extension attribute.", "File Extension", this);
						else if (_attachmentExtensionAttribute.TransferConfiguration != TransferConfiguration)
							result.AddFailedMessage("The extension attribute " + _attachmentExtensionAttribute.Name + " is defined but has different transfer / merge settings than the binary attribute.", "Transfer Configuration", _attachmentExtensionAttribute);
					}
					#endregion Binary / Invalid
					else if (_length > 255 && _dataType != typeof(string))
					{
						// Non-string sources longer than 255 fail here; long string sources map to
						// Memo instead.
						result.AddFailedMessage("Attribute length too long (" + _length + "). Please set to not transfer / merge.", "Transfer Configuration", this);
					}
					else
					{
						if (MidaLiaDataType == GeoDbAttributeType.Number || MidaLiaDataType == GeoDbAttributeType.String)
						{
							// Number and String need a non-zero MidaLiaLength.
							if (MidaLiaLength == 0)
							{
								result.AddFailedMessage("Attribute has 0 length in " + OEM.ShortName + ". Please set not to transfer/merge.", "Transfer Configuration", this);
							}
						}

						// A Number needs room for a sign and a point besides its decimals.
						// Example: MidaLiaLength 6 allows at most 4 decimal places.
						if (MidaLiaDataType == GeoDbAttributeType.Number && MidaLiaLength != 0 && MidaLiaLength - 2 < MidaLiaDecimalLength)
						{
							result.AddFailedMessage("Attribute decimal length is too long.  Please set not to transfer/merge.", "Transfer Configuration", this);
						}
					}

					//Binary types may be extension attribute for another binary attribute.
					if (_isExtensionAttribute && MidaLiaDataType != GeoDbAttributeType.String)
						result.AddFailedMessage("Attribute is set to be an extension attribute but its data type in " + OEM.ShortName + " is not a string.  Please specify an appropriate type conversion.", "Type Conversion", this);
				}

				// Read-only fields not listed among the table's autonumber attributes get a
				// warning, and Merge is switched off as a side effect of validating.
				if (_isReadOnly && !_table.AutonumberAttributes.Contains(_name) && Merge)
				{
					result.AddWarning("Attribute is read-only.  Set to not merge.", "Transfer Configuration", this);
					Merge = false;
				}

				if (_keyType == GeoDbKeyType.Primary)
				{
					// None, Binary, Memo, Date and DateUTC cannot serve as a primary key.
					switch (this.MidaLiaDataType)
					{
						case GeoDbAttributeType.None:
						case GeoDbAttributeType.Binary:
						case GeoDbAttributeType.Memo:
						case GeoDbAttributeType.Date:
						case GeoDbAttributeType.DateUTC:
							result.AddFailedMessage("Attribute is invalid type for primary key.  Please select a different primary key.", "Key Type", this);
							break;
						default:
							break;
					}

					// Fires only when MidaLiaDataType is Guid, which means IsAutoIncrement is off,
					// because an auto-increment Guid reports Autonumber.
					if (this.MidaLiaDataType == GeoDbAttributeType.Guid)
						result.AddWarning("GUID field used as primary key and not set to auto-number", "Auto Number", this);
				}

				// The stored default is checked with the MidaLia type rules in
				// IsValidValueForType.
				if (!string.IsNullOrEmpty(DefaultValue) && !this.IsValidValueForType(DefaultValue))
					result.AddFailedMessage("Invalid default value", "Default Value", this);

				#region Boolean type conversion stuff
				if (TypeConversion == AttributeTypeConversion.ToBoolean)
				{
					// Each default text must be present, convertible to the source type and, for
					// string fields, no longer than Length. Example: a "Yes" default on a
					// 1-character field fails as too long.
					if (string.IsNullOrEmpty(BooleanTypeConversionDefaultTrueValue))
						result.AddFailedMessage("No default true value specified when using a boolean type conversion", "Default True Value", this);
					else if (!GARRALIAConvert.CanConvert(BooleanTypeConversionDefaultTrueValue, DataType))
						result.AddFailedMessage("Could not convert true value to native data type", "Default True Value", this);
					else if (DataType == typeof(string) && BooleanTypeConversionDefaultTrueValue.Length > Length)
						result.AddFailedMessage("True value too long for field.", "Default True Value", this);

					if (string.IsNullOrEmpty(BooleanTypeConversionDefaultFalseValue))
						result.AddFailedMessage("No default false value specified when using a boolean type conversion", "Default False Value", this);
					else if (!GARRALIAConvert.CanConvert(BooleanTypeConversionDefaultFalseValue, DataType))
						result.AddFailedMessage("Could not convert false value to native data type", "Default False Value", this);
					else if (DataType == typeof(string) && BooleanTypeConversionDefaultFalseValue.Length > Length)
						result.AddFailedMessage("False value too long for field.", "Default False Value", this);

					if (BooleanTypeConversionPossibleTrueValues.Count == 0)
						result.AddFailedMessage("No possible true values specified.", "Possible True Values", this);
					if (BooleanTypeConversionPossibleFalseValues.Count == 0)
						result.AddFailedMessage("No possible false values specified.", "Possible False Values", this);
				}
				#endregion

				// Catches conversions set through Load or the copy constructor, which skip the
				// setter's check.
				if (!ValidTypeConversions.Contains(_typeConversion))
					result.AddFailedMessage("Invalid type conversion.", "Type Conversion", this);


				// Parameter names are compared only when the database uses named parameters; each
				// other attribute with the same ParameterName adds one failure.
				if ((_table.Database.Capabilities & DatabaseCapabilities.SupportsNamedParameters) == DatabaseCapabilities.SupportsNamedParameters)
				{
					//check for attribute names.  Guard against non-verbose type.
					foreach (IAttribute a in _table.Attributes)
					{
						if ((!object.ReferenceEquals(a, this)) && a.ParameterName == this.ParameterName)
						{
							result.AddFailedMessage("Duplicate parameter names.  Please update your database to have non-special characters and/or unique field names.", "Name", this);
						}
					}
					if (!string.IsNullOrEmpty(MergeSql))
						result.AddInformation("Merge SQL used.  These are not validated and could corrupt your database if used incorrectly: " + MergeSql, "Merge SQL", this);
				}
				if (_metadataAttributeMapping != MetadataAttribute.None)
				{
					// The metadata kind decides whether the MidaLia type and length suit it.
					if (!MetadataAttributeInfo.GetMetadataAttributeInfo(this.MetadataAttributeMapping).IsCompatibleType(MidaLiaDataType, this.MidaLiaLength))
						result.AddFailedMessage("Incompatible metadata attribute type.", "Metadata Type", this);
				}
			}
			catch (Exception ex)
			{
				// An exception ends the remaining checks and is reported as a single failure
				// instead of propagating.
				result.AddFailedMessage("Exception during validation: " + ex.ToString(), null, this);
			}

			return result;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the full constructor with a null alias.
		/// </summary>
		public CDIAttribute(ITable table, String name, string queryName, int index)
			: this(table, name, queryName, index, null)
		{ }

		public CDIAttribute(ITable table, string name, string queryName, int index, string alias)
			: base(name, queryName)
		{
			// CPName starts from the allowed form of the source name; DataType starts as string
			// from its field initializer.
			_cpName = CustomConversions.GetCPAllowedName(name);
			_index = index;
			_alias = alias;
			_table = table;
		}

		/// <summary>
		/// Copies settings from another attribute straight into the fields, so setter checks and
		/// the change flag are skipped; TransferConfiguration is the one value set through its
		/// property.
		/// </summary>
		public CDIAttribute(ITable table, IAttribute attribute, int index)
			: base(attribute.Name, attribute.QueryName)
		{
			_dataType = attribute.DataType;
			_alias = attribute.Alias;
			_cpName = attribute.CPName;
			_index = index;
			_table = table;

			_allowDBNull = attribute.AllowDBNull;
			_decimalLength = attribute.DecimalLength;
			_isAutoIncrement = attribute.IsAutoIncrement;
			_isReadOnly = attribute.IsReadOnly;
			_isUnique = attribute.IsUnique;
			_keyType = attribute.KeyType;
			_length = attribute.Length;
			_metadataAttributeMapping = attribute.MetadataAttributeMapping;
			_defaultValue = attribute.DefaultValue;
			_whereVal = attribute.WhereVal;
			this.TransferConfiguration = attribute.TransferConfiguration;
			_typeConversion = attribute.TypeConversion;
			_booleanTypeConversionDefaultFalseValue = attribute.BooleanTypeConversionDefaultFalseValue;
			_booleanTypeConversionDefaultTrueValue = attribute.BooleanTypeConversionDefaultTrueValue;
			// Fresh list copies, so edits to one attribute's lists do not reach the other.
			_booleanTypeConversionPossibleFalseValues = new List<string>(attribute.BooleanTypeConversionPossibleFalseValues);
			_booleanTypeConversionPossibleTrueValues = new List<string>(attribute.BooleanTypeConversionPossibleTrueValues);
		}
		#endregion

		#region String representation
		public override string ToString()
		{
			// The source name, not the alias or CPName.
			return _name;
		}
		#endregion
	}
}
