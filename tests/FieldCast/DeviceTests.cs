/*
 * Moves projects between a per-test cache folder and two kinds of device: the local PCDevice and a
 * RapiDevice whose storage is the folder named by RAPI_DEVICE_FOLDER. The constructor sets
 * Configuration's CacheRoot and ProjectCacheDirectory and the environment variable before each
 * test. NewProject saves a project with one Survey.gdb in its Export folder, and DeviceFile builds
 * paths inside the handheld's Files folder. Tests compare Survey.gdb's text to tell which side's
 * copy they are reading. Dispose removes the device folder and resets the cache directory.
 */
using System;
using System.IO;
using System.Linq;
using GARRALIA.FieldCast;
using GARRALIA.Project;
using GARRALIA.Util;
using OpenNETCF.Desktop.Communication;
using Xunit;

namespace GARRALIA.Tests.FieldCast
{
    /// <summary>
    /// Projects go from a cache folder the test makes to the local PC device and to the RAPI stand-in's
    /// device folder (RAPI_DEVICE_FOLDER), and back. The device counts as plugged in while its folder exists.
    /// </summary>
    [Collection("ProjectCache")]
    public class DeviceTests : IDisposable
    {
        // PCDevice is a singleton that takes its folders from CacheRoot once, so every test uses this root.
        static readonly string Root = Path.Combine(Path.GetTempPath(), "garralia-fieldcast-tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This test's project cache: a fresh GUID-named folder under Root, also set as
        /// ProjectCacheDirectory.
        /// </summary>
        readonly string _cache;
        /// <summary>
        /// The handheld's storage root; it is not created here, so each RAPI test creates it to
        /// plug the handheld in.
        /// </summary>
        readonly string _device;

        public DeviceTests()
        {
            // Initialize can throw InvalidOperationException when another test initializes
            // Configuration between the check and the call; it is ignored because Configuration is
            // set up either way.
            try
            {
                if (!Configuration.Initialized)
                    Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            }
            catch (InvalidOperationException)
            {
            }
            Configuration.Instance.CacheRoot = Root;
            _cache = Path.Combine(Root, "Cache-" + Guid.NewGuid().ToString("N"));
            Configuration.Instance.ProjectCacheDirectory = _cache;
            _device = Path.Combine(Root, "Device-" + Guid.NewGuid().ToString("N"));
            // The variable is process-wide, so each test points it at its own device folder.
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _device);
        }

        public void Dispose()
        {
            // Unplug, so that the next test's handheld is seen as another device.
            if (Directory.Exists(_device))
                Directory.Delete(_device, true);
            // The cache folder is this test's; later tests take theirs from CacheRoot again.
            Configuration.Instance.ProjectCacheDirectory = null;
            // Confirms the folder's removal really unplugs the handheld as the RAPI layer sees it;
            // skipped when RapiHook was never initialized.
            if (RapiHook.IsInitialized)
                Assert.False(RapiHook.Rapi.DevicePresent);
        }

        ProjectModel NewProject(string data = "exported")
        {
            // The first constructor argument gets six GUID characters so that projects from
            // different tests do not collide in the shared folders.
            var model = new ProjectModel("Survey" + Guid.NewGuid().ToString("N").Substring(0, 6), _cache) { Name = "Survey" };
            var controller = new ProjectController(model, _cache);
            controller.CreateProjectDirectories();
            File.WriteAllText(Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Export), "Survey.gdb"), data);
            controller.Save();
            return model;
        }

        string DeviceFile(params string[] parts)
        {
            // For example, DeviceFile("GARRALIAData", cp, "Survey.gdb") gives
            // _device\Files\GARRALIAData\cp\Survey.gdb; with no parts it gives _device\Files
            // itself.
            return Path.Combine(new[] { _device, "Files" }.Concat(parts).ToArray());
        }

        [Fact]
        public void PcDevice_DownloadRetrieveAndRemoveProject()
        {
            var model = NewProject();
            var pc = PCDevice.Instance;

            pc.CopyProjectFromCache.Invoke(model);
            var onDevice = Path.Combine(pc.ProjectFilesLocation, model.CPName);
            Assert.Equal("exported", File.ReadAllText(Path.Combine(onDevice, "Survey.gdb")));
            // The registration file's content is the project's folder on the PC device.
            Assert.Equal(onDevice, File.ReadAllText(pc.ProjectRegFileName(model.CPName)));
            Assert.True(ProjectModel.Open(model.ID, _cache).IsDownloaded);
            Assert.Equal(model.CPName, pc.LastProjectName);
            // A second download of a project already on the device is refused.
            Assert.Throws<ProjectOnDeviceException>(() => pc.CopyProjectFromCache.Invoke(model));

            File.WriteAllText(Path.Combine(onDevice, "Survey.gdb"), "edited in the field");
            // Retrieval starts from the device's own listing of the project, found by ID, not from
            // the original model.
            var back = pc.CopyProjectToCache.Invoke(pc.GetProjects(DeviceProjectListType.All).Single(p => p.ID == model.ID));
            var retrieved = new ProjectController(back, _cache).GetDirectory(GeoDbProjectDirectory.Retrieve);
            Assert.Equal("edited in the field", File.ReadAllText(Path.Combine(retrieved, "Survey.gdb")));
            // Retrieval copies the data but leaves Project.xml out of the Retrieve folder.
            Assert.False(File.Exists(Path.Combine(retrieved, "Project.xml")));
            Assert.True(ProjectModel.Open(model.ID, _cache).IsRetrieved);

            pc.RemoveProject.Invoke(back);
            Assert.False(pc.HasProjectDirectory(model.CPName));
            Assert.False(File.Exists(pc.ProjectRegFileName(model.CPName)));
        }

        [Fact]
        public void RapiDevice_DownloadListStatusAndRetrieve()
        {
            Directory.CreateDirectory(_device);
            var model = NewProject();
            // The callback names the newly found device "Handheld"; the DeviceList lookup below
            // expects that name.
            var device = RapiDevice.GetAttached(d => { d.Name = "Handheld"; return true; });
            Assert.Equal(DeviceType.WindowsMobile6, device.DeviceType);

            device.CopyProjectFromCache.Invoke(model);
            Assert.Equal("exported", File.ReadAllText(DeviceFile("GARRALIAData", model.CPName, "Survey.gdb")));
            // Unlike on the PC, Project.xml goes along with the data, and the registration is a
            // .txt under Application Data.
            Assert.True(File.Exists(DeviceFile("GARRALIAData", model.CPName, "Project.xml")));
            Assert.True(File.Exists(DeviceFile("Application Data", "GARRALIA", "DatasetsV2", "Projects", model.CPName + ".txt")));
            Assert.Equal(model.CPName, device.LastProjectName);
            Assert.True(device.AutoReload);
            Assert.Throws<ProjectOnDeviceException>(() => device.CopyProjectFromCache.Invoke(model));

            // The device list is saved on this machine and read back, the PC first.
            var devices = DeviceList.GetDevices();
            Assert.IsType<PCDevice>(devices[0]);
            Assert.Equal("Handheld", devices[device.DeviceID].Name);
            Assert.True(devices[device.DeviceID].IsCurrentlyAccessible);

            // Unplugged and plugged in again, the handheld is known by the config file written on it.
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _device + "-unplugged");
            // A RAPI_DEVICE_FOLDER that does not exist makes GetAttached find no device.
            Assert.Null(RapiDevice.GetAttached(null));
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", _device);
            // Pointed back at the same folder, GetAttached returns the same DeviceID, read from
            // the config file on the device.
            Assert.Equal(device.DeviceID, RapiDevice.GetAttached(null).DeviceID);

            // Single holds because this device folder is new and has only this one project.
            var status = device.GetProjects(DeviceProjectListType.All).Single();
            Assert.True(status.IsDownloaded);
            Assert.Equal(device.DeviceID, status.DownloadedDeviceID);

            File.WriteAllText(DeviceFile("GARRALIAData", model.CPName, "Survey.gdb"), "edited in the field");
            var back = device.CopyProjectToCache.Invoke(status);
            var retrieved = new ProjectController(back, _cache).GetDirectory(GeoDbProjectDirectory.Retrieve);
            Assert.Equal("edited in the field", File.ReadAllText(Path.Combine(retrieved, "Survey.gdb")));
            Assert.True(ProjectModel.Open(model.ID, _cache).IsRetrieved);
        }

        /// <summary>
        /// A handheld that never had a brand or a download set reads the first brand and no auto reload.
        /// </summary>
        [Fact]
        public void RapiDevice_FreshDevice_ReadsTheFirstBrandAndNoAutoReload()
        {
            Directory.CreateDirectory(_device);
            var device = RapiDevice.GetAttached(d => true);

            Assert.Equal(OEMType.MidaLia, device.OEMVersion);
            Assert.False(device.AutoReload);
        }

        [Fact]
        public void RapiDevice_CleanRemovesProjectsSoftwareAndSettings()
        {
            Directory.CreateDirectory(_device);
            var platforms = Path.Combine(Root, "Mobile");
            // A platform folder whose contents.xml declares a Start Menu shortcut gives
            // CleanDevice a shortcut to remove; the test then writes Field.lnk where the asserts
            // expect it on the device.
            Directory.CreateDirectory(Path.Combine(platforms, "Windows Mobile 6"));
            File.WriteAllText(Path.Combine(platforms, "Windows Mobile 6", "contents.xml"),
                @"<contents><shortcut path=""%StartMenu%\Field.lnk"" target=""%ProgramFiles%\GARRALIA\MidaLiaCe\MidaLiaCE.exe"" /></contents>");
            Configuration.Instance.MobilePlatformsDirectory = platforms;
            var device = RapiDevice.GetAttached(d => true);
            var model = NewProject();
            device.CopyProjectFromCache.Invoke(model);
            File.WriteAllText(DeviceFile("Windows", "Start Menu", "Programs", "Field.lnk"), "shortcut");

            // The device is cleaned first, then every registry setting; the asserts cover
            // projects, data folder, registration, program folder, shortcut and last project name.
            device.CleanDevice();
            device.CleanRegistry(Device.CleanRegistryFlags.All);

            Assert.Empty(device.GetProjects(DeviceProjectListType.All));
            Assert.False(Directory.Exists(DeviceFile("GARRALIAData")));
            Assert.False(File.Exists(DeviceFile("Application Data", "GARRALIA", "DatasetsV2", "Projects", model.CPName + ".txt")));
            Assert.False(Directory.Exists(DeviceFile("Program Files", "GARRALIA", "MidaLiaCE")));
            Assert.False(File.Exists(DeviceFile("Windows", "Start Menu", "Programs", "Field.lnk")));
            Assert.Null(device.LastProjectName);
        }

        [Fact]
        public void RapiDevice_FullDevice_DownloadFailsAndLeavesNoPartialProject()
        {
            Directory.CreateDirectory(_device);
            var device = RapiDevice.GetAttached(d => true);
            // Sums the bytes already under Files after attaching, so the capacity below is set
            // relative to what the device holds.
            var used = Directory.GetFiles(DeviceFile(), "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
            // Capacity is set to used + 100 bytes, so the 1000-byte Survey.gdb cannot fit: with
            // 5000 bytes used, StorageBytes=5100 leaves 100 free.
            File.WriteAllText(Path.Combine(_device, "Device.ini"), "StorageBytes=" + (used + 100));
            var model = NewProject(new string('x', 1000));

            // ThrowsAny accepts any exception type; only the message and the inner RAPIException
            // are checked.
            var e = Assert.ThrowsAny<Exception>(() => device.CopyProjectFromCache.Invoke(model));
            Assert.Equal("Error copying database to device.", e.Message);
            Assert.IsType<RAPIException>(e.InnerException);
            // The failed copy leaves no partial project folder, and the project stays not
            // downloaded.
            Assert.False(device.HasProjectDirectory(model.CPName));
            Assert.False(ProjectModel.Open(model.ID, _cache).IsDownloaded);
        }
    }
}
