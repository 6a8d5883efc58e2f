using System;
using GARRALIA.DataInterchange.Base;
using System.Data.OleDb;
using System.IO;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.AdoNet
{
    internal class AccessDatabase : OleDbDatabase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="accessDbPathName">The path to the Access database file.</param>
        internal AccessDatabase(TransferDef transferDef, string accessDbPathName)
            : this(transferDef, Path.GetFileName(accessDbPathName), GenerateConnectionString(accessDbPathName), false)
        {
            // Any failure after the base connection is built disposes it before rethrowing, so a
            // half-made instance leaves no open resources.
            try
            {
                _cacheTables = true;
                // The file check happens here and not in GenerateConnectionString, which only
                // looks at the extension.
                if (!File.Exists(accessDbPathName))
                    throw new CouldNotOpenConnectionException("File not found:" + accessDbPathName);
                // The name has $, [ and ] removed and spaces turned into underscores so it is
                // usable in SQL Server naming.
                _cpName = CustomConversions.GetCPAllowedName(Path.GetFileName(accessDbPathName));
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="name">The name of the database (for lookup within a transfer definitions).</param>
        /// <param name="connectionString">The connection string to use when opening the connection</param>
        /// <param name="connectionStringEncrypted">Indicates whether <paramref name="connectionString"/> is encrypted or not.</param>
        internal AccessDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Generates a connection string.
        /// </summary>
        /// <exception cref="System.ArgumentException">When the filetype is unknown.</exception>
        public static string GenerateConnectionString(string path)
        {
            // .mdb and .mde use the Jet 4.0 provider and .accdb uses ACE 12.0; any other extension
            // throws before a connection is attempted.
            if (Path.GetExtension(path).Equals(".mdb", StringComparison.CurrentCultureIgnoreCase) || Path.GetExtension(path).Equals(".mde", StringComparison.CurrentCultureIgnoreCase))
                return @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path;

            else if (Path.GetExtension(path).Equals(".accdb", StringComparison.CurrentCultureIgnoreCase))
                return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path;

            else
                throw new ArgumentException("Unknown file type.");
        }

        /// <summary>
        /// Gets the database type of this instance.
        /// </summary>
        /// <value>The database type.</value>
        public override AdoNetDbType Type
        {
            get { return AdoNetDbType.Access; }
        }

        protected override string FindQueriableName(string tableName)
        {
            // Access names are single-part, so the whole name is bracketed with no split on dots.
            return "[" + tableName + "]";
        }

        /// <summary>
        /// Filters tables/views that start with MSys
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        protected override bool ShouldFilterTable(string schema, string table)
        {
            if (base.ShouldFilterTable(schema, table))
                return true;
            // MSys tables are Access system tables; the check is case-sensitive.
            if (table.StartsWith("MSys") || table == "Switchboard Items")
                return true;
            return false;
        }

        /// <summary>
        /// Creates a table
        /// </summary>
        /// <param name="name"></param>
        /// <param name="queriableName"></param>
        /// <returns></returns>
        protected override ITable CreateTable(string name, string queriableName)
        {
            return new Table(name, queriableName, this);
        }

        /// <summary>
        /// An access table.
        /// </summary>
        public new class Table : OleDbDatabase.Table
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Table"/> class.
            /// </summary>
            /// <param name="tableName">Name of the data source.</param>
            /// <param name="queryName">Name of the query name.</param>
            /// <param name="accessDatabase">The database.</param>
            protected internal Table(string tableName, string queryName, AccessDatabase accessDatabase)
                : base(tableName, queryName, accessDatabase)
            {
            }

            /// <summary>
            /// Tests whether internal settings are valid.
            /// </summary>
            /// <remarks>
            /// Extended to test whether native spatial storage is defined, if so it fails.  An access mdb cannot
            /// support native storage.
            /// </remarks>
            /// <returns>
            /// Result of validation check.
            /// </returns>
            public override ValidationResult Validate()
            {
                ValidationResult result = base.Validate();
                // Access has no native spatial type, so Native storage always fails validation
                // here.
                if (FeatureStorageType == FeatureStorageType.Native)
                {
                    result.AddFailedMessage("Native storage not supported on an Access database.", "Storage Format", this);
                }
                return result;
            }
        }

        public override string LowerFunctionName
        {
            // Access SQL uses LCASE, not LOWER.
            get { return "LCASE"; }
        }
        #endregion
    }
}
