using System.IO;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange.AdoNet.MapInfo
{
    /// <summary>
    /// Base of the MapInfo datasets (<see cref="TabDatabase"/>), read through OLE DB.
    /// </summary>
    internal abstract class MapInfoDatabase : OleDbDatabase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapInfoDatabase"/> class.
        /// </summary>
        /// <param name="transferDef">The parent transfer definition.</param>
        /// <param name="pathToMapInfoTable">Path to MapInfo table excluding file extension.</param>
        protected MapInfoDatabase(TransferDef transferDef, string pathToMapInfoTable)
            : this(transferDef, Path.GetFileName(pathToMapInfoTable), "Data Source=" + pathToMapInfoTable + ".tab", false)
        {
        }

        protected MapInfoDatabase(TransferDef transferDef, string name, string connectionString, bool connectionStringEncrypted)
            : base(transferDef, name, connectionString, connectionStringEncrypted)
        {
        }

        /// <summary>
        /// A MapInfo table.
        /// </summary>
        internal new class Table : OleDbDatabase.Table
        {
            protected internal Table(string tableName, string queryName, MapInfoDatabase database)
                : base(tableName, queryName, database)
            {
            }

            /// <summary>
            /// The MapInfo graphic objects the table holds.
            /// </summary>
            public GeoDbObjectTypes GraphicConfiguration { get; set; }

            /// <summary>
            /// How a shape attribute of the table is used.
            /// </summary>
            public ShapeUsage ShapeUsage { get; set; }
        }
    }

    /// <summary>
    /// Limits of MapInfo tables (*.tab).
    /// </summary>
    internal static class MapInfoConstants
    {
        /// <summary>MapInfo character columns hold at most 254 characters.</summary>
        public const int MaximumStringLength = 254;
        /// <summary>Binary columns are held to the same column length.</summary>
        public const int MaximumBinaryLength = 254;
    }

    /// <summary>
    /// Graphic objects of a MapInfo table.
    /// </summary>
    public enum GeoDbObjectTypes
    {
        None
    }

    /// <summary>
    /// Use of a shape attribute in a MapInfo table.
    /// </summary>
    public enum ShapeUsage
    {
        Default
    }
}
