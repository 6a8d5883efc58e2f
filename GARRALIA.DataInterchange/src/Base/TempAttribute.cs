using System;
using System.Linq;
using GARRALIA.GeoDb;
using GARRALIA.Util.Validation;
using System.Xml;
using GARRALIA.Util;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Contains an attribute for reference in the where clause of regular attributes, which is exported
	/// as a regular attribute and then automatically deleted later.
	/// </summary>
	public class TempAttribute : CDIAttribute
	{
		/// <summary>
		/// The first index to use as a temporary attribute index when adding new
		/// temporary attributes to a TransferTable.
		/// </summary>
		public const int MINIMUM_INDEX = 10000;
		/// <summary>
		/// The prefix of serialization tokens for this class.
		/// </summary>
		public const string XML_ELEMENT_NAME = "TempAttribute";
		/// <summary>
		/// Create a new TempAttribute instance with the specified values.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="name"></param>
		/// <param name="queryName"></param>
		/// <param name="index"></param>
		/// <param name="alias"></param>
		public TempAttribute(ITable table, string name, string queryName, int index, string alias)
			: base(table, name, queryName, index, alias)
		{
			// Temporary attributes start out set to export, because they must reach the
			// destination before they can be referenced and later deleted.
			TransferConfiguration = TransferMergeItem.TransferFlags.Export;
		}
		/// <summary>
		/// Create a new instance by deserializing an XmlElement.
		/// </summary>
		/// <param name="table">Shall be passed to <see cref="TempAttribute(ITable, string, string, int, string)"/>'s
		/// <see cref="Table"/>.</param>
		/// <param name="savedData">The serialized data to load.</param>
		public TempAttribute(ITable table, XmlElement savedData)
			: this(table, savedData.GetAttribute("Name"), savedData.GetAttribute("Name"),
					FindNextIndex(table), savedData.GetAttribute("Name"))
		{
			this.Load(savedData);
		}
		/// <summary>
		/// Gets or sets the name of this attribute.
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		/// <summary>
		/// Always <c>True</c>.
		/// </summary>
		public override bool CanSetLength
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Always <c>True</c>.
		/// </summary>
		public override bool CanSetDecimalLength
		{
			get
			{
				return true;
			}
		}
		private static int FindNextIndex(ITable table)
		{
			int iFind = MINIMUM_INDEX;
			// The search walks upward past used indexes. For example, if 10000 and 10001 are
			// taken, the result is 10002.
			while (table.Attributes.ContainsColumnIndex(iFind))
				iFind++;

			return iFind;
		}
		/// <summary>
		/// Gets or sets what the effect is on a borrowing database, if any, at transfer time; the only allowed
		/// options are <see cref="TransferMergeItem.TransferFlags.None"/> and <see cref="TransferMergeItem.TransferFlags.Export"/>.
		/// </summary>
		public override TransferMergeItem.TransferFlags TransferConfiguration
		{
			get { return base.TransferConfiguration; }
			set
			{
				// Merge is folded into None, so only None or Export are ever stored.
				if (value == TransferMergeItem.TransferFlags.None || value == TransferMergeItem.TransferFlags.Merge)
				{
					base.TransferConfiguration = TransferMergeItem.TransferFlags.None;
				}
				else
				{
					base.TransferConfiguration = TransferMergeItem.TransferFlags.Export;
				}
			}
		}
		/// <summary>
		/// Always <c>Null</c>.
		/// </summary>
		public override string WhereVal
		{
			get { return null; }
			// Assignments are ignored, so a saved WhereValue is dropped on load.
			set { }
		}
		/// <summary>
		/// Initializes this instance from an <see cref="XmlElement"/> created earlier.
		/// </summary>
		/// <param name="savedData">The data to load.</param>
		public override void Load(XmlElement savedData)
		{
			if (savedData == null)
			{
				return;
			}

			foreach (XmlAttribute attr in savedData.Attributes)
			{
				switch (attr.Name)
				{
					case "Alias":
						this.Alias = attr.Value;
						break;
					case "DataType":
						// Type names are matched without regard to case. An unknown type falls
						// back to String rather than failing.
						switch (attr.Value.ToLower())
						{
							case "system.guid":
								this.DataType = typeof(System.Guid);
								break;
							case "system.boolean":
								this.DataType = typeof(System.Boolean);
								break;
							case "system.string":
								this.DataType = typeof(System.String);
								break;
							case "system.decimal":
								this.DataType = typeof(System.Decimal);
								break;
							case "system.byte":
								this.DataType = typeof(System.Byte);
								break;
							case "system.int16":
								this.DataType = typeof(System.Int16);
								break;
							case "system.int32":
								this.DataType = typeof(System.Int32);
								break;
							case "system.int64":
								this.DataType = typeof(System.Int64);
								break;
							case "system.double":
								this.DataType = typeof(System.Double);
								break;
							case "system.single":
								this.DataType = typeof(System.Single);
								break;
							case "system.byte[]":
								this.DataType = typeof(Byte[]);
								break;
							case "system.datetime":
								this.DataType = typeof(System.DateTime);
								break;
							default:
								this.DataType = typeof(System.String);
								break;
						}
						break;
					case "TypeConversion":
						// Enum.Parse throws on an unknown name, and the exception leaves Load
						// partway through.
						this._typeConversion = (AttributeTypeConversion)Enum.Parse(typeof(AttributeTypeConversion), attr.Value);
						break;
					case "CPName":
						try
						{
							this.CPName = attr.Value;
						}
						catch (InvalidMetadataAttributeException)
						{ }
						break;
					case "IsAutoIncrement":
						this.IsAutoIncrement = Convert.ToBoolean(attr.Value);
						break;
					case "WhereValue":
						this.WhereVal = attr.Value;
						break;
					case "Transfer":
						this.Export = Convert.ToBoolean(attr.Value);
						break;
					case "Merge":
						this.Merge = Convert.ToBoolean(attr.Value);
						break;
					case "TransferConfiguration":
						this.TransferConfigurationString = attr.Value;
						break;
					case "DecimalLength":
						((Database.Table.IAttributeInternal)this).RealDecimalLength = Convert.ToInt32(attr.Value);
						break;
					case "Length":
						this.Length = Convert.ToInt32(attr.Value);
						break;
					case "KeyType":
						this.KeyTypeString = attr.Value;
						break;
					case "AttachmentExtensionAttribute":
						// A reference to an attribute that does not exist is skipped silently.
						if (!this._table.Attributes.Contains(attr.Value))
						{
							break;
						}
						this._attachmentExtensionAttribute = this._table.Attributes[attr.Value];
						break;
					case "MetadataAttributeType":

						try
						{
							this._metadataAttributeMapping = (MetadataAttribute)Enum.Parse(typeof(MetadataAttribute), attr.Value);
						}
						catch (Exception)
						{
							// These are older names that are mapped onto the current enum values.
							switch (attr.Value)
							{
								case "CreationDatetime":
									this._metadataAttributeMapping = MetadataAttribute.CreateDate;
									break;
								case "CreationUTCDatetime":
									this._metadataAttributeMapping = MetadataAttribute.CreateDateUTC;
									break;
								case "ModifiedDatetime":
									this._metadataAttributeMapping = MetadataAttribute.ModifiedDate;
									break;
								case "ModifiedUTCDatetime":
									this._metadataAttributeMapping = MetadataAttribute.ModifiedDateUTC;
									break;
								default:
									// An unrecognised name is stored as the raw value 162.
									this._metadataAttributeMapping = (MetadataAttribute)(162);
									break;
							}
						}
						break;
					case "DefaultValue":
						this._defaultValue = attr.Value;
						break;
					case "Name":
					case "AttachmentExtension":
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Contains <see cref="XML_ELEMENT_NAME"/>.
		/// </summary>
		protected override string XmlElementName
		{
			get { return XML_ELEMENT_NAME; }
		}
		/// <summary>
		/// <see cref="IValidatable.Validate"/>.  In addition to other validity checks,
		/// emits failures when:
		/// <list type="number">
		/// <item>merging is enabled,</item>
		/// <item>this attribute is used in a spatial binding, or</item>
		/// <item><see cref="CDIAttribute.Length"/> is <c>0</c>.</item>
		/// </list>
		/// </summary>
		/// <returns></returns>
		public override ValidationResult Validate()
		{
			ValidationResult vr = base.Validate();
			if (this.Merge)
			{
				vr.AddFailedMessage("Cannot merge temporary attribute.", PropertyStrings.TRANSFER_CONFIG, this);
			}
			// A temporary attribute may not be used in a spatial binding; this is reported as a
			// failure, but it does not stop the rest of validation.
			if (this.SpatialAttributeType != SpatialAttributeType.None)
			{
				vr.AddFailedMessage("Cannot use temporary attribute in spatial bindings.", null, this);
			}
			if (this.Length == 0)
			{
				vr.AddFailedMessage("Attribute cannot have length of 0.", PropertyStrings.LENGTH, this);
			}
			return vr;
		}
	}
}
