using System;
using System.Data.Common;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes;
using GARRALIA.DataInterchange.AdoNet.MapInfo;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using Oracle.DataAccess.Client;

namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// An Oracle geodatabase.
    /// </summary>
    internal class OracleGeodatabaseDatabase : OracleDatabase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleGeodatabaseDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="name">The name of the database (for lookup within a transfer definitions).</param>
        /// <param name="connectionString">The connection string to use when opening the connection</param>
        /// <param name="connectionStringEncrypted">Indicates whether <paramref name="connectionString"/> is encrypted or not.</param>
        internal OracleGeodatabaseDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted)
        {
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// An Oracle Geodatabase data source abstracted via .NET.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Utilities shape layer conversion to a base native format (WKT) so that the data is not lost.
        /// </para>
        /// <br/>
        /// Converts
        /// <br/>
        /// <b>To</b>
        /// <ul>
        /// <li><see cref="MapInfoNativeToOracle"/></li>
        /// </ul>
        /// <br/>
        /// <b>From</b>
        /// <ul>
        /// <li><see cref="OracleNativeToMapInfo"/></li>
        /// </ul>
        /// <br/>
        /// Utilizes
        /// <ul>
        /// <li>DiToGeoAddin.SpatialParameterConfiguration - When transferring to MapInfo</li>
        /// <li>DiToGeoAddin.SpatialParameterConfiguration - When transferring from Oracle to MapInfo</li>
        /// <li>DiToGeoAddin.QueryConfiguration - When transferring to Oracle</li>
        /// <li>DiToGeoAddin.QueryConfiguration - When transferring from Oracle</li>
        /// </ul>
        /// </remarks>
        private class Table : OracleDatabase.Table
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Table"/> class.
            /// </summary>
            /// <param name="tableName">Name of the data source.</param>
            /// <param name="queryName">Name of the query name.</param>
            /// <param name="database">The database.</param>
            protected internal Table(string tableName, string queryName, OracleGeodatabaseDatabase database)
                : base(tableName, queryName, database)
            {
            }

            /// <summary>
            /// Assumes that SDO_GEOMETRY attributes also have metadata and grids stored in the registered TableName + "_SDOLAYER" table.
            /// </summary>
            /// <remarks>
            /// <see cref="GenericDatabase{Value, Component}.Table.AddAttributes"/>
            /// </remarks>
            protected override void AddAttributes()
            {
                base.AddAttributes();

                // The native type is set only when exactly one SDO_GEOMETRY column exists; with
                // none or with several, the base value is kept.
                if (FeatureStorageType == FeatureStorageType.Native && (NonSpatialTransferAttributes.FindByType(typeof(SdoGeometry)).Count == 1))
                    ((IAttributeInternal)NonSpatialTransferAttributes.FindByType(typeof(SdoGeometry))[0]).NativeType = "SDO_GEOMETRY";
            }

            /// <summary>
            /// Builds the string for 
            /// </summary>
            /// <param name="function"></param>
            /// <param name="attributeNames"></param>
            /// <returns></returns>
            protected override string BuildSqlSyntax(SpatialFunction function, params string[] attributeNames)
            {
                string attributeName = null;
                if (attributeNames != null && attributeNames.Length > 0)
                    attributeName = attributeNames[0];

                // The table's SQL depends on the ST_Geometry functions of an Oracle connection, so
                // any other database type is rejected.
                if (!(this._database is OracleDatabase))
                    throw new ArgumentException("The database assigned to this table is not an OracleDatabase.");
                switch (function)
                {
                    case SpatialFunction.GeometryAsWKBorT:
                        // Only the WKB and WKT conversion is supported here, and it needs a column
                        // name; every other function throws.
                        if (string.IsNullOrEmpty(attributeName))
                            throw new InvalidOperationException("Attribute name is required.");
                        switch (NativeFormat)
                        {
                            case NativeFormat.WKB:
                                // The alias keeps the column name, so readers still find the value
                                // under the original attribute.
                                return "ST_Geometry.Get_WKB(" + attributeName + ") AS " + attributeName;

                            case NativeFormat.WKT:
                                return "ST_Geometry.Get_WKT(" + attributeName + ") AS " + attributeName;

                            default:

                                throw new InvalidOperationException();
                        }

                    default:
                        
                        throw new InvalidOperationException("Function not found.");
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
                    List<IAttribute> validShapeAttributes = new List<IAttribute>();
                    switch (FeatureStorageType)
                    {
                        case FeatureStorageType.Native:
                            validShapeAttributes.AddRange(NonSpatialTransferAttributes.FindByType(typeof(SdoGeometry)));
                            break;

                        // Binary shape storage accepts any byte array column as a candidate shape.
                        case FeatureStorageType.Binary:
                            validShapeAttributes.AddRange(NonSpatialTransferAttributes.FindByType(typeof(byte[])));
                            break;

                        default:
                            break;
                    }

                    return validShapeAttributes.ToArray();
                }
            }
        }

        #endregion
    }
}
