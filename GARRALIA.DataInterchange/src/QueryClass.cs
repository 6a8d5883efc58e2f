namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Standard or logical query kind. Table (a table list after "SELECT * FROM ") and Secondary
    /// (a query edited without the database node and SELECT prefix) are query-builder modes.
    /// </summary>
    public enum QueryClass
    {
        Standard,
        Logical,
        Table,
        Secondary
    }
}
