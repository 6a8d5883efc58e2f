/*
 * Lets the transfer layer read and write SQL Server through ADO.NET. The static connection
 * properties describe what can go into a connection string, and one shared handler fills choice
 * lists for a few of them, querying the server for catalog names. The database class turns dotted
 * table names into bracketed identifiers and creates the nested Table type. Each Table reads
 * column metadata from the open connection, maps native type names to .NET types, marks the first
 * primary-key column and picks a geography or geometry column as its shape. It then builds spatial
 * SQL fragments from that state, rewrites OGC WKT, validates against the server, and merges each
 * row inside its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using GARRALIA.Util.Validation;
using System.Text.RegularExpressions;
using GARRALIA.GeoDb;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// A SQL Server database.
    /// </summary>
    internal class SqlServerDatabase : AdoNetDatabase
    {
        #region Overrides

        /// <summary>
        /// Provides information to construct a connection string.
        /// </summary>
        /// <seealso cref="Database.ConnectionString"/>
        public static ConnectionProperty[] ConnectionPropertiesForProvider
        {
            // Each read builds a fresh array of new ConnectionProperty objects with new handler
            // subscriptions, so changes made to one returned array do not appear in the next.
            get
            {
                // Five properties subscribe to the same handler, which chooses their values by
                // property name; the plain properties in the array below get no choice list.
                ConnectionProperty initialCatalog = new ConnectionProperty("Initial Catalog");
                initialCatalog.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(property_EnumerableValuesRequested);
                ConnectionProperty database = new ConnectionProperty("Database");
                database.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(property_EnumerableValuesRequested);
                ConnectionProperty trustedConnection = new ConnectionProperty("Trusted_Connection");
                trustedConnection.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(property_EnumerableValuesRequested);
                ConnectionProperty integratedSecurity = new ConnectionProperty("Integrated Security");
                integratedSecurity.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(property_EnumerableValuesRequested);
                ConnectionProperty multipleActiveResultSets = new ConnectionProperty("MultipleActiveResultSets", "true");
                multipleActiveResultSets.EnumerableValuesRequested += new ConnectionProperty.GetEnumerableValuesEventHandler(property_EnumerableValuesRequested);
                ConnectionProperty[] properties = new ConnectionProperty[]{
                    new ConnectionProperty("Data Source"),
                    new ConnectionProperty("User Id"),
                    new ConnectionProperty("Password", false, true),
                    trustedConnection,
                    integratedSecurity,
                    initialCatalog,
                    database,
                    multipleActiveResultSets,
                    new ConnectionProperty("Packet Size"),
                    new ConnectionProperty("Application Name"),
                    new ConnectionProperty("AttachDBFileName"),
                    new ConnectionProperty("Connection Timeout"),
                    new ConnectionProperty("Connection Lifetime"),
                    new ConnectionProperty("Connection Reset"),
                    new ConnectionProperty("Current Language"),
                    new ConnectionProperty("Max Pool Size"),
                    new ConnectionProperty("Min Pool SIze"),
                    new ConnectionProperty("Network Library"),
                    new ConnectionProperty("Persist Security Info"),
                    new ConnectionProperty("Pooling")};
                return properties;
            }
        }

        /// <summary>
        /// Returns candidate values for a connection property, matched by name ignoring case under
        /// the current culture. Any other name gets an empty list, leaving that property free text.
        /// For catalog names it connects with the connection string passed in, so the list depends
        /// on what has been entered so far, such as Data Source and credentials.
        /// </summary>
        private static List<string> property_EnumerableValuesRequested(ConnectionProperty ths, string connectionString)
        {
            List<string> options = new List<string>();
            if (ths.Name.Equals("Initial Catalog", StringComparison.CurrentCultureIgnoreCase)
                || ths.Name.Equals("Database", StringComparison.CurrentCultureIgnoreCase))
            {
                // Any failure, such as an incomplete connection string, an unreachable server or
                // no right to run sp_databases, is swallowed; the caller gets whatever names were
                // read before it, often an empty list.
                try
                {
                    //Find values through sp_databases
                    using (SqlConnection conn = new SqlConnection(connectionString))
                    {
                        conn.Open();
                        // sp_databases returns one row per database with the name in the first
                        // column, which is why only column 0 is read.
                        SqlCommand cmd = new SqlCommand("sp_databases", conn) { CommandType = CommandType.StoredProcedure };
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                            options.Add(reader.GetString(0));
                    }
                }
                catch
                {
                    //Unable to find, don't fail just let the property be freetext.
                }
            }
            else if (ths.Name.Equals("Trusted_Connection", StringComparison.CurrentCultureIgnoreCase)
                || ths.Name.Equals("MultipleActiveResultSets", StringComparison.CurrentCultureIgnoreCase))
            {
                // Trusted_Connection and MultipleActiveResultSets offer the same two boolean
                // choices.
                options.Add("true");
                options.Add("false");
            }
            else if (ths.Name.Equals("Integrated Security", StringComparison.CurrentCultureIgnoreCase))
            {
                options.Add("SSPI");
            }

            return options;
        }

        /// <summary>
        /// Returns a provider factory for the .NET managed provider of this instance.
        /// </summary>
        protected internal override DbProviderFactory ProviderFactory
        {
            // Commands and connections made through this factory, as Validate does below, are
            // SqlClient objects.
            get { return SqlClientFactory.Instance; }
        }

        /// <summary>
        /// Gets the database type of this instance.
        /// </summary>
        /// <value>The database type.</value>
        public override AdoNetDbType Type
        {
            get { return AdoNetDbType.SQLServer; }
        }

        /// <summary>
        /// Gets the maximum length of an identifier for the database.
        /// </summary>
        /// <value>The maximum length of an identifier.</value>
        public override int MaxIdentifierLength
        {
            // A fixed value, not read from the server.
            get { return 128; }
        }

        /// <summary>
        /// Gets the parameter prefix for the database.
        /// </summary>
        /// <value>The parameter prefix.</value>
        public override string ParameterPrefix
        {
            // Matches the @schema and @table parameter style used in the primary-key query below.
            get { return "@"; }
        }

        /// <summary>
        /// Creates a table of the specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="queriableName"></param>
        /// <returns></returns>
        protected override ITable CreateTable(string name, string queriableName)
        {
            // Returns the nested SQL Server Table, so this database's tables get the type mapping,
            // spatial SQL and transactional merge defined below.
            return new Table(name, queriableName, this);
        }

        /// <summary>
        /// Wraps each dot-separated part in brackets: "dbo.Roads" builds "[dbo].[Roads]." in the
        /// loop and Trim drops the trailing dot, giving "[dbo].[Roads]"; "Roads" gives "[Roads]".
        /// </summary>
        protected override string FindQueriableName(string tableName)
        {
            string[] split = tableName.Split('.');
            string newName="";
            foreach (string s in split)
            {
                newName += "[" + s + "].";
            }
            return newName.Trim('.');
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="name">The name of the database (for lookup within a transfer definitions).</param>
        /// <param name="connectionString">The connection string to use when opening the connection</param>
        /// <param name="connectionStringEncrypted">Indicates whether <paramref name="connectionString"/> is encrypted or not.</param>
        internal SqlServerDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted)
        {
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// A SQL Server data source.
        /// </summary>
        private class Table : AdoNetDatabase.Table
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Table"/> class.
            /// </summary>
            /// <param name="tableName">Name of the data source.</param>
            /// <param name="queryName">Name of the query name.</param>
            /// <param name="database"></param>
            protected internal Table(string tableName, string queryName, SqlServerDatabase database)
                : base(tableName, queryName, database)
            {
            }

            /// <summary>
            /// Adds the attributes found within the database.
            /// </summary>
            /// <remarks>
            /// <see cref="GenericDatabase{Value, Component}.Table.AddAttributes"/>
            /// </remarks>
            protected override void AddAttributes()
            {
                //Get schema table
                SqlServerDatabase database = (SqlServerDatabase)this._database;
                // GetSchema works only on an open connection, so the database's connection must be
                // open before attributes are added.
                DbConnection connection = database._connection;
                // Restrictions follow the Columns collection order catalog, schema, table, with a
                // null catalog matching any. The query name "[dbo].[Roads]" splits at the dot and
                // is trimmed of brackets to schema "dbo" and table "Roads"; a query name with no
                // dot makes index [1] throw IndexOutOfRangeException.
                DataTable columnsTable = connection.GetSchema("Columns", new string[] { null, _queryName.Split('.')[0].Trim("[]".ToCharArray()), _queryName.Split('.')[1].Trim("[]".ToCharArray()) });
                Attribute c;
                //Fill attributes
                foreach (DataRow row in columnsTable.Rows)
                {
                    // Each schema row becomes one attribute whose query name is the bracketed
                    // column name and whose index is the column's ordinal position; no alias is
                    // set.
                    c = new Attribute(this, (string)row["column_name"], "[" + (string)row["column_name"] + "]", (int)row["ordinal_position"], null);
                    c.AllowDBNull = ((string)row["is_nullable"]).Equals("YES", StringComparison.CurrentCultureIgnoreCase) ? true : false;
                    // The as cast turns a DBNull default into null. The "Null" text and any text
                    // IsValidValueForType rejects are cleared; this check runs before the switch
                    // below sets DataType, so it tests against the type the attribute has from
                    // construction.
                    c.DefaultValue = row["column_default"] as string;
                    if (c.DefaultValue == "Null" || !c.IsValidValueForType(c.DefaultValue))
                        c.DefaultValue = null;
                    // Character columns report their size in bytes, so nvarchar(50) gives 100 here
                    // and is halved in the switch; numeric columns have no octet length and use
                    // precision instead, e.g. decimal(10,2) gives Length 10.
                    if (!row.IsNull("character_octet_length"))
                        c.Length = (int)row["character_octet_length"];
                    else if (!row.IsNull("numeric_precision"))
                        c.Length = (byte)row["numeric_precision"];
                    // For decimal(10,2) this records a scale of 2.
                    if (!row.IsNull("numeric_scale"))
                        ((IAttributeInternal)c).RealDecimalLength = (int)row["numeric_scale"];
                    // The lower-cased server type name is kept so validation messages can name a
                    // type that has no mapping.
                    c.NativeType = ((string)row["data_type"]).ToLower();
                    // Names not listed fall to default, which sets the same UnsupportedDataType
                    // and ExportAndMerge flags as the explicit unsupported group.
                    switch ((((string)row["data_type"])).ToLower())
                    {
                        case "uniqueidentifier":
                            c.DataType = typeof(Guid);
                            break;

                        case "datetime":
                        case "datetime2":
                        case "date":
                        case "smalldatetime":
                            c.DataType = typeof(DateTime);
                            break;

                        case "time":
                            c.DataType = typeof(TimeSpan);
                            break;

                        case "datetimeoffset":
                            c.DataType = typeof(DateTimeOffset);
                            break;

                        //unicode strings are 2Bytes/character so the attribute size needs to be halved
                        case "nchar":
                        case "nvarchar":
                        case ("nvarchar2"):
                        case "ntext":
                            c.DataType = typeof(string);
                            // The guard leaves a zero or negative length, as reported for
                            // max-sized columns, unchanged instead of halving it.
                            if (c.Length > 0)
                                c.Length = c.Length / 2;
                            break;

                        case "char":
                        case "varchar":
                        case ("varchar2"):
                        case "text":
                            c.DataType = typeof(string);
                            break;

                        case "binary":
                        case "varbinary":
                        case "image":
                            c.DataType = typeof(byte[]);
                            break;

                        // These two wrapper types drive shape detection below, and geography also
                        // decides CustIsLatLong.
                        case "geography":
                            c.DataType = typeof(SqlServerGeography);
                            break;

                        case "geometry":
                            c.DataType = typeof(SqlServerGeometry);
                            break;

                        // SQL float is an 8-byte value and real a 4-byte value, so they map to
                        // double and float respectively.
                        case "float":
                            c.DataType = typeof(double);
                            break;

                        case "real":
                            c.DataType = typeof(float);
                            break;

                        case "bigint":
                            c.DataType = typeof(Int64);
                            break;

                        case "numeric":
                        case "decimal":
                        case "smallmoney":
                        case "money":
                            c.DataType = typeof(decimal);
                            break;

                        case "bit":
                            c.DataType = typeof(bool);
                            break;

                        case "smallint":
                            c.DataType = typeof(Int16);
                            break;

                        case "int":
                            c.DataType = typeof(Int32);
                            break;

                        // tinyint holds 0 to 255, the same range as byte.
                        case "tinyint":
                            c.DataType = typeof(byte);
                            break;

                        case ("cursor"):
                        case "timestamp":
                        case "heirarchyid":
                        case "sql_variant":
                        case "xml":
                        case "table":
                        case ("hierarchyid"):
                            // Attributes left with UnsupportedDataType are later reported by
                            // validation as needing a cast or exclusion before transfer.
                            c.DataType = typeof(UnsupportedDataType);
                            c.TransferConfiguration = TransferFlags.ExportAndMerge;
                            break;
                        default:
                            c.DataType = typeof(UnsupportedDataType);
                            c.TransferConfiguration = TransferFlags.ExportAndMerge;
                            break;
                    }
                    _attributes.Add(c);
                }

                // Reads the first column, by ORDINAL_POSITION, of the table's primary key; with a
                // composite key only that column is marked. This command uses the database's
                // Connection, cast to SqlConnection.
                using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 k.COLUMN_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE k INNER JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS t ON k.CONSTRAINT_SCHEMA = t.CONSTRAINT_SCHEMA AND k.CONSTRAINT_NAME = t.CONSTRAINT_NAME WHERE t.CONSTRAINT_TYPE = 'PRIMARY KEY' AND UPPER(k.TABLE_SCHEMA) = UPPER(@schema) AND UPPER(k.TABLE_NAME) = UPPER(@table) ORDER BY k.ORDINAL_POSITION", (SqlConnection)_database.Connection))
                {
                    // Schema and table come from Name rather than the bracketed query name and are
                    // compared upper-cased, so case differences do not matter; a Name without a
                    // dot throws here.
                    cmd.Parameters.AddWithValue("@schema", Name.Split('.')[0]);
                    cmd.Parameters.AddWithValue("@table", Name.Split('.')[1]);
                    // ExecuteScalar gives null when the table has no primary key, and the as cast
                    // also turns DBNull into null, so such tables, and keys not among the
                    // attributes, are left unmarked.
                    string pkAttributeName = (cmd.ExecuteScalar() as string);
                    if (!string.IsNullOrEmpty(pkAttributeName) && Attributes.Contains(pkAttributeName))
                        Attributes[pkAttributeName].KeyType = GeoDbKeyType.Primary;

                    // Geography is checked first, so a table with both kinds takes its first
                    // geography column as shape. Storage type is set only when such a column
                    // exists; otherwise it is left unchanged.
                    if (_attributes.FindByType(typeof(SqlServerGeography)).Count > 0)
                    {
                        FeatureStorageType = FeatureStorageType.Native;
                        ShapeAttribute = _attributes.FindByType(typeof(SqlServerGeography))[0];
                    }
                    else if (_attributes.FindByType(typeof(SqlServerGeometry)).Count > 0)
                    {
                        FeatureStorageType = FeatureStorageType.Native;
                        ShapeAttribute = _attributes.FindByType(typeof(SqlServerGeometry))[0];
                    }
                }
            }
            /// <summary>
            /// Builds the SQL syntax for a spatial function.
            /// </summary>
            /// <param name="function"></param>
            /// <param name="attributeNames"></param>
            /// <returns></returns>
            protected override string BuildSqlSyntax(SpatialFunction function, params string[] attributeNames)
            {
                // Every function needs at least the first name, so an empty or null array is
                // rejected before the switch.
                if (attributeNames == null || attributeNames.Length <= 0)
                    throw new ArgumentException("Attribute names is required.");
                switch (function)
                {
                    // With "Shape" this gives "Shape.STAsBinary() AS Shape" or "Shape.AsTextZM()
                    // AS Shape"; the alias keeps the original column name in the result set, and
                    // AsTextZM keeps Z and M values in the text.
                    case SpatialFunction.GeometryAsWKBorT:
                        switch (NativeFormat)
                        {
                            case NativeFormat.WKB:
                                return attributeNames[0] + ".STAsBinary() AS " + attributeNames[0];

                            case NativeFormat.WKT:
                                return attributeNames[0] + ".AsTextZM() AS " + attributeNames[0];

                            default:
                                throw new InvalidOperationException();
                        }

                    // With "a.Shape" and "b.Shape" this gives "a.Shape.STDisjoint(b.Shape) = 0",
                    // which holds when the two shapes share any point.
                    case SpatialFunction.IntersectsWhereClause:
                        if (attributeNames.Length < 2)
                            throw new Exception("IntersectsWhereClause requires at least 2 attributes.");
                        return attributeNames[0] + ".STDisjoint(" + attributeNames[1] + ") = 0";

                    // With "@shape" and "@srid" on a geography table this gives
                    // "geography::STGeomFromWKB(@shape,@srid)"; CustIsLatLong picks geography or
                    // geometry so the value matches the shape column's type.
                    case SpatialFunction.GeometryFromWKBorT:
                        if (attributeNames.Length < 2)
                            throw new Exception("GeometryFromWKBorT requires at least 2 attributes, the first is the parameter name and the 2nd is the SRID");

                        switch (NativeFormat)
                        {
                            case NativeFormat.WKB:
                                if (CustIsLatLong)
                                    return "geography::STGeomFromWKB(" + attributeNames[0] + "," + attributeNames[1] + ")";
                                return "geometry::STGeomFromWKB(" + attributeNames[0] + "," + attributeNames[1] + ")";

                            case NativeFormat.WKT:
                                if (CustIsLatLong)
                                    return "geography::STGeomFromText(" + attributeNames[0] + "," + attributeNames[1] + ")";
                                return "geometry::STGeomFromText(" + attributeNames[0] + "," + attributeNames[1] + ")";

                            default:
                                throw new InvalidOperationException();
                        }

                    // Depends on the database function dbo.GeographyUnionAggregate; Validate
                    // checks that it exists when IntersectsLayer is selected.
                    case SpatialFunction.AggregateGeometry:
                        return "dbo.GeographyUnionAggregate(" + attributeNames[0] + ").STBuffer(0.5)";

                    // STIsValid returns the bit 1 for a valid instance, so this is a boolean
                    // condition usable in a WHERE clause.
                    case SpatialFunction.GeometryIsValid:
                        return attributeNames[0] + ".STIsValid() = 1";

                    default:
                        throw new InvalidOperationException("Function not found.");
                }
            }
            /// <summary>
            /// True only when a shape attribute is set and is geography; it picks the geography
            /// constructors above, and Validate rejects crop by layer when it is false.
            /// </summary>
            internal bool CustIsLatLong
            {
                get
                {
                    if (ShapeAttribute == null)
                        return false;
                    if (
                        ShapeAttribute.DataType == typeof(SqlServerGeography))
                        return true;
                    return false;
                }
            }

            /// <summary>
            /// Gets an array of Attribute objects that are valid shape attributes.
            /// </summary>
            /// <value>The valid shape attributes</value>
            public override IAttribute[] ValidShapeAttributes
            {
                get
                {
                    // Native storage offers geography columns first, then geometry; Binary offers
                    // byte[] columns; any other storage type returns an empty array. Candidates
                    // come only from NonSpatialTransferAttributes.
                    List<IAttribute> validShapeAttributes = new List<IAttribute>();
                    switch (this.FeatureStorageType)
                    {
                        case FeatureStorageType.Native:
                            validShapeAttributes.AddRange(NonSpatialTransferAttributes.FindByType(typeof(SqlServerGeography)));
                            validShapeAttributes.AddRange(NonSpatialTransferAttributes.FindByType(typeof(SqlServerGeometry)));
                            break;

                        case FeatureStorageType.Binary:
                            validShapeAttributes.AddRange(NonSpatialTransferAttributes.FindByType(typeof(byte[])));
                            break;

                        default:
                            break;
                    }

                    return validShapeAttributes.ToArray();
                }
            }

            /// <summary>
            /// Tests whether internal settings are valid.
            /// </summary>
            /// <remarks>
            /// Extended to test whether the database has the necessary functions to do <see cref="SelectionType.IntersectsLayer"/>
            /// </remarks>
            /// <returns>
            /// Result of validation check.
            /// </returns>
            public override ValidationResult Validate()
            {
                // The intersects-layer check opens its own connection from the provider factory
                // with ConnectionString, so it queries the server at validation time; a connection
                // failure raises an exception rather than adding a failed message.
                ValidationResult result = base.Validate();
                if (SelectionType == SelectionType.IntersectsLayer)
                {
                    DbCommand cmd = _database.ProviderFactory.CreateCommand();
                    using (DbConnection connection = _database.ProviderFactory.CreateConnection())
                    {
                        connection.ConnectionString = _database.ConnectionString;
                        connection.Open();
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES WHERE SPECIFIC_SCHEMA = 'dbo' AND SPECIFIC_NAME = 'GeographyUnionAggregate'";
                        // COUNT(*) is returned as an int, so the cast holds; zero means the
                        // aggregate function used by AggregateGeometry is not in the dbo schema.
                        if ((int)cmd.ExecuteScalar() == 0)
                        {
                            result.AddFailedMessage("Cannot find SqlServerTools functions in database.  Cannot use intersects layer. Table: " + Name, "Layer Selection Type", this);
                        }
                        // Both messages can be added for one table, since the lat/long check does
                        // not depend on the function check.
                        if (!CustIsLatLong)
                        {
                            result.AddFailedMessage("Can only use crop by layer on geography data types.", "Layer Selection Type", this);
                        }
                    }
                }
                // A native shape must be geography or geometry; for example a byte[] column chosen
                // as shape under Native storage fails here.
                if (FeatureStorageType == FeatureStorageType.Native && ShapeAttribute != null)
                {
                    DbCommand cmd = _database.ProviderFactory.CreateCommand();
                    using (DbConnection connection = _database.ProviderFactory.CreateConnection())
                    {
                        connection.ConnectionString = _database.UnescapedConnectionString;
                        connection.Open();
                        cmd.CommandText = "SELECT DISTINCT " + ShapeAttribute.QueryName + " FROM ";
                    }
                    if (ShapeAttribute.DataType != typeof(SqlServerGeography)
                        && ShapeAttribute.DataType != typeof(SqlServerGeometry))
                        result.AddFailedMessage("Native storage requires a SQL Server Geography / Geometry data type.", "Geometry Attribute", this);
                }

                return result;
            }

            /// <summary>
            /// A sql server attribute
            /// </summary>
            private class Attribute : AdoNetDatabase.Table.Attribute
            {
                /// <summary>
                /// Initializes a new instance of the <see cref="Attribute"/> class.
                /// </summary>
                /// <param name="table">Table containing the attribute.</param>
                /// <param name="name">The name of the attribute.</param>
                /// <param name="queryName">Name of the attribute as it is queried within the query.</param>
                /// <param name="index">The column position within the query.</param>
                /// <param name="alias">An alias of the attribute.</param>
                public Attribute(ITable table, string name, string queryName, int index, string alias)
                    : base(table, name, queryName, index, alias)
                {
                }
            }

            /// <summary>
            /// Rewrites OGC WKT into text SQL Server parses. SQL Server takes coordinates as X Y Z
            /// M and has no dimension keywords, so for measured-only text a 0 is inserted as Z: in
            /// "POINT M (1 2 3)" the regex matches "1 2 3" and the evaluator splits it at its last
            /// space, putting " 0 " between 2 and 3. The Z, M and ZM keywords are then removed, and
            /// trailing or leading null characters trimmed. Null or empty input is returned
            /// unchanged.
            /// </summary>
            internal override string OgcWktToDbWkt(string wkt)
            {
                if (string.IsNullOrEmpty(wkt))
                    return wkt;

                //Insert a 0 between the Y and M values.
                if (wkt.Contains(" M "))
                {
                    Regex re = new Regex(@"[-0-9.E+]+ [-0-9.E+]+ [-0-9.E+]+");
                    MatchEvaluator me = delegate (Match match)
                    {
                        int lastIndex = match.Value.LastIndexOf(' ');
                        return match.Value.Remove(lastIndex) + " 0 " + match.Value.Substring(lastIndex);    
                    };
                    wkt = re.Replace(wkt, me);
                }
                
                wkt = wkt.Replace(" M ", " ").Replace(" ZM ", " ").Replace(" Z ", " ");
                return wkt.Trim('\0');
            }

            /// <summary>
            /// Each row is merged in its own transaction started with Unspecified isolation: an
            /// Error result or any exception rolls it back, anything else commits. Exceptions
            /// become an Error result carrying ex.ToString() with the record named "Unknown", so
            /// callers receive a result instead of the exception.
            /// </summary>
            protected override Project.RecordMergeResult MergeRowImp(TransferDefRow transferDefRow)
            {
                ((SqlServerDatabase)_database).StartTransaction(IsolationLevel.Unspecified);
                IsolationLevel default_level = ((SqlServerDatabase)_database).Transaction.IsolationLevel;
                try
                {
                    Project.RecordMergeResult result = base.MergeRowImp(transferDefRow);
                    if (result.MergeType == Project.RecordMergeType.Error)
                        _database.RevertTransaction();
                    else
                        _database.CommitTransaction();
                    return result;
                }
                catch (Exception ex)
                {
                    _database.RevertTransaction();
                    return new Project.RecordMergeResult(
                        _database.QueryName,
                        QueryName,
                        KeyAttribute.QueryName,
                        "Unknown",
                        null,
                        Project.RecordMergeType.Error, ex.ToString());
                }
            }
        }

        #endregion
    }
}
