/*
 * Drives connection-string building. Pick an architecture, list the providers for a database
 * class, then get the editable properties for that class and provider. Test a string, which
 * reports its outcome through out parameters, then apply it to a Database.
 */
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    public interface IConnectionStringInfo
    {
        string[] Architectures { get; }
        string[] GetProviders(string dbClass);
        ConnectionProperty[] GetConnectionStringProperties(string dbClass, string provider);
        void UpdateConnectionString(Database database, string newConnectionString);
        void TestDatabaseConnection(string connectionString, string architecture, string provider, out bool success, out string errorString);
    }
}
