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
    }
}
