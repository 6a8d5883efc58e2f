/*
 * Presents a coded-value geodatabase domain as a read-only lookup table with two columns:
 * StoreValue holds the codes and is unique, DisplayValue holds their names. Static helpers build
 * the table names, "$d_" plus the domain name for domain tables and the "$sd_" forms that
 * RelatedTable uses for the subtype tables it builds. The nested DataReader walks the codes by
 * index on the database's ArcObjects thread and yields one row per code. Only export is allowed:
 * merge settings and merge calls throw, and range, string and other domain kinds are rejected both
 * when the table is built and when it is read.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;

using GARRALIA.Util;
using GARRALIA.Util.Threading;
using GARRALIA.Project;
using GARRALIA.GeoDb;
using GARRALIA.DataInterchange.Base;


using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesRaster;


namespace GARRALIA.DataInterchange.ArcGIS
{
    public partial class ArcDatabase
    {
		/// <summary>
		/// ArcDatabase.AddDomainTables creates one of these for each coded-value domain that
		/// scanned tables referenced.
		/// </summary>
		public class DomainTable : Database.Table, IDisposable
		{
            /// <summary>
            /// Attribute type of attribute marked as primary key in domain tables
            /// </summary>
            public const string SUBTYPE_KEY_ATTRIBUTE_NAME = "$$REC_ID";

            /// <summary>
            /// Name of the attribute that holds store values
            /// </summary>
            public const string STORE_VALUE_ATTRIBUTE_NAME = "StoreValue";

            /// <summary>
            /// Name of the attribute that holds display values
            /// </summary>
            public const string DISPLAY_VALUE_ATTRIBUTE_NAME = "DisplayValue";

            /// <summary>
            /// Column of the per-subtype tables built by RelatedTable; it records which subtype
            /// code a store/display pair belongs to.
            /// </summary>
            public const string SUBTYPE_VALUE_ATTRIBUTE_NAME = "SubTypeValue";

            /// <summary>
            /// Prefix domain table names with this and the name of the domain
            /// </summary>
            public const string DOMAIN_PREFIX = "$d_";

            /// <summary>
            /// Prefix subtype domain table names with this, the name of the subtype layer table,
            /// the name of the subtype domain field own AND the name of the constraint field.
            /// </summary>
            public const string SUBTYPE_DOMAIN_PREFIX = "$sd_";

            public static string DomainNameFromIDomain(IDomain domain)
            {
                // For example, a domain named Material becomes "$d_Material", which the
                // constructor also uses as the query name.
                return DOMAIN_PREFIX + domain.Name;
            }

            public static string DomainNameFromAttribute(IAttribute subtypeAttribute)
            {
                // For example, subtype field SubtypeCD on table Mains gives "$sd_Mains_" followed
                // by the allowed form of SubtypeCD.
                return SUBTYPE_DOMAIN_PREFIX + subtypeAttribute.Table.Name + "_" +
                    CustomConversions.GetCPAllowedName(subtypeAttribute.Name);
            }

            public static string DomainNameFromAttribute(IAttribute subtypeAttribute, IAttribute dependantAttribute)
            {
                // Appends "_" and the dependent field's allowed name, so each field whose domain
                // varies by subtype gets its own table under the subtype table's name.
                return DomainNameFromAttribute(subtypeAttribute) + "_" +
                    CustomConversions.GetCPAllowedName(dependantAttribute.Name);
            }

			/// <summary>
			/// Chooses the branch both here and in the reader; only the coded-value kind yields a
			/// table.
			/// </summary>
			private esriDomainType _domainType;

            /// <summary>
            /// Set only for coded-value domains; the reader takes codes and names from it by index.
            /// </summary>
            private ICodedValueDomain _codedValueDomain;


			protected ArcDatabase _database;

			/// <summary>
			/// Name and query name are both the prefixed domain name, and the base is told the
			/// table is always read-only.
			/// </summary>
			protected internal
            DomainTable(IDomain domain, ArcDatabase database) : 
                base(   DomainNameFromIDomain(domain), 
                        DomainNameFromIDomain(domain),
                        database, TableEditFlags.IsAlwaysReadOnly
                    )
			{
                try
                {
				    _database = database;
				    _domainType = domain.Type;
				    // Goes through the TransferConfiguration override below, which accepts this
				    // value because it carries no Merge flag.
				    TransferConfiguration = TransferFlags.Export;

				    _isLookupTable = true;

				    switch (_domainType)
				    {
				        case esriDomainType.esriDTCodedValue:

                            _codedValueDomain = (ICodedValueDomain)domain;
                            // The CP name is derived from the prefixed name, so characters such as
                            // "$" pass through GetCPAllowedName.
                            _cpName = CustomConversions.GetCPAllowedName(_name);


                            _isLookupTable = true;
                            this.ProtectedType = GeoDbTableType.NoGeometry;

                            int maxLength = 0;
                            CDIAttribute storeAttribute = new CDIAttribute(this, STORE_VALUE_ATTRIBUTE_NAME, STORE_VALUE_ATTRIBUTE_NAME, 0);
                            // The store column takes the runtime type of the first code. With no
                            // codes its data type keeps the attribute's default and its length
                            // stays 0.
                            if (_codedValueDomain.CodeCount > 0)
                            {
                                storeAttribute.DataType = _codedValueDomain.get_Value(0).GetType();
                            }
                            // Length is the longest code text; codes 1, 20 and 300 give 3.
                            for (int i = 0; i < _codedValueDomain.CodeCount; i++)
                            {
                                if (_codedValueDomain.get_Value(i).ToString().Length > maxLength)
                                {
                                    maxLength = _codedValueDomain.get_Value(i).ToString().Length;
                                }
                            }
                            storeAttribute.Length = maxLength;
                            storeAttribute.KeyType = GeoDbKeyType.Unique;
                            this.Attributes.Add(storeAttribute);


                            CDIAttribute displayAttribute = new CDIAttribute(this, DISPLAY_VALUE_ATTRIBUTE_NAME, DISPLAY_VALUE_ATTRIBUTE_NAME, 1);
                            displayAttribute.DataType = typeof(string);
                            // maxLength is not reset, so the display length is the larger of the
                            // longest name and the longest code text. Codes 1, 20, 300 with names
                            // "Cast" and "Steel" give 5; names all shorter than 3 characters would
                            // still give 3.
                            for (int i = 0; i < _codedValueDomain.CodeCount; i++)
                            {
                                if (_codedValueDomain.get_Name(i).Length > maxLength)
                                {
                                    maxLength = _codedValueDomain.get_Name(i).Length;
                                }
                            }
                            displayAttribute.Length = maxLength;
                            this.Attributes.Add(displayAttribute);



                             
                            break;
				        // Only coded-value domains become tables. The exception is caught below,
				        // where the partly built table is disposed and the exception rethrown.
				        case esriDomainType.esriDTRange: throw new ArgumentException("Unsupported domain type");
				        case esriDomainType.esriDTString: throw new ArgumentException("Unsupported domain type");
				        default: throw new ArgumentException("Unsupported domain type");
				    }

                    // Building the columns above does not count as a user change.
                    _isChangedFromAutoScan = false;

                }
                catch
                {
                    Dispose();
                    throw;
                }
			}

            /// <summary>
            /// The base cleanup runs first. The domain's COM object is then released and the field
            /// cleared, so a second Dispose does nothing; errors while releasing are ignored.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    base.Dispose(disposing);

                    try
                    {
                        if (_codedValueDomain != null)
                        {
                            Marshal.FinalReleaseComObject(_codedValueDomain);
                            _codedValueDomain = null;
                        }
                    }
                    catch { }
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
                    _database = (ArcDatabase)value;
                }
            }

            public override TransferFlags TransferConfiguration
            {
                get
                {
                    return base.TransferConfiguration;
                }

                set
                {
                    // Any value that includes the Merge bit is refused, for example Export
                    // combined with Merge. Export alone or None passes to the base.
                    if ((value & TransferFlags.Merge) == TransferFlags.Merge)
                    {
                        throw new ArgumentException("Cannot merge static tables");
                    }

                    base.TransferConfiguration = value;
                }
            }

            public override TableTransferList GetSampleTransferList(int numRecords)
            {
                // The key list is empty because the reader ignores it and always yields every
                // code.
                return new TableTransferList(this, this.KeyAttribute, new object[] { });
            }

            public override TableTransferList GetFilteredTransferList(string filter)
            {
                return new TableTransferList(this, this.KeyAttribute, new object[] { });
            }

            public override IDataReader GetDataReader(TableTransferList ttl)
            {
                // The list argument is not used; each call returns a fresh reader positioned at
                // the first code.
                return new DataReader(this);
            }

            public override string Description
            {
                get
                {
                    return "Domain Table";
                }
                // Assigned values are discarded, so the description is fixed.
                set
                {
                }
            }

            protected override RecordMergeResult MergeRowImp(TransferDefRow row)
            {
                // Domain tables only ever export, which matches the TransferConfiguration check
                // above.
                throw new Exception("Cannot merge into a domain table.");
            }

            public class DataReader : Database.Table.DataReader
            {
                private DomainTable _table;

                /// <summary>
                /// Index of the next code to emit: 0 after Reset, and equal to CodeCount once the
                /// reader is exhausted.
                /// </summary>
                protected int _currentIndex;

                internal DataReader(DomainTable table)
                {
                    _table = table;
                    Reset();
                }

                public override ITable Table
                {
                    get 
                    {
                        return _table;
                    }
                }

                public override bool Next()
                {
                    // Called off the ArcObjects thread, Next re-runs itself on that thread and
                    // returns that result.
                    if (!_table._database.ArcObjectsThread.IsCurrentThread)
                    {
                        bool returnValue = false;
                        _table._database.ArcObjectsThread.Invoke(
                            new DedicatedThreadTask(delegate { returnValue = Next(); }));

                        return returnValue;
                    }

                    switch (_table._domainType)
                    {
                        case esriDomainType.esriDTCodedValue:

                            // Past the last code the current row is cleared, so callers cannot
                            // read a stale row after Next returns false.
                            if (_currentIndex >= _table._codedValueDomain.CodeCount)
                            {
                                _transferDefRow = null;
                                return false;                                
                            }

                            TransferDefRow row = new TransferDefRow();

                            // Only columns marked for export are written. With both unmarked every
                            // row is empty, but Next still returns true once per code.
                            if (_table._attributes[DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME].Export)
                            {
                                row.AddNativeValue(_table._attributes[DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME],
                                    _table._codedValueDomain.get_Name(_currentIndex));
                            }

                            if (_table._attributes[DomainTable.STORE_VALUE_ATTRIBUTE_NAME].Export)
                            {
                                row.AddNativeValue(_table._attributes[DomainTable.STORE_VALUE_ATTRIBUTE_NAME],
                                    _table._codedValueDomain.get_Value(_currentIndex));
                            }

                            // The index advances only after reading, so with three codes Next
                            // returns true for indices 0, 1 and 2, then false.
                            _currentIndex++;

                            _transferDefRow = row;

                            return true;


                        // The constructor already rejects these kinds, so only a table that was
                        // never built could reach them.
                        case esriDomainType.esriDTRange: throw new InvalidCastException("Unsupported domain type");
                        case esriDomainType.esriDTString: throw new InvalidCastException("Unsupported domain type");
                        default: throw new InvalidCastException("Unsupported domain type");
                    }
                }

                public override void Reset()
                {
                    // Rewinds to the first code. No COM object is touched, so there is no thread
                    // hop.
                    _currentIndex = 0;
                }

                public override int NumRows
                {
                    get
                    {
                        switch (_table._domainType)
                        {
                            // Reports the code count whether or not a row has been read. This
                            // getter reads the domain without moving to the ArcObjects thread.
                            case esriDomainType.esriDTCodedValue: return _table._codedValueDomain.CodeCount;
                            case esriDomainType.esriDTRange: throw new InvalidCastException("unsupported table type.");
                            case esriDomainType.esriDTString: throw new InvalidCastException("unsupported table type.");
                            default: throw new InvalidCastException("unsupported table type.");
                        }
                    }
                }
            }
        }
    }
}
