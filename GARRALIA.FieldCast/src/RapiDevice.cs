/*
 * Drives a Windows Mobile device from the desktop over RAPI. It recognises which configured device
 * is plugged in by a config file kept in the device's \Windows\ folder, and it installs or removes
 * the mobile software, projects, image sets and fonts. The static _attachedDeviceID ties instances
 * together: AttachedDeviceID fills it from the device, WriteConfigToDevice sets it, and Save
 * pushes config changes only while it matches. Device paths are written in English form and passed
 * through LocalizedPath before use. Long operations take an async handle, whose cancel flag and
 * progress callback are handed down as delegates to the recursive folder copy helpers.
 */
namespace GARRALIA.FieldCast
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using OpenNETCF.Desktop.Communication;
    using GARRALIA.Project;
    using GARRALIA.Util;
    using GARRALIA.Util.Async;

    /// <summary>
    /// Device reached over RAPI. Almost every device call runs inside WrapInRapi so that one
    /// connection is opened only when none exists, and is closed again only by the call that opened
    /// it.
    /// </summary>
    public class RapiDevice : Device
    {
        /// <summary>
        /// CONFIG_FILE_NAME joined with DEVICE_CONFIG_PATH gives the device-side identity file that
        /// AttachedDeviceID reads and WriteConfigToDevice writes. Both are static fields, not
        /// constants, so an assignment from elsewhere in the assembly changes every later lookup.
        /// </summary>
        internal static string CONFIG_FILE_NAME = "GARRALIA.config";
        internal static string DEVICE_CONFIG_PATH = @"\Windows\";
        /// <summary>
        /// Each English root ends in a backslash. LocalizedPath matches each one with and without
        /// that final backslash, and also as a prefix.
        /// </summary>
        internal static string ENGLISH_PROGRAM_FILES = @"\Program Files\";
        internal static string ENGLISH_START_PROGRAMS = @"\Windows\Start Menu\Programs\";
        internal static string ENGLISH_START_MENU = @"\Windows\Start Menu\";
        /// <summary>
        /// Relative to the Program Files root. Both CpeProgramFilesInstallLocation and
        /// RemoveSoftware append it after trimming its leading backslash.
        /// </summary>
        internal static string PROGRAM_FILES_SUBDIR = @"\GARRALIA\MidaLiaCE\";
        private const int RASTER_THRESHOLD_MULTIPLIER_A = 750;
        private const int RASTER_THRESHOLD_MULTIPLIER_B = 12500;
        private const int RASTER_THRESHOLD_MULTIPLIER_C = 1500;
        /// <summary>
        /// Process-wide flag, set once AttachedDeviceID has registered the status handler. It is
        /// never reset, so the handler stays registered for the life of the process.
        /// </summary>
        private static bool _callBacksSet = false;
        /// <summary>
        /// Guid.Empty means no configured device is known to be attached. AttachedDeviceID and
        /// WriteConfigToDevice write it. The status handler clears it, and so does AttachedDeviceID
        /// when no device is present. Save reads it. It is static, so every instance sees the same
        /// value.
        /// </summary>
        internal static Guid _attachedDeviceID = Guid.Empty;

        /// <summary>
        /// Runs on every device status change but acts only on removal. Clearing the cache forces
        /// the next AttachedDeviceID call to read the config of whatever device is plugged in next.
        /// On arrival it leaves the cached ID alone.
        /// </summary>
        private static void Rapi_RAPIDeviceStatusChanged()
        {
            if (!RapiHook.Rapi.DevicePresent)
            {
                _attachedDeviceID = Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the configured ID of the device now connected, or Guid.Empty. The device's
        /// config file is read only while the cache is empty. After that, the cached value is
        /// returned with just a presence check. For example, the first call with a configured
        /// device copies the config to a temp folder, loads it, caches its DeviceID and saves it. A
        /// second call returns that ID without touching device files.
        /// </summary>
        internal static Guid AttachedDeviceID()
        {
            try
            {
                // RAPI must be initialized before its event list or device state is touched.
                if (!RapiHook.IsInitialized)
                {
                    RapiHook.InitRAPI();
                }

                // The status handler is added only once per process. Without this guard, every
                // call would add another handler.
                if (!_callBacksSet)
                {
                    RapiHook.RapiDeviceStatusChangedEvents.Add(Rapi_RAPIDeviceStatusChanged);
                    _callBacksSet = true;
                }

                // Presence is checked on every call, so a removal clears the cache here even if
                // the status event was missed.
                if (!RapiHook.Rapi.DevicePresent)
                {
                    _attachedDeviceID = Guid.Empty;
                }
                else if (_attachedDeviceID == Guid.Empty)
                {
                    // One connection covers the existence check, the copy and the Save that may
                    // write back to the device.
                    WrapInRapi(() =>
                    {
                        TempDir tempDir = new TempDir();
                        // A device without the config file is treated as unconfigured, and
                        // Guid.Empty is returned.
                        if (RapiHook.Rapi.DeviceFileExists(DEVICE_CONFIG_PATH + CONFIG_FILE_NAME))
                        {
                            // The config is copied only when it exists. Otherwise the temp folder
                            // stays without it, and the File.Exists test below takes the
                            // unconfigured branch.
                            RapiHook.Rapi.CopyFileFromDevice(tempDir.Path + CONFIG_FILE_NAME, DEVICE_CONFIG_PATH + CONFIG_FILE_NAME);
                        }

                        if (File.Exists(tempDir.Path + CONFIG_FILE_NAME))
                        {
                            // Load on the new device replaces the fresh GUID from the constructor
                            // with the one stored in the config.
                            Device device = RapiDevice.LoadFromFile(tempDir + CONFIG_FILE_NAME);
                            // The ID is set before Save, because Save writes back to the device
                            // only when this ID matches the attached one.
                            _attachedDeviceID = device.DeviceID;
                            device.Save();
                            tempDir.Persist();
                        }
                        else
                        {
                            _attachedDeviceID = Guid.Empty;
                        }
                    });
                }
            }
            catch (Exception e)
            {
                // All failures, including RAPI failures, reach callers wrapped under this one
                // message.
                throw new Exception("Error getting attached device ID", e);
            }

            // A present device without a config returns Guid.Empty, the same as no device at all.
            // GetAttached treats both as not attached.
            return _attachedDeviceID;
        }

        /// <summary>
        /// Loads the desktop copy of a device config by ID. The file name comes from
        /// Device.ConfigFileName, and a missing copy throws from LoadFromFile.
        /// </summary>
        public static RapiDevice LoadFromDeviceCache(Guid id)
        {
            return RapiDevice.LoadFromFile(Device.ConfigFileName(id));
        }

        /// <summary>
        /// Builds a device from a config XML file on the desktop. The private constructor runs
        /// first, so RAPI is initialised and the English defaults and a new GUID are set before
        /// Load overwrites what the file holds.
        /// </summary>
        public static RapiDevice LoadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new Exception("Device config '" + fileName + "' not found on disk...");
            }

            RapiDevice device = new RapiDevice();
            XmlDocument configuration = new XmlDocument();
            configuration.Load(fileName);
            // Matches only a root element named Device, which is the root WriteConfigToDevice
            // writes. A document with any other root yields null here, and that null is handed to
            // Load.
            XmlElement deviceElement = (XmlElement)configuration.SelectSingleNode("Device");
            device.Load(deviceElement);
            return device;
        }

        /// <summary>
        /// Returns the attached device or null. With no configured device attached, a null callback
        /// gives null. Otherwise a new device is probed for its folders and type, and the callback
        /// decides whether it is saved and written to the device. With a device attached, its
        /// desktop copy is loaded, and the callback, if given, may edit it. In every non-null case,
        /// the three system folder paths are refreshed from the device before returning.
        /// </summary>
        public static RapiDevice GetAttached(ConfigurationCallback configurationCallback = null)
        {
            Guid attachedDeviceID = AttachedDeviceID();
            RapiDevice device;
            if (attachedDeviceID == Guid.Empty)
            {
                // device not attached
                if (configurationCallback == null)
                {
                    return null;
                }

                // A new device starts with a fresh GUID and the English folder defaults from the
                // constructor.
                device = new RapiDevice();
                WrapInRapiDelegate function = new WrapInRapiDelegate(() =>
                    {
                        OpenNETCF.Desktop.Communication.OSVERSIONINFO info = new OSVERSIONINFO();

                        try
                        {
                            // The folder paths are read before the version. If any call in this
                            // block throws, the paths not yet read keep their defaults, and the
                            // catch below sets the type.
                            device._programFilesLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.ProgramFilesDirectory) + @"\";
                            device._startProgramsLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.Programs) + @"\";
                            device._startMenuLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.StartMenu) + @"\";
                            RapiHook.Rapi.GetDeviceVersion(ref info);
                            // Major version 4 is logged as unsupported but still handled as
                            // WindowsMobile6. For 5 and above, minor 1 means WindowsMobile5 and
                            // anything else WindowsMobile6.
                            switch (info.dwMajorVersion)
                            {
                                case 4:
                                    Logger.LogError("Pocket PC 2003 devices are no longer supported");
                                    device.DeviceType = DeviceType.WindowsMobile6;
                                    break;
                                case 5:
                                default:
                                    // For example, 5.1 gives WindowsMobile5, while 5.2, 6.0 and
                                    // 6.5 all give WindowsMobile6, since every major version other
                                    // than 4 shares this branch.
                                    switch (info.dwMinorVersion)
                                    {
                                        case 1:
                                            device.DeviceType = DeviceType.WindowsMobile5;
                                            break;
                                        case 2:
                                            device.DeviceType = DeviceType.WindowsMobile6;
                                            break;
                                        default:
                                            device.DeviceType = DeviceType.WindowsMobile6;
                                            break;
                                    }
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failed probe is logged and does not stop GetAttached. The callback
                            // still sees the device, with the fallback type.
                            Logger.LogError("Could not auto-detect device version", e);
                            device.DeviceType = DeviceType.WindowsMobile6;
                        }
                    });
                WrapInRapi(function);
                // If the callback declines, nothing is saved locally or on the device, and the new
                // GUID is dropped.
                if (!configurationCallback(device))
                {
                    return null;
                }

                // Save is called before WriteConfigToDevice. The ID is not yet marked attached, so
                // Save does not write to the device itself.
                device.Save();
                // WriteConfigToDevice sets _attachedDeviceID to this device's ID, so later
                // AttachedDeviceID calls return it without reading the device again.
                device.WriteConfigToDevice();
            }
            else
            {
                // device already attached
                device = RapiDevice.LoadFromDeviceCache(attachedDeviceID);
                if (configurationCallback != null)
                {
                    // A false result leaves both the desktop copy and the device unchanged. On
                    // true, this ID is already the attached one, so Save itself writes the config
                    // to the device before WriteConfigToDevice runs.
                    if (configurationCallback(device))
                    {
                        device.Save();
                        device.WriteConfigToDevice();
                    }
                }
            }

            // The system folder paths are read from the connected device again on every call, for
            // both new and cached configurations.
            WrapInRapiDelegate wrapInRapiFunc = new WrapInRapiDelegate(() =>
            {
                device._programFilesLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.ProgramFilesDirectory) + @"\";
                device._startProgramsLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.Programs) + @"\";
                device._startMenuLocation = RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.StartMenu) + @"\";
            });
            WrapInRapi(wrapInRapiFunc);
            return device;
        }

        /// <summary>
        /// Private, so instances come only from LoadFromFile and GetAttached. RAPI is initialised
        /// here so that later property reads can use RapiHook.Rapi directly.
        /// </summary>
        private RapiDevice()
        {
            if (!RapiHook.IsInitialized)
            {
                RapiHook.InitRAPI();
            }

            // These defaults are the English device layout. For a new device, GetAttached replaces
            // the three system folder paths.
            this._applicationDataLocation = @"\Application Data\GARRALIA\";
            // The project and image folders lie outside the three localized roots, so
            // LocalizedPath returns paths under them unchanged.
            this._projectFilesLocation = @"\GARRALIAData\";
            this._imageFilesLocation = @"\GARRALIAImagery\";
            this._programFilesLocation = ENGLISH_PROGRAM_FILES;
            this._startProgramsLocation = ENGLISH_START_PROGRAMS;
            // Every constructed device gets a fresh ID. Loaded configurations replace it through
            // Load.
            this._deviceID = Guid.NewGuid();
        }

        private string LocalizedPath(string nonLocalizedPath)
        {
            // Maps an English system path to the folder names this device reports. Start Programs
            // is tested before Start Menu because "\Windows\Start Menu\Programs\" also starts with
            // the Start Menu prefix. If that order is swapped, shortcuts land in the wrong folder.
            if (nonLocalizedPath.Equals(ENGLISH_PROGRAM_FILES.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
            {
                return _programFilesLocation;
            }

            if (nonLocalizedPath.Equals(ENGLISH_PROGRAM_FILES, StringComparison.OrdinalIgnoreCase))
            {
                return _programFilesLocation;
            }

            if (nonLocalizedPath.StartsWith(ENGLISH_PROGRAM_FILES, StringComparison.OrdinalIgnoreCase))
            {
                // The remainder keeps no leading slash, so Path.Combine appends it. For example
                // "\Program Files\A\b.exe" becomes _programFilesLocation + "A\b.exe".
                return Path.Combine(_programFilesLocation, nonLocalizedPath.Substring(ENGLISH_PROGRAM_FILES.Length));
            }

            if (nonLocalizedPath.Equals(ENGLISH_START_PROGRAMS.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
            {
                return _startProgramsLocation;
            }

            if (nonLocalizedPath.Equals(ENGLISH_START_PROGRAMS, StringComparison.OrdinalIgnoreCase))
            {
                return _startProgramsLocation;
            }

            // The same remainder rule applies here: "\Windows\Start Menu\Programs\Tools\a.lnk"
            // becomes _startProgramsLocation + "Tools\a.lnk".
            if (nonLocalizedPath.StartsWith(ENGLISH_START_PROGRAMS, StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(_startProgramsLocation, nonLocalizedPath.Substring(ENGLISH_START_PROGRAMS.Length));
            }

            if (nonLocalizedPath.Equals(ENGLISH_START_MENU.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
            {
                return _startMenuLocation;
            }

            if (nonLocalizedPath.Equals(ENGLISH_START_MENU, StringComparison.OrdinalIgnoreCase))
            {
                return _startMenuLocation;
            }

            if (nonLocalizedPath.StartsWith(ENGLISH_START_MENU, StringComparison.OrdinalIgnoreCase))
            {
                return Path.Combine(_startMenuLocation, nonLocalizedPath.Substring(ENGLISH_START_MENU.Length));
            }

            // Paths outside the three known roots are returned unchanged.
            return nonLocalizedPath;
        }

        /// <summary>
        /// True when the device reports a Program Files or Programs folder other than the English
        /// default. InstallSoftwareImp and RemoveSoftware use it to also act on the localized copy
        /// of each English path. A device fresh from the constructor keeps the English defaults, so
        /// it reads false until GetAttached refreshes the folders.
        /// </summary>
        public bool LocalizedDevice
        {
            get
            {
                // Only Program Files and Programs are compared. A device whose Start Menu alone
                // differs counts as not localized.
                return !_programFilesLocation.Equals(ENGLISH_PROGRAM_FILES, StringComparison.OrdinalIgnoreCase) ||
                    !_startProgramsLocation.Equals(ENGLISH_START_PROGRAMS, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The install folder on the device. InstallSoftwareImp and HasEnoughSpace create it,
        /// InstalledSoftwareVersion and InstalledBuild read Build.txt from it, and RemoveSoftware
        /// deletes it.
        /// </summary>
        public override string CpeProgramFilesInstallLocation
        {
            get
            {
                // The trailing slash is trimmed and the leading one stripped from the subfolder.
                // Path.Combine would drop the first part if the second were rooted. For example
                // "\Program Files\" gives "\Program Files\GARRALIA\MidaLiaCE\".
                return Path.Combine(this._programFilesLocation.TrimEnd('\\'), PROGRAM_FILES_SUBDIR.TrimStart('\\'));
            }
        }

        public override string FullyQualifiedName
        {
            get
            {
                return ("RAPI\\" + this._deviceName + " | Environment User: " + Environment.UserDomainName + "\\" + Environment.UserName);
            }
        }

        /// <summary>
        /// Writes this device's config to the device and marks it attached. The config is
        /// serialised into a temp folder, and the whole folder is copied into DEVICE_CONFIG_PATH.
        /// Any failure, including a failed connect, is rethrown under one message, and
        /// _attachedDeviceID is then left as it was.
        /// </summary>
        protected internal void WriteConfigToDevice()
        {
            try
            {
                TempDir tempDir = new TempDir();
                bool mustDisconnect = false;
                try
                {
                    XmlDocument configDoc = new XmlDocument();
                    // The element returned by Save(configDoc) becomes the document root, which is
                    // the Device root that LoadFromFile looks up.
                    configDoc.AppendChild(this.Save(configDoc));
                    // The temp folder holds only the config file, because the whole folder is
                    // copied into \Windows\.
                    configDoc.Save(tempDir.Path + Path.DirectorySeparatorChar + CONFIG_FILE_NAME);
                    // Connects only if needed, and disconnects in finally only if it connected
                    // here.
                    if (!RapiHook.Rapi.Connected)
                    {
                        RapiHook.Rapi.Connect();
                        mustDisconnect = true;
                    }

                    // With null delegates there is no progress and no cancel. The nested
                    // WrapInRapi inside the copy finds the connection open, so it neither
                    // reconnects nor disconnects.
                    this.CopyFolderToDevice(null, null, tempDir.Path, DEVICE_CONFIG_PATH);
                    // Marks this device as attached only after the copy succeeded.
                    _attachedDeviceID = this._deviceID;
                }
                finally
                {
                    if (mustDisconnect && RapiHook.Rapi.Connected)
                    {
                        RapiHook.Rapi.Disconnect();
                    }
                }

                tempDir.Persist();
            }
            catch (Exception e)
            {
                throw new Exception("Could not configure rapi device", e);
            }
        }

        /// <summary>
        /// True only when RAPI is available, a device is present, and that device's config carries
        /// this instance's ID. AttachedDeviceID may read the device config on the way and can throw
        /// its wrapped error.
        /// </summary>
        public override bool IsCurrentlyAccessible
        {
            get
            {
                if (!RapiHook.RapiAvaliable)
                {
                    return false;
                }

                if (!RapiHook.IsInitialized)
                {
                    RapiHook.InitRAPI();
                }

                if (!RapiHook.Rapi.DevicePresent)
                {
                    return false;
                }

                // Present but carrying another device's config counts as not accessible.
                if (AttachedDeviceID() == this._deviceID)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Infers a running program from a failed copy. It returns true only when the program file
        /// exists on the device and copying it to the desktop throws. Any copy failure counts, not
        /// only one caused by the running program. It returns false when this device is not the
        /// accessible one.
        /// </summary>
        public override bool SoftwareIsRunning
        {
            get
            {
                if (!this.IsCurrentlyAccessible)
                {
                    return false;
                }

                bool retVal = false;

                WrapInRapi(() =>
                {
                    // Alrinor builds check AlrinorMobile.exe instead. Any other OEM value uses
                    // MidaLiaCE.exe.
                    string workingPath = LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\MidaLiaCE.exe");
                    switch (Util.Configuration.OEM.OEMVersion)
                    {
                        case OEMType.GARRALIA:
                            break;
                        case OEMType.AlrinorGeosystems:
                            workingPath = LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\AlrinorMobile.exe");
                            break;
                    }

                    if (RapiHook.Rapi.DeviceFileExists(workingPath))
                    {
                        try
                        {
                            TempDir temp = new TempDir();
                            //Copying the executable while it is running throws an exception
                            RapiHook.Rapi.CopyFileFromDevice(temp.Path + "junk", workingPath);
                            // Reached only when the copy succeeded, that is, when the program is
                            // not running.
                            temp.CleanUp();
                        }
                        catch
                        {
                            retVal = true;
                        }
                    }
                });

                return retVal;
            }
        }

        /// <summary>
        /// Returns the Build.txt text normalised by Version. For example, "4.02.1234" comes back as
        /// "4.2.1234". A single number such as "1234" throws, because Version needs at least two
        /// parts, although InstalledBuild accepts that form.
        /// </summary>
        public override string InstalledSoftwareVersion
        {
            get
            {
                Version installedVersion = null;
                WrapInRapi(() =>
                {
                    // Build.txt holds the version text. A missing file returns "", and text that
                    // Version cannot parse throws.
                    string buildInfoPathOnDevice = Path.Combine(this.CpeProgramFilesInstallLocation, "Build.txt");
                    if (!RapiHook.Rapi.DeviceFileExists(buildInfoPathOnDevice))
                    {
                        return;
                    }

                    TempDir temp = new TempDir();
                    string buildInfoPathLocal = temp.Path + "Build.txt";
                    RapiHook.Rapi.CopyFileFromDevice(buildInfoPathLocal, buildInfoPathOnDevice, true);
                    string buildNumber = File.ReadAllText(buildInfoPathLocal).Trim();
                    installedVersion = new Version(buildNumber);
                    temp.CleanUp();
                });

                if (installedVersion != null)
                {
                    return installedVersion.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Lists the projects on the device. Each subfolder of the projects folder that holds a
        /// Project.xml is copied to a temp file, parsed, and then kept or skipped by the filter.
        /// For DownloadedDateDescending neither filter branch applies, so every project is kept and
        /// then sorted newest download first. A missing projects folder gives an empty list.
        /// </summary>
        public override IEnumerable<ProjectModel> GetProjects(DeviceProjectListType type)
        {
            List<ProjectModel> projectList = new List<ProjectModel>();
            // The desktop cache is loaded once, before the device is scanned.
            IEnumerable<ProjectModel> desktopProjects = ProjectModel.LoadCache();
            WrapInRapi(() =>
            {
                if (!RapiHook.Rapi.DeviceFileExists(this.ProjectFilesLocation))
                {
                    return;
                }

                List<string> projectDirectories = new List<string>();
                foreach (FileInformation dir in RapiHook.Rapi.EnumFiles(this.ProjectFilesLocation + "\\*"))
                {
                    if ((dir.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                    {
                        // Only subfolders count. Loose files in the projects folder are ignored,
                        // and a subfolder without Project.xml is skipped below.
                        projectDirectories.Add(dir.FileName);
                    }
                }

                // One temp Project.xml is reused for every project, and it is deleted after each
                // load.
                TempDir tempDir = new TempDir();
                foreach (string projectName in projectDirectories)
                {
                    if (RapiHook.Rapi.DeviceFileExists(Path.Combine(Path.Combine(this.ProjectFilesLocation, projectName), "Project.xml")))
                    {
                        RapiHook.Rapi.CopyFileFromDevice(Path.Combine(tempDir.Path, "Project.xml"), Path.Combine(Path.Combine(this.ProjectFilesLocation, projectName), "Project.xml"));
                        XmlDocument doc = new XmlDocument();
                        doc.Load(Path.Combine(tempDir.Path, "Project.xml"));
                        File.Delete(Path.Combine(tempDir.Path, "Project.xml"));
                        ProjectModel p = ProjectModel.FromXml(doc);
                        // As a side effect, device projects unknown to the desktop are saved into
                        // the desktop cache, whatever the filter.
                        if (!desktopProjects.Contains(p.ID))
                        {
                            ProjectController projCon = new ProjectController(p);
                            projCon.Save();
                        }

                        // Local excludes remote projects and Remote excludes non-remote ones. All
                        // keeps every project.
                        if (type == DeviceProjectListType.Local && p.IsRemote)
                        {
                            continue;
                        }
                        else if (type == DeviceProjectListType.Remote && !p.IsRemote)
                        {
                            continue;
                        }

                        projectList.Add(p);
                    }
                }

                tempDir.Persist();
            });

            // The sort happens after WrapInRapi returns, so the connection is already closed.
            return type == DeviceProjectListType.DownloadedDateDescending ? projectList.OrderByDescending(p => p.DownloadedDateTime).ToList() : projectList;
        }

        /// <summary>
        /// Reports whether an image set is on the device. The CDI-only branch reads the ImageSets
        /// property, which copies every registration file to the desktop on each call.
        /// </summary>
        public override bool HasImageSet(string imageSetName, bool searchCdiImagesetsOnly)
        {
            if (searchCdiImagesetsOnly)
            {
                // Compares against registrations that point into the image folder, ignoring case.
                foreach (string s in this.ImageSets)
                {
                    if (s.Equals(imageSetName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                bool retVal = false;
                WrapInRapi(() =>
                {
                    // Without the CDI-only flag, either a registration file or an image folder
                    // with that name counts as present.
                    if (RapiHook.Rapi.DeviceFileExists(ApplicationDataLocation + this._deviceInfo.DirectoryImagesetsRegistration + imageSetName + ".txt"))
                    {
                        retVal = true;
                    }

                    if (RapiHook.Rapi.DeviceFileExists(Path.Combine(this.ImageFilesLocation, imageSetName)))
                    {
                        retVal = true;
                    }
                });

                return retVal;
            }
        }

        /// <summary>
        /// Returns the names of image sets registered into the image folder. For example, a
        /// registration file Area1.txt holding ImageFilesLocation + "Area1\Master.set", as
        /// PutImageSetImp writes it, gives "Area1". The prefix test is case-sensitive, so a
        /// registration that names the folder in a different case is left out.
        /// </summary>
        public override List<string> ImageSets
        {
            get
            {
                TempDir tempDir = new TempDir();
                List<string> imageSets = new List<string>();
                WrapInRapi(() =>
                {
                    // Copies every registration file locally. A file counts as an image set only
                    // if its contents start with ImageFilesLocation, and the set name is the file
                    // name without .txt.
                    this.CopyFolderFromDevice(null, null, tempDir.Path, ApplicationDataLocation + this._deviceInfo.DirectoryImagesetsRegistration);
                    foreach (string f in Directory.GetFiles(tempDir.Path))
                    {
                        string contents = File.ReadAllText(f);
                        if (contents.StartsWith(this.ImageFilesLocation))
                        {
                            imageSets.Add(Path.GetFileNameWithoutExtension(f));
                        }
                    }

                    tempDir.CleanUp();
                });

                return imageSets;
            }
        }

        /// <summary>
        /// Looks for a folder of that name in the projects folder, ignoring case. Unlike
        /// GetProjects it does not require a Project.xml inside, so an empty or partial project
        /// folder still counts.
        /// </summary>
        public override bool HasProjectDirectory(string projectName)
        {
            bool retVal = false;
            WrapInRapi(() =>
            {
                if (!RapiHook.Rapi.DeviceFileExists(this.ProjectFilesLocation))
                {
                    retVal = false;
                    return;
                }

                // The match is case-insensitive and considers directories only.
                foreach (FileInformation dir in RapiHook.Rapi.EnumFiles(this.ProjectFilesLocation + "\\*"))
                {
                    if ((dir.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                    {
                        if (dir.FileName.Equals(projectName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            retVal = true;
                            return;
                        }
                    }
                }
            });

            return retVal;
        }

        /// <summary>
        /// Checks only that the program file exists, not that it runs. The default case and
        /// OEMType.GARRALIA test the same file, and only the other named OEM value tests a
        /// different one.
        /// </summary>
        public override bool SoftwareInstalled
        {
            get
            {
                bool returnVal = false;
                WrapInRapi(() =>
                {
                    switch (Util.Configuration.OEM.OEMVersion)
                    {
                        default:
                            returnVal = RapiHook.Rapi.DeviceFileExists(LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\MidaLiaCE.exe"));
                            break;
                        case OEMType.GARRALIA:
                            returnVal = RapiHook.Rapi.DeviceFileExists(LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\MidaLiaCE.exe"));
                            break;
                        case OEMType.AlrinorGeosystems:
                            returnVal = RapiHook.Rapi.DeviceFileExists(LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\AlrinorMobile.exe"));
                            break;
                    }
                });
                return returnVal;
            }
        }


        /// <summary>
        /// Installs the mobile software. The steps run in this order on one connection: remove the
        /// old install, refuse if the program still runs, create the install folder, run the
        /// device-type step, check space, then run every install action in list order with
        /// progress. The result of RemoveSoftware is not checked. Any file it could not remove
        /// stays, and InstallFile then leaves that copy in place.
        /// </summary>
        protected override VoidType InstallSoftwareImp(AsyncMethodWrapperHandle<VoidType, VoidType> h, VoidType nothing)
        {
            WrapInRapi(() =>
            {
                // Existing software is removed first, because InstallFile skips any target that
                // already exists.
                this.RemoveSoftware();
                // After removal the program file is normally gone, so this check trips only when
                // the file survived removal and still cannot be copied.
                if (this.SoftwareIsRunning)
                {
                    throw new SoftwareRunningOnDeviceException("Software is running on the device. Please exit before continuing.");
                }

                this.CreateDeviceFolder(this.CpeProgramFilesInstallLocation);
                // For this one device type, a cab is pushed into the install folder and run with
                // wceload. The message box is modal on the desktop and blocks this thread until
                // the user confirms that the device has finished.
                if (this._deviceType == DeviceType.GetacPS236 && !RapiHook.Rapi.DeviceFileExists("Getac Remove Security Protection.cab"))
                {
                    h.FireUpdate("Setting Getac PS236 security...", 0);
                    string from = this.LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\Getac Remove Security Protection.cab");
                    RapiHook.Rapi.CopyFileToDevice(this._deviceInfo.ProgramFilesSourceDirectory + "Getac Remove Security Protection.cab", from);
                    string installArgs = " \"" + from + "\"";
                    RapiHook.Rapi.CreateProcess(@"\Windows\wceload.exe", installArgs);
                    MessageBox.Show("Please check the Getac for a message that the file \"Getac Remove Security Protection.cab\" has been installed.\n\nClick OK on the Getac to close that message dialog when the installation has been completed, then close this dialog.", "Setting Getac Security", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                h.FireUpdate("Checking space...", 0);
                // The space check uses the localized Program Files root and the total size of the
                // desktop source folder.
                if (!this.HasEnoughSpace(this.LocalizedPath(ENGLISH_PROGRAM_FILES), (int)FileSystem.DirectorySize(this._deviceInfo.ProgramFilesSourceDirectory)))
                {
                    throw new NotEnoughMemoryOnDeviceException("Not enough memory to install software avaliable on the device.");
                }

                List<InstallAction> actions = this._deviceInfo.InstallActions;
                int i = 0;
                foreach (InstallAction action in actions)
                {
                    // Cancelling stops between actions. Actions already done are not undone.
                    if (h.IsCancelled)
                    {
                        return;
                    }

                    ++i;
                    // Progress is the share of actions started. For example action 3 of 4 gives
                    // 75.
                    h.FireUpdate(action.ToString(), i * 100 / actions.Count);
                    switch (action.Action)
                    {
                        case InstallAction.ActionType.CopyFile:
                            CopyFileAction cpAct = (CopyFileAction)action;
                            // ToFqName gives the English device path, which is localized for the
                            // target. The source is resolved under the desktop
                            // ProgramFilesSourceDirectory.
                            string toFullyQualifiedName = this.LocalizedPath(cpAct.ToFqName());
                            string fromFullyQualifiedName = cpAct.FromFqName(this._deviceInfo.ProgramFilesSourceDirectory);
                            if (cpAct.Register)
                            {
                                h.FireUpdate("Copying and Registering File...", i * 100 / actions.Count);
                            }
                            else
                            {
                                h.FireUpdate("Copying File...", i * 100 / actions.Count);
                            }

                            this.InstallFile(fromFullyQualifiedName, toFullyQualifiedName, cpAct.Optional, cpAct.Register);
                            // On localized devices, files under Common Files\Trimble are also
                            // placed at their English path, so both locations exist.
                            if (toFullyQualifiedName != cpAct.ToFqName() && cpAct.ToFqName().Contains(@"\Common Files\Trimble\"))
                            {
                                this.InstallFile(fromFullyQualifiedName, cpAct.ToFqName(), cpAct.Optional, cpAct.Register);
                            }

                            break;
                        case InstallAction.ActionType.CreateShortcut:
                            CreateShortcut sAct = (CreateShortcut)action;
                            // Any shortcut at the English path and at the localized path is
                            // removed before the new shortcut is created.
                            if (RapiHook.Rapi.DeviceFileExists(sAct.Path))
                            {
                                RapiHook.Rapi.DeleteDeviceFile(sAct.Path);
                            }

                            string path = this.LocalizedPath(sAct.Path);
                            string target = this.LocalizedPath(sAct.Target);
                            if (RapiHook.Rapi.DeviceFileExists(path))
                            {
                                RapiHook.Rapi.DeleteDeviceFile(path);
                            }

                            // The target is quoted so that a path with spaces, such as one under
                            // Program Files, stays one shortcut target.
                            RapiHook.Rapi.CreateDeviceShortcut(path, "\"" + target + "\"");
                            break;
                        case InstallAction.ActionType.DeleteFile:
                            DeleteFileAction dAct = (DeleteFileAction)action;
                            // The English path is deleted as written first. The localized copy is
                            // handled below.
                            string deleteFileName = dAct.Path;
                            if (RapiHook.Rapi.DeviceFileExists(deleteFileName))
                            {
                                RAPIFileAttributes currentAttribute = RapiHook.Rapi.GetDeviceFileAttributes(deleteFileName);
                                // The read-only flag is cleared first, so that the delete is
                                // allowed.
                                if ((currentAttribute & OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly)
                                {
                                    RapiHook.Rapi.SetDeviceFileAttributes(deleteFileName, currentAttribute & ~OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly);
                                }

                                RapiHook.Rapi.DeleteDeviceFile(deleteFileName);
                            }

                            // On localized devices, the same file is also removed at its localized
                            // path.
                            if (this.LocalizedDevice)
                            {
                                deleteFileName = this.LocalizedPath(deleteFileName);
                                if (RapiHook.Rapi.DeviceFileExists(deleteFileName))
                                {
                                    RAPIFileAttributes currentAttribute = RapiHook.Rapi.GetDeviceFileAttributes(deleteFileName);
                                    if ((currentAttribute & OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly)
                                    {
                                        RapiHook.Rapi.SetDeviceFileAttributes(deleteFileName, currentAttribute & ~OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly);
                                    }

                                    RapiHook.Rapi.DeleteDeviceFile(deleteFileName);
                                }
                            }

                            break;
                        case InstallAction.ActionType.RunProgram:
                            RunProgramAction rpAct = (RunProgramAction)action;
                            h.FireUpdate(rpAct.ToString(), i * 100 / actions.Count);
                            // The executable path is localized, and the arguments pass through
                            // unchanged.
                            RapiHook.Rapi.CreateProcess(this.LocalizedPath(rpAct.ExecutablePath), rpAct.Arguments);
                            break;
                    }
                }
            });

            return VoidType.Value;
        }

        /// <summary>
        /// Copies one file to the device and optionally registers it. The rules run in order: an
        /// existing target returns at once, a missing source returns or throws depending on
        /// bOptional, the target folder chain is created, the file is copied with overwrite, and
        /// registration retries on failure. Registration runs the helper from the install folder,
        /// so the helper must already be on the device when a registered file is copied.
        /// </summary>
        private void InstallFile(string fromFqName, string toFqName, bool bOptional, bool bRegister)
        {
            // An existing target is never overwritten.
            if (RapiHook.Rapi.DeviceFileExists(toFqName))
            {
                return;
            }

            if (!File.Exists(fromFqName))
            {
                // A missing source is skipped only for optional files. For any other file it is an
                // error.
                if (bOptional)
                {
                    return;
                }
                else
                {
                    throw new FileNotFoundException("Error copying " + fromFqName + " to device.  Source file not found.");
                }
            }

            this.CreateDeviceFolder(Path.GetDirectoryName(toFqName));
            try
            {
                RapiHook.Rapi.CopyFileToDevice(fromFqName, toFqName, true);
            }
            catch (Exception e)
            {
                throw new Exception("Error copying " + fromFqName + " to device.", e);
            }

            if (bRegister)
            {
                // without this it fails a little too much
                int retryCount = 0;
                // Up to six attempts in all, with waits of 1, 2, 3, 4 and 5 s (15 s) before the
                // last failure is thrown.
                while (true)
                {
                    try
                    {
                        RapiHook.Rapi.CreateProcess(this.LocalizedPath(@"\Program Files\GARRALIA\MidaLiaCe\RegsvrCE.exe"), "/s " + toFqName);
                    }
                    catch (Exception e)
                    {
                        if (retryCount++ < 5)
                        {
                            System.Threading.Thread.Sleep(1000 * retryCount);
                            continue;
                        }

                        throw new Exception("Error registering " + toFqName + " on device.", e);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Copies a project from the device into the desktop cache. After the checks, the device
        /// folder named by CPName is copied into the Retrieve folder. The model is then replaced
        /// from the copied Project.xml, the $$$Pictures folder is discarded, and the project is
        /// marked retrieved and saved. The returned model is the one read from the device when
        /// Project.xml was present, and the caller's otherwise.
        /// </summary>
        protected override GARRALIA.Project.ProjectModel CopyProjectToCacheImp(Util.Async.AsyncMethodWrapperHandle<Project.ProjectModel, Project.ProjectModel> h, Project.ProjectModel project)
        {
            ProjectModel localProject = project;
            ProjectController projectController = new ProjectController(localProject);
            WrapInRapi(() =>
            {
                // The handle must refer to the device that is attached now, not only to a
                // configured one.
                if (!(AttachedDeviceID() == this.DeviceID))
                {
                    throw new InvalidOperationException("Incorrect device");
                }

                if (this.SoftwareIsRunning)
                {
                    throw new SoftwareRunningOnDeviceException("Software is running on the device. Please exit before continuing.");
                }

                // GetProjects also saves into the desktop cache any device project that is not yet
                // there.
                if (!this.GetProjects(DeviceProjectListType.All).Contains(localProject.ID))
                {
                    throw new ArgumentException("Project not on device");
                }

                // These delegates let the copy helpers check for cancel and report progress on the
                // handle.
                IsCancelledDelegate isCancelledDelegate = () => { return h.IsCancelled; };
                ProgressChangedDelegate progressDelegate = h.FireUpdate;
                projectController.CreateProjectDirectories();
                // The recursive count of device files is the progress total that the copy divides
                // by.
                int filesToCopy = this.NumFilesInPath(Path.Combine(this._projectFilesLocation, localProject.CPName), true);
                int filesCopied = 0;
                this.CopyFolderFromDevice(progressDelegate, isCancelledDelegate, projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), Path.Combine(this._projectFilesLocation, localProject.CPName), filesToCopy, ref filesCopied);

                // The Project.xml copied from the device replaces the in-memory model, and it is
                // removed from the retrieved folder.
                if (File.Exists(Path.Combine(projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml")))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Path.Combine(projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml"));
                    localProject = ProjectModel.FromXml(doc);
                    // The controller is rebuilt so that GetDirectory and the later Save work from
                    // the model just read.
                    projectController = new ProjectController(localProject);
                    File.Delete(Path.Combine(projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), "Project.xml"));
                }

                if (Directory.Exists(Path.Combine(projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$Pictures")))
                {
                    try
                    {
                        Directory.Delete(Path.Combine(projectController.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$Pictures"), true);
                    }
                    catch (Exception e)
                    {
                        // A failure here is only logged, and the retrieve still completes.
                        Logger.LogError("Could not clean up $$$Pictures", e);
                    }
                }

                localProject.IsRetrieved = true;
                localProject.RetrievedDateTime = DateTime.Now;
                projectController = new ProjectController(localProject);
                projectController.Save();
            });

            project = localProject;
            return project;
        }

        /// <summary>
        /// Sends a cached project to the device. After the device, name and space checks, the
        /// project folder is copied, a registration file is written, fonts are installed, the
        /// downloaded flags are saved, and Project.xml is pushed last. A cancel after a copy step
        /// deletes what was sent and returns normally, without an exception.
        /// </summary>
        protected override VoidType CopyProjectFromCacheImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            WrapInRapi(() =>
            {
                ProjectController pc = new ProjectController(project);
                // Retrieved and post-processed projects are sent from PostProcessed, retrieved
                // ones from Retrieve, and all others from Export.
                string projectPath = pc.GetDirectory(project.IsRetrieved ? (project.IsPostProcessed ? GeoDbProjectDirectory.PostProcess : GeoDbProjectDirectory.Retrieve) : GeoDbProjectDirectory.Export);
                h.FireUpdate("Copying project: " + project.CPName, 0);

                if (!(AttachedDeviceID() == this.DeviceID))
                {
                    throw new InvalidOperationException("Incorrect device");
                }

                // Names are compared without case, so a project differing only in case is
                // rejected.
                if (this.GetProjects(DeviceProjectListType.All).Where(p => p.CPName.Equals(project.CPName, StringComparison.CurrentCultureIgnoreCase)).Count() > 0)
                {
                    throw new ProjectOnDeviceException("Project " + project.CPName + " already exists on the device.");
                }

                // The free space under the projects folder is compared with the total size of the
                // chosen desktop folder.
                if (!this.HasEnoughSpace(this._projectFilesLocation, (int)FileSystem.DirectorySize(projectPath)))
                {
                    throw new NotEnoughMemoryOnDeviceException("Not enough memory on device to download the project.");
                }

                IsCancelledDelegate isCancelled = () =>
                    {
                        return h.IsCancelled;
                    };

                ProgressChangedDelegate updater = h.FireUpdate;
                int totalFilesCopied = 0;
                try
                {
                    string remotePath;
                    // For a retrieved remote project, the retrieved flag and time are cleared
                    // before sending. The target path is the same in both branches.
                    if (project.IsRemote && project.IsRetrieved)
                    {
                        remotePath = Path.Combine(this._projectFilesLocation, project.CPName + "\\");
                        project.IsRetrieved = false;
                        project.RetrievedDateTime = DateTime.MinValue;
                    }
                    else
                    {
                        remotePath = Path.Combine(this._projectFilesLocation, project.CPName + "\\");
                    }

                    // The desktop file count becomes the progress total, so the percentage follows
                    // the number of files copied.
                    int filesToCopy = FileSystem.NumFilesInDirectory(projectPath);
                    this.CopyFolderToDevice(updater, isCancelled, projectPath, remotePath, filesToCopy, ref totalFilesCopied);
                }
                catch (Exception e)
                {
                    // A partial project folder is removed before the error is rethrown.
                    this.TryAndIgnoreCatch(() => { this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName)); });
                    throw new Exception("Error copying database to device.", e);
                }

                // Returning here ends the call without an error, so callers see a cancelled
                // download as completed unless they check the handle.
                if (h.IsCancelled)
                {
                    h.FireUpdate("Cleaning up data on device", 100);
                    this.TryAndIgnoreCatch(() => { this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName)); });
                    return;
                }

                TempDir localTempDir = new TempDir();
                string localTempDatasetsFile = project.CPName + ".txt";
                // The registration file is named <project>.txt and holds the device project path,
                // for example "\GARRALIAData\Survey1\".
                File.WriteAllText(localTempDir.Path + localTempDatasetsFile, Path.Combine(this._projectFilesLocation, project.CPName + "\\"));
                try
                {
                    // The temp folder holds only the one registration file, so that is all this
                    // copy adds to the registration folder.
                    this.CopyFolderToDevice(updater, isCancelled, localTempDir.Path, this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration);
                }
                catch (Exception e)
                {
                    this.TryAndIgnoreCatch(() => { this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName)); });
                    this.TryAndIgnoreCatch(() => { RapiHook.Rapi.DeleteDeviceFile(Path.Combine(this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration, project.CPName + ".txt")); });
                    throw new Exception("Error copying project datasets file to device.", e);
                }

                if (h.IsCancelled)
                {
                    h.FireUpdate("Cleaning up data on device", 100);
                    this.TryAndIgnoreCatch(() => { this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName)); });
                    this.TryAndIgnoreCatch(() => { RapiHook.Rapi.DeleteDeviceFile(this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration + project.CPName + ".txt"); });
                    return;
                }

                localTempDir.Persist();
                if (h.IsCancelled)
                {
                    h.FireUpdate("Cleaning up data on device", 100);
                    this.TryAndIgnoreCatch(() => { this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName)); });
                    this.TryAndIgnoreCatch(() => { RapiHook.Rapi.DeleteDeviceFile(this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration + project.CPName + ".txt"); });
                    return;
                }

                // Fonts already on the device are skipped. A font that fails to install does not
                // stop the download.
                if (Directory.Exists(Path.Combine(projectPath, pc.FontsSubDirectory)))
                {
                    foreach (string fileName in Directory.GetFiles(Path.Combine(projectPath, pc.FontsSubDirectory)))
                    {
                        if (!RapiHook.Rapi.DeviceFileExists(this._deviceInfo.FontsDirectory + Path.GetFileName(fileName)))
                        {
                            this.TryAndIgnoreCatch(() => { this.InstallFont(fileName); });
                        }
                    }
                }

                localTempDir.Persist();
                // The downloaded flags are saved before Project.xml is pushed, so the device copy
                // carries them.
                project.DownloadedDeviceID = this._deviceID;
                project.IsDownloaded = true;
                project.DownloadedDateTime = DateTime.Now;
                pc.Save();
                // Copied with overwrite, so the freshly saved definition replaces any Project.xml
                // sent with the folder.
                RapiHook.Rapi.CopyFileToDevice(pc.ProjectDefinitionPath, Path.Combine(this._projectFilesLocation, project.CPName) + "\\Project.xml", true);
                // The setter writes the device registry, and it clears the saved role when the
                // name changes.
                this.LastProjectName = project.CPName;
                // Saved map extents are cleared so that the software does not reopen at the
                // previous project's view.
                this.CleanRegistry(CleanRegistryFlags.ProjectExtents);
                this.AutoReload = true;
            });

            return VoidType.Value;
        }

        /// <summary>
        /// Deletes a project from the device after the device, running and presence checks. The
        /// folder, both registration files and, if it ends up empty, the projects folder are
        /// removed in turn. Each failure is logged or collected, and all are rethrown at the end as
        /// one exception whose message holds every formatted error.
        /// </summary>
        protected override VoidType RemoveProjectImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            WrapInRapi(() =>
            {
                if (!(AttachedDeviceID() == this.DeviceID))
                {
                    throw new InvalidOperationException("Incorrect device");
                }

                if (this.SoftwareIsRunning)
                {
                    throw new SoftwareRunningOnDeviceException("Software is running on the device. Please exit before continuing.");
                }

                if (!this.GetProjects(DeviceProjectListType.All).Contains(project.ID))
                {
                    throw new ArgumentException("Project not on device.");
                }

                // Each cleanup step runs even if an earlier one failed. All errors are reported
                // together at the end.
                List<Exception> previousExceptions = new List<Exception>();
                try
                {
                    // Files that could not be deleted come back as paths, not as exceptions. They
                    // become one error that lists them one per line.
                    string[] failedFiles = this.DeleteFolderFromDevice(Path.Combine(this._projectFilesLocation, project.CPName));
                    if (failedFiles != null && failedFiles.Length > 0)
                    {
                        string files = "";
                        foreach (string file in failedFiles)
                        {
                            files += file + "\r\n";
                        }

                        previousExceptions.Add(new Exception("Could not remove files: \r\n" + files));
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Exception deleting device folder.", e);
                    previousExceptions.Add(e);
                }

                try
                {
                    // The project registration file that CopyProjectFromCacheImp writes, named
                    // after the project.
                    if (RapiHook.Rapi.DeviceFileExists(this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration + project.CPName + ".txt"))
                    {
                        RapiHook.Rapi.DeleteDeviceFile(this._applicationDataLocation + this._deviceInfo.DirectoryProjectRegistration + project.CPName + ".txt");
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Exception deleting device file. (mace registration)", e);
                    previousExceptions.Add(e);
                }

                try
                {
                    // A file of the same name in the CDI registration folder is removed too.
                    if (RapiHook.Rapi.DeviceFileExists(this._applicationDataLocation + this._deviceInfo.DirectoryCdiRegistration + project.CPName + ".txt"))
                    {
                        RapiHook.Rapi.DeleteDeviceFile(this._applicationDataLocation + this._deviceInfo.DirectoryCdiRegistration + project.CPName + ".txt");
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Exception deleting device file. (datainterchange registration)", e);
                    previousExceptions.Add(e);
                }

                // Extents are cleared only when the removed project was the last one opened.
                if (project.CPName.Equals(this.LastProjectName, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.CleanRegistry(CleanRegistryFlags.ProjectExtents);
                }

                try
                {
                    // The projects folder is listed again, after the deletions above.
                    FileList files = RapiHook.Rapi.EnumFiles(Path.Combine(this._projectFilesLocation, "*.*"));
                    // The projects folder itself is removed once it is empty.
                    if (files == null || files.Count == 0)
                    {
                        this.DeleteFolderFromDevice(this._projectFilesLocation);
                    }
                }
                catch (Exception e)
                {
                    previousExceptions.Add(e);
                }

                if (previousExceptions.Count > 0)
                {
                    string message = "Exception(s) while cleaning device.\r\n";
                    foreach (Exception e in previousExceptions)
                    {
                        message += ExceptionFormatter.Format(e);
                    }

                    throw new Exception(message);
                }
            });

            return VoidType.Value;
        }

        protected override ImageSet GetImageSetImp(AsyncMethodWrapperHandle<Project.ImageSet, string> h, string imageSet)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Copies a local image set to the device and registers it. Invalid sets, sets already
        /// present by folder or by registration, and sets that do not fit are refused before
        /// anything is copied. Progress uses the default total of 100, so the reported percentage
        /// equals the number of files copied.
        /// </summary>
        protected override VoidType PutImageSetImp(AsyncMethodWrapperHandle<VoidType, ImageSet> h, ImageSet imageSet)
        {
            // An invalid image set is rejected before any device access.
            if (!imageSet.IsValid)
            {
                throw new ArgumentException("Invalid image set.");
            }

            WrapInRapi(() =>
            {
                h.FireUpdate("Copying " + imageSet.Name + " to device", 0);
                int imageSetFiles = FileSystem.NumFilesInDirectory(imageSet.Path);
                // Checks both registration and folder, so a leftover from either side blocks the
                // copy.
                if (this.HasImageSet(imageSet.Name, false))
                {
                    throw new ImageSetOnDeviceException("Image set already on device.");
                }

                if (!this.HasEnoughSpace(this.ImageFilesLocation, (int)imageSet.Size))
                {
                    throw new NotEnoughMemoryOnDeviceException("Cannot download image set, not enough space on the device.");
                }

                IsCancelledDelegate isCancelledDelegate = () =>
                    {
                        return h.IsCancelled;
                    };

                ProgressChangedDelegate updater = h.FireUpdate;
                this.CopyFolderToDevice(updater, isCancelledDelegate, imageSet.Path, Path.Combine(this.ImageFilesLocation, imageSet.Name));
                imageSet.Perist();
                TempDir localTempDir = new TempDir();
                // The registration points at Master.set when present, and otherwise at <name>.set.
                if (File.Exists(Path.Combine(imageSet.Path, "Master.set")))
                {
                    // For example, a set named Area1 registers ImageFilesLocation +
                    // "Area1\Master.set" when Master.set exists, and ImageFilesLocation +
                    // "Area1\Area1.set" otherwise.
                    File.WriteAllText(localTempDir + imageSet.Name + ".txt", Path.Combine(this.ImageFilesLocation, imageSet.Name + @"\Master.set"));
                }
                else
                {
                    File.WriteAllText(localTempDir + imageSet.Name + ".txt", Path.Combine(this.ImageFilesLocation, imageSet.Name + "\\" + imageSet.Name + ".set"));
                }

                this.CopyFolderToDevice(updater, isCancelledDelegate, localTempDir.Path, this._applicationDataLocation + this._deviceInfo.DirectoryImagesetsRegistration);
                localTempDir.Persist();
            });

            return VoidType.Value;
        }

        /// <summary>
        /// Removes an image set's folder and its registration. Folder names are compared in upper
        /// case, so "area1" removes a folder named "Area1".
        /// </summary>
        protected override VoidType RemoveImageSetImp(AsyncMethodWrapperHandle<VoidType, string> h, string imageSetName)
        {
            WrapInRapi(() =>
            {
                List<string> directoryNames = new List<string>();
                // With no image folder at all, the method returns here, before the registration
                // step, so a registration file is left in place in that case.
                if (!RapiHook.Rapi.DeviceFileExists(this.ImageFilesLocation))
                {
                    return;
                }

                FileList DirInfo = RapiHook.Rapi.EnumFiles(this.ImageFilesLocation + "\\*.*");
                if (DirInfo != null)
                {
                    foreach (FileInformation DirProp in DirInfo)
                    {
                        if ((DirProp.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                        {
                            // Names are upper-cased on both sides, so the match ignores case.
                            directoryNames.Add(DirProp.FileName.ToUpper());
                        }
                    }
                }

                if (directoryNames.Contains(imageSetName.ToUpper()))
                {
                    this.DeleteFolderFromDevice(Path.Combine(this.ImageFilesLocation, imageSetName));
                }

                // The registration is removed even when no image folder was found.
                string setregistration = Path.Combine(this._applicationDataLocation + this._deviceInfo.DirectoryImagesetsRegistration, imageSetName + ".txt");
                if (RapiHook.Rapi.DeviceFileExists(setregistration))
                {
                    RapiHook.Rapi.DeleteDeviceFile(setregistration);
                }
            });

            return VoidType.Value;
        }

        /// <summary>
        /// Same as GetProjects(All), including its side effect on the desktop cache.
        /// </summary>
        public override IEnumerable<Project.ProjectModel> Projects
        {
            get
            {
                return this.GetProjects(DeviceProjectListType.All);
            }
        }

        /// <summary>
        /// Copies with the default total of 100 and a count that starts at 0.
        /// </summary>
        private void CopyFolderToDevice(ProgressChangedDelegate progressDelegate, IsCancelledDelegate isCancelledDelegate, string localFolderPath, string remoteFolderPath)
        {
            int progressTotal = 100;
            int currentProgress = 0;
            this.CopyFolderToDevice(progressDelegate, isCancelledDelegate, localFolderPath, remoteFolderPath, progressTotal, ref currentProgress);
        }

        private void CopyFolderToDevice(ProgressChangedDelegate progressDelegate, IsCancelledDelegate isCancelledDelegate, string localFolderPath, string remoteFolderPath, int progressTotal, ref int currentProgress)
        {
            this.CopyFolderToDevice(progressDelegate, isCancelledDelegate, localFolderPath, remoteFolderPath, progressTotal, ref currentProgress, null);
        }

        /// <summary>
        /// Recursively copies a desktop folder into a device folder. Trailing separators are added
        /// first so that names can be appended directly. Each level creates its device folder,
        /// recurses into its subfolders, then copies its own files. filesToSkip holds bare file
        /// names, which are matched at every depth.
        /// </summary>
        private void CopyFolderToDevice(ProgressChangedDelegate progressDelegate, IsCancelledDelegate isCancelledDelegate, string localFolderPath, string remoteFolderPath, int progressTotal, ref int currentProgress, List<string> filesToSkip)
        {
            // A ref parameter cannot be used inside a lambda, so the count is copied in and
            // written back after the copy.
            int localCurrentProgress = currentProgress;
            WrapInRapi(() =>
            {
                // Skip names are upper-cased in place, so the caller's list is changed.
                if (filesToSkip != null)
                {
                    for (int i = 0; i < filesToSkip.Count; ++i)
                    {
                        filesToSkip[i] = filesToSkip[i].ToUpper();
                    }
                }

                // Cancel is checked before the device folder is created, so a call that is already
                // cancelled creates no folder at this level.
                if (isCancelledDelegate != null && isCancelledDelegate())
                {
                    return;
                }

                if (!localFolderPath.EndsWith("" + Path.DirectorySeparatorChar))
                {
                    localFolderPath += Path.DirectorySeparatorChar;
                }

                if (!remoteFolderPath.EndsWith(@"\"))
                {
                    remoteFolderPath += '\\';
                }

                this.CreateDeviceFolder(remoteFolderPath);
                // Subfolders are copied before this folder's files, and they share one running
                // count.
                string[] folders = Directory.GetDirectories(localFolderPath);
                foreach (string folder in folders)
                {
                    string[] folderParts = folder.Split(Path.DirectorySeparatorChar);
                    // The last path segment gives the subfolder name, which is appended to the
                    // device path.
                    this.CopyFolderToDevice(progressDelegate, isCancelledDelegate, folder, remoteFolderPath + folderParts[folderParts.Length - 1], progressTotal, ref localCurrentProgress, filesToSkip);
                }

                string[] files = Directory.GetFiles(localFolderPath);
                foreach (string file in files)
                {
                    string[] fileParts = file.Split(Path.DirectorySeparatorChar);
                    if (filesToSkip == null ||
                       (filesToSkip != null && !filesToSkip.Contains(fileParts[fileParts.Length - 1].ToUpper())))
                    {
                        if (progressDelegate != null)
                        {
                            // Each file adds one to the count. With the default total of 100 the
                            // percentage equals the file count, and it goes past 100 when more
                            // than 100 files are copied.
                            progressDelegate("Copying " + fileParts[fileParts.Length - 1], ++localCurrentProgress * 100 / progressTotal);
                        }

                        if (isCancelledDelegate != null && isCancelledDelegate())
                        {
                            // Cancel stops only this folder's remaining files. Callers return at
                            // their next check.
                            break;
                        }

                        string remotePath = remoteFolderPath + fileParts[fileParts.Length - 1];
                        // Overwrite failures on existing files are ignored. Failures on new files
                        // are thrown.
                        if (RapiHook.Rapi.DeviceFileExists(remotePath))
                        {
                            try
                            {
                                RapiHook.Rapi.CopyFileToDevice(file, remotePath, true);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // A new file is copied without the overwrite flag.
                            RapiHook.Rapi.CopyFileToDevice(file, remotePath);
                        }
                    }
                }
            });

            // Nested calls have already added their files through the ref count, so this writes
            // back the total for all levels.
            currentProgress = localCurrentProgress;
        }

        /// <summary>
        /// Creates every missing folder on a device path, from the root down. Empty segments are
        /// dropped, so "\" or "" creates nothing, and a doubled backslash does not produce an empty
        /// name. A folder whose attributes cannot be read is created. Afterwards each level must
        /// read as a directory, or InvalidOperationException is thrown.
        /// </summary>
        private void CreateDeviceFolder(string remoteFolderPath)
        {
            // Builds each prefix from the root. For example "\A\B\" gives "\A" and then "\A\B",
            // which are created in that order.
            string[] allFolders = remoteFolderPath.Split('\\');
            if (allFolders.Length > 0)
            {
                List<string> newSplit = new List<string>();
                foreach (string subFolder in allFolders)
                {
                    if (subFolder.Trim('\\', '/').Length > 0)
                    {
                        newSplit.Add(subFolder);
                    }
                }

                allFolders = newSplit.ToArray<string>();
                for (int i = 0; i < allFolders.Length; i++)
                {
                    allFolders[i] = ((i > 0) ? allFolders[i - 1] : "") + "\\" + allFolders[i];
                }

                for (int i = 0; i < allFolders.Length; i++)
                {
                    RAPIFileAttributes attr = RAPIFileAttributes.Normal;
                    try
                    {
                        attr = RapiHook.Rapi.GetDeviceFileAttributes(allFolders[i].TrimEnd('\\'));
                        // An attribute value of -1 means the path does not exist.
                        if ((int)attr == -1)
                        {
                            // The attributes are read again so that the directory test below sees
                            // the folder just created.
                            RapiHook.Rapi.CreateDeviceDirectory(allFolders[i].TrimEnd('\\'));
                            attr = RapiHook.Rapi.GetDeviceFileAttributes(allFolders[i].TrimEnd('\\'));
                        }
                    }
                    catch
                    {
                        RapiHook.Rapi.CreateDeviceDirectory(allFolders[i].TrimEnd('\\'));
                        attr = RapiHook.Rapi.GetDeviceFileAttributes(allFolders[i].TrimEnd('\\'));
                    }

                    // Stops if a file already has the directory's name.
                    if ((attr & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) != OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                    {
                        throw new InvalidOperationException("File exists on device that has the name of a directory that needs to be created:\r\n" + allFolders[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Copies with the default total of 100 and a count that starts at 0.
        /// </summary>
        private void CopyFolderFromDevice(ProgressChangedDelegate progressDelegate, IsCancelledDelegate isCancelledDelegate, string localFolderPath, string remoteFolderPath)
        {
            int progressTotal = 100;
            int currentProgress = 0;
            this.CopyFolderFromDevice(progressDelegate, isCancelledDelegate, localFolderPath, remoteFolderPath, progressTotal, ref currentProgress);
        }

        /// <summary>
        /// Recursively copies a device folder into an existing desktop folder. Each entry, whether
        /// file or folder, adds one to the count. Folders are created locally and recursed into,
        /// and files are copied with overwrite. Cancel is checked before and after each progress
        /// report, and the copy returns at once when it is set. A null listing copies nothing.
        /// </summary>
        private void CopyFolderFromDevice(ProgressChangedDelegate progressDelegate, IsCancelledDelegate isCancelledDelegate, string localFolderPath, string remoteFolderPath, int progressTotal, ref int currentProgress)
        {
            int localCurrentProgress = currentProgress;
            WrapInRapi(() =>
            {
                FileList DirList = RapiHook.Rapi.EnumFiles(remoteFolderPath + "\\*.*");
                if (DirList != null)
                {
                    foreach (FileInformation DirPropRapi in DirList)
                    {
                        if (isCancelledDelegate != null)
                        {
                            if (isCancelledDelegate())
                            {
                                return;
                            }
                        }

                        // Only the last segment of the listed name is used for the local path.
                        string[] thisDirList = DirPropRapi.FileName.Split('\\');
                        string fileName = thisDirList[thisDirList.Length - 1];
                        string localPath = localFolderPath + Path.DirectorySeparatorChar + fileName;
                        if (progressDelegate != null)
                        {
                            // Directories count toward progress too.
                            progressDelegate("Copying " + fileName, ++localCurrentProgress * 100 / progressTotal);
                        }

                        if (isCancelledDelegate != null && isCancelledDelegate())
                        {
                            return;
                        }

                        if ((DirPropRapi.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                        {
                            Directory.CreateDirectory(localPath);
                            this.CopyFolderFromDevice(progressDelegate, isCancelledDelegate, localPath, remoteFolderPath + "\\" + DirPropRapi.FileName, progressTotal, ref localCurrentProgress);
                        }
                        else
                        {
                            RapiHook.Rapi.CopyFileFromDevice(localPath, remoteFolderPath + "\\" + DirPropRapi.FileName, true);
                        }
                    }
                }
            });

            currentProgress = localCurrentProgress;
        }

        /// <summary>
        /// A parameterless action that TryAndIgnoreCatch runs and retries.
        /// </summary>
        private delegate void TryAndIgnoreCatchDelegate();

        /// <summary>
        /// Internal, so that other classes in the assembly can pass work to WrapInRapi.
        /// </summary>
        internal delegate void WrapInRapiDelegate();

        /// <summary>
        /// Counts the entries under a device path. With recursive set, folders are entered and only
        /// files count. Without it, each folder counts as one entry. For example, two files plus a
        /// folder holding three files give 5 when recursive and 3 when not.
        /// </summary>
        private int NumFilesInPath(string path, bool recursive)
        {
            int files = 0;
            WrapInRapiDelegate wrapInRapiFunc = new WrapInRapiDelegate(() =>
            {
                FileList RapiFileList = RapiHook.Rapi.EnumFiles(path + "\\*.*");
                if (RapiFileList != null)
                {
                    foreach (FileInformation DirPropRapi in RapiFileList)
                    {
                        // Directories are counted as one entry when not recursing.
                        if ((DirPropRapi.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory && recursive)
                        {
                            files += this.NumFilesInPath(path + "\\" + DirPropRapi.FileName, recursive);
                        }
                        else
                        {
                            ++files;
                        }
                    }
                }
            });

            WrapInRapi(wrapInRapiFunc);
            return files;
        }

        /// <summary>
        /// Deletes a device folder tree and returns the paths of the files that could not be
        /// deleted. A missing folder returns an empty array. Subfolders are deleted first by
        /// recursion, and their failures join this list.
        /// </summary>
        public string[] DeleteFolderFromDevice(string remoteFolderPath)
        {
            List<string> errorFiles = new List<string>();
            WrapInRapi(delegate
            {
                if (!RapiHook.Rapi.DeviceFileExists(remoteFolderPath))
                {
                    return;
                }

                int retryCount = 0;
                FileList fileList = null;
                // A null listing and ExecutionEngineException are retried, up to 5 tries in all.
                // Other exceptions propagate.
                while (fileList == null && retryCount < 5)
                {
                    try
                    {
                        fileList = RapiHook.Rapi.EnumFiles(remoteFolderPath + "\\*.*");
                        if (fileList == null)
                        {
                            ++retryCount;
                        }
                    }
                    catch (ExecutionEngineException)
                    {
                        ++retryCount;
                        if (retryCount == 5)
                        {
                            Logger.LogError("Execution Engine Exception when trying to delete device file.");
                        }
                    }
                }

                // If every listing attempt fails, no files are deleted here, but the directory
                // removal below is still tried.
                if (fileList != null)
                {
                    foreach (FileInformation FI in fileList)
                    {
                        TryAndIgnoreCatchDelegate tryChild = null;
                        string remoteFilePath = remoteFolderPath + @"\" + FI.FileName;
                        if ((FI.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                        {
                            // Files that fail in subfolders are added to the result.
                            errorFiles.AddRange(this.DeleteFolderFromDevice(remoteFilePath));
                        }
                        else
                        {
                            if (tryChild == null)
                            {
                                tryChild = delegate
                                {
                                    RapiHook.Rapi.DeleteDeviceFile(remoteFilePath);
                                };
                            }

                            // Each file gets 5 tries, 200 ms apart. Files that still fail are
                            // returned, not thrown.
                            if (!this.TryAndIgnoreCatch(tryChild, 5))
                            {
                                errorFiles.Add(remoteFilePath);
                                Logger.LogError("Could not remove device file after 5 tries.  File: " + remoteFilePath);
                            }
                        }
                    }
                }

                // A directory that cannot be removed is not listed in the result.
                this.TryAndIgnoreCatch(delegate
                {
                    RapiHook.Rapi.RemoveDeviceDirectory(remoteFolderPath);
                }, 2);
            });

            return errorFiles.ToArray();
        }

        /// <summary>
        /// Copies a desktop font file into the fonts folder that the device reports, overwriting
        /// any file of that name.
        /// </summary>
        public override void InstallFont(string path)
        {
            WrapInRapi(() =>
            {
                RapiHook.Rapi.CopyFileToDevice(path, RapiHook.Rapi.GetDeviceSystemFolderPath(OpenNETCF.Desktop.Communication.SystemFolders.FontsDirectory) + "\\" + Path.GetFileName(path), true);
            });
        }

        /// <summary>
        /// Discards the list of files that could not be removed, and returns only the overall
        /// result.
        /// </summary>
        public override bool RemoveSoftware()
        {
            string[] errorFiles;
            return this.RemoveSoftware(out errorFiles);
        }

        /// <summary>
        /// Removes the installed software, returning false with the failed paths when anything
        /// stays. It throws before deleting anything if the program is running. The install folders
        /// go first, then the file of each uninstallable action.
        /// </summary>
        public override bool RemoveSoftware(out string[] errorFiles)
        {
            List<string> errorFilesList = new List<string>();
            WrapInRapi(() =>
            {
                if (this.SoftwareIsRunning)
                {
                    throw new SoftwareRunningOnDeviceException("Software is running on the device. Please exit before continuing.");
                }

                // The localized install folder is removed, and on localized devices the English
                // one too.
                if (RapiHook.Rapi.DeviceFileExists(this.CpeProgramFilesInstallLocation))
                {
                    errorFilesList.AddRange(this.DeleteFolderFromDevice(this.CpeProgramFilesInstallLocation));
                }

                if (this.LocalizedDevice)
                {
                    string englishProgFiles = ENGLISH_PROGRAM_FILES.TrimEnd('\\');
                    string prog = Path.Combine(englishProgFiles, PROGRAM_FILES_SUBDIR.TrimStart('\\'));
                    if (RapiHook.Rapi.DeviceFileExists(prog))
                    {
                        errorFilesList.AddRange(this.DeleteFolderFromDevice(prog));
                    }
                }

                foreach (InstallAction action in this._deviceInfo.InstallActions)
                {
                    TryAndIgnoreCatchDelegate enTryDelete = null;
                    TryAndIgnoreCatchDelegate lTryDelete = null;

                    // Only actions marked DeleteOnClean are removed, each tried twice at its
                    // English path and at its localized path.
                    if (action is IUninstallableAction && (action as IUninstallableAction).DeleteOnClean)
                    {
                        // DeleteFileName gives the English path. The localized path is derived
                        // below.
                        string filename = (action as IUninstallableAction).DeleteFileName();
                        if (RapiHook.Rapi.DeviceFileExists(filename))
                        {
                            RAPIFileAttributes currentAttribute = RapiHook.Rapi.GetDeviceFileAttributes(filename);
                            if ((currentAttribute & OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly)
                            {
                                RapiHook.Rapi.SetDeviceFileAttributes(filename, currentAttribute & ~OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly);
                            }

                            if (enTryDelete == null)
                            {
                                enTryDelete = delegate
                                {
                                    RapiHook.Rapi.DeleteDeviceFile(filename);
                                };
                            }

                            if (!this.TryAndIgnoreCatch(enTryDelete, 2))
                            {
                                errorFilesList.Add(filename);
                            }
                        }

                        if (this.LocalizedDevice)
                        {
                            filename = this.LocalizedPath(filename);
                            if (RapiHook.Rapi.DeviceFileExists(filename))
                            {
                                RAPIFileAttributes currentAttribute = RapiHook.Rapi.GetDeviceFileAttributes(filename);
                                if ((currentAttribute & OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly)
                                {
                                    RapiHook.Rapi.SetDeviceFileAttributes(filename, currentAttribute & ~OpenNETCF.Desktop.Communication.RAPIFileAttributes.ReadOnly);
                                }

                                if (lTryDelete == null)
                                {
                                    lTryDelete = delegate
                                    {
                                        RapiHook.Rapi.DeleteDeviceFile(filename);
                                    };
                                }

                                if (!this.TryAndIgnoreCatch(lTryDelete, 2))
                                {
                                    errorFilesList.Add(filename);
                                }
                            }
                        }
                    }
                }
            });

            errorFiles = errorFilesList.ToArray();
            // True only when every file was removed.
            return errorFiles.Length == 0;
        }

        /// <summary>
        /// A single try. On failure it logs, because the first attempt already equals the limit,
        /// then waits 200 ms and returns false.
        /// </summary>
        private bool TryAndIgnoreCatch(TryAndIgnoreCatchDelegate deleg)
        {
            return this.TryAndIgnoreCatch(deleg, 1);
        }

        /// <summary>
        /// Trace for 2 tries that both fail: attempt 1 throws and sleeps, attempt 2 throws, logs
        /// and sleeps, then 2 &gt; 2 is false and false is returned. With numTimesToTry of 0 the
        /// body still runs once, and a failure is not logged, because attempts is then 1.
        /// </summary>
        private bool TryAndIgnoreCatch(TryAndIgnoreCatchDelegate deleg, int numTimesToTry)
        {
            // Runs at most numTimesToTry times, with at least one attempt and a 200 ms pause after
            // each failure. It returns whether any attempt succeeded.
            bool succeeded = false;
            int attempts = 0;
            do
            {
                try
                {
                    ++attempts;
                    deleg();
                    succeeded = true;
                }
                catch (Exception e)
                {
                    if (numTimesToTry == attempts)
                    {
                        Logger.LogError("Rapi - try and ignore catch failed max # of times.", e);
                    }

                    System.Threading.Thread.Sleep(200);
                }
            } while (!succeeded && numTimesToTry > attempts);

            return succeeded;
        }

        /// <summary>
        /// This method is not wrapped in WrapInRapi itself, so each call below opens and closes its
        /// own connection. A running program stops the method before anything is removed.
        /// </summary>
        public override void RemoveAllProjects()
        {
            if (this.SoftwareIsRunning)
            {
                throw new SoftwareRunningOnDeviceException("Software is running on the device. Please exit before continuing.");
            }

            // Each project is removed first so that its registrations go too. The folders are then
            // removed to catch anything left.
            foreach (ProjectModel p in this.GetProjects(DeviceProjectListType.All))
            {
                this.RemoveProject.Invoke(p);
            }

            // The lists of undeleted files returned by these calls are dropped.
            this.DeleteFolderFromDevice(this.ProjectFilesLocation);
            this.DeleteFolderFromDevice(Path.Combine(this.ApplicationDataLocation, this._deviceInfo.DirectoryProjectRegistration));
            this.DeleteFolderFromDevice(Path.Combine(this.ApplicationDataLocation, this._deviceInfo.DirectoryCdiRegistration));
            this.CleanRegistry(CleanRegistryFlags.ProjectExtents);
        }

        /// <summary>
        /// Removes every image folder and its registration file. Each folder and each registration
        /// is handled on its own, and a failure is logged without stopping the rest. Names are
        /// upper-cased when listed, so each registration file is looked up by the upper-case name.
        /// </summary>
        public override void RemoveImagery()
        {
            WrapInRapi(() =>
            {
                List<string> imageSets = new List<string>();
                if (!RapiHook.Rapi.DeviceFileExists(this.ImageFilesLocation))
                {
                    return;
                }

                FileList DirInfo = RapiHook.Rapi.EnumFiles(this.ImageFilesLocation + "\\*.*");
                if (DirInfo != null)
                {
                    foreach (FileInformation DirProp in DirInfo)
                    {
                        if ((DirProp.FileAttributes & OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory) == OpenNETCF.Desktop.Communication.RAPIFileAttributes.Directory)
                        {
                            imageSets.Add(DirProp.FileName.ToUpper());
                        }
                    }
                }

                foreach (string imageset in imageSets)
                {
                    try
                    {
                        this.DeleteFolderFromDevice(Path.Combine(this.ImageFilesLocation, imageset));
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Could not remove imageset directory: " + imageset, e);
                    }

                    try
                    {
                        string setfile = Path.Combine(Path.Combine(this._applicationDataLocation, this._deviceInfo.DirectoryImagesetsRegistration), imageset + ".txt");
                        if (RapiHook.Rapi.DeviceFileExists(setfile))
                        {
                            RapiHook.Rapi.DeleteDeviceFile(setfile);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Could not remove imageset registration file: " + imageset, e);
                    }
                }
            });
        }

        /// <summary>
        /// Deletes the chosen parts of the program's registry settings under HKEY_CURRENT_USER on
        /// the device. Each flag is tested on its own, so several flags can be combined in one
        /// call. Every key is opened only to test that it exists, and it is closed before its tree
        /// is deleted.
        /// </summary>
        public override void CleanRegistry(CleanRegistryFlags options)
        {
            WrapInRapi(() =>
            {
                CERegistryKey key;
                if ((options & CleanRegistryFlags.DontShow) == CleanRegistryFlags.DontShow)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Don't Show");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Don't Show");
                    }
                }

                if ((options & CleanRegistryFlags.FileDialogs) == CleanRegistryFlags.FileDialogs)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\File Dialogs");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\File Dialogs");
                    }
                }

                if ((options & CleanRegistryFlags.GPS) == CleanRegistryFlags.GPS)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\GPS");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\GPS");
                    }
                }

                if ((options & CleanRegistryFlags.Navigation) == CleanRegistryFlags.Navigation)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Navigation");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Navigation");
                    }
                }

                if ((options & CleanRegistryFlags.Offset) == CleanRegistryFlags.Offset)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Offset");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Offset");
                    }
                }

                if ((options & CleanRegistryFlags.Options) == CleanRegistryFlags.Options)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Options");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Options");
                    }
                }

                if ((options & CleanRegistryFlags.Persistence) == CleanRegistryFlags.Persistence)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Persistence");
                    }
                }

                if ((options & CleanRegistryFlags.Units) == CleanRegistryFlags.Units)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Units");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\Units");
                    }
                }

                if ((options & CleanRegistryFlags.UserID) == CleanRegistryFlags.UserID)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\UserID");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA\UserID");
                    }
                }

                if ((options & CleanRegistryFlags.ProjectExtents) == CleanRegistryFlags.ProjectExtents)
                {
                    // Only these three values are removed, and the Persistence key stays.
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA\Persistence", true);
                    if (key != null)
                    {
                        key.DeleteValue("Top Left Latitude", false);
                        key.DeleteValue("Top Left Longitude", false);
                        key.DeleteValue("Zoom", false);
                        key.Close();
                    }
                }

                // Checked last because it deletes the whole key tree. Every bit of All must be set
                // for this to run.
                if ((options & CleanRegistryFlags.All) == CleanRegistryFlags.All)
                {
                    key = CERegistry.CurrentUser.OpenSubKey(@"Software\GARRALIA");
                    if (key != null)
                    {
                        key.Close();
                        CERegistry.CurrentUser.DeleteSubKeyTree(@"Software\GARRALIA");
                    }
                }
            });
        }

        /// <summary>
        /// Reads and writes the last opened project name on the device. CreateSubKey makes the
        /// Persistence key if it is missing, so the getter returns null rather than failing when
        /// nothing was saved.
        /// </summary>
        public override string LastProjectName
        {
            get
            {
                string projectName = null;
                WrapInRapi(() =>
                {
                    CERegistryKey key = CERegistry.CurrentUser.CreateSubKey(@"\Software\GARRALIA\Persistence");
                    projectName = (string)key.GetValue("Project Name", null);
                    key.Close();
                });

                return projectName;
            }

            set
            {
                WrapInRapi(() =>
                    {
                        CERegistryKey key = CERegistry.CurrentUser.CreateSubKey(@"\Software\GARRALIA\Persistence");
                        // Setting the same name, ignoring case, writes nothing. A new name also
                        // clears the role.
                        if (value != null && value.Equals((string)key.GetValue("Project Name", null), StringComparison.CurrentCultureIgnoreCase))
                        {
                            return;
                        }

                        if (value == null)
                        {
                            // Null is stored as an empty string.
                            value = "";
                        }

                        key.SetValue("Project Name", value);
                        key.SetValue("Project Role", "");
                        key.Close();
                    });
            }
        }

        /// <summary>
        /// Stored as an integer under HKEY_LOCAL_MACHINE on the device, unlike the per-user
        /// settings. A missing value reads as 0.
        /// </summary>
        public override OEMType OEMVersion
        {
            get
            {
                int iOEMType = 0;
                WrapInRapi(() =>
                {
                    CERegistryKey key = CERegistry.LocalMachine.CreateSubKey(@"\Software\GARRALIA\OEM");
                    iOEMType = (int)key.GetValue("Version", 0);
                    switch (iOEMType)
                    {
                        case (int)OEMType.GARRALIA:
                            break;
                        case (int)OEMType.AlrinorGeosystems:
                            break;
                        // Values other than the two known OEMs read as 0.
                        default:
                            iOEMType = 0;
                            break;
                    }

                    key.Close();
                });

                return (OEMType)iOEMType;
            }

            set
            {
                WrapInRapi(() =>
                    {
                        CERegistryKey key = CERegistry.LocalMachine.CreateSubKey(@"\Software\GARRALIA\OEM");
                        key.SetValue("Version", (int)value);
                        key.Close();
                    });
            }
        }

        /// <summary>
        /// Stored as a 32-bit unsigned value, 1 for on and 0 for off. CopyProjectFromCacheImp sets
        /// it to on after a download.
        /// </summary>
        public override bool AutoReload
        {
            get
            {
                UInt32 autoReload = 0;
                WrapInRapi(() =>
                {
                    CERegistryKey key = CERegistry.CurrentUser.CreateSubKey(@"\Software\GARRALIA\Persistence");
                    autoReload = (UInt32)key.GetValue("Auto Reload", (UInt32)0);
                    key.Close();
                });

                // Any non-zero value counts as on.
                return autoReload != 0;
            }

            set
            {
                WrapInRapi(() =>
                    {
                        CERegistryKey key = CERegistry.CurrentUser.CreateSubKey(@"\Software\GARRALIA\Persistence");
                        key.SetValue("Auto Reload", (UInt32)(value ? 1 : 0));
                        key.Close();
                    });
            }
        }

        /// <summary>
        /// Returns the build number from Build.txt, or -1 when the file is missing or has an
        /// unexpected shape.
        /// </summary>
        public override int InstalledBuild
        {
            get
            {
                int ret = -1;
                WrapInRapi(() =>
                {
                    string buildInfoPathOnDevice = Path.Combine(this.CpeProgramFilesInstallLocation, "Build.txt");
                    if (!RapiHook.Rapi.DeviceFileExists(buildInfoPathOnDevice))
                    {
                        return;
                    }

                    TempDir temp = new TempDir();
                    string buildInfoPathLocal = temp.Path + "Build.txt";
                    RapiHook.Rapi.CopyFileFromDevice(buildInfoPathLocal, buildInfoPathOnDevice, true);
                    string buildNumber = File.ReadAllText(buildInfoPathLocal).Trim();
                    // For example, "4.2" has two parts and leaves -1, while a non-numeric part, as
                    // in "4.2.x", makes Convert.ToInt32 throw.
                    string[] parts = buildNumber.Split('.');
                    // "1234" gives 1234 and "4.2.1234" gives 1234. Any other number of
                    // dot-separated parts leaves -1.
                    if (parts.Length == 1)
                    {
                        ret = Convert.ToInt32(parts[0]);
                    }
                    else if (parts.Length == 3)
                    {
                        ret = Convert.ToInt32(parts[2]);
                    }
                    else
                    {
                        return;
                    }

                    temp.CleanUp();
                });

                return ret;
            }
        }

        /// <summary>
        /// Decides whether numBytes fit at deviceLocation by running a helper on the device that
        /// writes the free space of each volume to Flash.txt. Each line reads "free|location", with
        /// free in megabytes. The volume that matches the first segment of deviceLocation is used,
        /// and otherwise the root line stands for main memory. For example, with "120|\" and
        /// "900|\Storage Card", a target "\Storage Card\Maps" checks 900, and the default projects
        /// folder checks 120.
        /// </summary>
        public bool HasEnoughSpace(string deviceLocation, int numBytes)
        {
            bool hasEnoughSpace = false;
            bool isOnFlashCard = false;
            WrapInRapi(() =>
            {
                try
                {
                    TempDir tempDir = new TempDir();
                    const string RemoteExePath = @"\Program Files\GARRALIA\MidaLiaCe\FindCEFlash.exe";
                    string remoteExePath = LocalizedPath(RemoteExePath);
                    // The helper is pushed from the desktop source folder if it is missing, so the
                    // check also works before the software is installed.
                    if (!RapiHook.Rapi.DeviceFileExists(remoteExePath))
                    {
                        this.CreateDeviceFolder(this.CpeProgramFilesInstallLocation);
                        // The helper is taken from the desktop source folder, under the same file
                        // name.
                        RapiHook.Rapi.CopyFileToDevice(this._deviceInfo.ProgramFilesSourceDirectory + Path.GetFileName(RemoteExePath), remoteExePath);
                    }

                    // Removes the old result first, so that an output left over from an earlier
                    // run cannot be read as this run's answer.
                    if (RapiHook.Rapi.DeviceFileExists("\\Application Data\\GARRALIA\\Flash.txt"))
                    {
                        RapiHook.Rapi.DeleteDeviceFile("\\Application Data\\GARRALIA\\Flash.txt");
                    }

                    // The helper writes Flash.txt, and that file is read straight after this call.
                    RapiHook.Rapi.CreateProcess(remoteExePath, "");
                    try
                    {
                        RapiHook.Rapi.CopyFileFromDevice(tempDir.Path + "temp.txt", "\\Application Data\\GARRALIA\\Flash.txt", true);
                    }
                    catch (RAPIException)
                    {
                        // If no result file can be copied back, the check passes, so the copy is
                        // attempted anyway.
                        hasEnoughSpace = true;
                        return;
                    }

                    string localFile = tempDir.Path + "temp.txt";
                    string info = File.ReadAllText(localFile);
                    // A NUL character in the default-decoded text means the file was written as
                    // UTF-16, so it is read again as Unicode.
                    if (info.IndexOf('\0') != -1)
                    {
                        info = File.ReadAllText(localFile, System.Text.Encoding.Unicode);
                    }

                    tempDir.Dispose();
                    if (info == null || info.Length == 0)
                    {
                        hasEnoughSpace = true;
                        return;
                    }

                    int ramSpace = 0;
                    // Reduces the target to its first path segment, so it can be matched against
                    // the volume names in Flash.txt. For example "\GARRALIAData\" becomes "\GARRALIAData",
                    // and "/Storage Card/Maps" becomes "\Storage Card".
                    deviceLocation = @"\" + deviceLocation.Trim("/\\".ToCharArray()).Split("/\\".ToCharArray())[0];
                    string[] Spaces = info.Split('\n');
                    foreach (string SpaceString in Spaces)
                    {
                        if (SpaceString.Length > 0)
                        {
                            // A line without "|", or with a non-numeric count, throws, and the
                            // outer catch turns that into "enough space". If several lines match,
                            // the last one decides.
                            string[] parts = SpaceString.Split('|');
                            int thisFreeSpace = Convert.ToInt32(parts[0]);
                            string thisLocation = parts[1].Trim();

                            if (thisLocation.ToUpper() == deviceLocation.ToUpper())
                            {
                                isOnFlashCard = true;
                                // Sizes are compared in whole megabytes, and the integer division
                                // truncates. For example 5,767,168 bytes (5.5 MB) becomes 5, so
                                // the volume passes only if it reports 6 MB or more free.
                                hasEnoughSpace = thisFreeSpace > numBytes / (1024 * 1024);
                            }
                            else if (thisLocation.Length == 0 || thisLocation == @"\")
                            {
                                ramSpace = thisFreeSpace;
                            }
                        }
                    }

                    // With no matching volume, the main-memory figure decides. If Flash.txt had no
                    // root line, that figure stays 0, and the check fails.
                    if (!isOnFlashCard)
                    {
                        hasEnoughSpace = ramSpace > numBytes / (1024 * 1024);
                    }

                    tempDir.CleanUp();
                }
                catch (Exception)
                {
                    // Any failure during the check counts as "enough space" and never blocks the
                    // operation.
                    hasEnoughSpace = true;
                }
            });

            return hasEnoughSpace;
        }

        /// <summary>
        /// Runs function on a RAPI connection, initialising RAPI first if needed. When no device is
        /// present, no connection is made, but function still runs without one. Exceptions reach
        /// the caller, and the finally disconnects only a connection opened here.
        /// </summary>
        internal static void WrapInRapi(WrapInRapiDelegate function)
        {
            if (!RapiHook.IsInitialized)
            {
                RapiHook.InitRAPI();
            }

            bool closeRapi = false;
            // Connects only if disconnected and a device is present, so nested calls reuse the
            // outer connection.
            if (!RapiHook.Rapi.Connected && RapiHook.Rapi.DevicePresent)
            {
                closeRapi = true;
                RapiHook.Rapi.Connect();
            }

            try
            {
                function();
            }
            catch (RAPIException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (closeRapi && RapiHook.Rapi.Connected)
                {
                    RapiHook.Rapi.Disconnect();
                }
            }
        }

        /// <summary>
        /// Returns the device name alone, unlike FullyQualifiedName.
        /// </summary>
        public override string ToString()
        {
            return this._deviceName;
        }

        /// <summary>
        /// The same for every RAPI device. No name is read from the device.
        /// </summary>
        public override string UserName
        {
            get
            {
                return "Mobile User";
            }
        }

        /// <summary>
        /// Saves through the base class first, then pushes the config only for the attached device.
        /// A call on a device that is not attached changes nothing on the device.
        /// </summary>
        public override void Save()
        {
            base.Save();
            // Changes are pushed to the device only while this device is the attached one.
            if (_attachedDeviceID == this._deviceID)
            {
                this.WriteConfigToDevice();
            }
        }

        /// <summary>
        /// Checks a device folder path for invalid characters and a leading backslash. For example,
        /// "\Data\Maps" passes, "Data\Maps" fails, and "\Da|ta" fails because "|" is an invalid
        /// path character. An empty string fails the leading-backslash test.
        /// </summary>
        public override bool IsValidFolderPath(string path)
        {
            if (path.IndexOfAny(System.IO.Path.InvalidPathChars) >= 0)
            {
                return false;
            }

            // Device folders must be rooted with a leading backslash.
            if (!path.StartsWith(@"\"))
            {
                return false;
            }

            return true;
        }
    }
}
