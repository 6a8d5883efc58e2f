namespace GARRALIA.Util
{
    /// <summary>
    /// Default sort direction constants.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// The values are +1 and -1 so they can multiply a comparison result to keep or flip the
        /// order.
        /// </summary>
        Ascending = 1,
        Descending = -1,
        Desc = Descending
    };

    /// <summary>
    /// The types of software that has software updates
    /// </summary>
    public enum SoftwareType
    {
        /// <summary>
        /// No explicit values: members number from 0 in declaration order, so inserting one shifts
        /// every stored number after it.
        /// </summary>
        ArcMapExtension,
        ImageryStudio,
        LicenseGenerator,
        PostProcessing,
        Slide,
        Server,
        ServerSetupUtility,
        Service,
        ServiceInstaller,
        Studio,
        TPC,
        UnitTest,
        ScoringTool,
        ArcGisExtension,
        FieldCast,
        FieldServer,
        LanteLio,
        MSFService,
        PostProcessingAutomation,
    }

    /// <summary>
    /// The possible types of the database
    /// </summary>
    public enum DatabaseType
    {
        MSSQL,
        ORACLE,
        POSTGRES,
        ArcGIS,
        // Other names the parts use for the same three databases.
        SqlServer = MSSQL,
        MSSql = MSSQL,
        Mssql = MSSQL,
        DbTypeSqlServer = MSSQL,
        EsriSQLServer = MSSQL,
        Oracle = ORACLE,
        DbTypeOracle = ORACLE,
        Postgres = POSTGRES,
        PostgreSQL = POSTGRES,
        Postgresql = POSTGRES,
        Npgsql = POSTGRES,
        DbTypePostgreSql = POSTGRES
    }

    public static class DatabaseTypeExtensions
    {
        /// <summary>
        /// Gives an identifier in the case the database folds unquoted names to: PostgreSQL lower
        /// case, Oracle upper case; SQL Server keeps it as written.
        /// </summary>
        public static string ApplyConvention(this DatabaseType type, string name)
        {
            switch (type)
            {
                case DatabaseType.POSTGRES:
                    return name.ToLowerInvariant();
                case DatabaseType.ORACLE:
                    return name.ToUpperInvariant();
                default:
                    return name;
            }
        }
    }

    /// <summary>
    /// The types of Auth
    /// </summary>
    public enum AuthenticationType
    {
        WINDOWS,
        INTERNAL,
        WindowsClaim,
        // Other names the parts use: Windows accounts, and accounts the server manages itself.
        Windows = WINDOWS,
        Internal = INTERNAL,
        Managed = INTERNAL,
        MidaLia = INTERNAL
    }

    /// <summary>
    /// The types of Origin End of Mission DLL Loader
    /// </summary>
    public enum OEMType
    {
        MidaLia,
        Alrinor,
        // Other names the parts use for the same two brands; Unknown when no brand is stored.
        GARRALIA = MidaLia,
        Standard = MidaLia,
        None = MidaLia,
        Bellavex = MidaLia,
        AlrinorGeosystems = Alrinor,
        Optims = Alrinor,
        Unknown = -1
    }
}
