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
        Descending = -1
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
    }

    /// <summary>
    /// The possible types of the database
    /// </summary>
    public enum DatabaseType
    {
        MSSQL,
        ORACLE,
        POSTGRES
    }

    /// <summary>
    /// The types of Auth
    /// </summary>
    public enum AuthenticationType
    {
        WINDOWS,
        INTERNAL
    }

    /// <summary>
    /// The types of Origin End of Mission DLL Loader
    /// </summary>
    public enum OEMType
    {
        MidaLia,
        Alrinor
    }
}
