using System.Linq;

using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public enum DatabaseClass
    {
        AdoDotNet,
        DotNetProvider,
        ArcGIS,
        XML,
        RestEndpoint,
        Unknown
    }

    public interface IArcGisLicensedDatabase
    {
        /// <summary>
        /// Gets the minimum ArcGIS level that the machine needs to be licensed at in order to read/write from/to this database.
        /// </summary>
        ArcGisLicenseLevel RequiredLicenseLevel { get; }
    }

    /// <summary>
    /// Specifies the level of access needed to edit a database.
    /// </summary>
    public enum ArcGisLicenseLevel
    {
        /// <summary>
        /// Save for general cases, this should not be used.
        /// </summary>
        None = 0,

        /// <summary>
        /// Though geodatabases can be read from a Reader edition, editing cannot be performed.
        /// </summary>
        Reader = 1,
        Editor = 2,
        Server = 3
    }
}
