/*
 * The handler can rewrite connectionString through ref and veto the change through cancel.
 */
namespace GARRALIA.DataInterchange.Base
{
    public delegate void UpdateConnectionStringEventHandler(IConnectionStringInfo connectionStringInfo, string dbName, DatabaseClass dbaseClass, string provider, ref string connectionString, out bool cancel);
}
