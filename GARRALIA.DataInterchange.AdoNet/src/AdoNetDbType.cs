namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// Specifies the tyoe of Ado.NET databse.
    /// </summary>
    public enum AdoNetDbType
    {
        /// <summary>
        /// Microsoft SQL Server.
        /// </summary>
        SQLServer,
        /// <summary>
        /// Microsoft Access.
        /// </summary>
        Access,
        /// <summary>
        /// Oracle.
        /// </summary>
        Oracle,
        /// <summary>
        /// Database types other than specifically supported.
        /// </summary>
        Other,
        /// <summary>
        /// Unknown or unsupported.
        /// </summary>
        UnknownUnsupported,
        /// <summary>
        /// ArcSDE geodatabase reached through ADO.NET (not offered as a user choice).
        /// </summary>
        ArcSde,
        /// <summary>
        /// Direct connection (not offered as a user choice).
        /// </summary>
        DirectConnection
    }
}
