using System;
using System.Data.Common;
using System.IO;
using GARRALIA.DataInterchange.AdoNet.MapInfo;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using GARRALIA.Project;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// A MapInfo dataset comprised of a *.TAB file.
    /// </summary>
    /// <seealso cref="MapInfoDatabase"/>
    internal class TabDatabase : MapInfoDatabase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TabDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="pathToMapInfoTable">Path to MapInfo table excluding file extension.</param>
        internal TabDatabase(TransferDef transferDef, string pathToMapInfoTable)
            : base(transferDef, pathToMapInfoTable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapInfoDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="name">The name of the database (for lookup within a transfer definitions).</param>
        /// <param name="connectionString">The connection string to use when opening the connection</param>
        /// <param name="connectionStringEncrypted">Indicates whether <paramref name="connectionString"/> is encrypted or not.</param>
        internal TabDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted)
        {
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// A MapInfo table.
        /// </summary>
        private new class Table : MapInfoDatabase.Table
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Table"/> class.
            /// </summary>
            /// <param name="tableName">Name of the data source.</param>
            /// <param name="queryName">Name of the query name.</param>
            /// <param name="database">The database the table resides in.</param>
            protected internal Table(string tableName, string queryName, TabDatabase database)
                : base(tableName, queryName, database)
            {
            }

            /// <summary>
            /// Validates whether internal settings are valid.
            /// </summary>
            /// <returns>
            /// Results from the validation.
            /// </returns>
            /// <remarks>
            /// Extends base functionality with the following checks.
            /// - Truncation, Mapinfo tables have a maximum column length allowed.  If 
            /// a transfer is being done against a MapInfo table, this check is made to see if
            /// the column length exceeds the capabilities of a Mapinfo table.  If the length is
            /// exceeded it is treated as a 'Required to continue' failure.
            /// 
            /// - Shape Attribute, If shape storage type is native, and ShapeUsage is not set to
            /// '<see cref="GARRALIA.DataInterchange.AdoNet.ShapeUsage.Default"/>', a failure occurs
            /// because MapInfo tables cannot utilize native spatial storage types.
            /// 
            /// - Field type <see cref="UnsupportedDataType"/> requires user intervention before
            /// the transfer can continue.
            /// </remarks>
            public override ValidationResult Validate()
            {
                ValidationResult result = base.Validate();
                MapInfoDatabase database = (MapInfoDatabase)_database;
                if (GraphicConfiguration != GeoDbObjectTypes.None)
                {
                    if (FeatureStorageType == FeatureStorageType.Native)
                        result.AddFailedMessage("Mapinfo tables (*.tab) do not supported native spatial storage.", "Storage type", this);
                }

                // Checks are limited by type: strings are compared against the string limit and
                // byte arrays against the binary limit.
                foreach (IAttribute o in _attributes.FindByTypes(new Type[] { typeof(string), typeof(byte[]) }))
                {
                    if (((IAttributeInternal)o).DataType == typeof(string) && ((IAttributeInternal)o).Length > MapInfoConstants.MaximumStringLength)
                        result.AddFailedMessage("MapInfo tables (*.tab) has a maximum column length of " + MapInfoConstants.MaximumStringLength + " characters.  Field " + o.Name + " has a length of " + o.Length, "Truncation", this);
                    else if (((IAttributeInternal)o).DataType == typeof(byte[]) && ((IAttributeInternal)o).Length > MapInfoConstants.MaximumBinaryLength)
                        result.AddFailedMessage("MapInfo tables (*.tab) has a maximum column length of " + MapInfoConstants.MaximumBinaryLength + " characters.  Field " + o.Name + " has a length of " + o.Length, "Truncation", this);
                }

                // A shape attribute is allowed only with the default layer storage; any other
                // storage with a non-default usage fails.
                if (ShapeUsage != ShapeUsage.Default && FeatureStorageType != FeatureStorageType.None)
                    result.AddFailedMessage("MapInfo tables do not support native spatial storage formats.  Please do not set a shape attribute.", "Shape Attribute", this);

                //Test for accurate data types
                foreach (IAttribute attribute in ((ITable)this).Attributes)
                {
                    if (attribute.DataType == typeof(UnsupportedDataType))
                    {
                        result.AddFailedMessage("Transfer definition requires cast or exclusion. The native data type '" + attribute.NativeType + "' is unknown to the transfer utilities. ", "Attribute Data Type", attribute);
                    }
                }
                return result;
            }
        }
        #endregion
    }
}
