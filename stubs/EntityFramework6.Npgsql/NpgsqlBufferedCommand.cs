// Part of the stand-in for the Entity Framework 6 provider for PostgreSQL (EntityFramework6.Npgsql).
// PostgreSQL runs one command at a time per connection (no MARS): the commands Entity Framework
// creates read their whole result at once and release the connection, so lazy loading while a
// result is enumerated can run its own query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;

namespace Npgsql
{
    internal sealed class NpgsqlBufferedCommandDefinition : DbCommandDefinition
    {
        private readonly NpgsqlCommand _prototype;

        public NpgsqlBufferedCommandDefinition(NpgsqlCommand prototype)
        {
            _prototype = prototype;
        }

        public override DbCommand CreateCommand()
        {
            return new NpgsqlBufferedCommand(_prototype.Clone());
        }
    }

    internal sealed class NpgsqlBufferedCommand : DbCommand
    {
        private readonly NpgsqlCommand _command;

        public NpgsqlBufferedCommand(NpgsqlCommand command)
        {
            _command = command;
        }

        public override string CommandText { get { return _command.CommandText; } set { _command.CommandText = value; } }
        public override int CommandTimeout { get { return _command.CommandTimeout; } set { _command.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _command.CommandType; } set { _command.CommandType = value; } }
        public override bool DesignTimeVisible { get { return false; } set { } }
        public override UpdateRowSource UpdatedRowSource { get { return _command.UpdatedRowSource; } set { _command.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return _command.Connection; } set { _command.Connection = (NpgsqlConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return _command.Parameters; } }
        protected override DbTransaction DbTransaction { get { return _command.Transaction; } set { _command.Transaction = (NpgsqlTransaction)value; } }
        public override void Cancel() { _command.Cancel(); }
        public override int ExecuteNonQuery() { return _command.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return _command.ExecuteScalar(); }
        public override void Prepare() { _command.Prepare(); }
        protected override DbParameter CreateDbParameter() { return _command.CreateParameter(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // Unlike the provider's own commands, which hand back a live reader, this one reads
            // everything and disposes the inner reader before returning, so SequentialAccess is
            // dropped as meaningless.
            using (var reader = _command.ExecuteReader(behavior & ~CommandBehavior.SequentialAccess))
                return new BufferedReader(reader);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _command.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The rows of the first result, read in full.</summary>
    internal sealed class BufferedReader : DbDataReader
    {
        private readonly string[] _names;
        private readonly Type[] _types;
        private readonly string[] _typeNames;
        private readonly List<object[]> _rows = new List<object[]>();
        private readonly int _recordsAffected;
        private int _position = -1;
        private bool _closed;

        public BufferedReader(DbDataReader reader)
        {
            _names = new string[reader.FieldCount];
            _types = new Type[reader.FieldCount];
            _typeNames = new string[reader.FieldCount];
            for (int i = 0; i < _names.Length; i++)
            {
                _names[i] = reader.GetName(i);
                _types[i] = reader.GetFieldType(i);
                _typeNames[i] = reader.GetDataTypeName(i);
            }
            while (reader.Read())
            {
                var values = new object[_names.Length];
                reader.GetValues(values);
                _rows.Add(values);
            }
            // Later result sets are read past and lost: NextResult on this reader always returns
            // false, where a live reader would move on to the next set.
            while (reader.NextResult()) { }
            _recordsAffected = reader.RecordsAffected;
        }

        /// <summary>
        /// Before the first Read or after the last, the list index throws
        /// ArgumentOutOfRangeException, where a live reader throws InvalidOperationException.
        /// </summary>
        private object[] Row { get { return _rows[_position]; } }

        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return _names.Length; } }
        public override bool HasRows { get { return _rows.Count > 0; } }
        public override bool IsClosed { get { return _closed; } }
        public override int RecordsAffected { get { return _recordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool Read() { return ++_position < _rows.Count; }
        public override bool NextResult() { _position = _rows.Count; return false; }
        /// <summary>
        /// Close only sets a flag; the buffered rows can still be read afterwards, where a closed
        /// live reader throws.
        /// </summary>
        public override void Close() { _closed = true; }
        public override string GetName(int ordinal) { return _names[ordinal]; }
        public override Type GetFieldType(int ordinal) { return _types[ordinal]; }
        public override string GetDataTypeName(int ordinal) { return _typeNames[ordinal]; }
        /// <summary>
        /// Names are matched exactly, with case; an unknown name gives -1 instead of the
        /// IndexOutOfRangeException a live reader throws.
        /// </summary>
        public override int GetOrdinal(string name) { return Array.IndexOf(_names, name); }
        public override object GetValue(int ordinal) { return Row[ordinal]; }
        public override bool IsDBNull(int ordinal) { return Row[ordinal] == null || Row[ordinal] is DBNull; }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, _names.Length);
            Array.Copy(Row, values, n);
            return n;
        }

        public override bool GetBoolean(int ordinal) { return (bool)Row[ordinal]; }
        public override byte GetByte(int ordinal) { return Convert.ToByte(Row[ordinal]); }
        public override char GetChar(int ordinal) { return Convert.ToChar(Row[ordinal]); }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)Row[ordinal]; }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(Row[ordinal]); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(Row[ordinal]); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(Row[ordinal]); }
        public override Guid GetGuid(int ordinal) { return (Guid)Row[ordinal]; }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(Row[ordinal]); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(Row[ordinal]); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(Row[ordinal]); }
        public override string GetString(int ordinal) { return (string)Row[ordinal]; }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])Row[ordinal];
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = ((string)Row[ordinal]).ToCharArray();
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }
}
