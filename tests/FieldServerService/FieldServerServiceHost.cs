using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Transactions;
using GARRALIA.FieldServer;
using GARRALIA.Util;
using Npgsql;

namespace GARRALIA.Tests.FieldServerService
{
    /// <summary>
    /// Starts GARRALIA.FieldServer.Service.exe under mono-service from the test bin, on a fresh
    /// PostgreSQL database of its own (garralia_service_test, built from 028's sql/postgres
    /// scripts; the server as in FieldServerDatabase), with its config files written into bin/config:
    /// Internal authentication, trusted tokens on with TrustKey (the only admin logon without a
    /// Windows ServerAdmins group), a cache root under the temp folder.
    /// </summary>
    public sealed class FieldServerServiceHost : IDisposable
    {
        public const string TrustKey = "test-trust-key-0123456789";
        public const string ServiceUrl = "net.tcp://127.0.0.1:808";

        private readonly Process _process;
        private readonly string _lockFile;

        public string ConnectionString { get; }
        public string CacheDirectory { get; }

        public FieldServerServiceHost()
        {
            if (!Configuration.Initialized)
                Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            // Mono's WCF leaves an open TransactionScope on the thread that opens a channel factory
            // (see below); DROP DATABASE must not run in it.
            using (new TransactionScope(TransactionScopeOption.Suppress))
                ConnectionString = CreateDatabase();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(bin, "config");
            CacheDirectory = Path.Combine(Path.GetTempPath(), "garralia-fss-tests", Guid.NewGuid().ToString("N"));

            var fieldServer = FieldServerConfiguration.CreateDefault();
            fieldServer.CacheDirectory = CacheDirectory;
            fieldServer.InternetUrlsToCheck.Clear();
            fieldServer.SystemDataConnection = new DataConnection { ConnectionString = ConnectionString, DatabaseType = DatabaseType.POSTGRES };
            fieldServer.Save(Path.Combine(config, "MidaLiaFieldServer.config"));

            new UserManagementConfiguration
            {
                AuthenticationProviderName = "Internal",
                EnableGetTokenWithTrust = true,
                GetTokenWithTrustKey = TrustKey,
            }.Save(Path.Combine(config, "MidaLiaUserManagement.config"));

            var stateMachine = StateMachineConfiguration.CreateDefault();
            stateMachine.ConfigurationAttributes = new List<StringKeyValuePair>
            {
                new StringKeyValuePair("ConnectionString", ConnectionString),
                new StringKeyValuePair("DatabasePlatform", "POSTGRES"),
            };
            stateMachine.Save(Path.Combine(config, "StateMachine.config"));

            _lockFile = Path.Combine(Path.GetTempPath(), "garralia-fss-" + Guid.NewGuid().ToString("N") + ".lock");
            var start = new ProcessStartInfo("mono-service", "--debug -l:" + _lockFile + " -d:" + bin + " GARRALIA.FieldServer.Service.exe")
            {
                UseShellExecute = false,
                WorkingDirectory = bin,
            };
            _process = Process.Start(start);

            ClientFactory.ServerUrl = ServiceUrl;
            var deadline = DateTime.Now.AddSeconds(90);
            while (true)
            {
                try
                {
                    // The state-machine endpoint opens last.
                    ClientFactory.CloseClient(ClientFactory.GetStateMachineClient());
                    ClientFactory.CloseClient(ClientFactory.GetUserManagementClient());
                    ClientFactory.CloseClient(ClientFactory.GetFieldServerClient());
                    break;
                }
                catch (Exception) when (DateTime.Now < deadline && !_process.HasExited)
                {
                    Thread.Sleep(1000);
                }
            }
            // The three channel factories are open now; drop the scope Mono left on this thread.
            Transaction.Current = null;
        }

        private static string CreateDatabase()
        {
            string server = Environment.GetEnvironmentVariable("GARRALIA_TEST_PG") ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
            using (var conn = new NpgsqlConnection(server + ";Database=postgres;Pooling=false"))
            {
                conn.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS garralia_service_test", conn).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE garralia_service_test", conn).ExecuteNonQuery();
            }
            string connectionString = server + ";Database=garralia_service_test";
            using (var conn = new NpgsqlConnection(connectionString + ";Pooling=false"))
            {
                conn.Open();
                var scripts = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "postgres"), "*.sql");
                Array.Sort(scripts, StringComparer.Ordinal);
                foreach (var script in scripts)
                    new NpgsqlCommand(File.ReadAllText(script), conn).ExecuteNonQuery();
            }
            return connectionString;
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            File.Delete(_lockFile);
            // A post-processing run that the service started may still be writing its last files.
            for (int attempt = 0; ; attempt++)
            {
                try { Directory.Delete(CacheDirectory, true); break; }
                catch (IOException) when (attempt < 20) { Thread.Sleep(500); }
            }
        }
    }
}
