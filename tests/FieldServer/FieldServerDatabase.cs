/*
 * Gives each test process its own PostgreSQL database built from the shipped scripts. The static
 * constructor runs once, before the first Create. It sets the Entity Framework configuration for
 * Npgsql, initializes GARRALIA configuration if needed, and drops databases left behind by test
 * processes that are gone. Create wipes and rebuilds the same name each time it is called, so
 * every caller in one process shares, and resets, one database.
 */
using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using Npgsql;

namespace GARRALIA.Tests.FieldServer
{
    /// <summary>
    /// A fresh PostgreSQL database (garralia_test_&lt;process id&gt;; those of ended test processes
    /// are dropped) holding the FieldServer schema that ships in 028's sql/postgres scripts. The server
    /// is reached as the postgres superuser on 127.0.0.1, password "postgres", or through
    /// GARRALIA_TEST_PG (an Npgsql connection string).
    /// </summary>
    internal static class FieldServerDatabase
    {
        /// <summary>
        /// For a process with id 4321 the name is garralia_test_4321; DropStale parses this suffix
        /// back into a process id.
        /// </summary>
        private static readonly string DatabaseName = "garralia_test_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        static FieldServerDatabase()
        {
            DbConfiguration.SetConfiguration(new NpgsqlEFConfiguration());
            if (!GARRALIA.Util.Configuration.Initialized)
                GARRALIA.Util.Configuration.Initialize(GARRALIA.Util.SoftwareType.UnitTest, GARRALIA.Util.OEMType.MidaLia);
            // Runs after the configuration steps above, on every process start.
            DropStale();
        }

        private static string Server
        {
            get
            {
                // The environment variable, if set, replaces the whole server part; Create and
                // Drop then append the Database setting to it.
                return Environment.GetEnvironmentVariable("GARRALIA_TEST_PG")
                    ?? "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
            }
        }

        /// <summary>Drops and recreates the database with the schema; returns its connection string.</summary>
        public static string Create()
        {
            Drop();
            // The database is created from the postgres maintenance database, because PostgreSQL
            // cannot create or drop a database from a connection to that database.
            using (var conn = new NpgsqlConnection(Server + ";Database=postgres"))
            {
                conn.Open();
                Execute(conn, "CREATE DATABASE " + DatabaseName);
            }
            // Pooling is off, so closed connections do not stay open on the server against this
            // database.
            var connectionString = Server + ";Database=" + DatabaseName + ";Pooling=false";
            using (var conn = new NpgsqlConnection(connectionString))
            {
                conn.Open();
                var scripts = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", "postgres"), "*.sql");
                // Ordinal order runs the scripts by byte order of their names, so "B.sql" runs
                // before "a.sql".
                Array.Sort(scripts, StringComparer.Ordinal);
                foreach (var script in scripts)
                    Execute(conn, File.ReadAllText(script));
            }
            return connectionString;
        }

        private static void Drop(string name = null)
        {
            // Pooled connections this process still holds are closed before the drop.
            NpgsqlConnection.ClearAllPools();
            using (var conn = new NpgsqlConnection(Server + ";Database=postgres"))
            {
                conn.Open();
                // IF EXISTS makes a first run succeed, and WITH (FORCE) ends other sessions still
                // connected so the drop is not refused.
                Execute(conn, "DROP DATABASE IF EXISTS " + (name ?? DatabaseName) + " WITH (FORCE)");
            }
        }

        private static void DropStale()
        {
            var stale = new System.Collections.Generic.List<string>();
            using (var conn = new NpgsqlConnection(Server + ";Database=postgres"))
            using (var cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datname LIKE 'garralia\\_test\\_%'", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        stale.Add(reader.GetString(0));
            }
            foreach (var name in stale)
            {
                int pid;
                // A name whose suffix is not a number is skipped. A database is kept while any
                // running process has its id, and that includes this process's own database.
                if (int.TryParse(name.Substring("garralia_test_".Length), out pid) && !System.Diagnostics.Process.GetProcesses().Any(p => p.Id == pid))
                    Drop(name);
            }
        }

        /// <summary>
        /// Each script's full text goes out as one command, so a file holding several statements
        /// runs them together.
        /// </summary>
        private static void Execute(NpgsqlConnection conn, string sql)
        {
            using (var cmd = new NpgsqlCommand(sql, conn))
                cmd.ExecuteNonQuery();
        }
    }
}
