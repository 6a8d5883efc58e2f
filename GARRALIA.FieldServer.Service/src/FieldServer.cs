/*
 * Implements the single-instance, multi-threaded WCF service object of the field server: it holds
 * the server and map viewer configurations, serves solutions, builds and merges project
 * containers, reports licensing and permissions, and runs a background post-processing queue. Most
 * public operations come in pairs: a token or credential overload checks rights through the user
 * management service, then calls the unchecked overload that does the work. Configuration lives in
 * private fields guarded by ReaderWriterLocks; getters hand out clones, and the server
 * configuration setter validates a clone, rebuilds the solution and project cache managers and
 * saves to disk before replacing the field. The constructor loads both configurations, starts a
 * two-minute schedule timer and a dedicated worker thread that drains a queue of project ids, each
 * run through an external post-processing executable and merged back; Dispose stops that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Xml;

using GARRALIA.FieldServer.Exceptions;
using System.IO;
using System.Configuration;
using System.Threading;
using Npgsql;
using Oracle.ManagedDataAccess.Client;
using GARRALIA.Project;
using GARRALIA.FieldServer.Service.SystemData;
using System.Xml.Serialization;
using MidaLia.Licensing;
using GARRALIA.Util;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.PostProcessing;
using GARRALIA.PostProcessing.Automation;
using System.Diagnostics;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.ProjectCache;
using GARRALIA.FieldServer.Plugin;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util.Validation;
using GARRALIA.Util.Zip;
using AttachmentConfiguration = GARRALIA.FieldServer.MapViewer.AttachmentConfiguration;
using UnexpectedException = GARRALIA.FieldServer.Exceptions.UnexpectedException;

namespace GARRALIA.FieldServer.Service
{
    [ServiceBehavior(
    InstanceContextMode = InstanceContextMode.Single,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    MaxItemsInObjectGraph = Int32.MaxValue,
    IncludeExceptionDetailInFaults = true)]
    internal class FieldServer : IFieldServerService, IInternalFieldServerService, IDisposable
    {
        #region Plugins API

        /// <summary>
        /// Filled by LoadPlugins. CreateProject and MergeProject loop over it with foreach, so it
        /// has to be non-null before those run.
        /// </summary>
        public List<IFieldServerPlugin> Plugins { get; private set; }

        /// <summary>
        /// Discovers plugins in every *.dll of the configured plugins folder, creates an instance
        /// of each exported type that implements IFieldServerPlugin through its parameterless
        /// constructor, then calls OnPluginInitialized on every collected plugin. When plugins are
        /// disabled nothing is loaded and the method returns early.
        /// </summary>
        public void LoadPlugins()
        {
            // The list is created before the enable check, so Plugins is an empty list rather than
            // null even when loading is skipped.
            if (Plugins == null)
            {
                Plugins = new List<IFieldServerPlugin>();
            }

            if (!Configuration.EnablePlugins)
            {
                Logger.LogEvent("Skipped loading of plugins. This is the default setting.");
                return;
            }

            Ioc.Factory.Register(Plugins as IEnumerable<IFieldServerPlugin>);

            string pluginsPath = Configuration.PluginsPath;
            // A missing plugins folder is created, so a first run finds it empty instead of
            // failing in GetFiles.
            if (!Directory.Exists(pluginsPath))
            {
                Directory.CreateDirectory(pluginsPath);
            }


            string[] files = Directory.GetFiles(pluginsPath, "*.dll");

            foreach (string pluginFile in files)
            {
                try
                {
                    // Each file is handled in its own try: a bad assembly, or a type whose
                    // constructor throws, is logged under that file's path and the loop moves on
                    // to the next file.
                    Assembly asm = Assembly.LoadFile(pluginFile);
                    //types in the dll that are supporting this interface

                    IEnumerable<Type> exportedTypes =
                        asm.GetTypes()
                            .Where(asmType => typeof(IFieldServerPlugin).IsAssignableFrom(asmType));

                    // Select is lazy; the instances are created only when AddRange enumerates it,
                    // which is why constructor exceptions still surface inside this try.
                    IEnumerable<IFieldServerPlugin> plugins =
                        exportedTypes.Select(t => (IFieldServerPlugin)Activator.CreateInstance(t));

                    Plugins.AddRange(plugins);
                }
                catch (Exception e)
                {
                    Logger.LogError("Error loading plugin for file '" + pluginFile + "'", e);
                }
            }

            // Aggregate throws on an empty sequence, hence the length check. With files a.dll and
            // b.dll the message ends with their two full paths joined by ', '. Files that failed
            // to load are listed too.
            if (files.Length > 0)
            {
                Logger.LogEvent("Loaded plugins " + files.Aggregate((p1, p2) => p1 + ", " + p2));
            }

            // Resolved once before the loop so each initialization failure can be recorded on the
            // state machine as well as on this object.
            StateMachine.StateMachine stateMachineInstance = (StateMachine.StateMachine)Ioc.Factory.GetOrCreate<IStateMachineService>();

            foreach (IFieldServerPlugin plugin in Plugins)
            {
                try
                {
                    // GetCurrentPluginContext returns null when it cannot build the context, and
                    // that null is passed to the plugin as is.
                    plugin.OnPluginInitialized(GetCurrentPluginContext());
                }
                catch (Exception e)
                {
                    Logger.LogError("Error initialzing plugin.", e);
                    string error = "Error initializing plugin.\r\n" + e.Message;
                    // The error goes into both startup-error lists; GetServerInfo reports this
                    // object's list to clients.
                    this._startupErrors.Add(error);
                    stateMachineInstance._startupErrors.Add(error);
                }
            }
        }


        /// <summary>
        /// Builds the context handed to plugin callbacks from this server and the user management
        /// and state machine services resolved through the IoC factory. The casts require those
        /// services to be the concrete UserManagement and StateMachine classes; if resolving or
        /// casting fails, the error is logged and null is returned.
        /// </summary>
        private ServerPluginContext GetCurrentPluginContext()
        {
            try
            {
                FieldServer serverInstance = this;
                UserManagement userManagementInstance = (UserManagement)Ioc.Factory.GetOrCreate<IUserManagementService>();
                StateMachine.StateMachine stateMachineInstance = (StateMachine.StateMachine)Ioc.Factory.GetOrCreate<IStateMachineService>();

                var context = new ServerPluginContext(serverInstance, userManagementInstance, stateMachineInstance);

                return context;
            }
            catch (Exception e)
            {
                Logger.LogError("Error getting current server context for plugins.", e);
                return null;
            }
        }

        #endregion
        #region Private fields

        /// <summary>
        /// Interval of the schedule timer in minutes. PostProcessTimer also uses it as the width of
        /// its start-time window.
        /// </summary>
        private const long POST_PROCESSING_TIMER_MINUTES = 2;
        /// <summary>
        /// 2 × 60 × 1000 = 120000 ms, the period passed to the timer.
        /// </summary>
        private const long POST_PROCESSING_TIMER_MILLISECONDS = POST_PROCESSING_TIMER_MINUTES * 60 * 1000;
        /// <summary>
        /// Guards _configuration and the objects the Configuration setter rebuilds from it
        /// (_transferDefManager, _projectManager, _factory). The setter takes the writer lock;
        /// solution, transfer, support-package and worker paths take reader locks.
        /// </summary>
        private readonly ReaderWriterLock _configLocker = new ReaderWriterLock();

        private readonly string _configPath;
        private FieldServerConfiguration _configuration;
        /// <summary>
        /// Serializes writes to _mapViewerConfiguration; only the MapViewerConfiguration setter
        /// takes it.
        /// </summary>
        private readonly ReaderWriterLock _mapConfigLocker = new ReaderWriterLock();
        private readonly string _mapViewerConfigPath;
        private MapViewerConfiguration _mapViewerConfiguration;
        /// <summary>
        /// Hands out and takes back StandaloneTransferDef instances per solution. Created on the
        /// first Configuration assignment and replaced when the solutions folder changes.
        /// </summary>
        private TransferDefManager _transferDefManager;

        /// <summary>
        /// Fires PostProcessTimer, which decides whether a scheduled batch run is due.
        /// </summary>
        private readonly Timer _postProcessStartTimer;

        /// <summary>
        /// Project status store. Left null when constructing it fails in the Configuration setter;
        /// a failed ValidateConnection keeps the instance and only records the message.
        /// </summary>
        private ProjectCacheMgr _projectManager;

        // Post-Processing
        private readonly Thread _postProcessingThread;
        /// <summary>
        /// Guards _postProcessingQueue; every add, remove and clear takes it, and the worker takes
        /// it to dequeue and requeue.
        /// </summary>
        private readonly object _postProcessingQueueLock = new object();
        /// <summary>
        /// Auto-reset signal that wakes the worker after ids are queued or when Dispose asks it to
        /// exit. A Set with no waiting thread stays pending, so an id queued between the worker's
        /// empty check and its WaitOne is not missed.
        /// </summary>
        private readonly AutoResetEvent _postProcessingQueued = new AutoResetEvent(false);
        /// <summary>
        /// Project ids awaiting post-processing, oldest first. The queueing methods skip ids
        /// already present.
        /// </summary>
        private readonly List<Guid> _postProcessingQueue = new List<Guid>();
        /// <summary>
        /// Set by Dispose; the worker checks it at the top of every loop pass.
        /// </summary>
        private bool _exitPostProcessingThread;
        /// <summary>
        /// Id currently being processed by the external executable, or Guid.Empty when none is
        /// running.
        /// </summary>
        private Guid _currentPostProcessingProject;

        /// <summary>
        /// Problems met at startup or while applying configuration (plugin initialization, project
        /// cache connection). They are reported through GetServerInfo instead of stopping the
        /// service.
        /// </summary>
        public List<string> _startupErrors;

        /// <summary>
        /// Provider factory for the system data connection, chosen by the Configuration setter;
        /// used for map configuration backups and the configuration-table check.
        /// </summary>
        private DbProviderFactory _factory;

        /// <summary>
        /// Progress text per import job id. Created on the first import and updated from the
        /// project manager's progress event.
        /// </summary>
        private Dictionary<string, string> _importStatusData;

        #endregion

        #region Constructors & Dispose

        /// <summary>
        /// Loads both configurations, falling back to defaults when a file is missing, reconciles
        /// stored map layer ids with the ArcGIS Server endpoints, empties the mobile data cache
        /// folder, then applies the configurations through their validating setters. Only that last
        /// step is fatal; the earlier ones only log. Post-processing and the save-event handlers
        /// are wired up at the end, after the configuration is in place.
        /// </summary>
        public FieldServer(string configPath, string mapViewerConfigPath)
        {
            _startupErrors = new List<string>();
            this._configPath = configPath;
            this._mapViewerConfigPath = mapViewerConfigPath;

            FieldServerConfiguration configuration = null;
            MapViewerConfiguration mapViewerConfiguration = null;

            // A missing file yields default settings; the Configuration setter below then writes
            // them to _configPath.
            if (!File.Exists(configPath))
            {
                configuration = FieldServerConfiguration.CreateDefault();
            }
            else
            {
                configuration = FieldServerConfiguration.Open(this._configPath);
            }

            // Same fallback for the map viewer file; its setter saves the defaults to
            // _mapViewerConfigPath.
            if (!File.Exists(mapViewerConfigPath))
            {
                mapViewerConfiguration = GARRALIA.FieldServer.MapViewerConfiguration.CreateDefault(); //map viewer configuration
            }
            else
            {
                mapViewerConfiguration = GARRALIA.FieldServer.MapViewerConfiguration.Open(this._mapViewerConfigPath); //map viewer configuration
            }

            //try to initialize the config
            try
            {
                //get all the map dynamic layers and store in a dictionary, and stash their ids
                var mapConfigs = mapViewerConfiguration.DynamicMaps
                    .Select(it =>
                    {
                        // Each dynamic map asks its server for the current layer definitions. A
                        // map whose request fails becomes null and is dropped by the Where below,
                        // so one unreachable service does not stop the others from being read.
                        try
                        {
                            return it.GetUpdatedMapDefinitionFromArcGISServer();
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    })
                    .Where(it => it != null).ToList();

                // Copies the server's LayerId and GeometryType onto each configured layer,
                // matching first by service name and then by ServiceAndLayerName. Configured
                // layers the server does not list keep their stored values.
                foreach (var mapConfig in mapViewerConfiguration.DynamicMaps)
                {
                    var matchedMapService = mapConfigs.FirstOrDefault(dm => dm.ServiceName == mapConfig.ServiceName);

                    foreach (var featureLayer in mapConfig.MapLayers)
                    {
                        var matchedALayer = matchedMapService.MapLayers.FirstOrDefault(it => it.ServiceAndLayerName == featureLayer.ServiceAndLayerName);

                        if (matchedALayer == null) continue;
                        else
                        {
                            featureLayer.LayerId = matchedALayer.LayerId;
                            featureLayer.GeometryType = matchedALayer.GeometryType;
                        };
                    }
                }
                // Set differences in both directions: layers on the server but not in the
                // configuration are warnings, configured layers missing from the server are
                // errors. Example: server {A/1, A/2} and configuration {A/1, A/3} warn about A/2
                // and report A/3. Layers of a map whose request failed are absent from the server
                // set and so are reported as missing.
                HashSet<string> updatedFeatureLayerConfigs = mapConfigs.SelectMany(mc => mc.MapLayers).Select(fs => fs.ServiceAndLayerName).toHashSet();
                HashSet<string> currentFeatureLayerConfigs = mapViewerConfiguration.DynamicMaps.SelectMany(mc => mc.MapLayers).Select(fs => fs.ServiceAndLayerName).toHashSet();
                var newFeatureService = updatedFeatureLayerConfigs.Where(fs => !currentFeatureLayerConfigs.Contains(fs));
                foreach (var fs in newFeatureService)
                {
                    Logger.LogWarning("The feature layer " + fs + " is in the ArcGIS Server REST endpoint but not the MidaLia config. Please Update the map config in MidaLia");
                }
                var featureServiceToRecofigure = currentFeatureLayerConfigs.Where(fs => !updatedFeatureLayerConfigs.Contains(fs));
                foreach (var fs in featureServiceToRecofigure)
                {
                    Logger.LogError("The feature layer " + fs + " is in the MidaLiaMapViewer.config but is missing from the ArcGIS Server REST endpoint. Please update the map config in MidaLia");
                }
            }
            catch (Exception e)
            {
                // Any failure in the reconciliation is logged and startup continues with the layer
                // ids as stored in the file.
                Logger.LogError("Error verifying layer ids for map config. Are the map services avaiable and credentials correct?", e);
            }

            // delete the contents of the MobileDataCachePath directory on startup
            try
            {
                // Removes the folder's files and subfolders but keeps the folder itself. A missing
                // folder or a locked file only produces warnings, and anything deleted before the
                // failure stays deleted.
                var directory = new DirectoryInfo(configuration.MobileDataCachePath);
                var allFiles = directory.GetFiles();
                var allDirs = directory.GetDirectories();

                foreach (var f in allFiles)
                {
                    f.Delete();
                }

                foreach (var d in allDirs)
                {
                    d.Delete(true);
                }
            }
            catch (Exception e)
            {
                Logger.LogWarning("Could not perform MobileDataCache on startup. Does the service account have read/write access to the MidaLia Field Server root folder?");
                Logger.LogWarning(e.Message);
            }

            try
            {
                // Assigning through the properties runs their folder creation, manager setup and
                // save. The server configuration is applied before the map viewer configuration;
                // an exception from either ends the process below with exit code 13.
                this.Configuration = configuration;
                this.MapViewerConfiguration = mapViewerConfiguration;
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to initialize a configuration file during startup. Manually fix any configuration errors in the configuration file and try restarting the service.", e);
                System.Environment.Exit(13);
            }

            // Set up post-processing
            this._postProcessStartTimer = new Timer(PostProcessTimer, null, 10000, POST_PROCESSING_TIMER_MILLISECONDS);
            // The timer created just above first fires after 10 seconds, then every 120000 ms. The
            // worker is a foreground thread by default, so it keeps the process alive until
            // Dispose sets the exit flag and signals it.
            this._postProcessingThread = new Thread(PostProcessWorkerThread);
            this._postProcessingThread.Start();

            // Saves that raise ProjectControllerSaved are mirrored into the project status table
            // through SaveProjectToDatabase; that path logs failures instead of throwing back into
            // the saver.
            ProjectController.ProjectControllerSaved += SaveProjectToDatabase;

            // Map configuration saves raise MapConfigSaved, which onMapConfigSave turns into a
            // backup row in the database.
            MapViewerConfiguration.MapConfigSaved += onMapConfigSave;
        }

        /// <summary>
        /// Finalizer path: Dispose(false) only marks the object as disposed and releases nothing.
        /// </summary>
        ~FieldServer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Stops the worker thread and disposes the solution manager; SuppressFinalize then skips
        /// the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Makes Dispose run once: a second call, or the finalizer after Dispose, does nothing.
        /// </summary>
        protected bool _isDisposed;

        /// <summary>
        /// With disposing true, disposes the transfer definition manager, then sets the exit flag
        /// before signalling so the worker sees the flag when it wakes. Join blocks until the
        /// worker finishes any project it is processing, which can include waiting on the external
        /// process up to its timeout.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;

                if (disposing)
                {
                    this._transferDefManager.Dispose();

                    // Kill post-process thread.
                    this._exitPostProcessingThread = true;
                    // Wakes a worker blocked in WaitOne; a worker busy with a project sees the
                    // flag when its current pass ends.
                    this._postProcessingQueued.Set();
                    this._postProcessingQueued.Set();
                    this._postProcessingThread.Join();
                }
            }
        }
        #endregion
        #region License API

        /// <summary>
        /// Recomputed on every read. Rejected unless the stored license validates against this
        /// assembly's version for one of two product codes; then Allow while active users stay
        /// within UserLimit, Warning for up to five users above it, and Rejected beyond that or
        /// when the user count cannot be read. Example with UserLimit 20: 20 users allow, 25 warn,
        /// 26 reject.
        /// </summary>
        public LicenseStatus LicenseStatus
        {
            get
            {
                int PROJECT_WARNING_LIMIT = 5;

                LicenseInfoModel testLicenseInfo = new LicenseInfoModel()
                {
                    RegisteredName = GARRALIA.Util.Configuration.Instance.LicenseCompanyName,
                    LicenseAgreementNumber = GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber,
                    MachineID = GARRALIA.Util.Configuration.Instance.MachineID,
                    MachineName = GARRALIA.Util.Configuration.Instance.MachineName
                };

                LicenseInfoController testLicenseController = new LicenseInfoController(testLicenseInfo);

                // Either product code is accepted; the second is the value GetIsCAMEnabled
                // compares ProductFlag with.
                if (!testLicenseController.IsValid(this.GetType().Assembly.GetName().Version, 2u, 7) &&
                    !testLicenseController.IsValid(this.GetType().Assembly.GetName().Version, 16u, 7))
                {
                    return LicenseStatus.Rejected;
                }

                try //getting users could throw SQL exception, still want to open
                {
                    // Calls the user management service on every read of the property, so each
                    // license check counts active users again.
                    int uniqueUsers = Ioc.Factory.GetOrCreate<IUserManagementService>().GetActiveUsers().Count();
                    if (uniqueUsers <= testLicenseController.LicenseInfo.UserLimit)
                    {
                        return LicenseStatus.Allow;
                    }
                    else if (uniqueUsers <= testLicenseController.LicenseInfo.UserLimit + PROJECT_WARNING_LIMIT)
                    {
                        return LicenseStatus.Warning;
                    }
                }
                catch (Exception)
                {
                    Logger.LogError("Could not access database to check active users for license user limit");
                }

                return LicenseStatus.Rejected;
            }
        }

        #endregion
        #region Configuration API

        /// <summary>
        /// Readers get a clone, so changes to the returned object have no effect until it is
        /// assigned back. Returns null before the first successful assignment. The getter does not
        /// take _configLocker.
        /// </summary>
        internal FieldServerConfiguration Configuration
        {
            get
            {
                if (_configuration == null)
                {
                    return null;
                }

                FieldServerConfiguration config = _configuration.Clone();
                return config;
            }
            // Validates and applies a new configuration under the writer lock: creates missing
            // cache, project and solution folders, creates or adjusts the transfer definition
            // manager, publishes paths to global settings, picks the database provider, rebuilds
            // the project cache manager, checks out an ArcGIS license if asked, refreshes the
            // solution cache and finally stores and saves the configuration. File-system and
            // unexpected errors are rethrown as InvalidServerConfigurationException.
            set
            {
                if (value == null)
                {
                    throw new InvalidServerConfigurationException("Configuration cannot be null");
                }

                try
                {
                    // 300000 ms is five minutes; the reader-lock callers in this class wait at
                    // most 30 seconds, except the worker thread.
                    _configLocker.AcquireWriterLock(300000); //throws ApplicationException after timeout
                }
                catch (ApplicationException e)
                {
                    throw new ConfigurationLockException(e);
                }

                // All work is done on a private clone, so the caller keeps no reference into the
                // stored configuration.
                FieldServerConfiguration validConfiguration = value.Clone();
                try
                {
                    //first check and make sure the cacheDirectory is not null and is valid
                    if (!Directory.Exists(validConfiguration.CacheDirectory))
                    {
                        Directory.CreateDirectory(validConfiguration.CacheDirectory);
                    }

                    //second check the projectCachePath is not null and is valid
                    if (!Directory.Exists(validConfiguration.ProjectCachePath))
                    {
                        Directory.CreateDirectory(validConfiguration.ProjectCachePath);
                    }

                    //third check and make sure the solutionsPath is not null and is valid                    
                    if (!Directory.Exists(validConfiguration.SolutionsPath))
                    {
                        Directory.CreateDirectory(validConfiguration.SolutionsPath);
                    }

                    // Used both to build the manager and to detect a changed folder. The
                    // comparison below ignores case, so two paths differing only in letter case
                    // count as the same folder.
                    string tempSolutionLocation = Path.Combine(validConfiguration.SolutionsPath);

                    // Three cases: no manager yet creates one; a different solutions folder builds
                    // a new manager and disposes the old one only after the field points at the
                    // new one; the same folder with a different cache size just updates
                    // NumInstancesToCache.
                    if (_transferDefManager == null)
                    {
                        _transferDefManager = new TransferDefManager(tempSolutionLocation, validConfiguration.NumSolutionInstancesToCache);
                    }
                    else if (_transferDefManager.SolutionPath.ToLower() != tempSolutionLocation.ToLower())
                    {
                        var tdFromConfigManager = _transferDefManager;
                        _transferDefManager = new TransferDefManager(tempSolutionLocation, validConfiguration.NumSolutionInstancesToCache);
                        tdFromConfigManager.Dispose();
                    }
                    else if (_transferDefManager.NumInstancesToCache != validConfiguration.NumSolutionInstancesToCache)
                    {
                        _transferDefManager.NumInstancesToCache = validConfiguration.NumSolutionInstancesToCache;
                    }

                    // These global and static settings take the new paths at this point, before
                    // the remaining steps have run.
                    GARRALIA.Util.Configuration.Instance.ProjectCacheDirectory = validConfiguration.ProjectCachePath;
                    GARRALIA.Util.Configuration.Instance.CacheRoot = validConfiguration.CacheDirectory;
                    ProjectModel.ProjectModelCacheDirectory = validConfiguration.ProjectCachePath;

                    // Any DatabaseType other than the three handled leaves factory null, and that
                    // null is stored in _factory.
                    DbProviderFactory factory = null;
                    DataConnection conn = validConfiguration.SystemDataConnection;
                    if (conn.DatabaseType == DatabaseType.SqlServer)
                    {
                        factory = SqlClientFactory.Instance;
                    }
                    else if (conn.DatabaseType == DatabaseType.Oracle)
                    {
                        factory = OracleClientFactory.Instance;
                    }
                    else if (conn.DatabaseType == DatabaseType.Npgsql)
                    {
                        factory = NpgsqlFactory.Instance;
                    }

                    _factory = factory;

                    // Cleared first so a failed construction leaves null instead of the manager
                    // built for the previous configuration. In both failure cases the message only
                    // goes to _startupErrors and the assignment continues.
                    this._projectManager = null;

                    try
                    {
                        this._projectManager = new ProjectCacheMgr(factory, conn.ConnectionString,
                            validConfiguration.ProjectCachePath, conn.DefaultSchemaName, conn.DatabaseType);
                        this._projectManager.ValidateConnection();
                    }
                    catch (Exception e)
                    {
                        _startupErrors.Add(e.Message);
                    }

                    // Checkout is attempted only while ArcGisLicenseManager is not yet
                    // initialized, so once it succeeds later assignments skip it. An Editor
                    // license is tried before Reader; when none is available or initialization
                    // throws, a final Editor initialization is attempted.
                    if (validConfiguration.CheckoutArcGISLicense && !ArcGisLicenseManager.IsInitialized)
                    {
                        try
                        {
                            if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Editor))
                            {
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                                Logger.LogEvent("Server checked out " + ArcGisLicenseLevel.Editor + " ESRI license.");
                            }
                            else if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Editor))
                            {
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                                Logger.LogWarning("Server checked out " + ArcGisLicenseLevel.Editor + " ESRI license. This is only allowed if running 10.1+ ArcGIS Server is also installed on this machine!");
                            }
                            else if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Reader))
                            {
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Reader);
                                Logger.LogEvent("Server checked out " + ArcGisLicenseLevel.Reader + " ESRI license.");
                            }
                            else
                            {
                                throw new InvalidServerConfigurationException(GARRALIA.Util.Configuration.OEM.ShortName + " Field Server didn't find any ESRI licenses available.");
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogError("Could not get ArcGIS Server license", e);
                            // Fall back to checking out an Editor license
                            try
                            {
                                // This fallback also runs after the no-license exception thrown
                                // above. Only if it fails too does the assignment abort, with the
                                // first error as the inner exception.
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                                Logger.LogWarning("Checked out ArcGIS Editor license. This is only allowed if running a 10.1+ version of ArcGIS Server.");
                            }
                            catch (Exception)
                            {
                                throw new InvalidServerConfigurationException(GARRALIA.Util.Configuration.OEM.ShortName + " Field Server could not initialize ArcGIS Server or Editor License.", e);
                            }
                        }
                    }

                    // Runs synchronously while the writer lock is held, so solution readers wait
                    // until the cache reflects the new folder. Only after this step does
                    // _configuration change and get saved; until then the getter still returns the
                    // previous settings.
                    _transferDefManager.RefreshSolutionCache(async: false);

                    //if all validates, assign appropriately
                    _configuration = validConfiguration;

                    // Write out the configuration file after all validations complete.
                    this._configuration.Save(_configPath);

                }
                catch (UnauthorizedAccessException e)
                {
                    throw new InvalidServerConfigurationException(GARRALIA.Util.Configuration.OEM.ShortName + " Field Server Service Identity '" + WindowsIdentity.GetCurrent().Name + "' does not have access to the requested path. See inner exception for details.", e);
                }
                catch (ArgumentException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path invalid. It must represent a valid file system path. (Path: " + this._configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (PathTooLongException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path directory is too long. See inner exception for details. (Path: " + this._configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (DirectoryNotFoundException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path is invalid. Ensure that you use local drives or UNC paths. Mapped paths are not allowed. (Path: " + this._configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (NotSupportedException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path was invalid. Please make sure it does not contain just a colon (:) (Path: " + this._configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (IOException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path is readonly or not empty. (Path: " + this._configPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (FieldServerException)
                {
                    // FieldServerException types raised above, such as
                    // InvalidServerConfigurationException from the license step, pass through
                    // unchanged; the final catch wraps everything else.
                    throw;
                }
                catch (Exception e)
                {
                    throw new InvalidServerConfigurationException("Unknown error when setting server configuration. Please read event logs for details.", e);
                }
                finally
                {
                    // Released on every exit path, including each rethrow above.
                    _configLocker.ReleaseWriterLock();
                }
            }
        }

        // Below are the getters and setters to be used by client applications:

        public FieldServerConfiguration GetConfiguration(Credential adminCredentials)
        {
            // Admin access here is checked against credentials, not a token.
            if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            return Configuration;
        }

        /// <summary>
        /// Unchecked variant for in-process callers; returns a clone, or null before configuration.
        /// </summary>
        public FieldServerConfiguration GetFieldServerConfiguration()
        {
            return Configuration;
        }

        public bool GetMapEnabled()
        {
            return Configuration.EnableBasicMap;
        }

        public void SetConfiguration(Credential adminCredentials, FieldServerConfiguration configuration)
        {
            if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }

            // Goes through the validating setter, so a rejected configuration throws and
            // _configuration keeps its previous value.
            Configuration = configuration;
        }

        /// <summary>
        /// Same clone-on-read pattern as Configuration; null until the constructor's assignment
        /// succeeds.
        /// </summary>
        internal MapViewerConfiguration MapViewerConfiguration
        {
            get
            {
                if (_mapViewerConfiguration == null)
                {
                    return null;
                }

                MapViewerConfiguration config = _mapViewerConfiguration.Clone();
                return config;
            }
            // Under the map lock (five-minute wait) stores a clone, saves it to
            // _mapViewerConfigPath and, when the team configuration differs from the previous one
            // and a state machine is registered, reinitializes teams without a scan. No checks are
            // made beyond the null test and the save.
            set
            {
                if (value == null)
                {
                    throw new InvalidServerConfigurationException("Map Server Configuration cannot be null");
                }

                try
                {
                    _mapConfigLocker.AcquireWriterLock(300000); //throws ApplicationException after timeout
                }
                catch (ApplicationException e)
                {
                    throw new ConfigurationLockException(e);
                }

                MapViewerConfiguration validConfiguration = value.Clone();
                try
                {
                    // On the first assignment there is no previous team configuration, so
                    // TeamConfig.Equals with a null argument decides the flag. The new
                    // configuration's TeamConfig has to be non-null for this line to run.
                    var oldTeamConfig = _mapViewerConfiguration == null ? null : _mapViewerConfiguration.TeamConfig;
                    var newTeamConfig = validConfiguration.TeamConfig;
                    var teamConfigChanged = !newTeamConfig.Equals(oldTeamConfig);

                    // The field is replaced before Save, so if saving throws, the new
                    // configuration is already in memory while the exception is rethrown.
                    _mapViewerConfiguration = validConfiguration;
                    _mapViewerConfiguration.Save(this._mapViewerConfigPath);

                    // Teams are reinitialized only when a state machine service is already
                    // registered; otherwise the change is just stored and saved.
                    if (teamConfigChanged && Ioc.Factory.IsRegistered<IInternalStateMachineService>())
                    {
                        //teams were changed. Update the workflows
                        var stateMachine = Ioc.Factory.GetOrCreate<IInternalStateMachineService>();
                        stateMachine.InitializeTeams(doScan: false);
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    throw new InvalidServerConfigurationException(GARRALIA.Util.Configuration.OEM.ShortName + " Field Server Service Identity '" + WindowsIdentity.GetCurrent().Name + "' does not have access to the requested path. See inner exception for details.", e);
                }
                catch (ArgumentException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path invalid. It must represent a valid file system path. (Path: " + this._mapViewerConfigPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (PathTooLongException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path directory is too long. See inner exception for details. (Path: " + this._mapViewerConfigPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (DirectoryNotFoundException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path is invalid. Ensure that you use local drives or UNC paths. Mapped paths are not allowed. (Path: " + this._mapViewerConfigPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (NotSupportedException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path was invalid. Please make sure it does not contain just a colon (:) (Path: " + this._mapViewerConfigPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (IOException e)
                {
                    throw new InvalidServerConfigurationException("Configuration path is readonly or not empty. (Path: " + this._mapViewerConfigPath + ", identity: " + Environment.UserName + ")", e);
                }
                catch (FieldServerException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new InvalidServerConfigurationException("Unknown error when setting map viewer configuration. Please read event logs for details.", e);
                }
                finally
                {
                    _mapConfigLocker.ReleaseWriterLock();
                }
            }
        }
        /// <summary>
        /// save MapViewerConfig to database, not just a file location
        /// </summary>
        /// <param name="str">serialized map viewer configuration</param>
        public void onMapConfigSave(string str)
        {
            // Runs for each MapConfigSaved event and inserts a new MapViewer backup row stamped
            // with the current time and holding the serialized text. Every failure is logged and
            // swallowed, so a database problem never reaches the code that raised the event.
            try
            {
                var conn = Configuration.SystemDataConnection;
                using (var serverConfig = CPConfigContext.GetContext(_factory, conn.ConnectionString,
                    conn.DefaultSchemaName, conn.DatabaseType))
                {
                    var newConfig = new CPConfig()
                    {
                        ID = System.Guid.NewGuid(),
                        BACKUP_DATETIME = DateTime.Now,
                        CONFIG_TYPE = Enum.GetName(typeof(ConfigType), ConfigType.MapViewer),
                        BACKUP_DATA = str,
                    };
                    serverConfig.AddConfig(newConfig);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error backing up map configuration to database", e);
            }
        }
        /// <summary>
        /// A bad token returns null instead of throwing; the user management client is closed
        /// either way.
        /// </summary>
        public MapViewerConfiguration GetMapViewerConfiguration(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.IsValidToken(token))
                {
                    return null;
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            return GetMapViewerConfiguration();
        }

        public MapViewerConfiguration GetMapViewerConfiguration()
        {
            return this.MapViewerConfiguration;
        }

        public void SetMapViewerConfiguration(string token, MapViewerConfiguration mapViewerConfiguration)
        {
            // Only holders of the ADMINISTRATOR permission may replace the map configuration.
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(token, UserManagerPermissions.ADMINISTRATOR))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            SetMapViewerConfiguration(mapViewerConfiguration);
        }

        /// <summary>
        /// Goes through the locked setter, which saves the file and may reinitialize teams.
        /// </summary>
        public void SetMapViewerConfiguration(MapViewerConfiguration mapViewerConfiguration)
        {
            this.MapViewerConfiguration = mapViewerConfiguration;
        }

        #endregion
        #region Licensing API

        /// <summary>
        /// Writes the license fields to the global settings; LicenseStatus and GetLicenseInfo read
        /// them on their next call. No validation happens here.
        /// </summary>
        public void SetLicenseInfo(Credential adminCredentials, string companyName, string licenseNumber)
        {
            if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }
            GARRALIA.Util.Configuration.Instance.LicenseCompanyName = companyName;
            GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber = licenseNumber;

        }

        /// <summary>
        /// An invalid token throws AuthorizationException here, where GetMapViewerConfiguration
        /// returns null instead.
        /// </summary>
        public LicenseInfoModel GetLicenseInfo(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }

            return GetLicenseInfo();
        }

        /// <summary>
        /// Builds the license model from the global settings and returns that same object after
        /// ValidateAndDecodeLicense has run on it; GetIsCAMEnabled reads ProductFlag from a model
        /// handled the same way.
        /// </summary>
        public LicenseInfoModel GetLicenseInfo()
        {
            LicenseInfoModel currentLicenseInfo = new LicenseInfoModel()
            {
                RegisteredName = GARRALIA.Util.Configuration.Instance.LicenseCompanyName,
                LicenseAgreementNumber = GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber,
                MachineName = GARRALIA.Util.Configuration.Instance.MachineName,
                MachineID = GARRALIA.Util.Configuration.Instance.MachineID
            };

            LicenseInfoController controller = new LicenseInfoController(currentLicenseInfo);
            controller.ValidateAndDecodeLicense();

            return currentLicenseInfo;
        }

        /// <summary>
        /// True only when LicenseStatus is not Rejected and the decoded ProductFlag equals 16, the
        /// second product code LicenseStatus accepts. Evaluating LicenseStatus also counts active
        /// users.
        /// </summary>
        public bool GetIsCAMEnabled()
        {
            LicenseInfoModel currentLicenseInfo = new LicenseInfoModel()
            {
                RegisteredName = GARRALIA.Util.Configuration.Instance.LicenseCompanyName,
                LicenseAgreementNumber = GARRALIA.Util.Configuration.Instance.MobileServerLicenseNumber,
                MachineName = GARRALIA.Util.Configuration.Instance.MachineName,
                MachineID = GARRALIA.Util.Configuration.Instance.MachineID
            };

            LicenseInfoController controller = new LicenseInfoController(currentLicenseInfo);
            controller.ValidateAndDecodeLicense();

            bool isActive = ((this.LicenseStatus != LicenseStatus.Rejected) && (currentLicenseInfo.ProductFlag == 16u));
            return isActive;
        }
        #endregion
        #region Solution API

        /// <summary>
        /// Requires SOLUTION_ADMIN; the client is closed in finally even when the check throws.
        /// </summary>
        public void PublishSolution(string token, string solutionName, byte[] solutionFile)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(token, FieldServerPermissions.SOLUTION_ADMIN))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            this.PublishSolution(solutionName, solutionFile);
        }

        /// <summary>
        /// Writes '&lt;name&gt;.csn' into SolutionsPath; File.WriteAllBytes overwrites an existing
        /// file of that name. The solution cache is not refreshed here.
        /// </summary>
        public void PublishSolution(string solutionName, byte[] solutionFile)
        {
            File.WriteAllBytes(Path.Combine(this.Configuration.SolutionsPath, solutionName + ".csn"), solutionFile);
        }

        public void UncacheSolution(string token, string solutionName)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(token, FieldServerPermissions.SOLUTION_ADMIN))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            this.UncacheSolution(solutionName);
        }

        /// <summary>
        /// Leaves the .csn file on disk; DeleteSolution removes the file and then uncaches.
        /// </summary>
        public void UncacheSolution(string solutionName)
        {
            _transferDefManager.UncacheSolution(solutionName);
        }


        /// <summary>
        /// Same SOLUTION_ADMIN check as publishing and uncaching.
        /// </summary>
        public void DeleteSolution(string token, string solutionName)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(token, FieldServerPermissions.SOLUTION_ADMIN))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            this.DeleteSolution(solutionName);
        }

        /// <summary>
        /// The file goes first. File.Delete does not throw for an absent file, so uncaching still
        /// runs for a name that has no file.
        /// </summary>
        public void DeleteSolution(string solutionName)
        {
            //delete the csn from the solutionsPath
            File.Delete(Path.Combine(Configuration.SolutionsPath, solutionName + ".csn"));

            _transferDefManager.UncacheSolution(solutionName);
        }

        /// <summary>
        /// Admins may query any solution the manager lists; other users only solutions they can
        /// download or upload. Names match case-insensitively with the current culture.
        /// </summary>
        public SolutionInformation GetSolutionInformation(string token, string solutionName)
        {

            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (um.TokenUserHasPermission(token, FieldServerPermissions.SOLUTION_ADMIN))
                {
                    //user is admin, should be able to get any solution info
                    if (!GetAllSolutions().Contains(solutionName, StringComparer.CurrentCultureIgnoreCase))
                    {
                        throw new SolutionUnavailableException();
                    }

                }
                else if (
                    !GetDownloadableSolutions(token).Contains(solutionName, StringComparer.CurrentCultureIgnoreCase)
                        &&
                        !GetUploadableSolutions(token).Contains(solutionName, StringComparer.CurrentCultureIgnoreCase)
                )
                {
                    throw new SolutionUnavailableException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            return GetSolutionInformation(solutionName);
        }

        /// <summary>
        /// Unchecked variant; reads the transfer definition manager without taking _configLocker.
        /// </summary>
        public SolutionInformation GetSolutionInformation(string solutionName)
        {
            return _transferDefManager.GetSolutionInformation(solutionName);
        }

        /// <summary>
        /// Collects diagnostics into a temporary folder and zips it to outputFile. Each part is
        /// independent: a failure is logged, appended to the error text and the next part runs;
        /// that text ends up in SupportPackageGenerationErrors.txt, empty when every part
        /// succeeded. The reader lock keeps _configuration, read directly below, from being
        /// replaced meanwhile.
        /// </summary>
        public void BuildSupportPackage(Credential adminCredentials, string outputFile, string webServerDiagnostics, IEnumerable<Guid> projectCachesToInclude)
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            try
            {
                // The credential check comes after the lock is taken, inside the try, so a
                // rejected call still releases the lock in finally.
                if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
                {
                    throw new AuthenticationException();
                }

                TempDir tempPackageDir = new TempDir();
                string errorMessage = "";

                // Web server diagnostics
                try
                {
                    File.WriteAllText(Path.Combine(tempPackageDir.Path, "WebServerInfo.txt"), webServerDiagnostics);
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while generating support package.", e);
                    errorMessage += "\r\n\r\nError while generating support package:\r\n" + e.ToString();
                }

                // Application log
                try
                {
                    SupportDiagnostics.ExportEventLog("Application", Path.Combine(tempPackageDir.Path, "ApplicationEventLog.xml"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while exporting application event log.", e);
                    errorMessage += "\r\n\r\nError exporting application event log:\r\n" + e.ToString();
                }

                // System log
                try
                {
                    SupportDiagnostics.ExportEventLog("System", Path.Combine(tempPackageDir.Path, "SystemEventLog.xml"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while exporting system event log.", e);
                    errorMessage += "\r\n\r\nError exporting system event log:\r\n" + e.ToString();
                }

                // OEM log
                try
                {
                    // Both the event log name and the output file name derive from the OEM short
                    // name.
                    SupportDiagnostics.ExportEventLog(GARRALIA.Util.Configuration.OEM.ShortName, Path.Combine(tempPackageDir.Path, GARRALIA.Util.Configuration.OEM.ShortName + "EventLog.xml"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while exporting system event log.", e);
                    errorMessage += "\r\n\r\nError exporting system event log:\r\n" + e.ToString();
                }

                // Backup MidaLia log
                try
                {
                    // The local EventLog.txt is copied only when the global settings are
                    // initialized and the file exists; otherwise the step is skipped without an
                    // error entry.
                    if (GARRALIA.Util.Configuration.Initialized && File.Exists(Path.Combine(GARRALIA.Util.Configuration.Instance.CacheRoot, "EventLog.txt")))
                        File.Copy(Path.Combine(GARRALIA.Util.Configuration.Instance.CacheRoot, "EventLog.txt"), Path.Combine(tempPackageDir.Path, "MidaLiaBackupEventLog.txt"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while copying " + GARRALIA.Util.Configuration.OEM.ShortName + " backup event log.", e);
                    errorMessage += "\r\n\r\nError copying " + GARRALIA.Util.Configuration.OEM.ShortName + " backup event log:\r\n" + e.ToString();
                }

                // Module information
                try
                {
                    SupportDiagnostics.ExportModuleInfo(Path.Combine(tempPackageDir.Path, "ModuleInfo.txt"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while exporting module information.", e);
                    errorMessage += "\r\n\r\nError exporting module information:\r\n" + e.ToString();
                }

                // Copy the CSNs
                try
                {
                    string solutionDir = Path.Combine(tempPackageDir.Path, "CSNs");
                    Directory.CreateDirectory(solutionDir);
                    // Every file in the solutions folder is copied, not only .csn files, into a
                    // CSNs subfolder.
                    foreach (string csnFile in Directory.GetFiles(_configuration.SolutionsPath))
                    {
                        File.Copy(csnFile, Path.Combine(solutionDir, Path.GetFileName(csnFile)));
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while exporting CSNs.", e);
                    errorMessage += "\r\n\r\nError exporting CSNs:\r\n" + e.ToString();
                }

                // Copy the Project Caches
                try
                {
                    // A null or empty list skips this part. Each id's project root under
                    // ProjectCachePath is copied to ProjectCache/<id>; one failing copy stops the
                    // remaining ones because the loop shares this try.
                    if (projectCachesToInclude != null && projectCachesToInclude.Count() > 0)
                    {
                        string projectDir = Path.Combine(tempPackageDir.Path, "ProjectCache");
                        Directory.CreateDirectory(projectDir);
                        foreach (Guid projectGuid in projectCachesToInclude)
                        {
                            Util.FileSystem.CopyDirectory(ProjectController.ProjectRootPath(projectGuid, _configuration.ProjectCachePath), Path.Combine(projectDir, projectGuid.ToString()));
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while getting projects for support package.", e);
                    errorMessage += "\r\n\r\nError getting projects for support package:\r\n" + e.ToString();
                }

                // Windows & environment info
                try
                {
                    SupportDiagnostics.ExportEnvironmentInfo(Path.Combine(tempPackageDir.Path, "WindowsAndEnvironmentInfo.txt"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while getting environment info.", e);
                    errorMessage += "\r\n\r\nError getting environment info:\r\n" + e.ToString();
                }

                // Export a list of all installed software
                try
                {
                    SupportDiagnostics.ExportInstalledSoftwareList(Path.Combine(tempPackageDir.Path, "InstalledSoftware.txt"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while getting list of installed software.", e);
                    errorMessage += "\r\n\r\nError getting list of installed software:\r\n" + e.ToString();
                }

                // Drive info
                try
                {
                    SupportDiagnostics.ExportDriveInfo(Path.Combine(tempPackageDir.Path, "Driveinfo.csv"));
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while getting drive info.", e);
                    errorMessage += "\r\n\r\nError getting drive info:\r\n" + e.ToString();
                }

                // Config info
                try
                {
                    // The base station settings file is optional; the server configuration dump is
                    // attempted either way.
                    if (File.Exists(BaseStationSettings.FileName))
                        File.Copy(BaseStationSettings.FileName, Path.Combine(tempPackageDir.Path, Path.GetFileName(BaseStationSettings.FileName)));
                    File.WriteAllText(Path.Combine(tempPackageDir.Path, "ServerConfiguration.txt"), _configuration.GetPropertiesAndMembersAsStrings());
                }
                catch (Exception e)
                {
                    Logger.LogError("Error while saving config info.", e);
                    errorMessage += "\r\n\r\nError getting saving config info:\r\n" + e.ToString();
                }

                try
                {
                    File.WriteAllText(Path.Combine(tempPackageDir.Path, "SupportPackageGenerationErrors.txt"), errorMessage);
                }
                catch (Exception e)
                {
                    Logger.LogError("Error saving support package generation errors.", e);
                }


                // zip
                ZipFile zip = new ZipFile(outputFile);
                // The temporary folder is cleaned up after its contents have been added to the
                // zip.
                zip.AddToZip(tempPackageDir.Path);
                tempPackageDir.CleanUp();
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Restricted to SOLUTION_ADMIN, unlike the download and upload lists, which filter by
        /// per-solution permissions.
        /// </summary>
        public IEnumerable<string> GetAllSolutions(string adminToken)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(adminToken, FieldServerPermissions.SOLUTION_ADMIN))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            return GetAllSolutions();
        }

        /// <summary>
        /// Reader lock with a 30-second wait; a failure reading the manager's list is wrapped as
        /// FieldServerException.
        /// </summary>
        public IEnumerable<string> GetAllSolutions()
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            try
            {
                return _transferDefManager.AvailableSolutions;
            }
            catch (Exception e)
            {
                throw new FieldServerException(e.Message, e);
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Lists solutions the caller may download: license not Rejected, solution validates, its
        /// required selection criteria can be obtained for this token, and the user holds the
        /// solution's Download permission. A solution whose information cannot be read is skipped
        /// instead of failing the whole list.
        /// </summary>
        public IEnumerable<string> GetDownloadableSolutions(string token)
        {
            // Checked before the lock; a rejected license yields an empty list, not an exception.
            if (LicenseStatus == LicenseStatus.Rejected) return new string[] { }; // No solutions if the license is expired.
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                List<string> validSolutions = new List<string>();
                DateTime valCheckStart = DateTime.Now;
                foreach (string solutionName in _transferDefManager.AvailableSolutions)
                {
                    string permissionName = FieldServerPermissions.GetSolutionPermissionName(solutionName, SolutionPermission.Download);
                    try
                    {
                        bool isValid = _transferDefManager.GetSolutionInformation(solutionName).ValidationResult.Successful;
                        if (!isValid)
                            continue;

                        try
                        {
                            // Called only for its exception. It takes the reader lock again on
                            // this thread, which ReaderWriterLock allows.
                            GetRequiredSelectionCriteria(token, solutionName);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                    catch (Exception) //could not open the CSN, probably locked
                    {
                        continue;
                    }

                    if (um.TokenUserHasPermission(token, permissionName))
                    {
                        validSolutions.Add(solutionName);
                    }
                }
                TimeSpan valCheckTime = DateTime.Now - valCheckStart;

                return validSolutions;
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
                ClientFactory.CloseClient(um);
            }
        }

        /// <summary>
        /// Lists solutions for which the user holds Merge permission, that validate and whose
        /// selection criteria resolve. Unlike GetDownloadableSolutions it does not check the
        /// license, and an exception from GetSolutionInformation propagates.
        /// </summary>
        public IEnumerable<string> GetUploadableSolutions(string token)
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                List<string> validSolutions = new List<string>();
                foreach (var solutionName in _transferDefManager.AvailableSolutions)
                {
                    if (um.TokenUserHasPermission(token, FieldServerPermissions.GetSolutionPermissionName(solutionName, SolutionPermission.Merge)))
                    {
                        bool isValid = _transferDefManager.GetSolutionInformation(solutionName).ValidationResult.Successful;
                        if (isValid)
                        {
                            try
                            {
                                // Solutions whose required criteria cannot be obtained for this
                                // token are left out.
                                GetRequiredSelectionCriteria(token, solutionName);
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            validSolutions.Add(solutionName);
                        }
                    }
                }

                return validSolutions;
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
                ClientFactory.CloseClient(um);
            }
        }

        /// <summary>
        /// Checks that the solution is listed (case-insensitive) and that the user holds Download
        /// permission, borrows a transfer definition to compute the criteria for the token's user,
        /// and hands it back to the manager in finally. Every exception, including the two raised
        /// here, leaves as UnexpectedException.
        /// </summary>
        public RequiredSelectionCriteria GetRequiredSelectionCriteria(string token, string solutionName)
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!_transferDefManager.AvailableSolutions.Contains(solutionName, StringComparer.CurrentCultureIgnoreCase))
                {
                    throw new SolutionUnavailableException();
                }

                if (!um.TokenUserHasPermission(token, FieldServerPermissions.GetSolutionPermissionName(solutionName, SolutionPermission.Download)))
                {
                    throw new AuthorizationException();
                }

                StandaloneTransferDef transferDef = _transferDefManager.GetTransferDef(solutionName);
                try
                {
                    return transferDef.GetRequiredSelectionCriteria(um.GetTokenUsername(token), null);
                }
                finally
                {
                    _transferDefManager.ReturnToInventory(transferDef);
                }
            }
            catch (Exception e)
            {
                throw new UnexpectedException(e);
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
                ClientFactory.CloseClient(um);
            }
        }

        #endregion
        #region Data Transfer API

        /// <summary>
        /// Writes a project container to outputCrpcFileName for a download. Checks license, lock,
        /// solution name, that the target file does not exist, that the solution is downloadable
        /// and that every required criterion is supplied; then exports the project, plus a separate
        /// attachment project when the solution splits them, into the container, handles the cached
        /// copies and notifies plugins.
        /// </summary>
        public void CreateProject(string token, string solutionName, SelectionCriteria selectionCriteria, string outputCrpcFileName)
        {
            // A Rejected license fails before the lock is taken; Warning still allows downloads.
            if (LicenseStatus == LicenseStatus.Rejected) throw new InvalidLicenseException();

            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            try
            {
                // The returned event id is threaded through the later log entries so the steps of
                // one request can be matched up.
                string baseEventLogId = Logger.LogEvent("Get Data():\nSolution: " + solutionName + "\r\n" + selectionCriteria.GetPropertiesAndMembersAsStrings(), Logger.EventID.GET_DATA_REQUEST, Logger.Category.GetData);

                if (String.IsNullOrEmpty(solutionName))
                {
                    throw new InvalidRequestException(new ArgumentNullException("solutionName"));
                }

                if (File.Exists(outputCrpcFileName))
                {
                    throw new UnexpectedException(new Exception("File exists, cannot ovewrite: " + outputCrpcFileName));
                }

                // GetDownloadableSolutions and GetRequiredSelectionCriteria take the reader lock
                // again on this thread; ReaderWriterLock permits nested reader acquisitions.
                if (!GetDownloadableSolutions(token).Contains(solutionName, StringComparer.CurrentCultureIgnoreCase))
                {
                    throw new SolutionUnavailableException();
                }

                var requiredSelectionCriteria = GetRequiredSelectionCriteria(token, solutionName);
                //Make sure all selection criteria are there
                string missingInfo = "";
                // Example: criteria requiring an AOI and filters Region and Crew, with no AOI and
                // only a 'region' filter supplied, build 'AOI,Crew,', and the exception lists
                // 'AOI,Crew' after trimming. Filter keys match case-insensitively.
                if (requiredSelectionCriteria.RequiresAoi && selectionCriteria.LlWgs84Aoi == null)
                {
                    missingInfo = "AOI,";
                }

                foreach (var requiredFilter in requiredSelectionCriteria.RequiredFilterValues)
                {
                    if (selectionCriteria.FilterValues.Where(f => f.Key.Equals(requiredFilter, StringComparison.CurrentCultureIgnoreCase)).Count() == 0)
                    {
                        missingInfo += requiredFilter + ",";
                    }
                }

                if (missingInfo.Length > 0)
                {
                    throw new InvalidRequestException(String.Format("Not all project criteria supplied. (Missing: {0})", missingInfo.TrimEnd(new char[] { ',' })));
                }

                // Get the username from the token
                var um = Ioc.Factory.GetOrCreate<IUserManagementService>();
                // The username comes from the token and overwrites whatever the client put in the
                // criteria, before the solution's system values are added.
                selectionCriteria.Username = um.GetTokenUsername(token);
                selectionCriteria.AddSystemValues(solutionName);
                ClientFactory.CloseClient(um);
          
                StandaloneTransferDef transferDef = null;
                try
                {
                    transferDef = _transferDefManager.GetTransferDef(solutionName);
                    // Validated again on each request; any error count above zero aborts.
                    var validationResult = transferDef.Validate();
                    if (validationResult.NumErrors > 0)
                    {
                        throw new UnexpectedException(new Exception("Could not validate solution."));
                    }
                    Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nCSN Loaded.", Logger.EventID.OPENING_SOLUTION_TO_TRANSFORM, Logger.Category.GetData);


                    RemoteProjectContainer outputContainer = new RemoteProjectContainer(outputCrpcFileName, RemoteProjectContainer.CrpcAddMode.Overwrite);

                    ProjectModel attachmentProjectModel = null;
                    ProjectController attachmentProjectController = null;

                    // When the solution splits attachments and a data-only export is requested,
                    // the attachment project is exported, saved and added to the container first.
                    // ExportType is switched to Attachment on the caller's criteria object and set
                    // back to DataOnly afterwards.
                    if (selectionCriteria.ExportType == TransferDefExportType.DataOnly &&
                        transferDef.SplitAttachmentProject)
                    {
                        //export the attachments project
                        selectionCriteria.ExportType = TransferDefExportType.Attachment;
                        attachmentProjectModel = transferDef.ExportToProject.Invoke(selectionCriteria);
                        attachmentProjectController = new ProjectController(attachmentProjectModel);
                        attachmentProjectController.Save();
                        Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nData transfered to 'attachment' project.", Logger.EventID.TRANSFER_COMPLETE, Logger.Category.GetData);

                        outputContainer.CopyProjectFromCache.Invoke(attachmentProjectController.Model);
                        Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nAttachment Project loaded to rpc.", Logger.EventID.PROJECT_ADDED_TO_RPC, Logger.Category.GetData);

                        //Back to Async Header Only
                        selectionCriteria.ExportType = TransferDefExportType.DataOnly;
                    }

                    ProjectModel projectModel = transferDef.ExportToProject.Invoke(selectionCriteria);
                    ProjectController projectController = new ProjectController(projectModel);
                    projectController.Model.IsRemote = true; // this models been tainted with remote data
                    projectController.Save();
                    Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nData transfered to project.", Logger.EventID.TRANSFER_COMPLETE, Logger.Category.GetData);

                    outputContainer.CopyProjectFromCache.Invoke(projectController.Model);
                    Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nProject loaded to rpc.", Logger.EventID.PROJECT_ADDED_TO_RPC, Logger.Category.GetData);

                    //if we're not caching, remove them from the standalone cache
                    if (!_configuration.CacheDownloadedProjects)
                    {
                        // Without caching, the exported projects are deleted after being copied
                        // into the container, so the container file holds the only copy.
                        projectController.Delete();
                        Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nProject deleted from cache.", Logger.EventID.CACHE_CLEANING, Logger.Category.GetData);

                        if (attachmentProjectController != null)
                        {
                            attachmentProjectController.Delete();
                            Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nAttachment Project deleted from cache.", Logger.EventID.CACHE_CLEANING, Logger.Category.GetData);
                        }
                    }
                    else
                    {
                        //clean up the export directory, then move the project container to the valid project cache directory
                        projectController.CleanUpExportDirectory();

                        // The controller's cache directory is normally the project cache itself; the
                        // project is then already in place and a move onto itself would throw.
                        if (!String.Equals(projectController.ProjectCacheDirectory, Configuration.ProjectCachePath, StringComparison.OrdinalIgnoreCase))
                            Directory.Move(Path.Combine(projectController.ProjectCacheDirectory, projectController.Model.ID.ToString()), Path.Combine(Configuration.ProjectCachePath, projectController.Model.ID.ToString()));
                    }

                    //Plugin Processing
                    {
                        // Plugins run only after the container and cache handling have succeeded;
                        // a plugin exception is logged and does not fail the download.
                        ServerPluginContext inContext = GetCurrentPluginContext();
                        foreach (var plugin in Plugins)
                        {
                            try
                            {
                                plugin.OnProjectCreated(inContext, outputContainer);
                            }
                            catch (Exception e)
                            {
                                Logger.LogError("Error on project created.", e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logged and rethrown unchanged, so FieldServerException types keep their
                    // type; the finally still returns the borrowed transfer definition.
                    Logger.LogError("Couldn't process data export. Database communication failed or user canceled download operation.", e);
                    throw;
                }
                finally
                {
                    if (transferDef != null)
                    {
                        _transferDefManager.ReturnToInventory(transferDef);
                    }
                }

                Logger.LogEvent("GetData()\nOriginal Logger EventID: " + baseEventLogId + "\nBase method finished.", Logger.EventID.NOTIFY_CAM_OPERATION_COMPLETE, Logger.Category.GetData);
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Merges each project of an uploaded container through its solution and returns one
        /// MergeResult per project. A project whose solution is not uploadable for the user gets a
        /// failure result and is skipped; a merge exception becomes a failure result too, so one
        /// bad project does not stop the rest. After a successful merge the project's states are
        /// initialized on a pool thread.
        /// </summary>
        public IEnumerable<MergeResult> MergeProject(string token, string inputCrpcFileName)
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }
            try
            {
                string baseEventLogId = Logger.LogEvent("PutData():\nInput filename: " + inputCrpcFileName, Logger.EventID.PUT_DATA_REQUEST, Logger.Category.PutData);

                StandaloneTransferDef transferDef = null;
                List<MergeResult> results = new List<MergeResult>();

                RemoteProjectContainer container;
                try
                {
                    // An unreadable container is reported as InvalidRequestException.
                    container = new RemoteProjectContainer(inputCrpcFileName);
                }
                catch(Exception e)
                {
                    Logger.LogError("Could not open CRPC", e);
                    throw new InvalidRequestException("Invalid data sent to server. Please retry your upload. If you continue to receive this error, please contact technical support.", e);
                }

                foreach (var project in container.Projects)
                {
                    // Membership uses the default, case-sensitive Contains against a list
                    // GetUploadableSolutions builds anew for every project.
                    if (!GetUploadableSolutions(token).Contains(project.Ctdf))
                    {
                        results.Add(new MergeResult()
                        {
                            Success = false,
                            Message = "User does not have merge permissions on solution: " + project.Ctdf,
                            ProjectId = project.ID
                        });
                        continue;
                    }

                    try
                    {
                        transferDef = _transferDefManager.GetTransferDef(project.Ctdf);
                        var solutionValidationResult = transferDef.Validate();
                        if (solutionValidationResult.NumErrors > 0)
                        {
                            throw new UnexpectedException(new Exception("Could not validate solution."));
                        }

                        string projectWarnings = "";
                        // A name mismatch is only a warning appended to the result message; the
                        // merge still runs.
                        if (project.Name != transferDef.ProjectName)
                        {
                            baseEventLogId = Logger.LogWarning("PutData()\nOriginal Logger EventID: " + baseEventLogId + "\nWarning: Project name mismatch.");
                            projectWarnings += "Warning: Project name mismatch -- project was " + project.Name + " solution was " + transferDef.ProjectName;
                        }

                        baseEventLogId = Logger.LogEvent("PutData()\nOriginal Logger EventID: " + baseEventLogId + "\nSolution Loaded.", Logger.EventID.OPENING_SOLUTION_TO_TRANSFORM, Logger.Category.PutData);

                        bool valid = true;

                        try
                        {
                            // The project is copied from the container into the cache before
                            // merging. IsPostProcessMerge false marks this as an upload merge, as
                            // opposed to the worker's merge after post-processing.
                            container.CopyProjectToCache.Invoke(project);
                            MergeResult mergeResult = transferDef.MergeProject.Invoke(new TransferDefMergeArguments() { Project = project, IsPostProcessMerge = false, ConstantMergeValues = null });
                            mergeResult.Message = mergeResult.Message + projectWarnings + "\r\n";
                            results.Add(mergeResult);
                            baseEventLogId = Logger.LogEvent("PutData()\nOriginal Logger EventID: " + baseEventLogId + "\nProject merge complete.", Logger.EventID.TRANSFER_COMPLETE_PUT, Logger.Category.PutData);
                        }
                        catch (Exception e)
                        {
                            valid = false;
                            Logger.LogError("Error merging project.", e);
                            results.Add(new MergeResult() { Message = "Error merging project: " + e.ToString(), ProjectId = project.ID });
                        }

                        //Plugin Processing
                        {
                            // Plugins hear about every project that reached this point, whether or
                            // not its merge succeeded.
                            ServerPluginContext inContext = GetCurrentPluginContext();
                            foreach (var plugin in Plugins)
                            {
                                try
                                {
                                    plugin.OnProjectMerged(inContext, project.ID);
                                }
                                catch (Exception e)
                                {
                                    Logger.LogError("Error on plugin project merge", e);
                                }
                            }
                        }

                        //upon a successful merge, run an initial states update
                        if (valid)
                        {
                            // Runs on a pool thread after the method has moved on; it captures the
                            // project and token, and its errors are only logged.
                            ThreadPool.QueueUserWorkItem((del) =>
                            {
                                try
                                {
                                    Ioc.Factory.GetOrCreate<IStateMachineService>().InitializeStatesForProject(project.ID, project.User, token);
                                }
                                catch (Exception e)
                                {
                                    Logger.LogError("Error initializing project states after merge.", e);
                                }
                            });
                        }
                    }
                    finally
                    {
                        if (transferDef != null)
                        {
                            _transferDefManager.ReturnToInventory(transferDef);
                        }
                    }
                }

                baseEventLogId = Logger.LogEvent("PutData()\nOriginal Logger EventID: " + baseEventLogId + "\nComplete.", Logger.EventID.NOTIFY_CAM_OPERATION_COMPLETE_PUT, Logger.Category.PutData);

                // Each result is round-tripped through XML by ConvertToBaseMergeResult before
                // being returned.
                return results.Select(f => ConvertToBaseMergeResult(f)).ToList();
            }
            catch (FieldServerException)
            {
                // FieldServerException types pass through; anything else becomes
                // UnexpectedException; the lock is released in finally.
                throw;
            }
            catch (Exception e)
            {
                throw new UnexpectedException(e);
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Converts a merge result to a plain MergeResult by serializing it to and deserializing it from XML,
        /// so that it can be returned over WCF.
        /// </summary>
        /// <param name="mergeResult">Merge result to convert</param>
        /// <returns></returns>
        private MergeResult ConvertToBaseMergeResult(MergeResult mergeResult)
        {
            // Save writes the result into an element of a detached XmlDocument, and Load fills a
            // new MergeResult from it, so the returned object's runtime type is the base class
            // whatever type the merge produced.
            XmlDocument doc = new XmlDocument();
            XmlElement node = mergeResult.Save(doc);

            MergeResult newMergeResult = new MergeResult();
            newMergeResult.Load(node);
            return newMergeResult;

        }
        #endregion
        #region Service Info API

        /// <summary>
        /// Any valid token may list permissions; only holders of OVERRIDE_HAS_ALL_PERMISSIONS also
        /// see the locked-down ones.
        /// </summary>
        public IEnumerable<GARRALIA.Util.StringKeyValuePair> GetAllServerPermissions(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }

            bool includeLockedDownPermissions = um.TokenUserHasPermission(token, UserManagerPermissions.OVERRIDE_HAS_ALL_PERMISSIONS);

            return GetAllServerPermissions(includeLockedDownPermissions);
        }

        /// <summary>
        /// Builds the catalogue of permission names paired with their category name: static string
        /// members of the three permission classes, then per-solution Download and Merge,
        /// per-map-service, per-team and custom permissions and extents, and, when CAM is licensed,
        /// workflow, state and transition permissions. Locked-down permissions from the user
        /// management configuration are removed unless requested.
        /// </summary>
        public IEnumerable<GARRALIA.Util.StringKeyValuePair> GetAllServerPermissions(bool includeLockedDownPermissions)
        {
            IInternalStateMachineService stateMachine = Ioc.Factory.GetOrCreate<IInternalStateMachineService>();
            IInternalUserManagementService um = Ioc.Factory.GetOrCreate<IInternalUserManagementService>();

            Type[] permissionClasses = new Type[] { typeof(FieldServerPermissions), typeof(UserManagerPermissions), typeof(StateMachinePermissions) };
            List<string> permissions = new List<string>();
            List<StringKeyValuePair> permissionsAndCategories = new List<StringKeyValuePair>();

            //pull out all of the const string permission names in the individual classes
            foreach (Type permissionClass in permissionClasses)
            {
                string typeName = "";
                // Category names are the enum member names; PermissionCategories.FieldServerMain
                // becomes 'FieldServerMain'.
                if (permissionClass == typeof(FieldServerPermissions))
                {
                    typeName = Enum.GetName(typeof(PermissionCategories), PermissionCategories.FieldServerMain);
                }
                else if (permissionClass == typeof(UserManagerPermissions))
                {
                    typeName = Enum.GetName(typeof(PermissionCategories), PermissionCategories.UserManagementMain);
                }
                else if (permissionClass == typeof(StateMachinePermissions))
                {
                    typeName = Enum.GetName(typeof(PermissionCategories), PermissionCategories.CamMain);
                }

                //pull out all the static permission names in the static fields/properties and add them to the persission list
                foreach (PropertyInfo prop in permissionClass.GetProperties())
                {
                    // Public properties and fields are read by reflection with a null instance, so
                    // they must be static; a value already collected from an earlier member or
                    // class is added only once.
                    if (prop.CanRead && prop.PropertyType == typeof(string) && !permissions.Contains((string)prop.GetValue(null, null)))
                    {
                        string permission = (string)prop.GetValue(null, null);
                        permissions.Add(permission);
                        permissionsAndCategories.Add(new StringKeyValuePair((string)prop.GetValue(null, null), typeName));
                    }
                }

                foreach (FieldInfo field in permissionClass.GetFields())
                {
                    if (field.FieldType == typeof(string) && field.IsStatic && !permissions.Contains((string)field.GetValue(null)))
                    {
                        string permission = (string)field.GetValue(null);
                        // This one name is never offered in the catalogue.
                        if (!permission.Equals("windows_active_directory_roles", StringComparison.CurrentCultureIgnoreCase))
                        {
                            permissions.Add(permission);
                            permissionsAndCategories.Add(new StringKeyValuePair(permission, typeName));
                        }
                    }
                }

            }

            // Works on a copy of the configuration, so map edits made meanwhile do not change this
            // list.
            MapViewerConfiguration mapViewerConfig = this.MapViewerConfiguration.Clone();

            //get all the solution permissions
            foreach (string solutionName in GetAllSolutions())
            {
                // Every available solution contributes a Download and a Merge permission, both in
                // the FieldServerContent category; GetAllSolutions takes the reader lock for its
                // own call.
                string downSolPerm = FieldServerPermissions.GetSolutionPermissionName(solutionName, SolutionPermission.Download);
                string upSolPerm = FieldServerPermissions.GetSolutionPermissionName(solutionName, SolutionPermission.Merge);
                PermissionCategories pc = PermissionCategories.FieldServerContent;
                permissions.Add(downSolPerm);
                permissions.Add(upSolPerm);
                permissionsAndCategories.Add(new StringKeyValuePair(downSolPerm, Enum.GetName(pc.GetType(), pc)));
                permissionsAndCategories.Add(new StringKeyValuePair(upSolPerm, Enum.GetName(pc.GetType(), pc)));
            }

            //get all the map service permissions
            foreach (var dynamicMap in mapViewerConfig.DynamicMaps)
            {
                // Each dynamic map yields three names: the service itself and its primary and
                // secondary attributes; each static map below yields only the first kind.
                string permName = FieldServerPermissions.GetMapServicePermissionName(dynamicMap);
                string pAttPermName = FieldServerPermissions.GetMapServiceAttributesPermissionName(dynamicMap, EsriServicePermission.PrimaryAttributes);
                string sAttPermName = FieldServerPermissions.GetMapServiceAttributesPermissionName(dynamicMap, EsriServicePermission.SecondaryAttributes);
                PermissionCategories pc = PermissionCategories.MapContent;
                permissions.Add(permName);
                permissions.Add(pAttPermName);
                permissions.Add(sAttPermName);
                permissionsAndCategories.Add(new StringKeyValuePair(permName, Enum.GetName(pc.GetType(), pc)));
                permissionsAndCategories.Add(new StringKeyValuePair(pAttPermName, Enum.GetName(pc.GetType(), pc)));
                permissionsAndCategories.Add(new StringKeyValuePair(sAttPermName, Enum.GetName(pc.GetType(), pc)));
            }

            foreach (var staticMap in mapViewerConfig.StaticMaps)
            {
                string permName = FieldServerPermissions.GetMapServicePermissionName(staticMap);
                PermissionCategories pc = PermissionCategories.MapContent;
                permissions.Add(permName);
                permissionsAndCategories.Add(new StringKeyValuePair(permName, Enum.GetName(pc.GetType(), pc)));
            }

            //get all the team permissions
            var teams = mapViewerConfig.TeamConfig.EnabledTeamNames;
            var compareType = Enum.GetName(typeof(PermissionCategories), PermissionCategories.MapTeams);
            // The all-teams and no-team entries are listed even when no team is enabled; each
            // enabled team then adds its own name.
            permissionsAndCategories.Add(new StringKeyValuePair(FieldServerPermissions.GetAllTeamsPermissionName(), compareType));
            permissionsAndCategories.Add(new StringKeyValuePair(FieldServerPermissions.GetNoTeamPermissionName(), compareType));
            foreach (var team in teams)
            {
                string permName = FieldServerPermissions.GetTeamPermissionName(team);
                permissions.Add(permName);
                permissionsAndCategories.Add(new StringKeyValuePair(permName, compareType));
            }

            //get all the custom service permissions
            foreach (var customService in _configuration.CustomPermissionNames)
            {
                // Names come from CustomPermissionNames of the stored server configuration, read
                // directly rather than through a clone.
                string permName = FieldServerPermissions.GetCustomPermissionName(customService);
                PermissionCategories pc = PermissionCategories.CustomService;
                permissions.Add(permName);
                permissionsAndCategories.Add(new StringKeyValuePair(permName, Enum.GetName(pc.GetType(), pc)));
            }

            var mapRelatedNames = Enum.GetName(typeof(PermissionCategories), PermissionCategories.MapRelatedFeatures);

            // The all-extents entry is always present; each custom extent adds one named after its
            // DisplayName.
            permissionsAndCategories.Add(new StringKeyValuePair(FieldServerPermissions.GetAllExtentsPermissionName(), mapRelatedNames));
            foreach (var customExtent in mapViewerConfig.CustomExtents)
            {
                string permName = FieldServerPermissions.GetExtentPermissionName(customExtent.DisplayName);
                permissions.Add(permName);
                permissionsAndCategories.Add(new StringKeyValuePair(permName, mapRelatedNames));
            }

            //if CAM licensed, get all the CAM permissions
            if (this.GetIsCAMEnabled())
            {
                // Reached only when GetIsCAMEnabled is true. View and edit permissions are built
                // only for states the workflow uses; a workflow using states Open and Closed
                // yields four names.
                foreach (var workflow in stateMachine.GetWorkflows())
                {
                    var statesUsedInWorkflow = workflow.GetStatesUsedInWorkflow();

                    //perms only apply to states used in the workflow
                    var wfViewCategory = PermissionCategories.CamView;
                    var wfEditCategory = PermissionCategories.CamEdit;

                    foreach (var state in statesUsedInWorkflow)
                    {
                        string viewName = StateMachinePermissions.GetViewPermissionName(workflow.Name, state.Name);
                        string editName = StateMachinePermissions.GetEditPermissionName(workflow.Name, state.Name);
                        permissions.Add(viewName);
                        permissions.Add(editName);
                        permissionsAndCategories.Add(new StringKeyValuePair(viewName, Enum.GetName(wfViewCategory.GetType(), wfViewCategory)));
                        permissionsAndCategories.Add(new StringKeyValuePair(editName, Enum.GetName(wfEditCategory.GetType(), wfEditCategory)));
                    }

                }

                // Every state, used in a workflow or not, also gets view, view-and-edit and
                // batch-transition permissions.
                foreach (var state in stateMachine.GetStates())
                {
                    string stateViewPermission = StateMachinePermissions.GetStateViewPermissionName(state.Name);
                    string stateViewAndEditPermission = StateMachinePermissions.GetStateViewAndEditPermissionName(state.Name);
                    string stateBatchTransitionPermission = StateMachinePermissions.GetStateBatchTransitionPermissionName(state.Name);
                    permissions.Add(stateViewPermission);
                    permissions.Add(stateViewAndEditPermission);
                    permissions.Add(stateBatchTransitionPermission);
                    permissionsAndCategories.Add(new StringKeyValuePair(stateViewPermission, Enum.GetName(typeof(PermissionCategories), PermissionCategories.CamView)));
                    permissionsAndCategories.Add(new StringKeyValuePair(stateViewAndEditPermission, Enum.GetName(typeof(PermissionCategories), PermissionCategories.CamEdit)));
                    permissionsAndCategories.Add(new StringKeyValuePair(stateBatchTransitionPermission, Enum.GetName(typeof(PermissionCategories), PermissionCategories.CamBatchTransition)));
                }

                //get the custom transition permissions
                List<Workflow> workflowsWithSpecTransitions = new List<Workflow>(stateMachine.GetWorkflows());
                // Each manual transition spec of every workflow adds one permission in the
                // CamBatchTransition category.
                workflowsWithSpecTransitions.ForEach(wf =>
                {
                    List<GARRALIA.FieldServer.StateMachine.TransitionSpecs.ManualTransitionSpec> customTransitions = wf.SpecializedTransitionSpecs<GARRALIA.FieldServer.StateMachine.TransitionSpecs.ManualTransitionSpec>().ToList();
                    customTransitions.ForEach(tSpec =>
                    {
                        var transitionPerm = StateMachinePermissions.GetTransitionSpecPermissionName(tSpec);
                        var transPermCategory = PermissionCategories.CamBatchTransition;
                        permissions.Add(transitionPerm);
                        permissionsAndCategories.Add(new StringKeyValuePair(transitionPerm, Enum.GetName(transPermCategory.GetType(), transPermCategory)));

                    });
                });
            }

            //remove locked off roles from the list if user is not an admin
            if (!includeLockedDownPermissions)
            {
                // Locked-down names are matched case-insensitively and removed from the returned
                // pairs.
                List<string> lockedDownPermissions = um.GetConfiguration().LockedDownPermissions;
                permissionsAndCategories = permissionsAndCategories.Where(p => !lockedDownPermissions.Contains(p.Key, StringComparer.CurrentCultureIgnoreCase)).ToList();
            }

            return permissionsAndCategories;
        }

        /// <summary>
        /// FriendlyName falls back to 'Unconfigured' when no configuration is set; reader lock with
        /// a 30-second wait.
        /// </summary>
        public ServerInfo GetServerInfo()
        {
            try
            {
                _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout
            }
            catch (ApplicationException e)
            {
                throw new ConfigurationLockException(e);
            }

            try
            {
                ServerInfo info = new ServerInfo()
                {
                    FriendlyName = Configuration == null ? "Unconfigured" : Configuration.FieldServerFriendlyName,
                    MidaLiaVersion = GARRALIA.Util.Configuration.Instance.Version,
                    LicenseStatus = LicenseStatus,
                    StartupErrors = this._startupErrors
                };
                return info;
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Reports whether the post-processing license can be checked out and its version with the
        /// last space-delimited word removed, so '4.2 build 17' becomes '4.2 build'. A version with
        /// no space makes Substring throw, and that or any other failure yields invalid and 'None'.
        /// </summary>
        public PfoInfo GetPfoInfo()
        {
            try
            {
                bool licenseValid = GARRALIA.PostProcessing.PostProcessor.CanCheckoutLicense;
                string version = GARRALIA.PostProcessing.PostProcessor.PFO_VERSION;
                version = version.Substring(0, version.LastIndexOf(' '));
                return new PfoInfo() { PfoLicenseValid = licenseValid, PfoVersion = version };
            }
            catch (Exception)
            {
                return new PfoInfo() { PfoLicenseValid = false, PfoVersion = "None" };
            }
        }

        #endregion
        #region Project Status user

        /// <summary>
        /// Requires ACCESS; reloads the project from the cache and upserts it into the project
        /// status table, where failures are only logged.
        /// </summary>
        public void UpdateProject(string token, Guid id)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS))
            {
                throw new AuthorizationException();
            }
            ProjectModel project = ProjectModel.Open(id);
            updateProject(project);
        }

        /// <summary>
        /// Shared by UpdateProject and the ProjectControllerSaved handler. Errors never propagate,
        /// so a database outage does not interrupt a project save.
        /// </summary>
        private void updateProject(ProjectModel project)
        {
            try
            {
                this._projectManager.InsertOrUpdateProject(project);
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception while updating and cleaning old projects", ex);
            }
        }

        /// <summary>
        /// Requires 'project_cache'. Without VIEW_ALL_USERS_PROJECTS a User filter with the
        /// caller's name is appended, so filters [Status=Merged] become [Status=Merged,
        /// User=&lt;caller&gt;].
        /// </summary>
        public ProjectStatusResult GetProjects(string token, IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties,
DateTime? minDateTime, DateTime? maxDateTime,int? fromResult, int? numResults, bool lightweight)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, "project_cache"))
            {
                throw new AuthorizationException();
            }
            if (!um.TokenUserHasPermission(token, FieldServerPermissions.VIEW_ALL_USERS_PROJECTS))
            {
                StringKeyValuePair userFilter = new StringKeyValuePair("User", um.GetTokenUsername(token));
                //User should only see projects related to that user
                var filtersList = filters.ToList();
                filtersList.Add(userFilter);
                filters = filtersList;
            }
            return GetProjects(filters,orderByProperties,minDateTime,maxDateTime,fromResult,numResults,lightweight);
        }

        /// <summary>
        /// Returns the project status result
        /// </summary>
        /// <returns></returns>
        public ProjectStatusResult GetProjects(IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties,
          DateTime? minDateTime, DateTime? maxDateTime, int? fromResult, int? numResults, bool lightweight)
        {
            // Paging, sorting and date filtering all happen in the project cache manager.
            return this._projectManager.GetProjects(filters, orderByProperties, minDateTime, maxDateTime, fromResult, numResults, lightweight);
        }

        /// <summary>
        /// Gets the project model light
        /// </summary>
        /// <param name="id">identifier</param>
        /// <returns>ProjectModelLite</returns>
        public ProjectModelLite GetProject(Guid id, bool lightweight)
        {
            // Reader lock with a 30-second wait; lookup errors are logged and return null.
            _configLocker.AcquireReaderLock(30000); //throws ApplicationException after timeout

            try
            {
                List<StringKeyValuePair> filter = new List<StringKeyValuePair>();
                filter.Add("ID", id.ToString("B"));
                ProjectModelLite projectModel = this._projectManager.GetProject(id, lightweight);
                return projectModel;
            }
            catch (Exception e)
            {
                Logger.LogError("Error reading project from on-disk cache." + e.Message);
                return null;
            }
            finally
            {
                _configLocker.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Either 'project_cache' or ACCESS permits the read; the SecurityException, like any other
        /// error here, is wrapped as FieldServerException.
        /// </summary>
        public ProjectModelLite GetProject(string token, Guid id, bool lightweight)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            try
            {
                if (!um.TokenUserHasPermission(token, "project_cache") && !um.TokenUserHasPermission(token, UserManagerPermissions.ACCESS))
                {
                    throw new System.Security.SecurityException();
                }
                return GetProject(id, lightweight);
            }
            catch (Exception e)
            {
                throw new FieldServerException(e.Message, e);
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }
        }
        #endregion
        #region Diagnostics API

        // This checks all the URLs passed in the configuration to determine if this computer can access the network through a proxy server.
        // This should be done by someone with elevated permissions at FieldServer install time so it can add proxy info to system's configuration
        public List<StringKeyValuePair> CheckInternetAccess(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, "advanced_configuration"))
            {
                throw new AuthorizationException();
            }
            return CheckInternetAccess();
        }

        /// <summary>
        /// Requests each configured URL with caching disabled and a 15-second timeout, recording
        /// 'success' or 'fail: &lt;message&gt;' per URL in configured order. GetResponse throws for
        /// HTTP error statuses, so those count as failures. A null list returns an empty result.
        /// </summary>
        public List<StringKeyValuePair> CheckInternetAccess()
        {
            var urlResults = new List<StringKeyValuePair>();
            try
            {
                if (Configuration.InternetUrlsToCheck != null)
                {
                    foreach (string url in Configuration.InternetUrlsToCheck)
                    {
                        WebRequest req = null;
                        try
                        {
                            var policy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                            req = System.Net.WebRequest.Create(url);
                            req.CachePolicy = policy;
                            req.Timeout = 15000;
                            using (WebResponse resp = req.GetResponse())
                            {
                            }
                            urlResults.Add(url, "success");
                        }
                        catch (Exception e)
                        {
                            urlResults.Add(url, "fail: " + e.Message);
                        }
                        finally
                        {
                            req = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Internet access check failed.", e);
            }
            return urlResults;
        }
        #endregion
        #region PostProcessing API

        /// <summary>
        /// Reads through Configuration, so each get copies the whole server configuration. Setting
        /// replaces it through the full validating Configuration setter, which saves the file;
        /// setting throws when no configuration exists yet.
        /// </summary>
        private PostProcessingConfiguration PostProcessingConfiguration
        {
            get
            {
                if (Configuration == null)
                {
                    return null;
                }
                
                return Configuration.PostProcessingConfiguration;
            }
            set
            {
                FieldServerConfiguration tmp = Configuration;
                tmp.PostProcessingConfiguration = value;
                Configuration = tmp;
            }
        }

        /// <summary>
        /// Reading and writing post-processing settings both require 'advanced_configuration', the
        /// same right as the internet check.
        /// </summary>
        public PostProcessingConfiguration GetPostProcessingConfiguration(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.TokenUserHasPermission(token, "advanced_configuration"))
            {
                throw new AuthorizationException();
            }

            return GetPostProcessingConfiguration();
        }

        public PostProcessingConfiguration GetPostProcessingConfiguration()
        {
            return PostProcessingConfiguration;
        }

        public void SetPostProcessingConfiguration(string token, PostProcessingConfiguration configuration)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, "advanced_configuration"))
            {
                throw new AuthorizationException();
            }

            SetPostProcessingConfiguration(configuration);
        }

        public void SetPostProcessingConfiguration(PostProcessingConfiguration configuration)
        {
            PostProcessingConfiguration = configuration;
        }        

        /// <summary>
        /// Timer callback on a thread-pool thread every two minutes. Starts a scheduled batch when
        /// the current hour equals a start time's hour and the minute is one or two past it.
        /// Exceptions are caught and logged because an unhandled exception in a timer callback
        /// would end the process.
        /// </summary>
        private void PostProcessTimer(object data)
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                bool processTime = false;

                if (!PostProcessingConfiguration.ScheduledPostProcessingIsEnabled)
                {
                    return;
                }

                // Check if our current time matches one of our scheduled start times.
                foreach (DateTime compareTime in PostProcessingConfiguration.ScheduledPostProcessingStartTimes)
                {
                    // Example: start time 14:30. A tick at 14:31 gives tDiff 1 and one at 14:32
                    // gives 2, both matching; 14:30 (0) and 14:33 (3) do not. Ticks are two
                    // minutes apart, so normally one of them lands in that window.
                    int tDiff = currentTime.Minute - compareTime.Minute;

                    processTime |= (((compareTime.Hour == currentTime.Hour) && (tDiff > 0) && (tDiff <= POST_PROCESSING_TIMER_MINUTES)));
                }


                if (processTime)
                {
                    // Uses the configured filter and age window. PostProcessProjects only queues
                    // ids; the worker thread does the processing.
                    PostProcessProjects(PostProcessingConfiguration.ScheduledPostProcessingProjectSelectionFilter,
                        PostProcessingConfiguration.ScheduledPostProcessingMinimumAgeHours,
                        PostProcessingConfiguration.ScheduledPostProcessingMaximumAgeHours);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Exception on post-processing timer thread.", e);
            }
        }

        /// <summary>
        /// Requires START_POST_PROCESSING, as do the bulk, remove and clear operations; reading the
        /// queue or current project needs 'project_cache'.
        /// </summary>
        public void PostProcessProject(string token, Guid projectId)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            try
            {
                if (!um.TokenUserHasPermission(token, FieldServerPermissions.START_POST_PROCESSING))
                {
                    throw new AuthorizationException();
                }
            }
            finally
            {
                ClientFactory.CloseClient(um);
            }

            PostProcessProject(projectId);
        }

        /// <summary>
        /// Adds the id once and signals the worker; an id already queued is not added again, but
        /// the signal is still raised. Throws when no post-processing configuration exists.
        /// </summary>
        public void PostProcessProject(Guid projectId)
        {
            if (PostProcessingConfiguration == null)
            {
                throw new InvalidServerConfigurationException("No post processing configuration. Please contact your " + GARRALIA.Util.Configuration.OEM.ShortName + " administrator.");
            }

            // Queue the project to be post-processed. It will be handled when slots become available.
            lock (_postProcessingQueueLock)
            {
                if (!_postProcessingQueue.Contains(projectId))
                {
                    _postProcessingQueue.Add(projectId);
                }
                this._postProcessingQueued.Set();
            }
        }

        public void PostProcessProjects(string token, IEnumerable<StringKeyValuePair> projectSelectionFilter, int minimumAgeHours, int maximumAgeHours)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, FieldServerPermissions.START_POST_PROCESSING))
            {
                throw new AuthorizationException();
            }

            PostProcessProjects(projectSelectionFilter, minimumAgeHours, maximumAgeHours);
        }

        /// <summary>
        /// Queues every merged project from the project cache that matches the filter and falls
        /// inside the age window, skipping ids already queued. Example: minimum 24 and maximum 72
        /// hours at noon selects projects dated from three days before up to one day before that
        /// noon.
        /// </summary>
        public void PostProcessProjects(IEnumerable<StringKeyValuePair> projectSelectionFilter, int minimumAgeHours, int maximumAgeHours)
        {
            if (PostProcessingConfiguration == null)
            {
                throw new InvalidServerConfigurationException("No post processing configuration. Please contact your " + GARRALIA.Util.Configuration.OEM.ShortName + " administrator.");
            }

            try
            {
                DateTime currentDate = DateTime.Now;
                lock (_postProcessingQueueLock)
                {
                    // The older bound, from the maximum age, becomes the minimum date passed to
                    // GetProjects, and the newer bound the maximum date.
                    DateTime maxAgeDate = currentDate.Subtract(TimeSpan.FromHours(maximumAgeHours));
                    DateTime minAgeDate = currentDate.Subtract(TimeSpan.FromHours(minimumAgeHours));

                    // The query runs inside the queue lock so the duplicate check and AddRange see
                    // the same queue state.
                    IEnumerable<Guid> projectsToPost = from project in GetProjects(projectSelectionFilter, null, maxAgeDate, minAgeDate,default(int?), default(int?),false).PageResult
                                                       where project.IsMerged && !_postProcessingQueue.Contains(project.ID)
                                                       select project.ID;

                    _postProcessingQueue.AddRange(projectsToPost);
                    _postProcessingQueued.Set();
                }
            }
            catch (FieldServerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new UnexpectedException(e.Message, e);
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the queue through the result.
        /// </summary>
        public IEnumerable<Guid> GetCurrentPostProcessingQueue()
        {
            return new List<Guid>(_postProcessingQueue);
        }

        public IEnumerable<Guid> GetCurrentPostProcessingQueue(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.TokenUserHasPermission(token, "project_cache"))
            {
                throw new AuthorizationException();
            }

            return GetCurrentPostProcessingQueue();
        }

        /// <summary>
        /// Only prevents a run that has not started; the project the worker is processing has
        /// already left the queue.
        /// </summary>
        public void RemoveProjectFromPostProcessingQueue(Guid projectId)
        {
            lock (_postProcessingQueueLock)
            {
                if (_postProcessingQueue.Contains(projectId))
                {
                    _postProcessingQueue.Remove(projectId);
                }
            }
        }

        public void RemoveProjectFromPostProcessingQueue(string token, Guid projectId)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, FieldServerPermissions.START_POST_PROCESSING))
            {
                throw new AuthorizationException();
            }

            RemoveProjectFromPostProcessingQueue(projectId);
        }

        /// <summary>
        /// Clearing does not stop the project currently being processed.
        /// </summary>
        public void ClearPostProcessingQueue()
        {
            lock (_postProcessingQueueLock)
            {
                _postProcessingQueue.Clear();
            }
        }

        public void ClearPostProcessingQueue(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.TokenUserHasPermission(token, FieldServerPermissions.START_POST_PROCESSING))
            {
                throw new AuthorizationException();
            }

            ClearPostProcessingQueue();
        }

        /// <summary>
        /// Guid.Empty when the worker is idle or between projects.
        /// </summary>
        public Guid GetCurrentPostProcessingProject()
        {
            return _currentPostProcessingProject;
        }

        public Guid GetCurrentPostProcessingProject(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.TokenUserHasPermission(token, "project_cache"))
            {
                throw new AuthorizationException();
            }

            return GetCurrentPostProcessingProject();
        }

        #endregion
        #region Attachment API

        /// <summary>
        /// Finds the dynamic map that contains a layer with the same Id; returns null when none
        /// does or the lookup throws.
        /// </summary>
        private DynamicMap GetParentMapService(FeatureService featureService)
        {
            DynamicMap mapLayerContainer = null;

            try
            {
                mapLayerContainer = MapViewerConfiguration.DynamicMaps.FirstOrDefault(it => it.MapLayers.Any(fs => fs.Id == featureService.Id));
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }

            return mapLayerContainer;
        }

        /// <summary>
        /// A layer that no dynamic map contains gives a null parent, so reading AttachConfig throws
        /// and reaches the caller as FieldServerException.
        /// </summary>
        public AttachmentConfiguration GetAttachmentInfo(FeatureService featureService)
        {
            try
            {
                return GetParentMapService(featureService).AttachConfig;
            }
            catch (Exception e)
            {
                throw new FieldServerException(e.Message, e);
            }
        }

        public AttachmentConfiguration GetAttachmentInfo(string token, FeatureService featureService)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return GetAttachmentInfo(featureService);
        }

        /// <summary>
        /// Same parent lookup as GetAttachmentInfo, returning the parent map's bundle settings.
        /// </summary>
        public BundleConfiguration GetBundleInfo(FeatureService featureService)
        {
            try
            {
                return GetParentMapService(featureService).BundleConfig;
            }
            catch (Exception e)
            {
                throw new FieldServerException(e.Message, e);
            }
        }

        public BundleConfiguration GetBundleInfo(string token, FeatureService featureService)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return GetBundleInfo(featureService);
        }

        /// <summary>
        /// Returns every layer of the parent map with a non-empty BundleKey, including the given
        /// layer itself when it has one.
        /// </summary>
        public IEnumerable<FeatureService> GetBundledFeatureServices(FeatureService featureService)
        {
            var mapService = GetParentMapService(featureService);
            var bundledFeatureServices = mapService.MapLayers.Where(it => !string.IsNullOrEmpty(it.BundleKey));
            return bundledFeatureServices;
        }

        public IEnumerable<FeatureService> GetBundledFeatureServices(string token, FeatureService featureService)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return GetBundledFeatureServices(featureService);
        }

        /// <summary>
        /// Allowed for user administrators or state machine administrators.
        /// </summary>
        public void UpdateFeatureService(string token, FeatureService featureService)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();

            if (!um.TokenUserHasPermission(token, UserManagerPermissions.ADMINISTRATOR)
                && !um.TokenUserHasPermission(token, StateMachinePermissions.ADMINISTER))
            {
                throw new AuthorizationException();
            }

            UpdateFeatureService(featureService);
        }

        /// <summary>
        /// Replaces, in a copy of the map configuration, each layer whose Id matches, then stores
        /// the copy through the setter, which saves the file. Without a match the configuration is
        /// unchanged but still saved.
        /// </summary>
        public void UpdateFeatureService(FeatureService featureService)
        {
            var mvConfig = MapViewerConfiguration.Clone();

            for (int i = 0; i < mvConfig.DynamicMaps.Count; ++i)
            {
                var mapLayerContainer = mvConfig.DynamicMaps[i];
                for (int j = 0; j < mapLayerContainer.MapLayers.Count; ++j)
                {
                    var childMapService = mapLayerContainer.MapLayers[j];
                    if (featureService.Id == childMapService.Id)
                    {
                        mvConfig.DynamicMaps[i].MapLayers[j] = featureService;
                    }
                }
            }
            MapViewerConfiguration = mvConfig;
        }

        public FeatureService GetFeatureService(string token, string staticKey)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return GetFeatureService(staticKey);
        }

        /// <summary>
        /// A null or empty key returns null without reading the configuration; otherwise the first
        /// feature service whose StaticKey is exactly equal, or null.
        /// </summary>
        public FeatureService GetFeatureService(string staticKey)
        {
            if (string.IsNullOrEmpty(staticKey))
                return null;
            var result = MapViewerConfiguration.AllFeatureServices.FirstOrDefault(it => it.StaticKey == staticKey);
            return result;
        }
        #endregion
        /// <summary>
        /// Loop of the dedicated post-processing thread. Each pass dequeues the oldest id or waits
        /// for a signal; then, under the reader lock, it opens the project, takes its file lock,
        /// writes PostProcessingSettings.xml into the project root, runs the external executable,
        /// reads PPResult.xml, records the result and, on success, merges the project back through
        /// its solution. A step that cannot proceed logs and moves on; only a lock timeout puts the
        /// id back.
        /// </summary>
        private void PostProcessWorkerThread()
        {
            while (!_exitPostProcessingThread)
            {
                try
                {
                    Guid? projectToProcess = null;

                    lock (_postProcessingQueueLock)
                    {
                        // Get the next valid project to queue.
                        while (_postProcessingQueue.Count > 0 && !projectToProcess.HasValue)
                        {
                            // The inner loop runs at most once: the first dequeued id sets
                            // projectToProcess and ends it.
                            projectToProcess = _postProcessingQueue[0];
                            _postProcessingQueue.RemoveAt(0);
                        }
                    }

                    // If we didn't find a project to process, block until the next pass.
                    if (!projectToProcess.HasValue)
                    {
                        // A signal raised while the queue was being checked stays set, so this
                        // returns at once and the next pass finds the new id. Dispose also signals
                        // here so the loop can see the exit flag.
                        _postProcessingQueued.WaitOne();
                        continue;
                    }

                    try
                    {
                        // Five-minute wait; while a configuration change holds the writer lock,
                        // this thread blocks.
                        _configLocker.AcquireReaderLock(300000); //throws ApplicationException after timeout
                    }
                    catch (ApplicationException)
                    {
                        Logger.LogError("Post processing worker thread: timeout getting config lock.");
                        lock (_postProcessingQueueLock)
                        {
                            // The id goes to the back of the queue and the loop retries; no signal
                            // is needed because the next pass finds a non-empty queue.
                            _postProcessingQueue.Add(projectToProcess.Value);
                        }
                        continue;
                    }
                    try
                    {
                        // Load the project.
                        string eventId = Logger.LogEvent("PostProcessProject()\nProcessing from queue.", Logger.EventID.PROJECT_PULLED_FROM_QUEUE_FOR_PROCESSING, Logger.Category.ProcessProject);

                        ProjectModel project = ProjectModel.Open(projectToProcess.Value);
                        if (project == null)
                        {
                            Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nProject not found in project cache.");
                            // continue inside this try still runs the finally below, so the reader
                            // lock is released.
                            continue;
                        }

                        // Bound to the current ProjectCachePath so the settings, lock and result
                        // files resolve inside that cache.
                        ProjectController controller = new ProjectController(project, Configuration.ProjectCachePath);

                        // check if the project is locked; if locked, skip to the next project in the queue

                        var lockFileStream = controller.GetLockingStream(); //the filestream that "locks" the project for the duration of the pp task

                        try
                        {
                            // A null stream means the project could not be locked; the id is
                            // dropped from the queue, not retried. The stream is disposed in the
                            // matching finally, after the merge and save.
                            if (lockFileStream == null) //see if we can obtain a lock on the project
                            {
                                Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nProject \"" + project.CPName + "\" is locked (ID: " + project.ID + ")");
                                continue;
                            }

                            //move settings object to project container directory
                            var projectPPSettings = new PostProcessingSettings();

                            // The whole post-processing configuration is copied into a per-project
                            // settings file in the project root; the command line below carries
                            // only the cache root, project id and logger id.
                            Configuration.PostProcessingConfiguration.CopyPropertiesTo(projectPPSettings);

                            projectPPSettings.Save(Path.Combine(controller.RootPath, "PostProcessingSettings.xml"));

                            //execute post-processing in new process
                            String executable = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GARRALIA.FieldServer.PostProcess.exe");

                            // The executable is expected in the service's own base directory; the
                            // logger id lets its log entries refer back to this request.
                            ProcessStartInfo startInfo = new ProcessStartInfo(
                                    executable,
                                "-cacheRoot=" + Configuration.CacheDirectory + " -projectId=" + project.ID + " -loggerId=" + eventId
                            );

                            Process process = new Process { EnableRaisingEvents = true, StartInfo = startInfo };

                            // EnableRaisingEvents makes Exited fire, and the handler sets this
                            // event so the wait below can apply a timeout.
                            ManualResetEvent postProcessingExited = new ManualResetEvent(false);
                            process.Exited += (sender, e) => postProcessingExited.Set();

                            try
                            {
                                // Visible to GetCurrentPostProcessingProject only while the child
                                // runs; reset in finally whether it exits, times out or fails to
                                // start.
                                _currentPostProcessingProject = projectToProcess.Value;

                                Logger.LogEvent("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nStarting post-processing process. (ID: " + project.ID + ").\nCommand line:\n" + executable + "\nArgs:\n" + startInfo.Arguments, Logger.EventID.LAUNCHING_PROCESS, Logger.Category.ProcessProject);

                                if (process.Start())
                                {
                                    Logger.LogEvent("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nWaiting for process to exit. (ID: " + project.ID + ").", Logger.EventID.LAUNCHING_PROCESS, Logger.Category.ProcessProject);

                                    // The timeout is SubProcessTimeoutMinutes, so 30 gives
                                    // TimeSpan(0, 30, 0); on expiry the process is killed and
                                    // execution goes on to the exit-code check.
                                    if (!postProcessingExited.WaitOne(new TimeSpan(0, Configuration.PostProcessingConfiguration.SubProcessTimeoutMinutes, 0)))
                                    {
                                        Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nProcess exceeded timeout, killing processes. (ID: " + project.ID + ").");
                                        process.Kill();
                                    }
                                }
                                else
                                {
                                    Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nFailed to start post processing exe");
                                    continue;
                                }
                            }
                            finally
                            {
                                _currentPostProcessingProject = Guid.Empty;
                            }

                            // A non-zero exit code, as after Kill, skips reading the result; the
                            // project is not requeued.
                            if (process.ExitCode != 0)
                            {
                                Logger.LogError("PostProcessProject()\nProcess exited abnormally. Code: " + process.ExitCode);
                                continue;
                            }

                            PostProcessingResult result;
                            XmlSerializer resultSerializer = new XmlSerializer(typeof(PostProcessingResult));
                            // The child writes PPResult.xml into the project's post-process
                            // directory; a missing or unreadable file throws, and the catch at the
                            // end of the loop logs it.
                            using (FileStream resultStream = File.OpenRead(Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.PostProcess), "PPResult.xml")))
                            {
                                result = resultSerializer.Deserialize(resultStream) as PostProcessingResult;
                            }

                            // The result is recorded before the success check; on failure a note
                            // is appended, recorded again and saved, so the stored log shows why
                            // no merge followed.
                            controller.SetPostProcessed(result);

                            if (!result.Success)
                            {
                                Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nPost-processing failed: \"" + project.CPName + "\" (ID: " + project.ID + ". Post-Processing Event ID: " + Convert.ToInt32(Logger.EventID.POST_PROCESSING_FAILED) + ").");
                                result.Log += "\r\n\r\nAborting due to post-processing errors.";
                                controller.SetPostProcessed(result);
                                controller.Save();
                                continue;
                            }

                            // merge
                            StandaloneTransferDef transferDef = null;
                            try
                            {
                                Logger.LogEvent("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nOpening solution to merge.", Logger.EventID.ABOUT_TO_PROCESS_PROJECT, Logger.Category.ProcessProject);

                                transferDef = _transferDefManager.GetTransferDef(project.Ctdf);

                                // IsPostProcessMerge true distinguishes this merge from an upload
                                // merge; the returned MergeResult is not inspected, and the
                                // project is saved afterwards.
                                transferDef.MergeProject.Invoke(new TransferDefMergeArguments() { Project = project, IsPostProcessMerge = true });
                                Logger.LogEvent("PostProcessProject()\nOriginal Logger EventID: " + eventId + "\nMerge complete.", Logger.EventID.FINISHED_PROCESS_PROJECT, Logger.Category.ProcessProject);
                                controller.Save();
                                continue;
                            }
                            finally
                            {
                                if (transferDef != null)
                                {
                                    _transferDefManager.ReturnToInventory(transferDef);
                                }
                            }
                        }
                        finally
                        {
                            // Disposing the stream releases the project lock after merging and
                            // saving.
                            if (lockFileStream != null)
                            {
                                lockFileStream.Dispose();
                            }
                        }

                    }
                    finally
                    {
                        // Released on every path out of the pass, including each continue above.
                        _configLocker.ReleaseReaderLock();
                    }
                }
                catch (Exception e)
                {
                    // Any unexpected error is logged and the loop continues; only the exit flag
                    // ends the thread.
                    Logger.LogError("Unexpected exception on post-processing worker thread.", e);
                }
            }
        }

        /// <summary>
        /// Runs a lookup query on the server.
        /// </summary>
        /// <param name="token"> user auth token</param>
        /// <param name="lookupConfig"> query to look up on the server </param>
        /// <returns>results of the query as a list of key value pairs</returns>
        public List<StringKeyValuePair> GetLookupResults(string token, LookupConfiguration lookupConfig)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            // A query of the caller's own needs the right the site's lookup pages ask for; any
            // other user runs only a lookup stored in the map viewer configuration.
            if (!um.TokenUserHasPermission(token, "advanced_configuration")
                && GetMapViewerConfiguration().ExternalLookups?.Any(it => it.QueryText == lookupConfig.QueryText && it.ConnectionStringName == lookupConfig.ConnectionStringName) != true)
            {
                throw new AuthorizationException();
            }
            return GetLookupResults(lookupConfig);
        }

        /// <summary>
        /// Opens a connection, runs QueryText and returns each row's CODE and DESCRIPTION as a
        /// key/value pair in reader order. A named connection string is read from the application
        /// configuration together with the lookup's own database type; without a name, the system
        /// data connection and its type are used. Any failure is rethrown as
        /// InvalidOperationException naming the lookup's StaticKey and carrying the caught
        /// exception's message.
        /// </summary>
        public List<StringKeyValuePair> GetLookupResults(LookupConfiguration lookupConfig)
        {
            List<StringKeyValuePair> retVal = new List<StringKeyValuePair>();
            try
            {
                IInternalFieldServerService service = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
                var mapViewerConfig = service.GetMapViewerConfiguration();
                var conn = Configuration.SystemDataConnection;

                DbProviderFactory factory = null;
                string connString = "";
                if (!String.IsNullOrEmpty(lookupConfig.ConnectionStringName))
                {
                    // An unknown name makes the indexer return null, so reading ConnectionString
                    // throws and is reported through the catch below.
                    connString = ConfigurationManager.ConnectionStrings[lookupConfig.ConnectionStringName].ConnectionString;

                    if (lookupConfig.ConnectionDBType == ConnectionDbType.SqlServer)
                    {
                        factory = SqlClientFactory.Instance;
                    }
                    else if (lookupConfig.ConnectionDBType == ConnectionDbType.Oracle)
                    {
                        factory = OracleClientFactory.Instance;
                    }
                    else if (lookupConfig.ConnectionDBType == ConnectionDbType.Npgsql)
                    {
                        factory = NpgsqlFactory.Instance;
                    }
                }
                else
                {

                    connString = Configuration.SystemDataConnection.ConnectionString;

                    if (conn.DatabaseType == DatabaseType.SqlServer)
                    {
                        factory = SqlClientFactory.Instance;
                    }
                    else if (conn.DatabaseType == DatabaseType.Oracle)
                    {
                        factory = OracleClientFactory.Instance;
                    }
                    else if (conn.DatabaseType == DatabaseType.Npgsql)
                    {
                        factory = NpgsqlFactory.Instance;
                    }
                }

                // A type matched by none of the branches leaves factory null and fails here,
                // ending in the same catch.
                DbConnection dbConnection = factory.CreateConnection();
                dbConnection.ConnectionString = connString;
                dbConnection.Open();
                DbCommand cmd = dbConnection.CreateCommand();



                cmd.CommandText = lookupConfig.QueryText;
                DbDataReader rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    // The query must return columns named CODE and DESCRIPTION; values go through
                    // ToString, so a DBNull becomes an empty string.
                    retVal.Add(new StringKeyValuePair() { Key = rdr["CODE"].ToString(), Value = rdr["DESCRIPTION"].ToString() });
                }

                rdr.Close();

                dbConnection.Close();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Problem retrieving lookup for:" + lookupConfig.StaticKey + "Exception message: " + e.Message);
            }

            return retVal;
        }


        #region Client Only API
        public string GetClientAppUrl(string token)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return GetClientAppUrl();
        }

        /// <summary>
        /// Reads the stored configuration directly, without a clone or the lock.
        /// </summary>
        public string GetClientAppUrl()
        {
            return this._configuration.ClientAppUrl;
        }

        public Double GetAutoRefreshGroupMembershipMinutes()
        {
            return this._configuration.AutoRefreshGroupMembershipMinutes;
        }


        #endregion

        #region Advanced Config API
        /// <summary>
        /// Builds data managers against the supplied connection, lets each check its connection and
        /// returns their messages one per line, plus a hint when a SQL Server connection string
        /// lacks MultipleActiveResultSets. The authentication provider is configured with the same
        /// connection before its check. Any exception is logged and rethrown as
        /// FieldServerException, so no partial text is returned.
        /// </summary>
        public string ValidateProjectStatus(Credential adminCredentials, DataConnection conn)
        {

            string result = "";

            try
            {
                DbProviderFactory factory = null;


                if (conn.DatabaseType == DatabaseType.SqlServer)
                {
                    factory = SqlClientFactory.Instance;
                }
                else if (conn.DatabaseType == DatabaseType.Oracle)
                {
                    factory = OracleClientFactory.Instance;
                }
                else if (conn.DatabaseType == DatabaseType.Npgsql)
                {
                    factory = NpgsqlFactory.Instance;
                }

                var projMgr = new ProjectCacheMgr(factory, conn.ConnectionString,
                    Configuration.ProjectCachePath, conn.DefaultSchemaName, conn.DatabaseType);

                var permissionsManager = new PermissionsManager(factory, conn.ConnectionString,
                    conn.DefaultSchemaName, conn.DatabaseType);

                var umgr = Ioc.Factory.GetOrCreate<IUserManagementService>();
                string providerName = umgr.GetProviderName();
                var provider = Ioc.NamedTypeFactory.GetOrCreate<GARRALIA.Authentication.IAuthenticationProvider>(providerName);
                provider.Configure(new Dictionary<string, string>
                {
                    {"ConnectionString", conn.ConnectionString},
                    {"DefaultSchema", conn.DefaultSchemaName},
                    {"DatabaseType", Enum.GetName(typeof(DatabaseType), conn.DatabaseType)}
                });

                var tm = new TokenManager(provider, factory, conn.ConnectionString,
                    conn.DefaultSchemaName, conn.DatabaseType);

                var usm = new UserSettingsManager(factory, conn.ConnectionString,
                    conn.DefaultSchemaName, conn.DatabaseType);

                result += _projectManager.ValidateConnection() + Environment.NewLine;
                result += tm.ValidateConnection() + Environment.NewLine;
                result += usm.ValidateConnection() + Environment.NewLine;
                result += provider.ValidateConnection() + Environment.NewLine;

                if (conn.DatabaseType == DatabaseType.SqlServer)
                {
                    // The case-insensitive substring test only looks for the key, not its value.
                    if (!conn.ConnectionString.Contains("MultipleActiveResultSets", StringComparison.CurrentCultureIgnoreCase))
                    {
                        result += "\nPlease Enable MultipleActiveResultSets=true; in connection string";
                    }
                }

                var stateMachineService = Ioc.Factory.GetOrCreate<IStateMachineService>();
                result += stateMachineService.ValidateConnection() + Environment.NewLine;
                CPConfigContext serverConfig = CPConfigContext.GetContext(_factory, conn.ConnectionString,
                    conn.DefaultSchemaName, conn.DatabaseType);

                using (serverConfig)
                {
                    result += serverConfig.ValidateConnection();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error checking System Data validation. " + e.Message);
                result += e.Message;
                throw new FieldServerException(e.Message, e);
            }

            return result;
        }

        /// <summary>
        /// Starts a background import of projects from path into the project status table and
        /// returns a job id at once; progress text is kept under that id for GetImportStatus. The
        /// progress handler is attached to the shared project manager before the work is queued and
        /// detached when the work ends, whether it succeeded or not.
        /// </summary>
        public string ImportToTableFromDisk(Credential adminCredentials, DataConnection conn, string path)
        {
            if (!AdminCredentialChecker.ValidateMidaLiaServerAdminCredentials(adminCredentials))
            {
                throw new AuthenticationException();
            }
            var result = "";

            string jobId = Guid.NewGuid().ToString();
            if (_importStatusData == null)
                _importStatusData = new Dictionary<string, string>();
            // The initial status is readable as soon as the id has been returned.
            _importStatusData[jobId] = "Starting import...";

            try
            {
                DbProviderFactory factory = null;

                if (conn.DatabaseType == DatabaseType.SqlServer)
                {
                    factory = SqlClientFactory.Instance;
                }
                else if (conn.DatabaseType == DatabaseType.Oracle)
                {
                    factory = OracleClientFactory.Instance;
                }
                else if (conn.DatabaseType == DatabaseType.Npgsql)
                {
                    factory = NpgsqlFactory.Instance;
                }

                _projectManager.ImportUpdated += ProjectCache_ImportProgressUpdate;
                // The import runs on a pool thread; its exceptions are only logged, so the stored
                // status then stays at the last progress message.
                ThreadPool.QueueUserWorkItem((del) =>
                {
                    try
                    {
                        _projectManager.LoadFromFolderToTable(path, jobId);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Error importing projects.", e);
                    }
                    finally
                    {
                        _projectManager.ImportUpdated -= ProjectCache_ImportProgressUpdate;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.LogError("Error checking Project Status validation. " + e.Message);
                result += e.Message;
                throw new FieldServerException(e.Message, e);
            }

            return jobId;
        }

        /// <summary>
        /// Formats progress as 'Processed n of m -- p% complete. info'; 50 of 200 gives 25.00%.
        /// When everything is processed and no extra info is given, the text becomes 'Complete -
        /// loaded k projects to database'. The division is done in double, so a zero total yields
        /// NaN rather than throwing.
        /// </summary>
        private void ProjectCache_ImportProgressUpdate(object sender, ImportStatusUpdateEventArgs args)
        {
            double percentComplete = ((double)args.NumberProcessed / (double)args.TotalToProcess) * 100;
            string status = String.Format("Processed {0} of {1} -- {2}% complete. {3}",
                args.NumberProcessed, args.TotalToProcess, percentComplete.ToString("0.00"), args.AdditionalInfo);

            if (args.TotalToProcess == args.NumberProcessed &&
                args.AdditionalInfo == String.Empty)
            {
                status = String.Format("Complete - loaded {0} projects to database", args.NumberLoaded);
            }

            // Stored under the job id carried by the event arguments.
            _importStatusData[args.jobid] = status;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an id with no entry.
        /// </summary>
        public string GetImportStatus(Credential adminCredentials, string jobId)
        {
            return _importStatusData[jobId];
        }

        #endregion
                
        /// <summary>
        /// Handler method to connect the event to save the most current project to database
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">ProjectControllerSavingEventArgs contains Project to Save</param>
        private void SaveProjectToDatabase(object sender, ProjectControllerSavingEventArgs e)
        {
            // Every project passed in goes through updateProject, which logs and swallows database
            // errors.
            updateProject(e.Controller.Model);
        }


        /// <summary>
        /// Only token validity is checked before sending.
        /// </summary>
        public void SendMailMessage(string token, string fromAddress, IEnumerable<string> toAddresses, string subject, string body)
        {
            IUserManagementService um = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!um.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            SendMailMessage(fromAddress, toAddresses, subject, body);
        }

        /// <summary>
        /// Resolves the mail sender from the IoC factory on each call; SendMail takes the
        /// recipients before the sender address.
        /// </summary>
        public void SendMailMessage(string fromAddress, IEnumerable<string> toAddresses, string subject, string body)
        {
            IMailSender sender = Ioc.Factory.GetOrCreate<IMailSender>();
            sender.SendMail(toAddresses, fromAddress, subject, body);
        }
    }
}
