/*
 * Checks packing a project from the configured project cache into a .crpc container and unpacking
 * it back, and that a zip without the container's ini is refused. The tests share the ProjectCache
 * collection because they use the real configured cache directory. The round-trip test deletes the
 * project folder in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Projects
{
    [Collection("ProjectCache")]
    public class RemoteProjectContainerTests
    {
        /// <summary>
        /// The container copies through the configured project cache, so this uses it as it is
        /// and removes the project folder afterwards.
        /// </summary>
        static string ConfiguredCache()
        {
            // Initialized and Initialize are not checked atomically, so a concurrent first call
            // can throw; the test then uses the instance the other caller made.
            try
            {
                if (!Configuration.Initialized)
                    Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            }
            catch (InvalidOperationException)
            {
                // Another test initialized it at the same moment.
            }
            // Created in case the configured cache folder does not exist yet.
            Directory.CreateDirectory(Configuration.Instance.ProjectCacheDirectory);
            return Configuration.Instance.ProjectCacheDirectory;
        }

        [Fact]
        public void PackProjectIntoCrpc_AndUnpackIt()
        {
            var cache = ConfiguredCache();
            var model = new ProjectModel("Survey", cache) { Name = "Survey" };
            var controller = new ProjectController(model);
            var crpc = Path.Combine(Path.GetTempPath(), "garralia-project-tests", Guid.NewGuid().ToString("N"), "out" + RemoteProjectContainer.CRPC_EXTENSION);
            try
            {
                controller.CreateProjectDirectories();
                File.WriteAllText(Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Export), "Survey.gdb"), "data");

                var container = new RemoteProjectContainer(crpc, RemoteProjectContainer.CrpcAddMode.Overwrite);
                container.CopyProjectFromCache.Invoke(model);
                // Copying the same project into the container a second time throws.
                Assert.Throws<InvalidOperationException>(() => container.CopyProjectFromCache.Invoke(model));
                // Removing the project from the cache shows that the unpack really restores it.
                Directory.Delete(controller.RootPath, true);

                var reopened = new RemoteProjectContainer(crpc);
                // Reopening reads the packed project list, which must hold exactly one project
                // with the same ID.
                var packed = reopened.Projects.Single();
                Assert.Equal(model.ID, packed.ID);
                reopened.CopyProjectToCache.Invoke(packed);

                Assert.Equal("data", File.ReadAllText(Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Export), "Survey.gdb")));
                // Opening by ID finds the restored project's metadata.
                Assert.Equal("Survey", ProjectModel.Open(model.ID, cache).CPName);
            }
            finally
            {
                if (Directory.Exists(controller.RootPath))
                    Directory.Delete(controller.RootPath, true);
            }
        }

        [Fact]
        public void ZipWithoutContainerIni_IsRejected()
        {
            var dir = Path.Combine(Path.GetTempPath(), "garralia-project-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "other.crpc");
            // A zip holding only one unrelated entry.
            new GARRALIA.Util.Zip.ZipFile(path).AddToZip(new byte[] { 1 }, "readme.txt");

            // The constructor itself rejects the file with InvalidDataException.
            Assert.Throws<InvalidDataException>(() => new RemoteProjectContainer(path));
        }
    }
}
