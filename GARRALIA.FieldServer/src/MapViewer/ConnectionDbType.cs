namespace GARRALIA.FieldServer.MapViewer
{
    /// <summary>
    /// Database kinds a map viewer connection can target.
    /// </summary>
    public enum ConnectionDbType
    {
        ORACLE,
        MSSQL,
        POSTGRES,
        // Other names the parts use.
        SqlServer = MSSQL,
        Sql = MSSQL,
        Oracle = ORACLE,
        Npgsql = POSTGRES,
    }
}
