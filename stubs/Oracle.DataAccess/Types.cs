// Stand-in for ODP.NET (Oracle.DataAccess.Types), which is not served; only the members this project calls.
// There is no Oracle server here, so no user-defined type value is ever read or written.
using System;
using Oracle.DataAccess.Client;

namespace Oracle.DataAccess.Types
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OracleCustomTypeMappingAttribute : Attribute
    {
        public OracleCustomTypeMappingAttribute(string udtTypeName) { UdtTypeName = udtTypeName; }
        public string UdtTypeName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OracleObjectMappingAttribute : Attribute
    {
        public OracleObjectMappingAttribute(int attributeIndex) { AttributeIndex = attributeIndex; }
        public OracleObjectMappingAttribute(string attributeName) { AttributeName = attributeName; }
        public int AttributeIndex { get; private set; }
        public string AttributeName { get; private set; }
    }

    public interface IOracleArrayTypeFactory
    {
        Array CreateArray(int numElems);
        Array CreateStatusArray(int numElems);
    }

    public interface IOracleCustomType
    {
        void FromCustomObject(OracleConnection con, IntPtr pUdt);
        void ToCustomObject(OracleConnection con, IntPtr pUdt);
    }

    public interface IOracleCustomTypeFactory
    {
        IOracleCustomType CreateObject();
    }

    public static class OracleUdt
    {
        /// <summary>
        /// Each GetValue and SetValue overload here throws InvalidOperationException with the
        /// no-server message. The real OracleUdt reads or writes the attribute, given by index or
        /// name, of the user-defined type object at pUdt.
        /// </summary>
        public static object GetValue(OracleConnection con, IntPtr pUdt, int attrIndex) { throw new InvalidOperationException(OracleConnection.NoServer); }
        public static object GetValue(OracleConnection con, IntPtr pUdt, string attrName) { throw new InvalidOperationException(OracleConnection.NoServer); }
        public static void SetValue(OracleConnection con, IntPtr pUdt, int attrIndex, object attrValue) { throw new InvalidOperationException(OracleConnection.NoServer); }
        public static void SetValue(OracleConnection con, IntPtr pUdt, string attrName, object attrValue) { throw new InvalidOperationException(OracleConnection.NoServer); }
    }
}
