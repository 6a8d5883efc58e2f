using System;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes
{
	/// <summary>
	/// Base of the Oracle object types (SDO_GEOMETRY, SDO_POINT_TYPE): ODP.NET creates T through the
	/// factory and hands over the native object; CopyToCustomObject writes the properties into it
	/// before it is sent and CopyFromCustomObject reads them after a fetch.
	/// </summary>
	public abstract class OracleCustomType<T> : IOracleCustomType, IOracleCustomTypeFactory where T : OracleCustomType<T>, new()
	{
		private OracleConnection _connection;
		private IntPtr _udt;
		private bool _isNull;

		/// <summary>
		/// True only for the <see cref="Null"/> instance that stands for a database NULL.
		/// </summary>
		public bool IsNull
		{
			get { return _isNull; }
		}

		public static T Null
		{
			get { return new T { _isNull = true }; }
		}

		public abstract void CopyToCustomObject();
		public abstract void CopyFromCustomObject();

		public IOracleCustomType CreateObject()
		{
			return new T();
		}

		public void FromCustomObject(OracleConnection con, IntPtr pUdt)
		{
			_connection = con;
			_udt = pUdt;
			CopyToCustomObject();
		}

		public void ToCustomObject(OracleConnection con, IntPtr pUdt)
		{
			_connection = con;
			_udt = pUdt;
			CopyFromCustomObject();
		}

		protected void SetValue(int index, object value)
		{
			OracleUdt.SetValue(_connection, _udt, index, value);
		}

		protected void SetValue(string name, object value)
		{
			OracleUdt.SetValue(_connection, _udt, name, value);
		}

		protected U GetValue<U>(int index)
		{
			object value = OracleUdt.GetValue(_connection, _udt, index);
			return value == null || value is DBNull ? default(U) : (U)value;
		}

		protected U GetValue<U>(string name)
		{
			object value = OracleUdt.GetValue(_connection, _udt, name);
			return value == null || value is DBNull ? default(U) : (U)value;
		}
	}
}
