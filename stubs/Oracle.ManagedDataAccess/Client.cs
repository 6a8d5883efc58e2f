// Stand-in for managed ODP.NET (Oracle.ManagedDataAccess.Client), which is not served for net48; only the members this project calls.
// There is no Oracle server here: opening a connection always fails as "no Oracle server".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Only connections, commands and parameters are overridden here, so the other Create methods
    /// fall back to DbProviderFactory and return null, where the real ODP.NET factory gives its
    /// Oracle objects, such as a data adapter or a connection string builder.
    /// </summary>
    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();
        public override DbConnection CreateConnection() { return new OracleConnection(); }
        public override DbCommand CreateCommand() { return new OracleCommand(); }
        public override DbParameter CreateParameter() { return new OracleParameter(); }
    }

    /// <summary>
    /// Both constructors only store the connection string and never check it, so a malformed string
    /// goes unnoticed. The real ODP.NET connection rejects a malformed string as soon as it is set.
    /// </summary>
    public sealed class OracleConnection : DbConnection
    {
        internal const string NoServer = "No Oracle server: the Oracle client (ODP.NET) and server are not available on this machine.";

        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database { get { return ""; } }
        public override string DataSource { get { return ""; } }
        public override string ServerVersion { get { throw new InvalidOperationException(NoServer); } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }
        public override void ChangeDatabase(string databaseName) { throw new InvalidOperationException(NoServer); }
        public override void Close() { }
        public override void Open() { throw new InvalidOperationException(NoServer); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new InvalidOperationException(NoServer); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand(null, this); }
        public override DataTable GetSchema(string collectionName, string[] restrictionValues) { throw new InvalidOperationException(NoServer); }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();

        public OracleCommand() { }
        public OracleCommand(string commandText, OracleConnection connection) { CommandText = commandText; DbConnection = connection; }

        public bool BindByName { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }
        public new OracleDataReader ExecuteReader() { throw new InvalidOperationException(OracleConnection.NoServer); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw new InvalidOperationException(OracleConnection.NoServer); }
        public override int ExecuteNonQuery() { throw new InvalidOperationException(OracleConnection.NoServer); }
        public override object ExecuteScalar() { throw new InvalidOperationException(OracleConnection.NoServer); }
    }

    /// <summary>Never created here: every command fails before it reads.</summary>
    public abstract class OracleDataReader : DbDataReader { }

    public sealed class OracleParameter : DbParameter
    {
        public OracleParameter() { }
        public OracleParameter(string parameterName, object obj) { ParameterName = parameterName; Value = obj; }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override int Size { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }
        public override int Add(object value) { _items.Add((DbParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (object o in values) Add(o); }
        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return _items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { _items.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { _items.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return _items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _items[IndexOf(parameterName)] = value; }
    }
}
