/*
 * Represents the local Windows workstation as a device, using a process-wide singleton that reads
 * and writes an XML settings file. Project and image-set transfers work on folders under the cache
 * root, and each transfer writes a small registration text file that holds the path of the
 * installed data. Directory listings of those folders and registration files decide what counts as
 * installed. Per-user state (last project, auto reload, saved map extents and other settings)
 * lives under the current user's GARRALIA registry key, and the OEM type lives under the local
 * machine key. Two exception types are declared for the callers of these operations.
 */
using System;
using System.IO;
using GARRALIA.Util;
using System.Windows.Forms;
using System.Collections.Generic;
using GARRALIA.Util.Async;
using GARRALIA.Project;
using System.Xml;
using System.Linq;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace GARRALIA.FieldCast
{
    /// <summary>
    /// Exception type for a missing mobile license; it only forwards its message and inner
    /// exception to Exception.
    /// </summary>
    [Serializable]
    public class NoMobileLicensesAvaliableException : Exception
    {
        public NoMobileLicensesAvaliableException() { }
        public NoMobileLicensesAvaliableException(string message) : base(message) { }
        public NoMobileLicensesAvaliableException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Serialization constructor, so the exception can be rebuilt by a formatter that uses the
        /// Serializable attribute.
        /// </summary>
        protected NoMobileLicensesAvaliableException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exception type for software that is running on the device; like the type above, it adds no
    /// data of its own.
    /// </summary>
    [Serializable]
    public class SoftwareRunningOnDeviceException : Exception
    {
        public SoftwareRunningOnDeviceException() { }
        public SoftwareRunningOnDeviceException(string message) : base(message) { }
        public SoftwareRunningOnDeviceException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Serialization constructor, needed for the same reason as in the exception above.
        /// </summary>
        protected SoftwareRunningOnDeviceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public sealed class PCDevice : Device
    {
        /// <summary>
        /// Lazily created single instance; it is read and written only inside the lock in Instance.
        /// </summary>
        private static PCDevice _instance = null;
        private static readonly object _padLock = new object();
        /// <summary>
        /// Path of the persisted device settings; the constructor reads it and Save overwrites it.
        /// </summary>
        private static readonly string SAVE_FILE_NAME = Configuration.Instance.AppSettings + "LocalDeviceConfig.xml";
        private const int RASTER_THRESHOLD_MULTIPLIER_A = 750;
        private const int RASTER_THRESHOLD_MULTIPLIER_B = 1250;
        private const int RASTER_THRESHOLD_MULTIPLIER_C = 1500;

        /// <summary>
        /// Private so that Instance is the only way to build the device. Fields are set to defaults
        /// first, so any values Load restores from the settings file replace them.
        /// </summary>
        private PCDevice()
        {
            // Setup the Device with default values.
            // Use Configuration and Environment properties to figure out paths...
            _applicationDataLocation = Configuration.Instance.CacheRoot;
            // The trailing separator matters because other code appends file names to these
            // folders.
            _projectFilesLocation = Path.Combine(Configuration.Instance.CacheRoot, "TabletCache", "Projects") + Path.DirectorySeparatorChar;
            _imageFilesLocation = Path.Combine(Configuration.Instance.CacheRoot, "TabletCache", "Imagery") + Path.DirectorySeparatorChar;
            _deviceType = DeviceType.WindowsXP;
            _deviceInfo = DeviceInfo.CreateDeviceInfo(DeviceType.WindowsXP);
            // A new identifier on every construction, kept only if Load does not replace it from
            // the saved file.
            _deviceID = Guid.NewGuid();
            _deviceName = Environment.MachineName;

            if (File.Exists(SAVE_FILE_NAME))
            {
                XmlDocument xml = new XmlDocument();

                xml.Load(SAVE_FILE_NAME);

                // SelectSingleNode on the document selects the root element, so the file must have
                // Device as its root, which is how Save writes it.
                Load((XmlElement)xml.SelectSingleNode("Device"));
            }

            // Writes the settings back at once, so the file exists after the first start and any
            // defaults just chosen are persisted.
            Save();
        }

        /// <summary>
        /// Every read takes the lock, so concurrent first calls cannot build two devices or save
        /// the settings file twice.
        /// </summary>
        public static PCDevice Instance
        {
            get
            {
                // lock on an object which is not shared...
                lock (_padLock)
                {
                    if (_instance == null)
                    {
                        _instance = new PCDevice();
                    }
                    return _instance;
                }
            }
        }

        public override string CpeProgramFilesInstallLocation
        {
            get { return GARRALIA.Util.Configuration.Instance.BinFolder; }
        }

        public override string FullyQualifiedName
        {
            // For example, machine PC1 with stored name PC1 and user user1 gives "PC1 (PC1)
            // Environment User: user1".
            get { return Environment.MachineName + " (" + _deviceName + ") Environment User: " + Environment.UserName; }
        }

        public override bool IsCurrentlyAccessible
        {
            get { return true; }
        }

        public override string DeviceTypeString
        {
            get { return "Windows"; }
            // The setter ignores assignments, so the type string always reads Windows.
            set { }
        }

        /// <summary>
        /// Scans all processes on every read, so the cost grows with the process count.
        /// </summary>
        public override bool SoftwareIsRunning
        {
            get
            {
                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                {
                    // ProcessName has no extension, so the configured executable path is reduced
                    // the same way; "C:\bin\Foo.exe" becomes "Foo", compared without regard to
                    // case.
                    if (p.ProcessName.Equals(Path.GetFileNameWithoutExtension(Configuration.Instance.PcPlatformExe), StringComparison.CurrentCultureIgnoreCase))
                        return true;
                }

                return false;
            }
        }

        public override string InstalledSoftwareVersion
        {
            get { throw new NotSupportedException("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Only checks that the configured executable file exists; its version is not checked.
        /// </summary>
        public override bool SoftwareInstalled
        {
            get
            {
                string exe = Configuration.Instance.PcPlatformExe;

                return File.Exists(exe);
            }
        }

        /// <summary>
        /// Brings a project that lives in the device project folder back into the workstation's
        /// Retrieve directory and returns the reloaded, retrieved model.
        /// </summary>
        protected override ProjectModel CopyProjectToCacheImp(AsyncMethodWrapperHandle<ProjectModel, ProjectModel> asyncHandle, ProjectModel project)
        {

            // The project is on the workstation either in Proposed and if it isn't edited maybe (via a server sync) in Retrieved.
            // Copy them out to the cache...
            string source = Path.Combine(_projectFilesLocation, project.CPName);
            ProjectController pEditor = new ProjectController(project);

            pEditor.CreateProjectDirectories();
            // The whole device copy, including its Project.xml, lands in the Retrieve directory
            // first.
            FileSystem.CopyDirectory(source, pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve));

            // If the copied definition is present, the project is reopened from it so that changes
            // made on the device win. It is then deleted so that Retrieve holds only data files.
            if (File.Exists(Path.Combine(pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml")))
            {
                project = ProjectModel.Open(Path.Combine(pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml"));
                File.Delete(Path.Combine(pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml"));
            }

            if (Directory.Exists(Path.Combine(pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$Pictures")))
            {
                // Failing to remove the temporary pictures folder is logged and does not stop the
                // retrieval.
                try { Directory.Delete(Path.Combine(pEditor.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$Pictures"), true); }
                catch (Exception e) { Logger.LogError("Could not clean up $$$Pictures", e); }
            }

            project.IsRetrieved = true;
            project.RetrievedDateTime = DateTime.Now;

            // A new controller is built because project may now be a different model object than
            // the one passed in.
            pEditor = new ProjectController(project);
            pEditor.Save();

            return project;
        }

        /// <summary>
        /// Installs a project into the device project folder. It rejects duplicates, copies the
        /// right stage of the project, registers it, installs its fonts and marks it downloaded.
        /// </summary>
        protected override VoidType CopyProjectFromCacheImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> asyncHandle, ProjectModel project)
        {
            ProjectController pEditor = new ProjectController(project);

            // On windows, we don't actually copy the source files off of the device like we do on a handheld.
            // We still create the Device directory though so that users can use Windows like a mobile device to
            // check the project... the source files remain in their portable project directory.
            if (Projects.Where(p => project.CPName.ToLower() == p.CPName.ToLower()).Count() > 0)
            {
                throw new ProjectOnDeviceException("Project: " + project.CPName + " is already on this computer.");
            }

            if (Directory.Exists(_projectFilesLocation))
            {
                foreach (string p in Directory.GetDirectories(_projectFilesLocation))
                {
                    // Second check on raw folder names, which also covers folders that hold no
                    // Project.xml.
                    if (p.Trim("/\\".ToCharArray()).Substring(p.Trim("/\\".ToCharArray()).LastIndexOfAny("/\\".ToCharArray())) == project.CPName)
                    {
                        throw new ProjectOnDeviceException("Project: " + project.CPName + " is already on this computer.");
                    }
                }
            }

            string targetDir = Path.Combine(_projectFilesLocation, project.CPName);

            // which directory do we copy from? if it's not retrieved then we copy the ProjectPath.  if it is retrieved we copy that directory
            string source = pEditor.GetDirectory(project.IsRetrieved ? (project.IsPostProcessed ? GeoDbProjectDirectory.PostProcess : GeoDbProjectDirectory.Retrieve) : GeoDbProjectDirectory.Export);

            if (!Directory.Exists(source))
            {
                throw new Exception("Project source: " + source + " not found.");
            }
            FileSystem.CopyDirectory(source, targetDir);


            if (!Directory.Exists(Path.GetDirectoryName(ProjectRegFileName(project.CPName))))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ProjectRegFileName(project.CPName)));
            }

            // The registration file's whole content is the installed folder path; RemoveProjectImp
            // deletes this same file.
            System.IO.File.WriteAllText(ProjectRegFileName(project.CPName), targetDir);

            // Install the fonts for the project...
            if (Directory.Exists(Path.Combine(targetDir, pEditor.FontsSubDirectory)))
            {
                foreach (string font in Directory.GetFiles(Path.Combine(targetDir, pEditor.FontsSubDirectory)))
                {
                    // Fonts already in the fonts directory under the same file name are skipped. A
                    // failed install is logged and the project install continues.
                    if (!File.Exists(_deviceInfo.FontsDirectory + Path.GetFileName(font)))
                    {
                        try
                        {
                            this.InstallFont(font);
                        }
                        catch (Exception e)
                        {
                            Logger.LogError("Could not install font: " + font, e);
                        }
                    }
                }
            }

            // we could actually download this project from a server or stage mode.
            project.DownloadedDeviceID = _deviceID;
            project.IsDownloaded = true;
            project.DownloadedDateTime = DateTime.Now;

            // Saving before the copy below means the definition placed in the device folder
            // already carries the download flags.
            pEditor.Save();

            File.Copy(pEditor.ProjectDefinitionPath, Path.Combine(targetDir, Path.GetFileName(pEditor.ProjectDefinitionPath)), true);

            // Stored saved map extents are cleared so the newly installed project does not open at
            // the previous project's view, and AutoReload asks for it to be loaded.
            LastProjectName = project.CPName;
            CleanRegistry(CleanRegistryFlags.ProjectExtents);
            AutoReload = true;

            return VoidType.Value;
        }

        /// <summary>
        /// Deletes the installed folder and registration file when they exist; a project that is
        /// not installed completes without error.
        /// </summary>
        protected override VoidType RemoveProjectImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> asyncHandle, ProjectModel project)
        {
            if (Directory.Exists(_projectFilesLocation) && Directory.Exists(Path.Combine(_projectFilesLocation, project.CPName)))
            {
                Directory.Delete(Path.Combine(_projectFilesLocation, project.CPName), true);
            }
            if (File.Exists(ProjectRegFileName(project.CPName)))
                File.Delete(ProjectRegFileName(project.CPName));

            // LastProjectName can be null, which Equals treats as no match, so extents are kept.
            if (project.CPName.Equals(LastProjectName, StringComparison.CurrentCultureIgnoreCase))
            {
                CleanRegistry(CleanRegistryFlags.ProjectExtents);
            }

            return VoidType.Value;
        }

        protected override ImageSet GetImageSetImp(AsyncMethodWrapperHandle<ImageSet, string> asyncHandle, string imageSet)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Installs an image set into the imagery folder and writes its registration text file.
        /// </summary>
        protected override VoidType PutImageSetImp(AsyncMethodWrapperHandle<VoidType, ImageSet> asyncHandle, ImageSet imageSet)
        {
            if (!imageSet.IsValid)
                throw new ArgumentException("Invalid image set.");

            // HasImageSet with false finds either a registration file or a folder, so a leftover
            // of either blocks the install.
            if (HasImageSet(imageSet.Name, false))
                throw new ImageSetOnDeviceException("Image set already exists.");

            FileSystem.CopyDirectory(imageSet.Path, Path.Combine(ImageFilesLocation, imageSet.Name));

            // Calls the image set's own Perist before registration, once the copy is in place.
            imageSet.Perist();

            // The registration setting is joined by plain concatenation, and backslashes are
            // turned into the platform separator.
            if (!Directory.Exists((_applicationDataLocation + _deviceInfo.DirectoryImagesetsRegistration).Replace('\\', Path.DirectorySeparatorChar)))
                Directory.CreateDirectory((_applicationDataLocation + _deviceInfo.DirectoryImagesetsRegistration).Replace('\\', Path.DirectorySeparatorChar));

            string fileName = (_applicationDataLocation + _deviceInfo.DirectoryImagesetsRegistration + imageSet.Name + ".txt").Replace('\\', Path.DirectorySeparatorChar);

            // wire up the master set because it needs to just be there
            if (File.Exists(Path.Combine(imageSet.Path, "Master.set")))
                File.WriteAllText(fileName, Path.Combine(ImageFilesLocation, imageSet.Name, "Master.set"));
            else
                File.WriteAllText(fileName, Path.Combine(ImageFilesLocation, imageSet.Name, imageSet.Name + ".set"));

            return VoidType.Value;
        }

        /// <summary>
        /// Deletes an image set's folder and registration file; either one may already be missing.
        /// </summary>
        protected override VoidType RemoveImageSetImp(AsyncMethodWrapperHandle<VoidType, string> asyncHandle, string imageSetName)
        {
            bool found = false;

            // No existence check here, so Directory.GetDirectories throws if the imagery folder is
            // absent.
            foreach (string d in Directory.GetDirectories(_imageFilesLocation))
            {
                if (Path.GetFileName(d).Equals(imageSetName, StringComparison.CurrentCultureIgnoreCase))
                {
                    found = true;
                }
            }

            if (found)
            {
                Directory.Delete(Path.Combine(_imageFilesLocation, imageSetName), true);
            }

            // Leading backslashes are trimmed so that Path.Combine does not treat the setting as
            // rooted and drop ApplicationDataLocation.
            string fileNameSpec = Path.Combine(Path.Combine(_applicationDataLocation, _deviceInfo.DirectoryImagesetsRegistration.TrimStart("\\".ToCharArray()).Replace('\\', Path.DirectorySeparatorChar)), imageSetName + ".txt");

            if (File.Exists(fileNameSpec))
            {
                File.Delete(fileNameSpec);
            }

            return VoidType.Value;
        }

        public override IEnumerable<ProjectModel> Projects
        {
            get { return GetProjects(DeviceProjectListType.All); }
        }


        /// <summary>
        /// Builds the list from every subfolder of the project folder that has a Project.xml.
        /// Folders without one are skipped silently, and an absent project folder gives an empty
        /// list.
        /// </summary>
        public override IEnumerable<ProjectModel> GetProjects(DeviceProjectListType type)
        {
            List<ProjectModel> projects = new List<ProjectModel>();

            if (!Directory.Exists(ProjectFilesLocation))
            {
                return projects;
            }

            string fileSpec;

            ProjectModel project;
            ProjectController pEditor;

            foreach (string d in Directory.GetDirectories(ProjectFilesLocation))
            {
                fileSpec = Path.Combine(d, "Project.xml");

                if (File.Exists(fileSpec))
                {
                    project = ProjectModel.Open(fileSpec);
                    pEditor = new ProjectController(project);
                    // The project is saved through its controller even when the filter below then
                    // skips it.
                    pEditor.Save();

                    // Local drops remote projects and Remote drops local ones; All and
                    // DownloadedDateDescending keep every project.
                    if (type == DeviceProjectListType.Local && project.IsRemote)
                        continue;

                    if (type == DeviceProjectListType.Remote && !project.IsRemote)
                        continue;

                    pEditor.Save();
                    projects.Add(project);
                }
            }

            // For example, downloads on the 3rd and on the 5th come out with the 5th first; other
            // list types keep directory order.
            return type == DeviceProjectListType.DownloadedDateDescending ? projects.OrderByDescending(p => p.DownloadedDateTime).ToList() : projects;
        }

        /// <summary>
        /// With true, only registered sets whose registration points inside the imagery folder
        /// count. With false, a registration file or a folder alone is enough.
        /// </summary>
        public override bool HasImageSet(string imageSetName, bool searchCdiImagesetsOnly)
        {
            if (searchCdiImagesetsOnly)
            {
                foreach (string s in ImageSets)
                {
                    if (s.Equals(imageSetName, StringComparison.CurrentCultureIgnoreCase))
                        return true;
                }

                return false;
            }
            else
            {
                // if the imageset registration file is there, it's in...
                if (File.Exists(Path.Combine((ApplicationDataLocation + _deviceInfo.DirectoryImagesetsRegistration).Replace('\\', Path.DirectorySeparatorChar), imageSetName + ".txt")))
                    return true;

                // if we have a folder for the imageset
                if (Directory.Exists(Path.Combine(this.ImageFilesLocation, imageSetName)))
                    return true;
                else //we don't have a folder and don't have a registration file...
                    return false;
            }
        }

        /// <summary>
        /// Lists image-set names from registration file names, without extension. A file counts
        /// only when its content, the registered path, starts with ImageFilesLocation.
        /// </summary>
        public override List<string> ImageSets
        {
            get
            {
                List<string> imageSets = new List<string>();

                // The leading backslash is trimmed for the same Path.Combine reason as in
                // RemoveImageSetImp.
                string dirSpec = Path.Combine(ApplicationDataLocation, _deviceInfo.DirectoryImagesetsRegistration.TrimStart("\\".ToCharArray()).Replace('\\', Path.DirectorySeparatorChar));
                if (!Directory.Exists(dirSpec))
                    return imageSets;

                string impFileSpec;

                foreach (string file in Directory.GetFiles(dirSpec))
                {
                    impFileSpec = File.ReadAllText(file);

                    if (impFileSpec.StartsWith(this.ImageFilesLocation))
                        imageSets.Add(Path.GetFileNameWithoutExtension(file));
                }

                return imageSets;
            }
        }

        /// <summary>
        /// Case-insensitive match on folder names alone; a folder without Project.xml still counts.
        /// </summary>
        public override bool HasProjectDirectory(string projectName)
        {
            if (!Directory.Exists(ProjectFilesLocation))
            {
                return false;
            }

            foreach (string d in Directory.GetDirectories(ProjectFilesLocation))
            {
                if (Path.GetFileName(d).Equals(projectName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Installing software is a no-op on this device and completes at once.
        /// </summary>
        protected override VoidType InstallSoftwareImp(AsyncMethodWrapperHandle<VoidType, VoidType> asyncHandle, VoidType nothing)
        {
            return VoidType.Value;
        }

        public override void InstallFont(string path)
        {
            // Plain concatenation, so FontsDirectory must end with a separator.
            string dest = _deviceInfo.FontsDirectory + Path.GetFileName(path);

            // Skips copying a file onto itself (case-insensitive after trimming); otherwise an
            // existing font of that name is overwritten.
            if (path.ToUpper().Trim() != dest.ToUpper().Trim())
            {
                File.Copy(path, dest, true);
            }
        }

        /// <summary>
        /// Both overloads report that nothing was removed, and the second gives an empty error
        /// list.
        /// </summary>
        public override bool RemoveSoftware()
        {
            return false;
        }

        public override bool RemoveSoftware(out string[] errorFiles)
        {
            errorFiles = new string[0];
            return false;
        }

        /// <summary>
        /// Removes each project through the RemoveProject wrapper, then deletes the whole project
        /// and registration folders so that leftovers without Project.xml also go.
        /// </summary>
        public override void RemoveAllProjects()
        {
            foreach (ProjectModel project in GetProjects(DeviceProjectListType.All))
                RemoveProject.Invoke(project);

            if (Directory.Exists(_projectFilesLocation))
            {
                Directory.Delete(_projectFilesLocation, true);
            }
            if (Directory.Exists(Path.Combine(ApplicationDataLocation, _deviceInfo.DirectoryProjectRegistration)))
            {
                Directory.Delete(Path.Combine(ApplicationDataLocation, _deviceInfo.DirectoryProjectRegistration), true);
            }
            // old version custom imageset files directory
            if (Directory.Exists(Path.Combine(ApplicationDataLocation, _deviceInfo.DirectoryCdiRegistration)))
            {
                Directory.Delete(Path.Combine(ApplicationDataLocation, _deviceInfo.DirectoryCdiRegistration), true);
            }
        }

        /// <summary>
        /// Each image-set folder and its registration file are removed on their own, and failures
        /// are logged so the loop goes on to the next set.
        /// </summary>
        public override void RemoveImagery()
        {
            foreach (string dir in Directory.GetDirectories(ImageFilesLocation))
            {
                try { Directory.Delete(Path.Combine(ImageFilesLocation, dir), true); }
                catch (Exception e) { Logger.LogError("Could not remove imageset directory: " + dir, e); }

                try
                {
                    // Both slash kinds are trimmed so that Path.Combine keeps the application data
                    // root.
                    string fileSpec = Path.Combine(Path.Combine(_applicationDataLocation, _deviceInfo.DirectoryImagesetsRegistration.TrimStart("\\/".ToCharArray())), Path.GetFileName(dir) + ".txt");

                    if (File.Exists(fileSpec))
                        File.Delete(fileSpec);
                }
                catch (Exception e) { Logger.LogError("Could not remove imageset registration file: " + dir, e); }
            }
        }

        /// <summary>
        /// Each set flag deletes the matching subtree under the current user's GARRALIA key.
        /// Opening first and then closing avoids DeleteSubKeyTree throwing for a key that does not
        /// exist.
        /// </summary>
        public override void CleanRegistry(CleanRegistryFlags options)
        {
            RegistryKey key;

            // pretty lame, but formatted nicely
            if (options.HasFlag(CleanRegistryFlags.DontShow))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Don't Show")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Don't Show");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.FileDialogs))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\File Dialogs")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\File Dialogs");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.GPS))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\GPS")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\GPS");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.Navigation))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Navigation")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Navigation");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.Offset))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Offset")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Offset");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.Options))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Options")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Options");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.Persistence))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Persistence");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.Units))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Units")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Units");
                }
            }

            if (options.HasFlag(CleanRegistryFlags.UserID))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\UserID")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\UserID");
                }
            }

            // Opened writable because only three values are deleted. If Persistence was deleted
            // above, the key is null and this step does nothing.
            if (options.HasFlag(CleanRegistryFlags.ProjectExtents))
            {
                key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence", true);

                if (key != null)
                {
                    // Passing false makes DeleteValue ignore values that are already absent.
                    key.DeleteValue("Top Left Latitude", false);
                    key.DeleteValue("Top Left Longitude", false);
                    key.DeleteValue("Zoom", false);
                    key.Close();
                }
            }

            // Checked last, so it removes whatever the earlier flags left.
            if (options.HasFlag(CleanRegistryFlags.All))
            {
                if ((key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA")) != null)
                {
                    key.Close();
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA");
                }
            }

            // Flush asks for the deletions to be written to the registry store now.
            Registry.CurrentUser.Flush();
        }

        /// <summary>
        /// Read from and written to the Persistence key. The getter returns null when the key or
        /// the value is missing.
        /// </summary>
        public override string LastProjectName
        {
            get
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence");

                if (key == null)
                    return null;

                return (string)key.GetValue("Project Name", null);
            }
            set
            {
                // CreateSubKey opens the key, creating it if needed, so the setter works on a
                // fresh profile.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\GARRALIA\Persistence");

                // An unchanged name, compared case-insensitively, writes nothing, so Project Role
                // is kept. A new name also resets Project Role to empty.
                if (value != null && value.Equals((string)key.GetValue("Project Name", null), StringComparison.CurrentCultureIgnoreCase))
                    return;

                // Null is stored as an empty string, which the getter then returns as "" rather
                // than null.
                if (value == null)
                    value = "";

                key.SetValue("Project Name", value);
                key.SetValue("Project Role", "");

                key.Close();
            }
        }

        public override OEMType OEMVersion
        {
            get
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\GARRALIA\OEM");

                if (key == null)
                    return OEMType.Unknown;

                // A string value is parsed as an enum name; any other value is unboxed straight to
                // OEMType, and a missing value throws here.
                object version = key.GetValue("Version", null);
                if (version is string)
                    return (OEMType)Enum.Parse(typeof(OEMType), (string)version);
                return (OEMType)version;
            }
            // Writes to the local machine hive, so it needs rights to that hive. An enum passed to
            // SetValue is not an int, so it is stored as its name string, which the getter's parse
            // branch reads back.
            set
            {
                RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\GARRALIA\OEM");

                key.SetValue("Version", value);

                key.Close();
            }
        }

        public override bool AutoReload
        {
            get
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence");

                if (key == null)
                    return false;

                // The stored DWORD or numeric string is converted to a number; a missing value
                // reads as zero.
                return (Convert.ToInt64(key.GetValue("Auto Reload", null)) != 0);
            }
            set
            {
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\GARRALIA\Persistence");

                // Written with the DWord kind so the value is stored as a DWORD.
                key.SetValue("Auto Reload", (value ? 1 : 0), RegistryValueKind.DWord);
                
                key.Close();
            }
        }

        public override int InstalledBuild
        {
            get { return GARRALIA.Util.Configuration.Instance.Build; }
        }

        public override string UserName
        {
            get { return Environment.UserName; }
        }

        /// <summary>
        /// The base Save builds the element that becomes the document root. StreamWriter truncates
        /// any existing file before the XML is written.
        /// </summary>
        public override void Save()
        {
            XmlDocument xml = new XmlDocument();

            xml.AppendChild(this.Save(xml));

            using (StreamWriter file = new StreamWriter(SAVE_FILE_NAME))
            {
                xml.Save(file);
            }
        }

        

        /// <summary>
        /// Launches the configured executable after checking that it exists; the call returns as
        /// soon as the process has started.
        /// </summary>
        public void StartSoftware(string projectRegFilePath, string imageRegFilePath, string roleName)
        {
            if (!SoftwareInstalled)
            {
                throw new InvalidOperationException("Software is not installed, cannot start " + Configuration.OEM.TabletName + ".");
            }

            // Only the file name of the project registration file is passed, while the image
            // registration path is passed whole. For ("C:\reg\P1.txt", "", "Admin") the result is
            // "P1.txt" in quotes, two spaces, then "Admin" in quotes.
            string parameters = QuoteArgument(Path.GetFileName(projectRegFilePath)) + " " + QuoteArgument(imageRegFilePath) + " " + QuoteArgument(roleName);


            // Trim removes only outer spaces left by empty arguments; inner gaps stay.
            System.Diagnostics.Process.Start(Configuration.Instance.PcPlatformExe, parameters.Trim());
        }

        /// <summary>
        /// Wraps the text in double quotes; null or empty input is returned as it is, so no empty
        /// quoted argument is produced.
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            if (string.IsNullOrEmpty(argument))
                return argument;

            return "\"" + argument + "\"";
        }

        /// <summary>
        /// Only checks the form of the path: it must be rooted and hold no invalid path characters.
        /// Whether the folder exists is not checked.
        /// </summary>
        public override bool IsValidFolderPath(string path)
        {
            if (!Path.IsPathRooted(path))
                return false;

            if (path.IndexOfAny(Path.InvalidPathChars) >= 0)
                return false;

            return true;
        }
    }
}
