/*
 * Checks the process-wide Configuration after its one-time setup: its folders, the PATH it
 * extends, and the refusal to initialize a second time.
 */
using System;
using System.IO;
using System.Linq;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class ConfigurationTests
    {
        [Fact]
        public void Initialize_WithoutRegistry_GivesUsableFolders()
        {
            // Each test calls this first so Configuration.Instance is ready whichever test runs
            // first.
            UtilTestSetup.EnsureConfigured();
            var config = Configuration.Instance;

            foreach (string dir in new[] { config.CacheRoot, config.LogDirectory, config.AppSettings })
            {
                Assert.True(Path.IsPathRooted(dir), dir);
                Assert.True(Directory.Exists(dir), dir);
                // Backslashes would show a path built with Windows separators on a system that
                // uses forward slashes.
                Assert.DoesNotContain('\\', dir);
            }
            // The trailing separator is trimmed so the prefix check also passes when CacheRoot
            // ends with one.
            Assert.StartsWith(config.CacheRoot.TrimEnd(Path.DirectorySeparatorChar), config.ProjectCacheDirectory);
            Assert.Equal("MidaLia", Configuration.OEM.ShortName);
        }

        [Fact]
        public void Initialize_KeepsOriginalPathEntriesSeparated()
        {
            UtilTestSetup.EnsureConfigured();
            string[] entries = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator);

            Assert.Contains(Configuration.Instance.BinSearchPath, entries);
            // At least one original entry must still resolve to a known executable, which fails if
            // the added entry was joined to its neighbour without a separator.
            Assert.Contains(entries, e => File.Exists(Path.Combine(e, "mono")) || File.Exists(Path.Combine(e, "cmd.exe")));
        }

        [Fact]
        public void Initialize_Twice_Throws()
        {
            UtilTestSetup.EnsureConfigured();
            // Configuration may be initialized only once per process, whatever software type is
            // passed.
            Assert.Throws<InvalidOperationException>(() => Configuration.Initialize(SoftwareType.Studio));
        }
    }
}
