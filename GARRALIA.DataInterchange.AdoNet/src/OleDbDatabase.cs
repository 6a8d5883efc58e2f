/*
 * Reads the schema of tables reached through the OLE DB provider and turns their columns into
 * attribute objects for the data interchange layer. `OleDbDatabase` supplies the `OleDbFactory`,
 * the `?` parameter prefix and the bracketed table names that the `Table` class uses to build its
 * `SELECT` commands. `Table.AddAttributes` first tries a per-table XML schema file in the
 * database's file directory, falls back to `FillSchema` on the shared connection, and may write
 * that file back when `CacheTables` is set. `UncacheSchema` deletes the file and rebuilds the
 * attributes while keeping the saved per-attribute settings. Every connection opened here is
 * closed again only if it was found closed.
 */
using GARRALIA.DataInterchange.Base;
using static GARRALIA.DataInterchange.Base.Database.Table;
using GARRALIA.Util;
using GARRALIA.GeoDb;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Xml;

namespace GARRALIA.DataInterchange.AdoNet
{
    class OleDbDatabase : AdoNetDatabase
    {
        /// <summary>
        /// Passes `DatabaseCapabilities.None` to the base class, so this database declares no
        /// optional capabilities.
        /// </summary>
        internal OleDbDatabase(TransferDef transferDef, string name, string connectionString,
             bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted, 
                (DatabaseCapabilities.None))                
        {
        }

        public static ConnectionProperty[] ConnectionPropertiesForProvider
        {
            get { 
                // Builds a new array on each read: `Provider` with an empty default and `Data
                // Source` created through the overload that takes a bool.
                return new ConnectionProperty[] {
                    new ConnectionProperty("Provider", ""),
                    new ConnectionProperty("Data Source", true), //filelocation and isdir encoded into this 
                };
            }
        }

        protected internal override System.Data.Common.DbProviderFactory ProviderFactory
        {
            // Every adapter, command and parameter created through the base class comes from this
            // factory, so all SQL goes through OLE DB.
            get { return OleDbFactory.Instance; }
        }

        public override AdoNetDbType Type
        {
            get { return AdoNetDbType.Other; }
        }

        public override string ParameterPrefix
        {
            // OLE DB commands use positional `?` placeholders instead of named parameters, so the
            // prefix alone serves as the parameter text.
            get { return "?"; }
        }

        protected override ITable CreateTable(string name, string queriableName)
        {
            // Tables of this database are the nested `Table` type below, so the schema reading and
            // SQL building in it apply to them.
            return new Table(name, queriableName, this);
        }

        // for ADO.NET, table names need to be converted to a queriable name, although this is provider specific.
        // this implementation qualifies each dot-separated token with [].
        protected override string FindQueriableName(string tableName)
        {
            // Example: "dbo.Roads" splits into "dbo" and "Roads", builds "[dbo].[Roads]." and
            // trims to "[dbo].[Roads]"; an empty name gives "[]".
            string[] split = tableName.Split('.');            
            string query = "";
            foreach (string token in split) {
                query += "[" + token + "].";               
            }
            // Only the trailing dot is removed, since every token starts with '['.
            return query.Trim(new char[] { '.' });            
        }


        public class Table : AdoNetDatabase.Table
        {
            protected internal Table(string tableName, string queryName, OleDbDatabase database)
                : base(tableName, queryName, database)
            {
            }

            protected string SchemaXmlFileSaveLocation
            {
                get
                {
                    // The schema cache is named after the table, for example a table "Roads" maps
                    // to "<FileDirectory>\Roads.xml"; `SchemaIsCached` and `UncacheSchema` rely on
                    // this same path.
                    return _database.FileDirectory + "\\" + _name + ".xml";
                }
            }

            protected override void AddAttributes()
            {
                //read current table into in-memory database. This is somewhat inefficient, yet the DataTable
                //class provides a GetSchema method that greatly simplifies feature-class level stuff like
                //which field is the PK (useful for fields that are unique) and what type of util all columns are
                OleDbDatabase.Table.Attribute attribute;

                // The adapter, table and command are built from the provider factory, so
                // `FillSchema` reads the schema the provider reports for `QueryName`.
                DbDataAdapter adapter = _database.ProviderFactory.CreateDataAdapter();
                DataTable dataTable = new DataTable(QueryName);
                adapter.TableMappings.Add(QueryName, QueryName);

                adapter.SelectCommand = _database.ProviderFactory.CreateCommand();
                adapter.SelectCommand.CommandText = "SELECT * FROM " + QueryName;

                //need to reset commandtext to handle deleting s_ fields when they exist with special chars in names.
                //should be a better way to do this, but I can't find one other than regenerating this command twice
                //after comparing names both times.
                adapter.SelectCommand.Connection = ((OleDbDatabase)_database)._connection;
                adapter.SelectCommand.CommandType = CommandType.Text;

                // initialise these before the try block to avoid unecessary code duplication in the catch block
                bool wasClosed = false;
                // Stays false when the file is missing or `ReadXmlSchema` throws; a failed read is
                // swallowed and the live schema is read instead.
                bool readExistingSchemaFile = false; 

                // first see if there's an existing schema save file
                if (File.Exists(SchemaXmlFileSaveLocation))
                {
                    try {
                        dataTable.ReadXmlSchema(SchemaXmlFileSaveLocation);
                        readExistingSchemaFile = true;
                    } catch { 
                    }
                }

                // Reaches the database only when no cached schema was loaded.
                if (!File.Exists(SchemaXmlFileSaveLocation) || !readExistingSchemaFile) {
                     
                    // Opens the shared connection only if needed and remembers that, so the
                    // finally block restores the earlier state.
                    if (((OleDbDatabase)(_database))._connection.State != ConnectionState.Open) {
                        ((OleDbDatabase)(_database))._connection.Open();
                        wasClosed = true;
                    }

                    try {
                        // also see CDIDatabase.Transfer() for the AddWithKey of FillSchema settings
                        // and also DatabaseVerify() for db connection errors                        
                        adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                        try {
                            // `SchemaType.Source` with `AddWithKey` keeps key, uniqueness and
                            // auto-increment details, which the attribute loop below copies.
                            adapter.FillSchema(dataTable, SchemaType.Source);
                        }
                        catch {
                            ((OleDbDatabase)_database)._connection.Close();
                            ((OleDbDatabase)_database)._connection.Open();
                            // A first failure leads to one reconnect and a second try; if that
                            // fails too, the exception leaves the method after the finally block
                            // runs.
                            adapter.FillSchema(dataTable, SchemaType.Source);
                        }

                        // get rid of GUID field here, if it exists, so that comparison goes quicker
                        if (adapter is OleDbDataAdapter)
                        {
                            // These four columns are dropped from the schema before it is cached,
                            // so they never become attributes on this path.
                            if (dataTable.Columns.Contains("s_GUID"))
                            {
                                dataTable.Columns.Remove("s_GUID");
                            }
                            if (dataTable.Columns.Contains("s_Lineage"))
                            {
                                dataTable.Columns.Remove("s_Lineage"); // 16.1 change
                            }
                            if (dataTable.Columns.Contains("s_Generation"))
                            {
                                dataTable.Columns.Remove("s_Generation"); // 16.1 change
                            }
                            if (dataTable.Columns.Contains("s_colLineage"))
                            {
                                dataTable.Columns.Remove("s_colLineage"); // 16.1 change
                            }
                        }
                    }
                    finally {

                        // Closes the connection only when this method opened it, leaving a
                        // caller's open connection open.
                        if (wasClosed) {
                            ((OleDbDatabase)_database)._connection.Close();
                        }
                    }

                    if (_database.CacheTables)
                    {
                        // The file holds the schema after the removals above, so a later read from
                        // the cache skips them too.
                        dataTable.WriteXmlSchema(SchemaXmlFileSaveLocation);
                    }
                }


                // We also have to specifically check here for whether the guid in questions exists or not
                if (_database.Type == AdoNetDbType.Access && dataTable.Columns.Contains("s_guid"))
                {
                    // Rebuilds the query from the current columns minus the four special ones,
                    // each wrapped in brackets; example: columns ID, Name, s_GUID give "SELECT
                    // [ID],[Name] FROM <QueryName>".
                    string newCommandText = "SELECT ";
                    foreach (System.Data.DataColumn column in dataTable.Columns)
                    {
                        if (!column.ColumnName.Equals("s_GUID", StringComparison.CurrentCultureIgnoreCase) &&
                            !column.ColumnName.Equals("s_Lineage", StringComparison.CurrentCultureIgnoreCase) && //16.1 change
                            !column.ColumnName.Equals("s_colLineage", StringComparison.CurrentCultureIgnoreCase) && //16.1 change
                            !column.ColumnName.Equals("s_generation", StringComparison.CurrentCultureIgnoreCase)) //16.1 change
                        {
                                   newCommandText += "[" + column.ColumnName + "],";
                        }
                    }
                    newCommandText = newCommandText.TrimEnd(new char[] { ',' }) + " FROM " + QueryName;

                    // The narrowed command is also the one the decimal branch below runs to get
                    // precision and scale.
                    adapter.SelectCommand.CommandText = newCommandText;

                    // Both constraints and columns are dropped so that `FillSchema` rebuilds the
                    // table from the narrowed query alone instead of merging with the old schema.
                    dataTable.Constraints.Clear();                    
                    dataTable.Columns.Clear();

                    if (((OleDbDatabase)_database)._connection.State != ConnectionState.Open) {
                        ((OleDbDatabase)_database)._connection.Open();
                        wasClosed = true;
                    }

                    try {
                        adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        // Same settings as the first fill, so key and uniqueness information is
                        // kept for the narrowed column set.
                        adapter.FillSchema(dataTable, SchemaType.Source);
                    }
                    finally {

                        if (wasClosed) {
                            ((OleDbDatabase)_database)._connection.Close();
                        }
                    }

                    if (_database.CacheTables)
                    {
                        // Overwrites any cache written earlier in this call with the narrowed
                        // schema.
                        dataTable.WriteXmlSchema(SchemaXmlFileSaveLocation);
                    }

                }

                // The reader schema table is fetched lazily, at most once per call, and only if
                // some column is decimal.
                OleDbDataReader odr = null;
                DataTable vSchemaTable = null;
                foreach (DataColumn column in dataTable.Columns) {
                    // The query name is the bracketed column name; no alias is given.
                    attribute = new Attribute(this, column.ColumnName, "[" + column.ColumnName + "]", column.Ordinal, null);

                    //Length will not be set if column.DataType is decimal and cannot be parsed from column.MaxLength
                    try {
                        attribute.DataType = column.DataType;
                        if (column.DataType == null) {
                            // A null type is sent to the catch block, which logs it and skips the
                            // column, so it gets no attribute.
                            throw new Exception();
                        }
                    }
                    catch (Exception e) {
                        Logger.LogError("Could not get ADO.NET field type." + e);
                        continue;
                    }

                    // Getting type for OleDb (special case, required for Excel)
                    if (column.DataType.Equals(typeof(decimal))) {

                        if (odr == null) {
                            // Reset because earlier steps may have left it true after closing
                            // their own connection.
                            wasClosed = false;
                            if (((OleDbDatabase)_database)._connection.State == System.Data.ConnectionState.Closed) {
                                ((OleDbDatabase)_database)._connection.Open();
                                wasClosed = true;
                            }

                            try {
                                odr = (OleDbDataReader)adapter.SelectCommand.ExecuteReader();
                                // `GetSchemaTable` returns a separate `DataTable`, so it stays
                                // readable after the reader is closed in the finally block.
                                vSchemaTable = odr.GetSchemaTable();
                            } finally {
                                if (odr != null) {
                                    odr.Close();
                                }
                                if (wasClosed) {
                                    ((OleDbDatabase)_database)._connection.Close();
                                }
                            }
                        }

                        // Matches by exact column name; if no row matches, `Length` and the
                        // decimal length stay unset.
                        foreach (DataRow schemaRow in vSchemaTable.Rows) {
                            if ((string)schemaRow["ColumnName"] == column.ColumnName) {
                                // Precision becomes `Length` and scale the decimal length, for
                                // example NUMERIC(10,2) gives 10 and 2 and leaves the type
                                // conversion unchanged.
                                attribute.Length = (short)schemaRow["NumericPrecision"];
                                ((IAttributeInternal)attribute).RealDecimalLength = (short)schemaRow["NumericScale"];
                                if ((short)schemaRow["NumericPrecision"] >= (short)schemaRow["NumericScale"] &&
                                    (short)schemaRow["NumericPrecision"] != 0) {
                                    break;
                                }
                                else {
                                    // Reached when precision is 0 or smaller than the scale, for
                                    // example precision 0 and scale 0; the same values are kept
                                    // but the attribute is marked for conversion to double.
                                    attribute.Length = (short)schemaRow["NumericPrecision"];
                                    ((IAttributeInternal)attribute).RealDecimalLength = (short)schemaRow["NumericScale"];
                                    attribute.TypeConversion = AttributeTypeConversion.NumericToDouble;
                                    break;
                                }
                            }
                        } // end foreach (DataRow schemaRow in vSchemaTable.Rows)
                    } else {
                        // Non-decimal columns take `MaxLength` as their length.
                        attribute.Length = column.MaxLength;
                    }                        
                   
                    if (column.DefaultValue != null && column.DefaultValue != DBNull.Value) {
                        
                        // DateTime defaults are stored as ISO XML text through `GARRALIAConvert`;
                        // any other non-null default is kept as its `ToString` text.
                        if (column.DefaultValue.GetType( ) == typeof(DateTime)) {                                
                            attribute.DefaultValue = GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate((DateTime?)column.DefaultValue);
                        }
                        else {                            
                            attribute.DefaultValue = column.DefaultValue.ToString();
                        }
                    }

                    // These flags come from the schema `FillSchema` or the cached file supplied.
                    attribute.IsReadOnly = column.ReadOnly;
                    attribute.IsAutoIncrement = column.AutoIncrement;
                    attribute.AllowDBNull = column.AllowDBNull;
                    // detect primary key after all attributes information has been collected
                    attribute.IsUnique = column.Unique;

                    // On a name clash a GUID with dashes replaced by underscores is appended, so
                    // two columns never share a `CPName`.
                    if (_attributes.ContainsCP(attribute.CPName)) {
                        attribute.CPName += Guid.NewGuid().ToString().Replace('-', '_');
                    }

                    _attributes.Add(attribute);
                }

                // `PrimaryKey` is filled by the `AddWithKey` schema read or restored from the
                // cached schema.
                DataColumn[] pkColumns = dataTable.PrimaryKey;
                if (pkColumns.Length > 1) {
                    // With a composite key no attribute is marked primary.
                    return;
                }
                foreach (DataColumn column in pkColumns) {
                    //if only 1 key field, this is (should be!) unique since ADO.NET does not support multifield keys
                    this.Attributes[column.ColumnName].KeyType = GeoDbKeyType.Primary;
                }
            }

            /// <summary>
            /// Builds SQL fragments that call ST_ methods on the column; the first name is the
            /// geometry column in each case.
            /// </summary>
            protected override string BuildSqlSyntax(SpatialFunction function, params string[] attributeNames)
            {
                if (_database.Type == AdoNetDbType.Access)
                {
                    throw new InvalidOperationException("Spatial functions not supported in Access.");
                }

                if (attributeNames == null || attributeNames.Length <= 0)
                {
                    throw new ArgumentException("Attribute names is required.");
                }

                switch (function)
                {
                    // Example: "Shape" with WKB gives "Shape.ST_AsBinary() AS Shape", keeping the
                    // column's own name in the result set.
                    case SpatialFunction.GeometryAsWKBorT:
                        switch (NativeFormat) {
                            case NativeFormat.WKB:
                                return attributeNames[0] + ".ST_AsBinary() AS " + attributeNames[0];                                
                            case NativeFormat.WKT:
                                return attributeNames[0] + ".ST_AsText() AS " + attributeNames[0];
                            default:
                                throw new InvalidOperationException();
                        }

                    case SpatialFunction.IntersectsWhereClause:
                        if (attributeNames.Length < 2) {
                            throw new Exception("IntersectsWhereClause requires at least 2 attributes.");
                        }
                        // Intersection is written as not disjoint: "a.ST_Disjoint(b) = 0".
                        return  attributeNames[0] + ".ST_Disjoint(" + attributeNames[1] + ") = 0";                       

                    case SpatialFunction.AggregateGeometry:
                        // Only the first name is used; the caller is expected to place this
                        // aggregate in a grouped query.
                        return "ST_Union(" + attributeNames[0] + ")";

                    case SpatialFunction.GeometryIsValid:
                        return attributeNames[0] + ".ST_IsValid() = 1";
                        
                    default:
                        throw new InvalidOperationException("Function not found.");
                }
            }



            public override IAttribute[] ValidShapeAttributes
            {
                get
                {
                    List<IAttribute> result = new List<IAttribute>();

                    // With binary storage, every non-spatial transfer attribute of type byte[] can
                    // hold the shape. Discrete storage and any other value give an empty array.
                    switch (FeatureStorageType)
                    {
                        case FeatureStorageType.Binary:
                            result.AddRange(NonSpatialTransferAttributes.FindByType(typeof(byte[])));
                            break;

                        case FeatureStorageType.Discrete:
                            break;                            
                    }

                    return result.ToArray();
                }
            }

            public override void UncacheSchema()
            {
                // With no cache file there is nothing to delete, and the attributes are left as
                // they are.
                if (!SchemaIsCached)
                {
                    return;
                }

                XmlDocument doc = new XmlDocument( );
                // Saves the current attribute settings before they are cleared, so `Load` can
                // apply them again after the reload.
                XmlElement elmTable = this.Save(doc);

                // The file is deleted before `AddAttributes` runs, so the reload reads the live
                // schema; with `CacheTables` set, it writes a new file.
                File.Delete(SchemaXmlFileSaveLocation);

                // saved data + archived archives need to be updated since the path has changed - 
                // the reference to the file that's been removed is currently in there
                // needs to be "Database/Database[@Name='Oracle FGDB']/File[@Name='Schools.gdb.xml']"
                string xpath = String.Format("/{0}[@Name='{1}']/File[@Name='{2}']", 
                    "Database", _database.Name, Path.GetFileName(SchemaXmlFileSaveLocation));

                // Removes the saved-data entries that point to the deleted file, matched by
                // database name and file name.
                foreach (XmlNode nd in Database.TransferDef.SavedData.SelectNodes(xpath))
                {
                    nd.ParentNode.RemoveChild(nd);
                }

                // The attributes read before are dropped, so the reload does not add them twice;
                // Load below binds the saved settings to the new ones by name.
                _attributes.Clear();
                AddAttributes();

                // Applies the saved settings to the freshly built attributes.
                this.Load(elmTable);
            }

            public override bool SchemaIsCached
            {
                get { 
                    // The existence of the file is the only test; a file that cannot be read still
                    // counts as cached.
                    if (File.Exists(SchemaXmlFileSaveLocation)) {
                        return true;
                    }
                    return false;
                }
            }

            protected override void FixupParameter(IAttribute attribute, DbParameter parameter)
            {                
                // Base setup runs first; for OLE DB parameters of DateTime attributes the type is
                // then forced to `OleDbType.Date`.
                base.FixupParameter(attribute, parameter);
                if ((attribute.DataType == typeof(DateTime)) && parameter is OleDbParameter)
                {
                    ((OleDbParameter)parameter).OleDbType = OleDbType.Date;
                }
            }

            /// <summary>
            /// Attribute type used for OLE DB columns; its parameter name comes from the owning
            /// database.
            /// </summary>
            internal class Attribute : Base.CDIAttribute
            {
                public Attribute(ITable table, string name, string queryName, int index, string alias)
                    :
                    base(table, name, queryName, index, alias) { }
                
                public override string ParameterName
                {
                    // Returns the database prefix "?" for every attribute, matching OLE DB's
                    // positional parameters, so parameter order must follow attribute order in the
                    // command.
                    get { return ((AdoNetDatabase)(_table.Database)).ParameterPrefix; }
                }

            }

        } // OleDbDatabase.Table
    } // OleDbDatabase

}
