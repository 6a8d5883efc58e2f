/*
 * Connects the data-interchange framework to relational databases through ADO.NET. Static
 * factories pick a provider subclass from an XML definition, an enum value or the connection
 * string, and the constructor decrypts the stored string if flagged before building one shared
 * connection. Tables are found by scanning the connection's "Tables" schema, filtered by
 * ShouldFilterTable, and each listed table that exists is built by the subclass's CreateTable. On
 * export, BuildTransferSet gathers key values per nested Table through AddToTransferSet, and a
 * DataReader then fetches whole rows in blocks of keys. On import, MergeRowImp counts matching
 * keys to choose INSERT or UPDATE; one optional transaction, held in _transaction, is shared by
 * the merge commands, AddToTransferSet and DataReader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Xml;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Project;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.AdoNet {
    /// <summary>
    /// Base AdoNet supporting database class.
    /// </summary>
    public abstract class AdoNetDatabase : Database, IDisconnectableDatabase, IDatabaseTransactions {
        #region Static Factory Methods
        /// <summary>
        /// Gets the connection properties needed by the specified provider key.
        /// </summary>
        /// <param name="provider">The provider key. Should be determined from the AdoNetDbType enum used by Create factory methods.</param>
        /// <returns>Array of the connection properties required by the specified provider.</returns>
        public static ConnectionProperty[] ConnectionPropertiesForProvider(string provider) {
            // Matching is exact and case-sensitive: only "SQLServer" and "Oracle" get their own
            // property sets. Any other string, including "Access", "sqlserver", an empty string or
            // null, falls to the OleDb set. Provider returns Type.ToString(), which yields these
            // same spellings for the SQLServer and Oracle enum values.
            switch (provider) {
                case "SQLServer":
                    return SqlServerDatabase.ConnectionPropertiesForProvider;
                case "Oracle":
                    return OracleDatabase.ConnectionPropertiesForProvider;
                default:
                    return OleDbDatabase.ConnectionPropertiesForProvider;
            }
        }

        /// <summary>
        /// Factory method to create an AdoNetDatabase using the static ADO.NET properties of the DataInterchangeDef.
        /// </summary>
        /// <param name="transferDef">This database's TransferDef.</param>
        /// <param name="accessDbPathName">File system path to the Microsoft Access database.</param>
        public static AdoNetDatabase Create(TransferDef transferDef, string accessDbPathName) {
            // This overload always builds an AccessDatabase from a file path; no name, type or
            // connection string is given here.
            return new AccessDatabase(transferDef, accessDbPathName);
        }

        /// <summary>
        /// Factory method to create an AdoNetDatabase by deserializing the specified XmlElement.
        /// </summary>
        /// <param name="transferDef">This database's TransferDef.</param>
        /// <param name="dbDefinition">Well-formed XmlElement describing the Database being created.</param>
        public static AdoNetDatabase Create(TransferDef transferDef, XmlElement dbDefinition) {
            // GetAttribute returns an empty string when the attribute is absent, and TryParse then
            // leaves encrypt false. Only a value such as "true" or "True" turns decryption on in
            // the constructor.
            bool encrypt = false;
            bool.TryParse(dbDefinition.GetAttribute("EncryptConnectionString"), out encrypt);
            // The provider type comes from the Provider attribute, or from Type when Provider is
            // empty; the Name and ConnectionString attributes are passed through as they are.
            AdoNetDatabase db = Create(transferDef, GetDbType(dbDefinition), dbDefinition.GetAttribute("Name"), dbDefinition.GetAttribute("ConnectionString"), encrypt);

            // _originalXmlDef is set before Load runs, so it is already available while loading.
            // If Load throws, the new instance is disposed, which closes its connection, and the
            // exception is rethrown, so the caller never receives a partly loaded database.
            try {
                db._originalXmlDef = dbDefinition;
                db.Load(dbDefinition);
                return db;
            } catch {
                db.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Factory method to create an entirely new AdoNetDatabase.
        /// </summary>
        /// <param name="transferDef">This database's TransferDef.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionStringEncrypted">if set to <c>true</c> [connection string encrypted].</param>
        /// <returns></returns>
        public static AdoNetDatabase Create(TransferDef transferDef, AdoNetDbType type, string name, string connectionString, bool connectionStringEncrypted) {
            // Maps each enum value to its provider subclass. Access, Oracle and SQLServer map one
            // to one. Other is split further by inspecting the connection string.
            switch (type) {
                case AdoNetDbType.Access:
                    return new AccessDatabase(transferDef, name, connectionString, connectionStringEncrypted);
                case AdoNetDbType.Oracle:
                    return new OracleDatabase(transferDef, name, connectionString, connectionStringEncrypted);
                case AdoNetDbType.Other:
                    // Both sides are upper-cased, so the test ignores case:
                    // "provider=microsoft.jet.oledb.4.0;Data Source=a.mdb" yields an
                    // AccessDatabase, and any other string yields a generic OleDbDatabase. A null
                    // connection string throws here because ToUpper is called on it.
                    if (connectionString.ToUpper().Contains("Provider=Microsoft.Jet.OLEDB.4.0".ToUpper())) {
                        return new AccessDatabase(transferDef, name, connectionString, connectionStringEncrypted);
                    } else {
                        return new OleDbDatabase(transferDef, name, connectionString, connectionStringEncrypted);
                    }
                case AdoNetDbType.SQLServer:
                    return new SqlServerDatabase(transferDef, name, connectionString, connectionStringEncrypted);
                default:
                    // Reached only for a value with no case above, for example an integer cast to
                    // AdoNetDbType. GetDbType can produce such a value because Enum.Parse also
                    // accepts numeric strings.
                    throw new Exception("Unknown database type: " + type);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Same as the full constructor but with no capability flags, so SupportsNamedParameters is
        /// false and positional-parameter handling is not enabled.
        /// </summary>
        protected AdoNetDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : this(transferDef, name, connectionString, connectionStringEncrypted, DatabaseCapabilities.None) { }

        /// <summary>
        /// Maps each scanned table name (schema-qualified when a schema exists) to the table_type
        /// text from the last schema scan. AvailableRootLevelTables fills it and Table.Description
        /// reads it.
        /// </summary>
        internal SortedList<string, string> _tableTypes = new SortedList<string, string>();
        protected AdoNetDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted, DatabaseCapabilities capabilities) : base(name, transferDef, capabilities) {
            // The flag is kept so the instance knows the string came in encrypted, but
            // _connectionString itself only ever holds the decrypted text.
            StoreConnectionStringEncrypted = connectionStringEncrypted;
            if (StoreConnectionStringEncrypted) {
                connectionString = DecryptConnectionString(connectionString);
            }
            _connectionString = connectionString;

            // This line must only execute after _connectionString has been initialized
            _connection = ProviderFactory.CreateConnection();
            // ProviderFactory is an abstract member called from this base constructor, so subclass
            // overrides run before the subclass's own constructor body. They must not depend on
            // fields that body sets. The connection is given UnescapedConnectionString, not the
            // stored string directly.
            _connection.ConnectionString = UnescapedConnectionString;
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Provider is read first and Type is used only when Provider is empty. Parsing ignores
        /// case, so "oracle" gives AdoNetDbType.Oracle. If both attributes are empty or hold an
        /// unknown name, Enum.Parse throws ArgumentException, and Create never reaches a
        /// constructor.
        /// </summary>
        private static AdoNetDbType GetDbType(XmlElement dbDefinition) {
            string providerName = dbDefinition.GetAttribute("Provider");
            if (String.IsNullOrEmpty(providerName)) {
                providerName = dbDefinition.GetAttribute("Type");
            }
            return (AdoNetDbType) Enum.Parse(typeof (AdoNetDbType), providerName, true);
        }
        #endregion

        protected internal string _connectionString; //needs access from Table for custom transfer sets.
        /// <summary>
        /// This single connection is shared by merge commands, transactions, schema scans and
        /// stored procedures. It is readonly, so it is only ever opened and closed, never replaced.
        /// Callers that open it are expected to close it only if they were the ones who opened it.
        /// </summary>
        protected readonly DbConnection _connection;
        /// <summary>
        /// Set only by the XML Create factory; it stays null for instances built from an enum, a
        /// connection string or an Access path.
        /// </summary>
        protected XmlElement _originalXmlDef;

        #region IDisposable Members
        /// <summary>
        /// The base class is disposed first, then the shared connection is closed. Any exception
        /// while closing is swallowed so Dispose itself does not throw.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);

            //managed disposal
            if (disposing) {
                try {
                    ForceConnectionRelease();
                } catch {
                    // Do not care about release exceptions.
                }
            }
        }
        #endregion

        #region IDisconnectableDatabase Members
        /// <summary>
        /// Closes the connection if it is not already closed.
        /// </summary>
        public void ForceConnectionRelease() {
            // Closing happens only when the state is not Closed, and close errors are ignored, so
            // calling this twice, or after a failed open, has no effect.
            if ((_connection != null) && (_connection.State != ConnectionState.Closed)) {
                try {
                    _connection.Close();
                } catch {
                }
            }
        }

        #endregion

        #region Database Members

        /// <summary>
        /// The available-table list is read before base.LoadTables, and each scan opens and closes
        /// the connection itself if it is closed. Afterwards the shared connection is opened for
        /// the duration of table creation. A TableList item whose name did not appear in the schema
        /// scan is skipped without an error.
        /// </summary>
        protected override void LoadTables(TableList tables) {
            bool found = AvailableRootLevelTables.Contains("X");
            TableList available = AvailableRootLevelTables;
            XmlDocument xmlDoc = new XmlDocument();
            TransferDef.Save(xmlDoc);
            base.LoadTables(tables); // This autoscans if it needs to!

            //verify we can connect to the backend for load table.
            bool disconnect = false;
            // Only a closed connection is opened here, and disconnect records that, so the finally
            // block does not close a connection that a transaction or another caller already had
            // open.
            if (_connection.State == ConnectionState.Closed) {
                try {
                    _connection.Open();
                } catch (Exception e) {
                    throw new CouldNotOpenConnectionException("Could not open _connection to the database.", e);
                }
                disconnect = true;
            }

            try {
                foreach (TableListItem item in tables) {
                    if (available.Contains(item.Name)) {
                        // FindQueriableName is asked for each table separately, and the resulting
                        // table is registered through AddTable.
                        AddTable(CreateTable(item.Name, FindQueriableName(item.Name)));
                    }
                }
            } finally {
                if (disconnect) {
                    _connection.Close();
                }
            }
        }

        #region Properties Members
        public override DatabaseClass Architecture {
            get { return DatabaseClass.AdoDotNet; }
        }

        /// <summary>
        /// Fixed at 30 characters at this level.
        /// </summary>
        public override int MaxIdentifierLength {
            get { return 30; }
        }

        /// <summary>
        /// True only when the subclass passed DatabaseCapabilities.SupportsNamedParameters.
        /// MergeRowImp and DataReader.NextBlock use it to choose between numbered names (key1,
        /// key2, …) and one repeated name bound by position.
        /// </summary>
        public bool SupportsNamedParameters {
            get { return ((Capabilities & DatabaseCapabilities.SupportsNamedParameters) == DatabaseCapabilities.SupportsNamedParameters); }
        }

        public override bool SupportsTableCaching {
            get { return true; }
        }

        /// <summary>
        /// Holds and returns the decrypted text, because the constructor decrypts before assigning.
        /// </summary>
        public override string ConnectionString {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public override bool SupportsCustomGuidCase {
            get { return false; }
        }

        /// <summary>
        /// Exposes the shared connection that ExecuteStoredProcedure and the transaction methods
        /// use.
        /// </summary>
        public DbConnection Connection {
            get { return _connection; }
        }

        /// <summary>
        /// The only source of connections, commands and parameters in this class and its nested
        /// types. It is first read during the base constructor, as noted there.
        /// </summary>
        protected internal abstract DbProviderFactory ProviderFactory { get; }
        #endregion
        #region Methods
        #region Load Methods

        /// <summary>
        /// Receives the name as listed by the schema scan and the name that FindQueriableName says
        /// to use in SQL.
        /// </summary>
        protected abstract ITable CreateTable(string name, string queriableName);
        protected abstract string FindQueriableName(string tableName);
        #endregion

        #region Transfer Set Methods
        /// <summary>
        /// The set is first seeded with any key lists the caller preselected. Every Table of this
        /// database is then considered, and non-ADO.NET tables are skipped. Tables selected by crop
        /// layer are only collected into cropByLayers, because they need the crop table's keys to
        /// be in the set already. All other tables add their keys now through AddToTransferSet.
        /// </summary>
        protected override TransferSet BuildTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers) {
            TransferSet ts = new TransferSet();
            if (args.SelectedKeys != null) {
                foreach (TableTransferList ttl in args.SelectedKeys.TableTransferLists) {
                    ts.Add(ttl);
                }
            }

            foreach (ITable table in Tables) {
                if (!(table is Table)) {
                    continue;
                }

                // Attachment exports keep only attachment tables and DataOnly exports drop them;
                // any other export type keeps both kinds.
                if (args.ExportType == TransferDefExportType.Attachment
                    && !table.IsAttachmentTable) {
                    continue;
                }

                if (args.ExportType == TransferDefExportType.DataOnly &&
                    table.IsAttachmentTable) {
                    continue;
                }

                SelectionType type = table.SelectionType;
                if (type == SelectionType.IntersectsLayer) {
                    // Deferred to AddCropByLayersToTransferSet, which runs after this pass has
                    // filled in the keys of the tables being cropped by.
                    cropByLayers.Add(table);
                } else {
                    Table att = (Table)table;
                    h.FireUpdate("Adding table " + att.Name, 0);
                    // The lat/long extents are passed so that tables selected by area of interest
                    // can build their spatial WHERE clause from them.
                    att.AddToTransferSet(args.LlWgs84Extents, args.FilterValues, ts);
                }
            }
            return ts;
        }

        /// <summary>
        /// This is the second pass for crop-by-layer tables. The list can hold tables of other
        /// databases, so only this database's ADO.NET tables are handled here. The area of interest
        /// is passed as null because these tables are selected by the crop table's keys, not by
        /// extents.
        /// </summary>
        protected override void AddCropByLayersToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet) {
            foreach (ITable table in cropByLayers) {
                if ((table.Database != this) || !(table is Table)) {
                    continue;
                }
                ((Table) table).AddToTransferSet(null, args.FilterValues, transferSet);
            }
        }
        #endregion

        /// <summary>
        /// Builds a stored-procedure command on the shared connection with one parameter per
        /// dictionary entry. The names are used exactly as given; no ParameterPrefix is added. A
        /// null dictionary throws in the foreach below.
        /// </summary>
        public override void ExecuteStoredProcedure(string storedProcedureName, SortedList<string, object> parameters) {
            bool revert = false;
            DbCommand command = ProviderFactory.CreateCommand();
            command.CommandText = storedProcedureName;
            command.CommandType = CommandType.StoredProcedure;
            command.Connection = Connection;

            foreach (KeyValuePair<string, object> kvp in parameters) {
                DbParameter param = ProviderFactory.CreateParameter();
                param.ParameterName = kvp.Key;
                param.Value = kvp.Value;
                command.Parameters.Add(param);
            }

            // revert records that this call opened the connection; in that case the catch closes
            // it again before rethrowing the failure.
            try {
                if (command.Connection.State != ConnectionState.Open) {
                    command.Connection.Open();
                    revert = true;
                }
                command.ExecuteNonQuery();
            } catch {
                if (revert) {
                    command.Connection.Close();
                }

                throw;
            }
        }

        #region Transaction Members
        /// <summary>
        /// The one active transaction for this database. The nested Table and DataReader read it
        /// directly, so their commands join it and use its connection.
        /// </summary>
        private DbTransaction _transaction;
        /// <summary>
        /// True when StartTransaction found the connection closed and opened it, so Commit and
        /// Revert must close it again; false leaves a connection opened by someone else open.
        /// </summary>
        private bool _closeConnectionWhenDoneWithTransaction;

        protected DbTransaction Transaction {
            get { return _transaction; }
        }

        /// <summary>
        /// Only one transaction is kept at a time. An existing one is rolled back first, which may
        /// also close the connection; in that case it is reopened just below. Example: start, then
        /// start again without committing, and the first transaction's work is discarded.
        /// </summary>
        public void StartTransaction(IsolationLevel isolationLevel) {
            if (_transaction != null) {
                RevertTransaction();
            }

            _closeConnectionWhenDoneWithTransaction = false;
            if (Connection.State == ConnectionState.Closed) {
                Connection.Open();
                _closeConnectionWhenDoneWithTransaction = true;
            }

            _transaction = Connection.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Errors are logged and not rethrown, so the caller is not told about them. If Rollback
        /// throws, the following lines are skipped, leaving _transaction set and the connection
        /// open.
        /// </summary>
        public void RevertTransaction() {
            try {
                if (_transaction != null) {
                    _transaction.Rollback();
                }
                _transaction = null;
                if (_closeConnectionWhenDoneWithTransaction) {
                    Connection.Close();
                }
            } catch (Exception e) {
                Logger.LogError("Could not revert transactions.", e);
            }
        }

        /// <summary>
        /// Unlike RevertTransaction, failures propagate to the caller. If Commit throws,
        /// _transaction is still set, so a later RevertTransaction or StartTransaction can roll it
        /// back and close the connection.
        /// </summary>
        public void CommitTransaction() {
            if (_transaction != null) {
                _transaction.Commit();
            }

            _transaction = null;
            if (_closeConnectionWhenDoneWithTransaction) {
                Connection.Close();
            }
        }

        #endregion

        /// <summary>
        /// The enum value's name, for example "SQLServer" or "Oracle", which are the strings
        /// ConnectionPropertiesForProvider recognises.
        /// </summary>
        public override string Provider {
            get { return Type.ToString(); }
        }

        /// <summary>
        /// Determines whether a database object should be ignored when calculating
        /// AvailableRootLevelTables.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        protected virtual bool ShouldFilterTable(string schema, string table) {
            // In diagnostics mode nothing is filtered, so every object the schema scan returns is
            // listed.
            if (Configuration.Instance.DiagnosticsMode)
            {
	      return false;
	    }
            //normalize for empty strings.
            if (schema == null) {
                schema = "";
            }
            if (table == null) {
                table = "";
            }
            // Both names are lower-cased, so every comparison below ignores case: "SDE_Layers"
            // becomes "sde_layers" and is caught by the prefix check. Only the table name takes
            // part in the checks.
            schema = schema.ToLower();
            table = table.ToLower();

            // SDE tables
            switch (table) {
                case "spatial_references":
                case "states":
                case "state_lineages":
                case "state_locks":
                case "table_locks":
                case "table_registry":
                case "version":
                case "versions":
                case "layers":
                case "layer_locks":
                case "lineages_modified":
                case "geometry_columns":
                case "column_registry":
                case "dbtune":
                case "gcdrules":
                case "metadata":
                case "mvtables_modified":
                case "object_locks":
                case "process_information":
                case "raster_columns":
                case "server_config":
                case "locators":
                case "st_coordinate_systems":
                case "st_geometry_columns":
                case "st_geometry_index":
                case "st_spatial_references":
                case "user_st_geom_index_v":
                case "user_st_geometry_columns_v":
                case "instances":
                case "all_st_geometry_columns_v":
                    return true;
            }

            // Catches whole families by prefix or suffix: "gdb_items" and "sde_states" are hidden,
            // as is any name ending in "$", while "roads" passes and is listed.
            if (table.StartsWith("sde_")
                || table.StartsWith("gdb_")
                || table.EndsWith("$")) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The ADO connection object was marked as dirty for one of various reasons.
        /// This property will test the connection and return false if it does not
        /// appear to be valid.
        /// </summary>
        public override bool ConnectionIsOk {
            // Any exception during a full schema scan, including a failure to open the connection,
            // gives false. Each call is a real round trip to the database, because the scan is not
            // cached.
            get {
                try {
                    // enumerating tables is a valid test.
                    TableList tableList = AvailableRootLevelTables;
                } catch (Exception) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Every read rescans the database, and as a side effect it refreshes _tableTypes. The
        /// connection is opened only if closed and then closed again in finally. An open failure is
        /// wrapped in CouldNotOpenConnectionException.
        /// </summary>
        public override TableList AvailableRootLevelTables {
            get {
                bool closeConn = false;
                if (_connection.State == ConnectionState.Closed) {
                    try {
                        _connection.Open();
                        closeConn = true;
                    } catch (Exception e) {
                        throw new CouldNotOpenConnectionException("Could not open _connection to the database.", e);
                    }
                }

                try {
                    TableList results = new TableList();
                    DataTable ds = _connection.GetSchema("Tables");

                    foreach (DataRow row in ds.Rows) {
                        // IsNull turns DBNull into null before the cast, and "as string" gives
                        // null for any non-string value, so the filter and name logic see only
                        // null or text.
                        string schema = row.IsNull("Table_Schema") ? null : row["Table_Schema"] as string;
                        string table = row.IsNull("Table_Name") ? null : row["Table_Name"] as string;

                        if (ShouldFilterTable(schema, table)) {
                            continue;
                        }

                        // Schema "dbo" with table "Roads" becomes "dbo.Roads"; a row with a null
                        // or empty schema stays "Roads". This name is the key used in _tableTypes
                        // and by LoadTables.
                        string tableName = string.IsNullOrEmpty(schema) ? table : schema + "." + table;
                        results.Add(new TableListItem(tableName));

                        // Adds or overwrites the entry, so when two rows produce the same name,
                        // the later row's table_type is kept.
                        if (!_tableTypes.ContainsKey(tableName)) {
                            _tableTypes.Add(tableName, row["table_type"] as string);
                        } else {
                            _tableTypes[tableName] = row["table_type"] as string;
                        }
                    }
                    return results;
                } finally {
                    if (closeConn) {
                        _connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Used by MergeRowImp to build its case-insensitive comparison of GUID-like keys; it is
        /// virtual so a provider can return a different function name.
        /// </summary>
        public virtual string LowerFunctionName {
            get { return "LOWER"; }
        }

        #endregion Methods

        #endregion

        #region Child Class
        /// <summary>
        /// Abstract base for one ADO.NET table. It lists keys for export, selects rows by attribute
        /// filter, area of interest or crop layer, merges incoming rows with INSERT or UPDATE, and
        /// reads rows back through DataReader. Subclasses supply the attribute scan and the
        /// provider's spatial SQL through BuildSqlSyntax.
        /// </summary>
        public abstract class Table : Database.Table {
            protected AdoNetDatabase _database;

            #region Constructor
            protected internal Table(string tableName, string queryName, AdoNetDatabase adoNetDatabase)
                : base(tableName, queryName, adoNetDatabase, TableEditFlags.CanModifyTypeAndGeometry | TableEditFlags.CanModifyMerge | TableEditFlags.CanModifyReadOnly) {
                try {
                    // _database is read here, so it must already have been set through the
                    // Database setter during base construction. If another table already uses this
                    // CP name, a GUID is appended with its hyphens turned into underscores, so two
                    // tables with the same name still get different CP names.
                    if (_database.Tables.ContainsCP(_cpName)) {
                        _cpName += Guid.NewGuid().ToString().Replace('-', '_');
                    }

                    AddAttributes();
                    // Resets the change flag after AddAttributes, so the attributes just found by
                    // scanning do not count as a change. On any failure the half-built table is
                    // disposed and the exception rethrown.
                    _isChangedFromAutoScan = false;
                } catch {
                    Dispose();
                    throw;
                }
            }
            #endregion

            #region Properties
            public override Database Database {
                get { return _database; }
                // The cast throws InvalidCastException if anything other than an AdoNetDatabase is
                // assigned.
                protected set { _database = (AdoNetDatabase)value; }
            }
            #endregion

            #region Methods

            #region Abstract Methods
            protected abstract void AddAttributes();
            protected abstract string BuildSqlSyntax(SpatialFunction function, params string[] attributeNames);
            public abstract override IAttribute[] ValidShapeAttributes { get; }
            #endregion

            #region IBrowsableTable Members
            /// <summary>
            /// Uses a new connection of its own, not the shared one and not any open transaction,
            /// so it does not see uncommitted merge writes. Read() runs before the count test, so
            /// one row beyond numRecords is fetched and then dropped; numRecords of 0 gives an
            /// empty list.
            /// </summary>
            public override TableTransferList GetSampleTransferList(int numRecords) {
                string sql = "SELECT " + KeyAttribute.QueryName + " FROM " + QueryName;

                List<object> sample = new List<object>();
                using (DbConnection conn = _database.ProviderFactory.CreateConnection()) {
                    conn.ConnectionString = _database.UnescapedConnectionString;
                    conn.Open();
                    DbCommand command = _database.ProviderFactory.CreateCommand();
                    command.CommandText = sql;
                    command.Connection = conn;
                    DbDataReader r = command.ExecuteReader();

                    while (r.Read() && sample.Count < numRecords) {
                        sample.Add(r.GetValue(0));
                    }

                    r.Close();
                    conn.Close();
                }

                return new TableTransferList(this, KeyAttribute, sample);
            }

            /// <summary>
            /// Returns a list of all key values in this table that match the given
            /// where clause.
            /// </summary>
            /// <param name="filter">Typical SQL WHERE clause.</param>
            /// <returns>Non-null but possibly empty list of all key value in this
            /// table that satisfy the where clause.</returns>
            public override TableTransferList GetFilteredTransferList(string filter) {
                // The filter text is appended to the SQL as it is. Null or empty returns every key
                // in the table. Like GetSampleTransferList, this uses a separate connection
                // outside any transaction.
                string sql = "SELECT " + KeyAttribute.QueryName + " FROM " + QueryName;
                if (!String.IsNullOrEmpty(filter)) {
                    sql += " WHERE " + filter;
                }

                List<object> sample = new List<object>();
                using (DbConnection conn = _database.ProviderFactory.CreateConnection()) {
                    conn.ConnectionString = _database.UnescapedConnectionString;
                    conn.Open();
                    DbCommand command = _database.ProviderFactory.CreateCommand();
                    command.CommandText = sql;
                    command.Connection = conn;
                    DbDataReader r = command.ExecuteReader();

                    while (r.Read()) {
                        sample.Add(r.GetValue(0));
                    }

                    r.Close();
                    conn.Close();
                }

                return new TableTransferList(this, KeyAttribute, sample);
            }

            /// <summary>
            /// Each call creates a new reader, which opens its first block of keys straight away
            /// through Reset.
            /// </summary>
            public override IDataReader GetDataReader(TableTransferList ttl) {
                return new DataReader(this, ttl);
            }
            #endregion

            #region AddToTransferSet
            /// <summary>
            /// Ensures this table has a key list in the set, then appends every key that matches
            /// the attribute filter plus a spatial clause chosen by SelectionType and
            /// FeatureStorageType. Tables that are not exported, or that have no key attribute, are
            /// left out entirely. Keys already in the list from SelectedKeys stay, and the new keys
            /// are added to them, except for SelectionType.None, which clears the list.
            /// </summary>
            protected internal void AddToTransferSet(Rectangle llwgs84aoi, IDictionary<string, string> filterValues, TransferSet transferSet) {
                if (!Export || (KeyAttribute == null)) {
                    return;
                }
                if (!transferSet.Contains(this)) {
                    // The list is created even when no row will match, so the set records the
                    // table with zero keys.
                    transferSet.Add(new TableTransferList(this, KeyAttribute, null));
                }
                TableTransferList ttl = transferSet[this];
                string where = GenerateWhereString(filterValues);
                string spatialWhere;
                List<DbParameter> parameters = new List<DbParameter>();

                switch (SelectionType) {
                    case SelectionType.IntersectsAoi:
                        switch (FeatureStorageType) {
                            case FeatureStorageType.Discrete:
                                if (llwgs84aoi == null) {
                                    // With no area of interest, the clause " 1 = 0" matches no
                                    // row, so nothing is selected.
                                    spatialWhere = " 1 = 0";
                                } else {
                                    // The lat/long area is projected with the inverse of the
                                    // table's transformation, because the X and Y columns hold
                                    // coordinates in the table's own system.
                                    Rectangle extent = llwgs84aoi.Project(SpatialTransformationToApply, TransformationDirection.Inverse);
                                    // {0} is the Y column and {1} the X column. With extent MinX
                                    // 10, MaxX 20, MinY 40, MaxY 50 the result is " (Y > 40 AND Y
                                    // < 50 AND X > 10 AND X < 20)". The comparisons are strict, so
                                    // a point lying exactly on the edge is not selected.
                                    spatialWhere = String.Format(" ({0} > {2} AND {0} < {3} AND {1} > {4} AND {1} < {5})", YAttribute.QueryName, XAttribute.QueryName, extent.MinY, extent.MaxY, extent.MinX, extent.MaxX);
                                }
                                // Every spatial clause starts with a space, so joining with " AND"
                                // gives "NAME = 'A' AND (Y > …)" without a doubled or missing
                                // space.
                                if ((where != null) && (where.Length > 0)) {
                                    where = where + " AND" + spatialWhere;
                                } else {
                                    where = spatialWhere;
                                }
                                break;
                            case FeatureStorageType.Native:
                                if (llwgs84aoi == null) {
                                    spatialWhere = " 1 = 0";
                                } else {
                                    // The area is built as a polygon in lat/long with zero Z and
                                    // M. FeatureToParameters then applies the table's
                                    // transformation when it exports the polygon to a parameter.
                                    Feature aoi = new Feature(GeoDbTableType.Polygon);
                                    // Positions 2 & 3 are ordered to form a clockwise polygon
                                    aoi.AddVertex(0, llwgs84aoi.UpperLeft);
                                    aoi.AddVertex(0, new Point(llwgs84aoi.MaxX, llwgs84aoi.MaxY, 0, 0));
                                    aoi.AddVertex(0, llwgs84aoi.LowerRight);
                                    aoi.AddVertex(0, new Point(llwgs84aoi.MinX, llwgs84aoi.MinY, 0, 0));

                                    List<ParameterSpec> parms = FeatureToParameters(aoi);
                                    // Native storage yields exactly one parameter spec. If any
                                    // other count came back, no spatial clause is added, so the
                                    // selection would fall back to the attribute filter alone.
                                    if (parms.Count == 1) {
                                        spatialWhere = BuildSqlSyntax(SpatialFunction.IntersectsWhereClause, ShapeAttribute.QueryName, parms[0].ParameterSql);

                                        parameters.Add(parms[0].Parameter);
                                        if ((where != null) && (where.Length > 0)) {
                                            where = where + " AND" + spatialWhere;
                                        } else {
                                            where = spatialWhere;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                    case SelectionType.None:
                        // None clears the list, including any preselected keys, and returns, so
                        // this table transfers nothing.
                        transferSet[this].Clear();
                        return;
                    case SelectionType.IntersectsLayer:
                        switch (FeatureStorageType) {
                            case FeatureStorageType.Native:
                                // The crop layer must be an ADO.NET table, because its shape
                                // column and SQL are placed into this table's query as a subquery.
                                if ((CropLayer == null) || !(CropLayer is Table)) {
                                    throw new InvalidOperationException("Crop table not found, is not correct type, or resides in an incompatible database.");
                                }

                                Table cropTable = (Table) CropLayer;
                                // An empty crop selection adds no spatial clause, so every row
                                // passing the attribute filter is taken, as the comment explains.
                                if (transferSet[cropTable].Count == 0) {
                                    // No crop features would ever match, so if you don't crop, you'll end up with all features.
                                    break;
                                }

                                int cnt = 0;

                                // Aggregates the crop table's selected geometries into one: keys 5
                                // and 7 give "SELECT <aggregate>(SHAPE) FROM CROP WHERE ID IN
                                // (5,7)". Each key is written as a literal through
                                // ObjectToQueryValueString, and the trailing comma is trimmed
                                // before the closing parenthesis.
                                string sql = "SELECT " + BuildSqlSyntax(SpatialFunction.AggregateGeometry, cropTable.ShapeAttribute.QueryName) + " FROM " + cropTable.QueryName;
                                sql += " WHERE " + cropTable.KeyAttribute.QueryName + " IN (";
                                foreach (object key in transferSet[cropTable].KeysToTransfer) {
                                    sql += ObjectToQueryValueString(cropTable.KeyAttribute, key) + ",";
                                    cnt++;
                                }
                                sql = sql.TrimEnd(new char[] {','});
                                sql += ")";

                                // The count is checked after the SQL is built: 999 keys are
                                // accepted and 1000 raise InvalidOperationException.
                                if (cnt > 999) {
                                    // Database engines don't like IN clauses of greater than 1000.
                                    throw new InvalidOperationException("Too many features in crop-by layer.");
                                }

                                // The parenthesised subquery is passed to the intersects clause as
                                // the other geometry, so rows are kept if their shape intersects
                                // the combined crop shape.
                                spatialWhere = BuildSqlSyntax(SpatialFunction.IntersectsWhereClause, ShapeAttribute.QueryName, "(" + sql + ")");

                                if ((where != null) && (where.Length > 0)) {
                                    where = where + " AND" + spatialWhere;
                                } else {
                                    where = spatialWhere;
                                }
                                break;
                        }
                        break;
                    // All adds no spatial clause, so the attribute filter alone decides; an empty
                    // filter selects every row.
                    case SelectionType.All:
                        break;
                    default:
                        // Any other selection type returns after the empty key list has been
                        // ensured, so this table contributes no keys.
                        return;
                }

                // An empty where string leaves the query unfiltered.
                string select = "SELECT " + KeyAttribute.QueryName + " FROM " + QueryName;
                if (where.Length > 0) {
                    select += " WHERE " + where;
                }

                // Inside a transaction the query runs on that transaction's connection and as part
                // of it, so it sees rows the same transaction has already merged. Otherwise a new
                // connection is built from UnescapedConnectionString.
                DbTransaction tx = _database._transaction;
                DbConnection conn;
                if (tx != null) {
                    conn = tx.Connection;
                } else {
                    conn = _database.ProviderFactory.CreateConnection();
                    conn.ConnectionString = _database.UnescapedConnectionString;
                }

                bool revert = false;
                // revert marks that this call opened the connection, and the finally block closes
                // it again only in that case, so a transaction's connection stays open.
                if (conn.State != ConnectionState.Open) {
                    revert = true;
                    conn.Open();
                }

                DbCommand command = _database.ProviderFactory.CreateCommand();
                command.CommandText = select;
                command.Connection = conn;
                command.Transaction = tx;

                // Parameters are only present for the native area-of-interest clause; the discrete
                // and crop clauses are plain SQL text.
                foreach (DbParameter param in parameters) {
                    command.Parameters.Add(param);
                }
                
                try {
                    using (DbDataReader r = command.ExecuteReader()) {
                        while (r.Read()) {
                            // Column 0 is the key, and every returned value is added to this
                            // table's list.
                            ttl.AddKeyValue(r.GetValue(0));
                        }
                    }
                } finally {
                    if (revert) {
                        conn.Close();
                    }
                }
            }
            #endregion

            #region Abstract Members
            /// <summary>
            /// Returns the table_type text recorded by the last schema scan for this exact name, or
            /// "Table" when the name was never scanned. Assignments are ignored.
            /// </summary>
            public override string Description {
                get {
                    if (_database._tableTypes.ContainsKey(Name)) {
                        return _database._tableTypes[Name];
                    }
                    return "Table";
                }
                set {
                }
            }
            #endregion

            #region ITableValidator Members
            /// <summary>
            /// Adds ADO.NET rules to the base checks. A crop layer must be of exactly the same
            /// runtime class and use the same DefaultSrid. Crop-by-layer selection needs native
            /// storage, area selection is refused for binary storage, and binary storage needs a
            /// byte[] shape column.
            /// </summary>
            public override ValidationResult Validate() {
                ValidationResult result = base.Validate();

                if ((SelectionType == SelectionType.IntersectsLayer) && (CropLayer != null)) {
                    // The check compares exact runtime types, so a crop table from a different
                    // ADO.NET subclass also fails here even though the message mentions only
                    // ADO.NET.
                    if (CropLayer.GetType() != GetType()) {
                        result.AddFailedMessage("Crop table must be an ADO.NET table as well", "Crop By Layer Name", this);
                    } else if (DefaultSrid != ((Table)CropLayer).DefaultSrid) {
                        result.AddFailedMessage("Tables are in different coordinate systems.  Cannot crop by layer.", "Crop By Layer Name", this);
                    }
                }

                if ((SelectionType == SelectionType.IntersectsLayer)
                    && (FeatureStorageType != FeatureStorageType.Native)) {
                    result.AddFailedMessage("Non-native Ado.Net spatial tables cannot be selected by intersection. Table: " + Name, "Layer Selection Type", this);
                } else if ((SelectionType == SelectionType.IntersectsAoi)
                           && (FeatureStorageType == FeatureStorageType.Binary)) {
                    result.AddFailedMessage("AdoNet tables with binary feature storage cannot be selected spatially. Table: " + Name, "Layer Selection Type", this);
                }

                if (FeatureStorageType == FeatureStorageType.Binary
                    && ShapeAttribute != null
                    && ShapeAttribute.DataType != typeof(byte[])) {
                    result.AddFailedMessage("Binary storage requires a binary field (byte[])", "Geometry Attribute", this);
                }

                return result;
            }
            #endregion

            #region IMergableTable Members
            /// <summary>
            /// byte[] attributes are forced to DbType.Binary; every other parameter keeps the type
            /// the provider infers from its value. Providers can override this to adjust further
            /// types.
            /// </summary>
            protected virtual void FixupParameter(IAttribute attribute, DbParameter parameter) {
                if (attribute.DataType == typeof(byte[])) {
                    parameter.DbType = DbType.Binary;
                }
            }

            /// <summary>
            /// Decides per row between insert, update and error, then runs that command on the
            /// shared connection within any active transaction. Failures of the write become an
            /// Error result with a message instead of an exception. The search parameters are kept
            /// in a list so the UPDATE can reuse the same WHERE clause.
            /// </summary>
            protected override RecordMergeResult MergeRowImp(TransferDefRow transferDefRow) {
                RecordMergeResult result = new RecordMergeResult(_database.QueryName, QueryName, KeyAttribute.QueryName, null, transferDefRow);

                // The INSERT and UPDATE loops walk the attributes present in the row, so
                // attributes with MergeSql but no value are added as null to make their SQL
                // expression part of the statement.
                foreach (IAttribute attribute in MergeAttributes) {
                    if (!transferDefRow.Contains(attribute) && !String.IsNullOrEmpty(attribute.MergeSql)) {
                        transferDefRow.AddNativeValue(attribute, null);
                    }
                }

                string where = "";
                List<DbParameter> parameters = new List<DbParameter>();

                //Build the record search string.
                if (KeyAttribute == null || !transferDefRow.Contains(KeyAttribute) || (transferDefRow.GetNativeValue(KeyAttribute) == null)) {
                    // Without a usable key value no search is done and the row is inserted. where
                    // stays empty, but only the UPDATE branch reads it, and that branch is not
                    // reached.
                    result.MergeType = RecordMergeType.Insert;
                    result.SearchString = "n/a - null primary key";
                } else if (transferDefRow.FieldCreated) {
                    // Rows marked as field created skip the lookup and are always inserted, even
                    // if a matching key already exists.
                    result.MergeType = RecordMergeType.Insert;
                    result.Message = "Record marked as field created. Forcing Insert.";
                } else {
                    // A text form of the key, kept only for reporting in the result.
                    result.PrimaryKeyValue = ObjectToQueryValueString(KeyAttribute, transferDefRow.GetNativeValue(KeyAttribute));
                    DbCommand searchCommand = _database.ProviderFactory.CreateCommand();
                    // The search runs on the shared connection, which must already be open;
                    // StartTransaction opens it when needed.
                    searchCommand.Connection = _database._connection;
                    searchCommand.Transaction = _database._transaction;

                    searchCommand.CommandText = "SELECT COUNT(*) FROM " + QueryName;

                    where = " WHERE ";
                    // GUID-like keys may be stored with different case, braces or padding, so
                    // three forms are compared. The trimmed lowercase column is matched against
                    // the lowercase value without braces and with braces, and the trimmed column
                    // is matched against the raw value. Example: "{AB-CD}" gives p1 "ab-cd", p2
                    // "{ab-cd}" and p3 "{AB-CD}".
                    if ((KeyAttribute.DataType == typeof(Guid))
                        || (KeyAttribute.TypeConversion == AttributeTypeConversion.LowerCaseStringWithCurliesToGuid)
                        || (KeyAttribute.TypeConversion == AttributeTypeConversion.LowerCaseStringToGuid)
                        || (KeyAttribute.TypeConversion == AttributeTypeConversion.UpperCaseStringToGuid)
                        || (KeyAttribute.TypeConversion == AttributeTypeConversion.UpperCaseStringWithCurliesToGuid)) {
                        // parameters may need to be unique names even though they contain the same data.
                        string p1, p2, p3;
                        // Named providers get three distinct names, such as the parameter name
                        // followed by 1, 2 and 3. Positional providers reuse one name three times
                        // and bind the three values by order, which matches the order of the
                        // placeholders in the clause.
                        if (_database.SupportsNamedParameters) {
                            p1 = KeyAttribute.ParameterName + "1";
                            p2 = KeyAttribute.ParameterName + "2";
                            p3 = KeyAttribute.ParameterName + "3";
                        } else {
                            p1 = KeyAttribute.ParameterName;
                            p2 = KeyAttribute.ParameterName;
                            p3 = KeyAttribute.ParameterName;
                        }

                        where += String.Format("LTRIM(RTRIM(" + _database.LowerFunctionName + "({0}))) = {1} OR LTRIM(RTRIM(" + _database.LowerFunctionName + "({0}))) = {2} OR LTRIM(RTRIM({0})) = {3}", KeyAttribute.QueryName, p1, p2, p3);
                        DbParameter param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = p1;
                        // Trim removes braces only at the two ends, so "{AB-CD}" becomes "ab-cd";
                        // inner hyphens stay.
                        param.Value = transferDefRow.GetNativeValue(KeyAttribute).ToString().Trim("{}".ToCharArray()).ToLower();
                        FixupParameter(KeyAttribute, param);
                        searchCommand.Parameters.Add(param);
                        parameters.Add(param);

                        param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = p2;
                        param.Value = "{" + transferDefRow.GetNativeValue(KeyAttribute).ToString().Trim("{}".ToCharArray()).ToLower() + "}";
                        FixupParameter(KeyAttribute, param);
                        searchCommand.Parameters.Add(param);
                        parameters.Add(param);

                        param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = p3;
                        param.Value = transferDefRow.GetNativeValue(KeyAttribute);
                        FixupParameter(KeyAttribute, param);
                        searchCommand.Parameters.Add(param);
                        parameters.Add(param);
                    } else {
                        where += KeyAttribute.QueryName + " = " + KeyAttribute.ParameterName;
                        DbParameter param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = KeyAttribute.ParameterName;
                        param.Value = transferDefRow.GetNativeValue(KeyAttribute);
                        FixupParameter(KeyAttribute, param);
                        searchCommand.Parameters.Add(param);
                        parameters.Add(param);
                    }
                    searchCommand.CommandText += where;
                    // A readable copy of the search for the result, with each parameter name
                    // replaced by its value and strings put in quotes, e.g. "… WHERE ID = 'A7'".
                    // Replacement is plain text, so with positional parameters, which share one
                    // name, the first Replace fills every occurrence with the first value.
                    result.SearchString = searchCommand.CommandText;
                    foreach (DbParameter param in parameters) {
                        result.SearchString = result.SearchString.Replace(param.ParameterName, (param.Value is string) ? "'" + param.Value + "'" : param.Value.ToString());
                    }

                    // Zero matches means insert and exactly one means update. More than one
                    // returns an Error result at once and writes nothing.
                    int numFound = Convert.ToInt32(searchCommand.ExecuteScalar());
                    switch (numFound) {
                        case 0:
                            result.MergeType = RecordMergeType.Insert;
                            break;
                        case 1:
                            result.MergeType = RecordMergeType.Update;
                            break;
                        default:
                            result.Message = "Multiple records found to update.";
                            result.MergeType = RecordMergeType.Error;
                            return result;
                    }
                }

                // Fix returns true only when it repaired the geometry; the note is appended with a
                // leading space after any earlier message.
                if ((transferDefRow.Feature != null) && transferDefRow.Feature.Fix()) {
                    result.Message += " Note: Feature had illegal geometry and has been repaired.";
                }

                if (result.MergeType == RecordMergeType.Insert) {
                    // Builds "INSERT INTO T (col,…) VALUES (val,…)" in two strings side by side,
                    // the column list and the value list in sufClause, then joins them. Read-only
                    // attributes are skipped.
                    DbCommand insertCommand = _database.ProviderFactory.CreateCommand();
                    insertCommand.Connection = _database._connection;
                    insertCommand.Transaction = _database._transaction;
                    insertCommand.CommandText = "INSERT INTO " + QueryName + " (";

                    string sufClause = ") VALUES (";

                    foreach (IAttribute attribute in transferDefRow) {
                        if (attribute.IsReadOnly) {
                            continue;
                        }

                        // A column is written if it has a value, accepts null, or has a MergeSql
                        // expression. A null in a NOT NULL column without MergeSql is left out, so
                        // the database default applies.
                        if ((transferDefRow.GetNativeValue(attribute) != null) || attribute.AllowDBNull || !String.IsNullOrEmpty(attribute.MergeSql)) {
                            insertCommand.CommandText += attribute.QueryName + ",";
                            // A MergeSql attribute contributes its expression in place of a bare
                            // parameter. The expression may itself refer to the attribute's
                            // parameter.
                            if (!string.IsNullOrEmpty(attribute.MergeSql)) {
                                sufClause += attribute.MergeSqlWithParameters + ",";
                            } else {
                                sufClause += attribute.ParameterName + ",";
                            }

                            //Create the attribute value parameter.
                            if ((Database.Capabilities & DatabaseCapabilities.HasPositionalParameters) != DatabaseCapabilities.HasPositionalParameters
                                || string.IsNullOrEmpty(attribute.MergeSql)
                                || attribute.MergeSqlWithParameters.Contains(attribute.ParameterName)) {
                                DbParameter param = _database.ProviderFactory.CreateParameter();
                                param.ParameterName = attribute.ParameterName;
                                param.Value = transferDefRow.GetNativeValue(attribute);
                                // A null native value becomes DBNull.Value, which ADO.NET needs to
                                // send a database NULL.
                                if (param.Value == null) {
                                    param.Value = DBNull.Value;
                                }

                                FixupParameter(attribute, param);
                                insertCommand.Parameters.Add(param);
                            }
                        }
                    }

                    // Spatial columns are added only for spatial tables whose row has a feature.
                    // Native or binary storage adds one shape column, while discrete storage adds
                    // the X, Y, Z and M columns marked for merging.
                    if ((Type != GeoDbTableType.None) && (transferDefRow.Feature != null)) {
                        // Add the spatial attribute.
                        foreach (ParameterSpec spec in FeatureToParameters(transferDefRow.Feature)) {
                            insertCommand.CommandText += spec.Attribute.QueryName + ",";
                            sufClause += spec.ParameterSql + ",";
                            insertCommand.Parameters.Add(spec.Parameter);
                        }
                    }

                    // Removes the trailing commas from both lists before they are joined and the
                    // parenthesis is closed.
                    insertCommand.CommandText = insertCommand.CommandText.TrimEnd(new char[] {','});
                    insertCommand.CommandText += sufClause.TrimEnd(new char[] {','});
                    insertCommand.CommandText += ")";

                    int numRowsEffected;
                    try {
                        // Any failure becomes an Error result whose message contains the full
                        // exception text; nothing is rethrown.
                        numRowsEffected = Convert.ToInt32(insertCommand.ExecuteNonQuery());
                    } catch (Exception e) {
                        result.MergeType = RecordMergeType.Error;
                        result.Message = "Exception inserting new record: " + e.ToString();
                        return result;
                    }
                } else {
                    // Mirrors the INSERT branch but produces "UPDATE T SET col=val,… WHERE …",
                    // reusing the WHERE clause built for the search.
                    DbCommand updateCommand = _database.ProviderFactory.CreateCommand();
                    updateCommand.Connection = _database._connection;
                    updateCommand.Transaction = _database._transaction;
                    updateCommand.CommandText = "UPDATE " + QueryName + " SET ";

                    foreach (IAttribute attribute in transferDefRow) {
                        // Besides read-only attributes, sequential keys are never written here, so
                        // an existing row keeps the value its sequence gave it.
                        if (attribute.IsReadOnly || (attribute.KeyType == GeoDbKeyType.Sequential)) {
                            continue;
                        }

                        if ((transferDefRow.GetNativeValue(attribute) != null) || attribute.AllowDBNull || !String.IsNullOrEmpty(attribute.MergeSql)) {
                            if (!String.IsNullOrEmpty(attribute.MergeSql)) {
                                updateCommand.CommandText += attribute.QueryName + "=" + attribute.MergeSqlWithParameters + ",";
                            } else {
                                updateCommand.CommandText += attribute.QueryName + "=" + attribute.ParameterName + ",";
                            }

                            //Create the attribute value parameter.
                            if ((Database.Capabilities & DatabaseCapabilities.HasPositionalParameters) != DatabaseCapabilities.HasPositionalParameters
                                || string.IsNullOrEmpty(attribute.MergeSql)
                                || attribute.MergeSqlWithParameters.Contains(attribute.ParameterName)) {
                                DbParameter param = _database.ProviderFactory.CreateParameter();
                                param.ParameterName = attribute.ParameterName;
                                param.Value = transferDefRow.GetNativeValue(attribute);
                                if (param.Value == null) {
                                    param.Value = DBNull.Value;
                                }

                                FixupParameter(attribute, param);
                                updateCommand.Parameters.Add(param);
                            }
                        }
                    }

                    if ((Type != GeoDbTableType.None) && (transferDefRow.Feature != null)) {
                        // Add the spatial attribute.
                        foreach (ParameterSpec spec in FeatureToParameters(transferDefRow.Feature)) {
                            updateCommand.CommandText += spec.Attribute.QueryName + "=" + spec.ParameterSql + ",";
                            updateCommand.Parameters.Add(spec.Parameter);
                        }
                    }

                    // The search's where string already begins with " WHERE ", so it is appended
                    // directly after the trimmed SET list.
                    updateCommand.CommandText = updateCommand.CommandText.TrimEnd(new char[] {','}) + " " + where;

                    // Add the parameters that correspond to the where clause
                    // to the update command.
                    foreach (DbParameter param in parameters) {
                        DbParameter p = _database.ProviderFactory.CreateParameter();
                        p.ParameterName = param.ParameterName;
                        p.Value = param.Value;
                        updateCommand.Parameters.Add(p);
                    }

                    int numRowsEffected;
                    try {
                        // As with inserts, a failed update is reported in the result instead of
                        // thrown.
                        numRowsEffected = Convert.ToInt32(updateCommand.ExecuteNonQuery());
                    } catch (Exception e) {
                        result.MergeType = RecordMergeType.Error;
                        result.Message = "Exception updating existing record: " + e.ToString();
                        return result;
                    }
                }
                return result;
            }

            /// <summary>
            /// Couples a column with the SQL text placed for it, which may be a function wrapping
            /// the parameter, and the parameter that supplies the value. Merge and area selection
            /// use all three parts.
            /// </summary>
            protected class ParameterSpec {
                public IAttribute Attribute;
                public string ParameterSql;
                public DbParameter Parameter;

                public ParameterSpec(IAttribute attribute, string parameterSql, DbParameter parameter) {
                    Attribute = attribute;
                    ParameterSql = parameterSql;
                    Parameter = parameter;
                }
            }

            /// <summary>
            /// Turns a feature into the parameters its storage needs. Binary gives one blob
            /// parameter and Native gives one parameter wrapped in the provider's geometry
            /// constructor. Discrete gives up to four coordinate parameters taken from the first
            /// point only. Any other storage type gives an empty list.
            /// </summary>
            protected virtual List<ParameterSpec> FeatureToParameters(Feature feature) {
                List<ParameterSpec> result = new List<ParameterSpec>();

                switch (FeatureStorageType) {
                    case FeatureStorageType.Binary: {
                        DbParameter param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = ShapeAttribute.ParameterName;
                        // The blob is written in the table's BinaryFeatureFormat, and the feature
                        // is exported through the table's transformation.
                        param.Value = feature.ExportBinary(BinaryFeatureFormat, SpatialTransformationToApply);
                        if (param.Value == null) {
                            param.Value = DBNull.Value;
                        }
                        result.Add(new ParameterSpec(ShapeAttribute, ShapeAttribute.ParameterName, param));
                    }
                        break;
                    case FeatureStorageType.Native: {
                        DbParameter param = _database.ProviderFactory.CreateParameter();
                        param.ParameterName = ShapeAttribute.ParameterName;
                        switch (NativeFormat) {
                            case NativeFormat.WKT:
                                // The WKT bytes are decoded with the system default encoding, and
                                // stray NUL characters at either end are trimmed. The text then
                                // passes through OgcWktToDbWkt so a provider can adjust the
                                // syntax.
                                param.Value = OgcWktToDbWkt(Encoding.Default.GetString(feature.ExportBinary(BinaryFeatureFormat.OGC_WKT, SpatialTransformationToApply)).Trim('\0'));
                                break;
                            case NativeFormat.WKB:
                                param.Value = feature.ExportBinary(BinaryFeatureFormat.OGC_WKB, SpatialTransformationToApply);
                                break;
                        }

                        if (param.Value == null) {
                            param.Value = DBNull.Value;
                        }

                        // The placeholder is the geometry-constructor call around the parameter,
                        // given DefaultSrid as text, so the database builds the geometry from the
                        // WKB or WKT value.
                        result.Add(new ParameterSpec(ShapeAttribute, BuildSqlSyntax(SpatialFunction.GeometryFromWKBorT, ShapeAttribute.ParameterName, DefaultSrid.ToString()), param));
                    }
                        break;
                    case FeatureStorageType.Discrete: {
                        // Only the first point is stored. It is projected with the inverse
                        // transformation into table coordinates, the reverse of the Forward
                        // projection ReadFeature applies when reading.
                        Point point = feature.GetPoint(0);
                        point = point.Project(SpatialTransformationToApply, TransformationDirection.Inverse);

                        // A coordinate column whose Merge flag is off gets no parameter, so INSERT
                        // and UPDATE leave it untouched.
                        if (XAttribute.Merge) {
                            DbParameter param = _database.ProviderFactory.CreateParameter();
                            param.ParameterName = XAttribute.ParameterName;
                            param.Value = point.X;
                            if (param.Value == null) {
                                param.Value = DBNull.Value;
                            }
                            result.Add(new ParameterSpec(XAttribute, XAttribute.ParameterName, param));
                        }

                        if (YAttribute.Merge) {
                            DbParameter param = _database.ProviderFactory.CreateParameter();
                            param.ParameterName = YAttribute.ParameterName;
                            param.Value = point.Y;
                            if (param.Value == null) {
                                param.Value = DBNull.Value;
                            }
                            result.Add(new ParameterSpec(YAttribute, YAttribute.ParameterName, param));
                        }

                        // Z and M are written only when the table type carries that flag; for a
                        // plain XY table ZAttribute and MAttribute are not touched at all.
                        if ((Type & GeoDbTableType.Z) == GeoDbTableType.Z && ZAttribute.Merge) {
                            DbParameter param = _database.ProviderFactory.CreateParameter();
                            param.ParameterName = ZAttribute.ParameterName;
                            param.Value = point.Z;
                            if (param.Value == null) {
                                param.Value = DBNull.Value;
                            }
                            result.Add(new ParameterSpec(ZAttribute, ZAttribute.ParameterName, param));
                        }

                        if ((Type & GeoDbTableType.M) == GeoDbTableType.M && MAttribute.Merge) {
                            DbParameter param = _database.ProviderFactory.CreateParameter();
                            param.ParameterName = MAttribute.ParameterName;
                            param.Value = point.M;
                            if (param.Value == null) {
                                param.Value = DBNull.Value;
                            }
                            result.Add(new ParameterSpec(MAttribute, MAttribute.ParameterName, param));
                        }
                    }
                        break;
                }
                return result;
            }

            /// <summary>
            /// Chooses WKT when the table type has Z or M, and WKB for plain XY tables. Writing,
            /// reading and BinaryFeatureFormat all go through this, so both directions use the same
            /// text or binary form. Example: a point table with Z is read and written as WKT.
            /// </summary>
            internal NativeFormat NativeFormat {
                get {
                    if (((Type & GeoDbTableType.Z) == GeoDbTableType.Z) || ((Type & GeoDbTableType.M) == GeoDbTableType.M)) {
                        return NativeFormat.WKT;
                    } else {
                        return NativeFormat.WKB;
                    }
                }
            }

            /// <summary>
            /// Returns the text unchanged here; providers whose WKT dialect differs can override
            /// it.
            /// </summary>
            internal virtual string OgcWktToDbWkt(string wkt) {
                return wkt;
            }

            /// <summary>
            /// The SRID given to native geometry constructors and compared in Validate: 4326 when
            /// no transformation is set, otherwise the transformation's CustSrid.
            /// </summary>
            internal int DefaultSrid {
                get {
                    if (SpatialTransformationToApply == null) {
                        return 4326;
                    }
                    return SpatialTransformationToApply.CustSrid;
                }
            }

            #endregion

            #endregion  Methods

            #region ITable Members

            /// <summary>
            /// For native storage the format always follows NativeFormat, whatever was assigned.
            /// The setter always passes the value to the base, so an assignment only has an effect
            /// for non-native storage.
            /// </summary>
            public override BinaryFeatureFormat BinaryFeatureFormat {
                get {
                    if (FeatureStorageType == FeatureStorageType.Native) {
                        switch (NativeFormat) {
                            case NativeFormat.WKB:
                                return BinaryFeatureFormat.OGC_WKB;
                            case NativeFormat.WKT:
                            default:
                                return BinaryFeatureFormat.OGC_WKT;
                        }
                    } else {
                        return base.BinaryFeatureFormat;
                    }
                }
                set { base.BinaryFeatureFormat = value; }
            }

            #endregion

            /// <summary>
            /// Streams the rows of one key list. The keys are split into blocks, and each block is
            /// read with one "SELECT … WHERE key IN (…)" query. Next walks rows and moves to the
            /// next block when one is used up. Inside a transaction it reads through the
            /// transaction's connection; otherwise it opens its own and closes it when done.
            /// </summary>
            public class DataReader : Database.Table.DataReader {
                protected internal AdoNetDatabase _database;
                protected internal Table _table;
                private readonly TableTransferList _transferList;
                /// <summary>
                /// The open reader for the current block; null before the first block and after the
                /// last.
                /// </summary>
                protected internal DbDataReader _entryDataReader;
                protected internal DbConnection _connection;
                protected internal DbTransaction _transaction;
                /// <summary>
                /// Set by Reset when this reader opened the connection itself; only then do Next
                /// and Dispose close it.
                /// </summary>
                protected internal bool _closeConnection;
                /// <summary>
                /// Index of the next block to query, not of the block being read; NextBlock
                /// increments it as it builds each query.
                /// </summary>
                private int _currentBlockIndex;
                private readonly List<object[]> _transferBlocks = new List<object[]>();
                /// <summary>
                /// Column ordinal of each selected attribute in the current SELECT; rebuilt by
                /// every NextBlock call in ExportAttributes order.
                /// </summary>
                protected internal SortedList<IAttribute, int> _selectIndicies = new SortedList<IAttribute, int>();

                internal DataReader(Table table, TableTransferList tableTransferList) {
                    try {
                        _table = table;
                        _database = (AdoNetDatabase)_table.Database;
                        _transferList = tableTransferList;
                        // The active transaction is captured once here; a transaction started
                        // later is not picked up by this reader.
                        _transaction = _database._transaction;

                        if (_transaction != null) {
                            _connection = _transaction.Connection;
                        } else {
                            _connection = _table._database.ProviderFactory.CreateConnection();
                            _connection.ConnectionString = _table._database.UnescapedConnectionString;
                        }

                        // Keys are cut into blocks of at most BLOCK_SIZE keys: if it were 100, 250
                        // keys would become blocks of 100, 100 and 50. A null list leaves no
                        // blocks, so Next returns false at once.
                        if (_transferList != null) {
                            List<object> block = new List<object>();
                            foreach (object key in _transferList.KeysToTransfer) {
                                block.Add(key);
                                if (block.Count >= BLOCK_SIZE) {
                                    _transferBlocks.Add(block.ToArray());
                                    block.Clear();
                                }
                            }
                            if (block.Count > 0) {
                                _transferBlocks.Add(block.ToArray());
                            }
                        }

                        // Reset opens the connection if needed and runs the first block's query
                        // before the constructor returns. Any failure disposes the half-built
                        // reader and rethrows.
                        Reset();
                    } catch {
                        Dispose();
                        throw;
                    }
                }

                /// <summary>
                /// The connection is closed only if this reader opened it, so a transaction's
                /// connection stays open for the rest of the transaction. Every error is swallowed.
                /// </summary>
                protected override void Dispose(bool disposing) {
                    base.Dispose(disposing);

                    if (disposing) {
                        try {
                            if ((_connection != null) && _closeConnection && (_connection.State != ConnectionState.Closed)) {
                                try {
                                    _connection.Close();
                                } catch {
                                    //Do not care if anything happened
                                }
                            }
                            _entryDataReader = null;
                        } catch {
                            //Do not care if anything happened
                        }
                    }
                }

                public override ITable Table {
                    get { return _table; }
                }

                /// <summary>
                /// Builds the next TransferDefRow from the current row. When the current block runs
                /// out, it loads the next block and tries again, once per remaining block. After
                /// the last block it closes the reader and, if it owns it, the connection, then
                /// returns false. Any error closes an owned connection and is rethrown wrapped.
                /// </summary>
                public override bool Next() {
                    //read next record
                    try {
                        _transferDefRow = null;

                        if ((_entryDataReader != null) && _entryDataReader.Read()) {
                            TransferDefRow transferDefRow = new TransferDefRow();
                            string pkString = null;
                            try {
                                // The key text is used only in the error messages below; it is
                                // "unknown" if the key cannot be read.
                                pkString = ObjectToQueryValueString(_table.KeyAttribute, _entryDataReader.GetValue(_selectIndicies[_table.KeyAttribute]));
                            } catch {
                                pkString = "unknown";
                            }

                            foreach (IAttribute attribute in _table.ExportAttributes) {
                                // Temporary and spatial attributes are left out of the row;
                                // geometry is carried separately through ReadFeature.
                                if ((attribute is TempAttribute) || (attribute.SpatialAttributeType != SpatialAttributeType.None)) {
                                    continue;
                                }
                                //feature attributes will not be added to transferDefRow
                                try {
                                    transferDefRow.AddNativeValue(attribute, _entryDataReader.GetValue(_selectIndicies[attribute]));
                                } catch (IndexOutOfRangeException) {
                                    throw new AttributeNotFoundInTableException("Index was out of range for this table. Verify that CTDF contains up-to-date table schema.");
                                } catch (Exception e) {
                                    Logger.LogError(String.Format("Error exporting data.  Database: {0}, Table: {1}: Attribute: {2}, Primary Key: {3}", _table.Database.Name, _table.Name, attribute.Name, pkString), e);
                                }
                            }

                            //handle attachments
                            if (_table.IsAttachmentTable) {
                                // A non-empty blob from the database is used as it is. Otherwise
                                // the file at the row's path is read from disk if it exists, and
                                // failing both, the value is an empty byte array. Example: a null
                                // blob with an existing 2 KB file yields the file's 2 KB.
                                IAttribute filePathAtt = _table.Attributes[_table.AttachmentConfig.FilePathAttribute];
                                string fileName = transferDefRow.GetMidaLiaString(filePathAtt);

                                bool fileExists = File.Exists(fileName);
                                IAttribute binaryAtt = _table.Attributes[_table.AttachmentConfig.BlobAttribute];
                                byte[] data = new byte[0];
                                byte[] existing = transferDefRow.GetMidaLiaValue(binaryAtt) as byte[];

                                if (existing != null) {
                                    data = existing;
                                }

                                if ((existing == null) || (existing.Length == 0)) {
                                    if (fileExists) {
                                        //read the disk data
                                        data = File.ReadAllBytes(fileName);
                                    }
                                }
                                // The blob attribute is removed first so that the value added next
                                // replaces any earlier one.
                                transferDefRow.Remove(binaryAtt);
                                transferDefRow.AddMidaLiaValue(binaryAtt, data);
                            }

                            if (_table.Type != GeoDbTableType.None) {
                                try {
                                    // A geometry that cannot be converted is logged and the row is
                                    // still returned, with a null Feature.
                                    transferDefRow.Feature = ReadFeature();
                                } catch (InvalidDataException e) {
                                    Logger.LogError(e.Message + "\nTable:" + _table.Name + "\nFeature primary key: " + transferDefRow.GetMidaLiaString(_table.KeyAttribute), e);
                                }
                            }

                            _transferDefRow = transferDefRow;
                        } else {
                            if (_currentBlockIndex < _transferBlocks.Count) {
                                NextBlock();
                                return Next();
                            }

                            // Only a reader that opened its own connection closes it; with a
                            // transaction the connection is left for the transaction to finish.
                            if (_closeConnection) {
                                if (_entryDataReader != null) {
                                    _entryDataReader.Close();
                                    _entryDataReader = null;
                                }
                                _connection.Close();
                            }
                        }

                        return (_transferDefRow != null);
                    } catch (Exception e) {
                        if (_closeConnection) {
                            _connection.Close();
                        }
                        throw new Exception("Error while retrieving entry values", e);
                    }
                }

                /// <summary>
                /// Builds a feature for a spatial table from the current row, or returns null for a
                /// non-spatial one. Binary storage decodes the blob, Discrete storage builds one
                /// point from the coordinate columns, and Native storage decodes the WKB or WKT
                /// that NextBlock asked for. A null shape value gives a nullified feature instead
                /// of an error.
                /// </summary>
                protected virtual Feature ReadFeature() {
                    Feature feature = null;

                    if (_table.Type != GeoDbTableType.None) {
                        feature = new Feature(_table.Type);
                        switch (_table.FeatureStorageType) {
                            case FeatureStorageType.Binary:
                                // A binary shape column that was not selected leaves the feature
                                // empty instead of failing.
                                if (_selectIndicies.ContainsKey(_table.ShapeAttribute)) {
                                    object obj = _entryDataReader.GetValue(_selectIndicies[_table.ShapeAttribute]);
                                    if ((obj == null) || (obj == DBNull.Value)) {
                                        //FC has been created with an empty row and it needs to be patched before exporting.
                                        feature.Nullify();
                                    } else {
                                        try {
                                            feature.ImportBinary(_table.BinaryFeatureFormat, (byte[])obj, _table.SpatialTransformationToApply);
                                        } catch (Exception e) {
                                            throw new InvalidDataException("Error converting blob to feature.", e);
                                        }
                                    }
                                }
                                break;
                            case FeatureStorageType.Discrete:
                                try {
                                    Point point = new Point();

                                    // A missing or null coordinate column leaves that coordinate
                                    // at the Point default. Z and M are read only when the table
                                    // type carries them.
                                    if (_selectIndicies.ContainsKey(_table.XAttribute) && !_entryDataReader.IsDBNull(_selectIndicies[_table.XAttribute])) {
                                        point.X = (double)_table.XAttribute.ConvertToMidaLiaType(_entryDataReader.GetValue(_selectIndicies[_table.XAttribute]));
                                    }

                                    if (_selectIndicies.ContainsKey(_table.YAttribute) && !_entryDataReader.IsDBNull(_selectIndicies[_table.YAttribute])) {
                                        point.Y = (double)_table.YAttribute.ConvertToMidaLiaType(_entryDataReader.GetValue(_selectIndicies[_table.YAttribute]));
                                    }

                                    if (((_table.Type & GeoDbTableType.M) == GeoDbTableType.M) && _selectIndicies.ContainsKey(_table.MAttribute) && !_entryDataReader.IsDBNull(_selectIndicies[_table.MAttribute])) {
                                        point.M = (double)_table.MAttribute.ConvertToMidaLiaType(_entryDataReader.GetValue(_selectIndicies[_table.MAttribute]));
                                    }

                                    if (((_table.Type & GeoDbTableType.Z) == GeoDbTableType.Z) && _selectIndicies.ContainsKey(_table.ZAttribute) && !_entryDataReader.IsDBNull(_selectIndicies[_table.ZAttribute])) {
                                        point.Z = (double)_table.ZAttribute.ConvertToMidaLiaType(_entryDataReader.GetValue(_selectIndicies[_table.ZAttribute]));
                                    }
                                    // The point is projected Forward out of table coordinates,
                                    // reversing the Inverse projection FeatureToParameters applies
                                    // when writing.
                                    feature.AddVertex(0, point.Project(_table.SpatialTransformationToApply, TransformationDirection.Forward));
                                } catch (Exception e) {
                                    throw new InvalidDataException("Error converting discrete coordinates to feature.", e);
                                }
                                break;
                            case FeatureStorageType.Native: {
                                // Native storage always expects the shape column to be selected;
                                // NextBlock wrapped it in GeometryAsWKBorT, so the value arrives
                                // in NativeFormat.
                                object obj = _entryDataReader.GetValue(_selectIndicies[_table.ShapeAttribute]);
                                if ((obj == null) || (obj == DBNull.Value)) {
                                    //FC has been created with an empty row and it needs to be patched before exporting.
                                    feature.Nullify();
                                } else {
                                    try {
                                        switch (_table.NativeFormat) {
                                            case NativeFormat.WKB:
                                                feature.ImportBinary(BinaryFeatureFormat.OGC_WKB, (byte[])obj, _table.SpatialTransformationToApply);
                                                break;
                                            case NativeFormat.WKT:
                                                // WKT may arrive as a string, which is encoded with
                                                // the system default encoding, or as raw bytes. A
                                                // value of any other type is passed over, leaving
                                                // the feature empty.
                                                if (obj is string) {
                                                    feature.ImportBinary(BinaryFeatureFormat.OGC_WKT, Encoding.Default.GetBytes(obj.ToString()), _table.SpatialTransformationToApply);
                                                } else if (obj is byte[]) {
                                                    feature.ImportBinary(BinaryFeatureFormat.OGC_WKT, (byte[])obj, _table.SpatialTransformationToApply);
                                                }
                                                break;
                                            default:
                                                throw new InvalidOperationException();
                                        }
                                    } catch (Exception e) {
                                        throw new InvalidDataException("Error converting native feature to geodb feature.", e);
                                    }
                                }
                            }
                                break;
                        }
                    }
                    return feature;
                }

                /// <summary>
                /// The connection is opened only if it is not open, and then marked as owned. A
                /// transaction's already-open connection keeps _closeConnection false. Reading
                /// restarts from the first block.
                /// </summary>
                public override void Reset() {
                    if (_connection.State != ConnectionState.Open) {
                        _closeConnection = true;
                        _connection.Open();
                    }

                    if (_entryDataReader != null) {
                        _entryDataReader.Close();
                        _entryDataReader = null;
                    }

                    _currentBlockIndex = 0;
                    NextBlock();
                }

                /// <summary>
                /// Queries the block at _currentBlockIndex and advances the index. Once every block
                /// has been used it only closes the old reader, leaving _entryDataReader null,
                /// which is how Next recognises the end.
                /// </summary>
                private void NextBlock() {
                    if (_entryDataReader != null) {
                        _entryDataReader.Close();
                        _entryDataReader = null;
                    }

                    if (_currentBlockIndex >= _transferBlocks.Count) {
                        return;
                    }

                    //Create the select statement for this key
                    DbCommand command = _database.ProviderFactory.CreateCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT ";

                    //Specify each attribute that needs to be exported to the select statement
                    int i = 0;
                    // Ordinals are rebuilt in ExportAttributes order, skipping temporary
                    // attributes, so they match the column order of the SELECT below.
                    _selectIndicies.Clear();

                    foreach (IAttribute attribute in _table.ExportAttributes) {
                        if (attribute is TempAttribute) {
                            continue;
                        }

                        _selectIndicies.Add(attribute, i++);
                        // A native shape column is wrapped in the provider's WKB/WKT output
                        // function; every other column is read as it is. Every column is qualified
                        // with the alias "t".
                        if ((attribute == _table.ShapeAttribute) && (_table.FeatureStorageType == FeatureStorageType.Native)) {
                            command.CommandText += "t." + _table.BuildSqlSyntax(SpatialFunction.GeometryAsWKBorT, attribute.QueryName) + ",";
                        } else {
                            command.CommandText += "t." + attribute.QueryName + ",";
                        }
                    }

                    // Trims the trailing comma and any spaces before adding FROM.
                    command.CommandText = command.CommandText.TrimEnd(" ,".ToCharArray()) + " FROM ";
                    object[] block = _transferBlocks[_currentBlockIndex++];
                    // An empty block selects no rows through "WHERE 1 = 0" instead of producing an
                    // empty IN list.
                    if (block.Length == 0) {
                        command.CommandText += _table.QueryName + " t WHERE 1 = 0";
                    } else {
                        StringBuilder builder = new StringBuilder(command.CommandText);
                        builder.Append(_table.QueryName + " t WHERE t." + _transferList.KeyAttribute.QueryName + " IN (");
                        //Build the where clause of distinct keys.
                        string baseParameterName = _transferList.KeyAttribute.ParameterName;
                        // Named providers get numbered placeholders, e.g. a base name with 0, 1
                        // and 2 for three keys. Positional providers repeat the same placeholder
                        // three times and rely on the parameters being added in the same order.
                        for (int ii = 0; ii < block.Length; ii++) {
                            if (_table._database.SupportsNamedParameters) {
                                builder.AppendFormat("{0}{1},", baseParameterName, ii);
                            } else {
                                builder.AppendFormat("{0},", baseParameterName);
                            }
                        }
                        command.CommandText = builder.ToString();
                        command.CommandText = command.CommandText.TrimEnd(new char[] {','}) + ")";

                        for (int ii = 0; ii < block.Length; ii++) {
                            //Add a where clause parameter of the locator.
                            DbParameter param = _database.ProviderFactory.CreateParameter();
                            // Names and order match the placeholders built above, so the key at
                            // position ii fills the ii-th placeholder.
                            param.ParameterName = _table._database.SupportsNamedParameters ? string.Format("{0}{1}", baseParameterName, ii) : string.Format("{0}", baseParameterName);
                            param.Value = block[ii];
                            command.Parameters.Add(param);
                        }
                    }
                    try {
                        _entryDataReader = command.ExecuteReader();
                    } catch (Exception e) {
                        throw new Exception("Could not open datareader on table: " + _table.QualifiedQueryName, e);
                    }
                }

                /// <summary>
                /// Reports how many keys were requested, not how many rows the database actually
                /// returned; a null list counts as 0.
                /// </summary>
                public override int NumRows {
                    get {
                        return _transferList != null ? _transferList.Count : 0;
                    }
                }
            }

            internal class Attribute : CDIAttribute {
                public Attribute(ITable table, string name, string queryName, int index, string alias) : base(table, name, queryName, index, alias) { }

                public override string ParameterName {
                    get { return ((AdoNetDatabase)_table.Database).ParameterPrefix + base.ParameterName; }
                }
            }
        }

        #endregion Child Class

        #region Abstract Properties
        #region Properties Members
        /// <summary>
        /// The concrete provider kind; Provider returns its name as text.
        /// </summary>
        public abstract AdoNetDbType Type { get; }
        #endregion
        #region Members
        /// <summary>
        /// The prefix put in front of every attribute's parameter name by the nested Attribute
        /// class.
        /// </summary>
        public abstract string ParameterPrefix { get; }
        #endregion
        #endregion
    }

    // AdoNetDbType and NativeFormat stand in AdoNetDbType.cs and SpatialConfiguration.cs.
}
