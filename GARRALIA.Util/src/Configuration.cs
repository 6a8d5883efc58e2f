/*
 * Holds process-wide settings in two parts: a static brand selector (OEM) and a singleton
 * Configuration that Initialize builds under a lock, with Instance throwing until that has
 * happened. The constructor reads the base and ArcGIS-related folders from HKLM, puts them in
 * front of the process PATH, and registers an AssemblyResolve handler that probes the same
 * folders. Most properties read the registry on each access through GetStringValue, GetDWORDValue
 * or GetBoolValue. These map a KeyNames member to a value name and turn read errors into a
 * fallback value. Several properties also keep an in-memory override that wins when it is
 * non-empty. Brand-dependent names and executable paths need OEM.OEMVersion set first, and the
 * public Initialize sets it before building the instance.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;

[assembly: AssemblyVersion("6.41.20622.0")]

namespace GARRALIA.Util
{
    /// <summary>
    /// Process-wide settings read mostly from HKLM\SOFTWARE\GARRALIA. Initialize must run exactly
    /// once before Instance is used; the constructor rewrites PATH and hooks assembly resolution
    /// for the whole AppDomain.
    /// </summary>
    public class Configuration
    {
        #region OEM

        /// <summary>
        /// Static brand state shared by the whole AppDomain. Outside the designer, OEMVersion must
        /// be assigned before any name property is read, either by Configuration.Initialize or by
        /// other code in this assembly, because the setter is internal.
        /// </summary>
        public static class OEM
        {
            private static OEMType m_oemtype;
            /// <summary>
            /// Separates "never assigned" from m_oemtype's default enum value 0, which it holds
            /// until the setter runs.
            /// </summary>
            private static bool m_bInitialized;
            
            static OEM()
            {
            }

            /// <summary>
            /// Property to determine which vendor brand this application belongs to
            /// </summary>          
            public static OEMType OEMVersion
            {
                get
                {
                    // In the forms designer the brand is forced to MidaLia through the setter, so
                    // design surfaces do not reach the exception below. This also overwrites any
                    // value assigned earlier.
                    if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                    {
                        m_bInitialized = true;
                        OEMVersion = OEMType.MidaLia;
                    }

                    if (!m_bInitialized)
                        throw new NotInitializedException("OEM Version Configuration has not yet been initialized");

                    return m_oemtype;
                }

                internal set
                {
                    m_oemtype = value;
                    m_bInitialized = true;
                }

            }


            /// <summary>
            /// Method that reads Registry everytime.
            /// </summary>
            /// <returns></returns>
            public static OEMType getOEMValueFromRegistry()
            {
                // Reads HKLM\SOFTWARE\GARRALIA\OEM\Version on every call and does not touch
                // OEMVersion. A missing key or any read error gives 0.
                return (OEMType)GetDWORDValue(KeyNames.OEMVersion); 
            }

            /// <summary>
            /// Each name property maps Alrinor to its own names and every other value, including
            /// unknown ones, to MidaLia names.
            /// </summary>
            public static string ShortName
            {
                get 
                { 
                    // Example: OEMVersion Alrinor returns "Optim", and MidaLia or any value
                    // without a case of its own returns "MidaLia". The getter throws
                    // NotInitializedException when the brand is unset outside the designer.
                    switch (OEM.OEMVersion)
                    {
                        case OEMType.MidaLia:
                            return "MidaLia";
                        case OEMType.Alrinor:
                            return "Optim";
                        default:
                            return "MidaLia";
                    }
                }
            }
            public static string CorporateName
            {
                get 
                {
                    switch (OEM.OEMVersion)
                    {
                        case OEMType.MidaLia:
                            return "MidaLia International, Inc.";
                        case OEMType.Alrinor:
                            return "Alrinor GeoSystems Inc.";
                        default:
                            return "MidaLia International, Inc.";
                    }            
                }
            }
            public static string StudioName
            {
                get 
                { 
                    switch (OEM.OEMVersion)
                    {
                        case OEMType.MidaLia:
                            return "MidaLia Studio";
                        case OEMType.Alrinor:
                            return "Optim Studio";
                        default:
                            return "MidaLia Studio";
                    }            
                }
            }
            public static string MobileName
            {
                get
                {
                    switch (OEM.OEMVersion)
                    {
                        case OEMType.MidaLia:
                            return "MidaLia Mobile";
                        case OEMType.Alrinor:
                            return "Optim Mobile";
                        default:
                            return "MidaLia Mobile";
                    }           
                }
            }
            public static string TabletName
            {
                get 
                {
                    switch (OEM.OEMVersion)
                    {
                        case OEMType.MidaLia:
                            return "MidaLia Tablet";
                        case OEMType.Alrinor:
                            return "Optim Tablet";
                        default:
                            return "MidaLia Tablet";
                    }          
                }
            }
        }

        #endregion

        /// <summary>
        /// Read with OpenSubKey, but the setters call CreateSubKey on it under HKLM, so writes need
        /// rights to that hive.
        /// </summary>
        private const string BASE_KEY = @"SOFTWARE\GARRALIA";
        private const string WIN_KEY = @"Software\Microsoft\Windows NT\CurrentVersion";
        private const string SYS_KEY = @"SYSTEM\CurrentControlSet\Control\ComputerName\ActiveComputerName";

        /// <summary>
        /// 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        public const int MEGABYTE = 1024 * 1024;

        /// <summary>
        /// Assigned only inside the locked Initialize and read through Instance.
        /// </summary>
        private static Configuration _instance;

        /// <summary>
        /// PATH as it stood before this class changed it. Each search-path setter rebuilds PATH
        /// from this value, so repeated sets replace the prepended folders instead of piling them
        /// up.
        /// </summary>
        readonly string _originalEnvironmentPath;

        /// <summary>
        /// Written under _initializationLocker, but Initialized and Instance read it without taking
        /// the lock.
        /// </summary>
        static bool _initialized = false;
        static object _initializationLocker = new object();

        enum KeyNames
        {
            // this should remain in the same order as the initial version
            // to retain compatibility with older versions
            BinDirectory,
            ArcSdeDirectory,
            FdoDirectory,
            PftoolsDirectory,
            MobileDirectory,
            SpatialTransforms,
            StudioInstalled,
            ArcMapExtensionInstalled,
            AutoDeskExtensionInstalled,
            Wm5MobilePlatformInstalled,
            Wm6MobilePlatformInstalled,
            PcMobilePlatformInstalled,
            WebServicesInstalled,
            PcPlatformExe,
            PcPlatformTouchExe,
            AutoCleanup,
            ProjectCache,
            CacheRoot,
            NewsURL,
            DiagnosticsMode,
            LicenseCompanyName,
            LicenseNumber,
            MobileServerLicenseNumber,
            MachineName,
            MachineID,
            AutomaticLicenseUsageReporting,
            OEMVersion
        }

	
		#region Methods

        /// <summary>
        /// Sets the brand first, because the event source name is built from OEM.ShortName. For
        /// example, the Alrinor brand with type Studio gives "Optim Studio".
        /// </summary>
        public static void Initialize(SoftwareType type, OEMType oem = OEMType.MidaLia,
                                      string projectsCache = null, string mobileSoftwarePath = null)
        {
            //Set OEM
            OEM.OEMVersion = oem;
            // String.Format writes the enum's name for type. For example, brand Alrinor with a
            // type named Studio gives "Optim Studio".
            Initialize(String.Format("{0} {1}", OEM.ShortName, type), projectsCache, mobileSoftwarePath);
        }

        private static void Initialize(string eventSource)
        {
            // Passing nulls leaves both directory overrides empty, so they fall back to
            // registry-derived values.
            Initialize(eventSource, null, null);
        }

        private static void Initialize(string eventSource, string projectsCache, string mobileSoftwarePath)
        {
            lock (_initializationLocker)
            {
                // A second call through any overload throws, so initialization happens once per
                // AppDomain.
                if (_initialized)
                    throw new InvalidOperationException("Configuration has already been initialized.");

                _initialized = true;

                _instance = new Configuration(eventSource);

                //Override with any passed in configuration
                _instance.ProjectCacheDirectory = projectsCache;
                // Both assignments store the arguments as given. A null or empty value makes
                // ProjectCacheDirectory and MobilePlatformsDirectory compute their paths from the
                // registry on each read.
                _instance.MobilePlatformsDirectory = mobileSoftwarePath;
            }
        }

        public static bool Initialized
        {
            get { return _initialized; }
        }

        public static Configuration Instance
        {
	        get
	        {
                // Callers that may run before Initialize can check Initialized first to avoid this
                // exception.
                if (!_initialized)
                    throw new NotInitializedException("Configuration is not yet initalized.");

                return _instance;
	        }
        }

	    #endregion

        #region Event members

	    /// <summary>
	    /// Raised synchronously by the CacheRoot setter on every assignment, even when the value
	    /// does not change.
	    /// </summary>
	    public event EventHandler CacheRootChanged;

        #endregion

        private Configuration(string eventSource)
        {
            // Captured before any search-path setter runs, so later rebuilds of PATH always append
            // the starting value.
            _originalEnvironmentPath = Environment.GetEnvironmentVariable("PATH");
            _eventSource = eventSource;
            // OEM.ShortName throws NotInitializedException if the brand is unset, but the public
            // Initialize always sets it first.
            if (string.IsNullOrEmpty(_eventSource))
                _eventSource = OEM.ShortName;

            string arcgisVersion = "";
            
            //By default, we know about ArcGIS 9.2, 9.3, 10.x
            try
            {
                // Worked cases: RealVersion "10.2" keeps "10" and later gives Bin\ArcGis10. "9.3"
                // keeps "9" because the minor part 3 is at least 2, giving Bin\ArcGis9. "9.1" and
                // "8.0" become "". Any exception, such as a missing key leaving rk null, a missing
                // minor part or a non-numeric one, is caught and also yields "".
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcGIS");
                string sArcGISVersion = (string)rk.GetValue("RealVersion", "");

                //Get version information
                string[] verInfo = sArcGISVersion.Split('.');
                arcgisVersion = verInfo[0];

                //Check version numbers per cases we handle
                switch (arcgisVersion)
                {
                    case "10"://10.x
                        break;
                    case "9"://9.x
                        if (Convert.ToInt32(verInfo[1]) < 2)
                            arcgisVersion = "";//9.0/9.1
                        break;
                    default:
                        arcgisVersion = "";
                        break;
                }
            }
            catch
            {
                arcgisVersion = "";
            }

            // The order matters because each setter rebuilds PATH from all three fields. After the
            // first assignment only the Bin folder is set and the others concatenate as empty
            // entries. After the third, PATH is Bin, ArcGIS, ArcSDE, then the original PATH,
            // joined with Path.PathSeparator.
            BinSearchPath = GetStringValue(KeyNames.BinDirectory);
            ArcSdeSearchPath = GetStringValue(KeyNames.ArcSdeDirectory);
            ArcGisSearchPath = BinSearchPath + (arcgisVersion.Length > 0 ? "\\ArcGis" + arcgisVersion : "");

            // The handler reads the instance's current search-path fields on each resolve, so
            // later changes to BinSearchPath or ArcGisSearchPath change where assemblies are
            // found.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

        }

	    /// <summary>
	    /// Maps each key to a registry value under HKLM\SOFTWARE\GARRALIA or to a path under the
	    /// base directory. Any exception is logged and returns "", while absent license values
	    /// return null, so callers may receive "", null or a path.
	    /// </summary>
	    private string GetStringValue(KeyNames keyName)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(BASE_KEY);

                RegistryHelper rh = new RegistryHelper();
                string baseDir;
                try
                {

                    // When the key or value is missing, the base directory is
                    // CommonProgramFiles\MidaLia.
                    if (rk == null || rk.GetValue("BaseDirectory") == null)
                        baseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "MidaLia");
                    else
                        baseDir = rk.GetValue("BaseDirectory").ToString();
                }
                catch
                {
                    baseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "MidaLia");
                }

                switch (keyName)
                {
                    case KeyNames.BinDirectory:
                        // Folder keys are appended to baseDir. For example, BaseDirectory C:\Apps
                        // gives C:\Apps\Bin, and the same pattern applies to Pftools, Mobile and
                        // SpatialTransforms.
                        return Path.Combine(baseDir, @"Bin");
                    case KeyNames.FdoDirectory:
                        if (rk == null || rk.GetValue("FdoDirectory") == null)
                            return Path.Combine(baseDir, @"Fdo");
                        else
                            return rk.GetValue("FdoDirectory").ToString();
                    case KeyNames.ArcSdeDirectory:
                        // Without an ArcSdeDirectory value, the ArcGIS key decides the result. If
                        // that key is absent the result is null. If InstallDir is "C:\ArcGIS\",
                        // the trailing backslash is trimmed and the result is "C:\ArcGIS\bin".
                        if (rk == null || rk.GetValue("ArcSdeDirectory") == null)
                        {
                            var arcgisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcGIS", false);
                            if (arcgisKey == null)
                                return null;
                            var arcgisPath = arcgisKey.GetValue("InstallDir", "").ToString().TrimEnd('\\');
                            if (!String.IsNullOrEmpty(arcgisPath))
                                return arcgisPath + @"\bin";
                        }
                        return rk.GetValue("ArcSdeDirectory").ToString();
                    case KeyNames.PftoolsDirectory:
                        return Path.Combine(baseDir, @"Pftools");
                    case KeyNames.MobileDirectory:
                        return Path.Combine(baseDir, @"Mobile");
                    case KeyNames.SpatialTransforms:
                        return Path.Combine(baseDir, @"SpatialTransforms");
                    case KeyNames.PcPlatformExe:
                        // Depends on the brand, so OEMVersion must be set. Both results sit under
                        // the base directory's Bin folder.
                        switch (OEM.OEMVersion)
                        {
                            case OEMType.Alrinor:
                                return Path.Combine(baseDir, @"Bin\OptimTablet.exe");
                            case OEMType.MidaLia:
                            default:
                                return Path.Combine(baseDir, @"Bin\ZentaNor.exe");
                        }
                    case KeyNames.PcPlatformTouchExe:
                        return Path.Combine(baseDir, @"Bin\MidaLiaTouch.exe");
                    case KeyNames.CacheRoot:
                        // When AppDataDirectory is missing, the second argument to Path.Combine is
                        // rooted, so Path.Combine returns it and ignores baseDir. The result is
                        // LocalApplicationData\GARRALIA\ with a trailing separator.
                        if (rk == null || rk.GetValue("AppDataDirectory") == null)
                            return Path.Combine(baseDir, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GARRALIA" + Path.DirectorySeparatorChar));
                        else
                            return (string)rk.GetValue("AppDataDirectory", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GARRALIA" + Path.DirectorySeparatorChar));
                    case KeyNames.ProjectCache:
                        // _projectCache is the in-memory value set through the ProjectCache
                        // property. Otherwise the path is CacheRoot\CDI\Projects, which goes
                        // through Instance, so Initialize must have completed, and reading
                        // CacheRoot creates that root folder if needed.
                        if (string.IsNullOrEmpty(_projectCache))
                            return Path.Combine(Configuration.Instance.CacheRoot, "CDI", "Projects");
                        else
                            return _projectCache;
                    case KeyNames.NewsURL:
                        if (rk == null || rk.GetValue("NewsURL") == null)
                            return "http://webresources.example/studionews/";
                        else
                            return rk.GetValue("NewsURL", "http://webresources.example/studionews/") as string;
                    case KeyNames.LicenseCompanyName:
                        // The three license values return null when absent, and the "as string"
                        // cast also returns null when the stored data is not a string.
                        if (rk == null || rk.GetValue("LicenseCompanyName") == null)
                            return null;
                        else
                            return rk.GetValue("LicenseCompanyName") as string;
                    case KeyNames.LicenseNumber:
                        if (rk == null || rk.GetValue("LicenseNumber") == null)
                            return null;
                        else
                            return rk.GetValue("LicenseNumber") as string;
                    case KeyNames.MobileServerLicenseNumber:
                        if (rk == null || rk.GetValue("MobileServerLicenseNumber") == null)
                            return null;
                        else
                            return rk.GetValue("MobileServerLicenseNumber") as string;
                    case KeyNames.MachineID:
                        // The machine identifier comes from RegistryHelper rather than from the
                        // GARRALIA key.
                        return rh._getWindowsProductId();
                    case KeyNames.MachineName:
                        return Environment.MachineName;
                    case KeyNames.OEMVersion:
                        return rk.GetValue("OEM") as string;
                    default:
                        // Keys with no case here, for example AutoCleanup, are logged and return
                        // "".
                        Logger.LogError("Unknown string value requested: " + keyName);
                        return "";
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error getting string value:" + keyName, e);
                return "";
            }
        }

        /// <summary>
        /// License values are written to HKLM\SOFTWARE\GARRALIA, and the key is created when
        /// absent. ProjectCache only updates the in-memory field and is not persisted. The key is
        /// still opened for writing first, so even that case needs registry rights. Unsupported
        /// keys throw NotSupportedException, which, like any write error, is logged and rethrown.
        /// </summary>
        private void SetStringValue(KeyNames keyName, string value)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(BASE_KEY);

                switch (keyName)
                {
                    case KeyNames.LicenseCompanyName:
                        rk.SetValue("LicenseCompanyName", value);
                        break;
                    case KeyNames.LicenseNumber:
                        rk.SetValue("LicenseNumber", value);
                        break;
                    case KeyNames.MobileServerLicenseNumber:
                        rk.SetValue("MobileServerLicenseNumber", value);
                        break;
                    case KeyNames.ProjectCache:
                        _projectCache = value;
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error setting string value:" + keyName, e);
                throw;
            }
            
        }

        /// <summary>
        /// Static so the OEM class can call it. A missing key makes OpenSubKey return null, and the
        /// resulting exception becomes 0. A missing value returns the default passed to GetValue,
        /// which is 40 for AutoCleanup and 0 for the others. Data that is not an int fails the cast
        /// and also gives 0.
        /// </summary>
        private static int GetDWORDValue(KeyNames keyName)
        {
            try
            {
                switch (keyName)
                {
                    case KeyNames.AutoCleanup:
                        return (int)Registry.LocalMachine.OpenSubKey(BASE_KEY).GetValue("AutoCleanup", 40);
                    case KeyNames.AutomaticLicenseUsageReporting:
                        return (int)Registry.LocalMachine.OpenSubKey(BASE_KEY).GetValue("AutomaticLicenseUsageReporting", 0);
                    case KeyNames.OEMVersion:
                        return (int)Registry.LocalMachine.OpenSubKey(BASE_KEY + "\\OEM").GetValue("Version", 0);
                    default:
                        Logger.LogError("Unknown DWORD value requested: " + keyName);
                        return 0;
                }
            }
            catch (Exception e)
            {
                // Failures while reading OEMVersion return 0 without logging, while failures for
                // other keys are logged.
                if (KeyNames.OEMVersion != keyName)
                    Logger.LogError("Error getting DWORD value.", e);
                return 0;
            }
        }

        /// <summary>
        /// Writes the value as REG_DWORD under HKLM\SOFTWARE\GARRALIA, creating the key when
        /// absent. Only AutoCleanup and AutomaticLicenseUsageReporting are accepted, and every
        /// error is logged and rethrown.
        /// </summary>
        private void SetDWORDValue(KeyNames keyName, uint value)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(BASE_KEY);

                switch (keyName)
                {
                    case KeyNames.AutomaticLicenseUsageReporting:
                        rk.SetValue("AutomaticLicenseUsageReporting", value, RegistryValueKind.DWord);
                        break;
                    case KeyNames.AutoCleanup:
                        rk.SetValue("AutoCleanup", value, RegistryValueKind.DWord);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error setting string value:" + keyName, e);
                throw;
            }

        }

        /// <summary>
        /// A flag is true when the named value exists under SOFTWARE\GARRALIA\Components, whatever
        /// its data, so a stored 0 still reads as true. A missing Components key raises
        /// NullReferenceException, which returns false without logging, and other errors are
        /// logged.
        /// </summary>
        private bool GetBoolValue(KeyNames keyName)
        {
            try
            {
                switch (keyName)
                {
                    case KeyNames.ArcMapExtensionInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("ArcMapExtension") == null);
                    case KeyNames.AutoDeskExtensionInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("AutoDeskExtension") == null);
                    case KeyNames.PcMobilePlatformInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("PcMobilePlatform") == null);
                    case KeyNames.StudioInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("Studio") == null);
                    case KeyNames.WebServicesInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("WebServices") == null);
                    case KeyNames.Wm5MobilePlatformInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("Wm5MobilePlatform") == null);
                    case KeyNames.Wm6MobilePlatformInstalled:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("Wm6MobilePlatform") == null);
                    case KeyNames.DiagnosticsMode:
                        return !(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GARRALIA\Components").GetValue("DiagnosticsMode") == null);
                    default:
                        Logger.LogError("Unknown BOOL value requested: " + keyName);
                        return false;
                }
            }
            catch (NullReferenceException)
            {
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError("Error getting BOOL value. " + keyName, e);
                return false;
            }
        }

	    /// <summary>
	    /// Override for BinFolder. While it is empty, each read recomputes base\Bin from the
	    /// registry. It is separate from BinSearchPath and does not change PATH.
	    /// </summary>
	    string _binFolder;
        public string BinFolder
        {
	        get 
            {
                if (string.IsNullOrEmpty(_binFolder))
                    return GetStringValue(KeyNames.BinDirectory);
                return _binFolder;
            }
	        set 
            {
                _binFolder = value;
            }
        }

        string _binSearchPath;
        /// <summary>
        /// The setter rewrites the process-wide PATH for the current process, not only for this
        /// instance. A null field concatenates as an empty entry.
        /// </summary>
        public string BinSearchPath
        {
            get { return _binSearchPath; }
            set
            {
                _binSearchPath = value;
                Environment.SetEnvironmentVariable("PATH", _binSearchPath + Path.PathSeparator + _arcGisPath + Path.PathSeparator + _arcSdePath + Path.PathSeparator + _originalEnvironmentPath);
            }
        }

        string _arcSdePath;
        public string ArcSdeSearchPath
        {
            get { return _arcSdePath; }
            set
            {
                _arcSdePath = value;
                Environment.SetEnvironmentVariable("PATH", _binSearchPath + Path.PathSeparator + _arcGisPath + Path.PathSeparator + _arcSdePath + Path.PathSeparator + _originalEnvironmentPath);
            }
        }

        string _arcGisPath;
        /// <summary>
        /// Besides PATH, this value is one of the two sources ResolveAssembly probes.
        /// </summary>
        public string ArcGisSearchPath
        {
            get { return _arcGisPath; }
            set
            {
                _arcGisPath = value;
                Environment.SetEnvironmentVariable("PATH", _binSearchPath + Path.PathSeparator + _arcGisPath + Path.PathSeparator + _arcSdePath + Path.PathSeparator + _originalEnvironmentPath);
            }
        }

        /// <summary>
        /// Probes only the Bin and ArcGIS folders, not ArcSDE. Empty entries from the split or a
        /// null field are skipped. The first match wins.
        /// </summary>
        private Assembly ResolveAssembly(Object sender, ResolveEventArgs args)
        {
            string filename = args.Name.Split(',')[0] + ".dll";

            // Either field may itself hold several ';'-separated folders, and splitting the joined
            // string probes each of them, Bin folders first and then ArcGIS.
            foreach (string directory in (_binSearchPath + ";" + _arcGisPath + ";").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                if (File.Exists(Path.Combine(directory, filename)))
                    return Assembly.LoadFrom(Path.Combine(directory, filename));

            // Returning null lets other handlers, or the runtime's normal failure, take over.
            return null;
        }

        string _projectsCacheDirectory;
        /// <summary>
        /// An empty override falls back to GetStringValue(ProjectCache), which gives the
        /// ProjectCache property's value or CacheRoot\CDI\Projects.
        /// </summary>
        public string ProjectCacheDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(_projectsCacheDirectory))
                    return GetStringValue(KeyNames.ProjectCache);
                return _projectsCacheDirectory;
            }
            set
            {
                _projectsCacheDirectory = value;
            }
        }

        /// <summary>
        /// Takes the last segment of Version. For example, "1.2.345" gives 345.
        /// </summary>
        public int Build
        {
            get
            {
                int strIndex = Version.LastIndexOf('.');
                string strNum = Version.Substring(strIndex + 1);
                return int.Parse(strNum);
            }
        }

        #region Applicaton Information Properties

        public string Version
        {
            get { return Assembly.GetAssembly(typeof(Configuration)).GetName().Version.ToString(3); }
        }

        public string ShortVersion
        {
            get { return Assembly.GetAssembly(typeof(Configuration)).GetName().Version.ToString(2); }
        }

        public DateTime CompileDate
        {
            get { return RuntimeInfo.CompileDate; }
        }

        string _eventSource;
        public string EventSource
        {
            get { return _eventSource; }
        }

        string _cacheRoot;
        /// <summary>
        /// Reading CacheRoot creates the folder when it is missing, so a plain read can touch the
        /// disk. Assigning null or empty returns the property to the registry lookup and still
        /// raises CacheRootChanged.
        /// </summary>
        public string CacheRoot
        {
            get
            {
                var cacheRoot = string.IsNullOrEmpty(_cacheRoot) ? GetStringValue(KeyNames.CacheRoot) : _cacheRoot;
                if (!string.IsNullOrEmpty(cacheRoot) && !Directory.Exists(cacheRoot))
                    Directory.CreateDirectory(cacheRoot);
                return cacheRoot;
            }
            set 
            {
                _cacheRoot = value; 
                if (null != CacheRootChanged) CacheRootChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Built on CacheRoot, so a read may create both the cache root and LogFiles. The path ends
        /// with a separator.
        /// </summary>
        public string LogDirectory
	    {
            get
            {
                string logDir = Path.Combine(CacheRoot, "LogFiles" + Path.DirectorySeparatorChar);
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);
                return logDir;
            }
	    }

        string _appSettings;
        /// <summary>
        /// While unset, each read recomputes CacheRoot\AppSettings\ and creates it if needed, but
        /// does not store the result. Once set, the stored value is returned as it is, with no
        /// directory created. An empty string counts as set here, whereas the other overrides test
        /// IsNullOrEmpty.
        /// </summary>
        public string AppSettings
        {
            get
            {
                if (null == _appSettings)
                {
                    string appSettings = Path.Combine(CacheRoot, "AppSettings" + Path.DirectorySeparatorChar);
                    if (!Directory.Exists(appSettings))
                        Directory.CreateDirectory(appSettings);
                    return appSettings;
                }
                return _appSettings;
                
            }
            set 
            {
                _appSettings = value;
            }
        }

        /// <summary>
        /// Not created on read. For example, CacheRoot C:\Data\ gives C:\Data\CDI\Devices\ with a
        /// trailing separator.
        /// </summary>
        public string DeviceDirectory
        {
            get 
            {
                return Path.Combine(CacheRoot, "CDI", "Devices") + Path.DirectorySeparatorChar;
            }
        }

        string _mobileSoftwarePath;
        /// <summary>
        /// An empty override falls back to base\Mobile from the registry on every read.
        /// </summary>
        public string MobilePlatformsDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(_mobileSoftwarePath))
                    return GetStringValue(KeyNames.MobileDirectory);
                return _mobileSoftwarePath;
            }
            set 
            {
                _mobileSoftwarePath = value;
            }
        }

        public string SpatialTransformsDirectory
        {
            get
            {
                return GetStringValue(KeyNames.SpatialTransforms);
            }
        }

        /// <summary>
        /// Chooses the touch executable only when CurrentVersion is exactly the string "6.3". Any
        /// other value, including a missing one, gives the brand's executable, and a missing
        /// Windows key returns null.
        /// </summary>
        public string PcPlatformExe
        {
            get 
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(WIN_KEY);
                if (null == rk)
                    return null;

                var windowsVersion = (string)rk.GetValue("CurrentVersion", null);
                if (windowsVersion == "6.3")
                {
                    // Windows version "6.3"
                    return GetStringValue(KeyNames.PcPlatformTouchExe);
                }
                else
                {
                    // Windows version < 6.3 (Vista, Win 7, Win 8)
                    return GetStringValue(KeyNames.PcPlatformExe);
                }
                
            }
        }

        /// <summary>
        /// Reads 40 when the AutoCleanup value is missing and 0 on errors. The setter casts the
        /// value to uint and writes HKLM, and write errors propagate to the caller.
        /// </summary>
        public int ProjectCacheDuration
        {
            get { return GetDWORDValue(KeyNames.AutoCleanup); }
            set { SetDWORDValue(KeyNames.AutoCleanup, (uint)value); }
        }

        public string NewsUrl
        {
            get { return GetStringValue(KeyNames.NewsURL); }
        }

        bool? _diagnosticsMode;
        /// <summary>
        /// Read from the registry once and cached for the instance's lifetime, so later registry
        /// changes are not seen.
        /// </summary>
        public bool DiagnosticsMode
        {
            get 
            {
                if (null == _diagnosticsMode)
                    _diagnosticsMode = GetBoolValue(KeyNames.DiagnosticsMode);
                return _diagnosticsMode.Value;
            }
        }

        /// <summary>
        /// The license properties read HKLM on every get and write it on every set, and a failed
        /// write throws to the caller.
        /// </summary>
        public string LicenseCompanyName
        {
            get { return GetStringValue(KeyNames.LicenseCompanyName); }
            set { SetStringValue(KeyNames.LicenseCompanyName, value); }
        }

        public string LicenseNumber
        {
            get { return GetStringValue(KeyNames.LicenseNumber); }
            set { SetStringValue(KeyNames.LicenseNumber, value); }
        }

        public string MobileServerLicenseNumber
        {
            get { return GetStringValue(KeyNames.MobileServerLicenseNumber); }
            set { SetStringValue(KeyNames.MobileServerLicenseNumber, value); }
        }

        /// <summary>
        /// Each get calls into GetStringValue again, so nothing is cached.
        /// </summary>
        public string MachineID
        {
            get { return GetStringValue(KeyNames.MachineID); }
        }

        public string MachineName
        {
            // Comes from Environment.MachineName, not from the registry.
            get { return GetStringValue(KeyNames.MachineName); }
        }

        string _projectCache;
        /// <summary>
        /// The getter returns _projectCache or CacheRoot\CDI\Projects and ignores
        /// ProjectCacheDirectory's override, while ProjectCacheDirectory falls back to this
        /// property. The setter keeps the value in memory only.
        /// </summary>
        public string ProjectCache
        {
            get { return GetStringValue(KeyNames.ProjectCache); }
            set { SetStringValue(KeyNames.ProjectCache, value); }
        }

        #endregion
    }
}
