/*
 * Tracks the workflow state of map features and moves them between states, both on user request
 * and through automatic transitions. Assigning Configuration builds and registers the storage,
 * then Initialize adds the Uploaded and Archived states and picks a team permission behavior on a
 * pool thread. A timer signals an AutoResetEvent, and a dedicated worker thread waits on it and
 * runs ProcessAutomaticTransitions, which loads candidate features and processes them in parallel
 * under a semaphore. Most public overloads take a token, check it or a permission through
 * IUserManagementService, and then call a token-free overload that goes straight to Storage.
 * Manual and automatic state changes for the same feature are serialized through per-feature lock
 * objects, and manual changes must also match the caller's last-seen state id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using System.Collections.Concurrent;
using ESRI.ArcGIS.SOAP;

using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Operation;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Ioc;
using GARRALIA.Util;


namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// One instance serves every call and calls may run at the same time. This is why the
    /// per-feature lock objects, the configuration ReaderWriterLock and the concurrent batch
    /// collections guard the shared fields below.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        IncludeExceptionDetailInFaults = true)]
    public class StateMachine : IStateMachineService, IInternalStateMachineService, IDisposable
    {
        #region fields/properties

        /// <summary>
        /// Initialize makes sure this state exists and keeps it in _initialState. InitializeFeature
        /// falls back to it when no state is given, and InitializeStatesForProject puts new or
        /// re-assigned project features into it.
        /// </summary>
        public const string INITIAL_STATE_NAME = "Uploaded";
        /// <summary>
        /// The query methods add a STATE_NAME exclude filter for this state unless the caller is an
        /// administrator who asked for archived rows. RemoveState refuses to delete it, and
        /// CleanUpOldFeatures moves features it can no longer find into it.
        /// </summary>
        public const string ARCHIVED_STATE_NAME = "Archived";
        /// <summary>
        /// Recorded as the user on automatic transitions, forced changes, project initialization
        /// and token-free processing-note calls. Automatic transitions append the transition spec
        /// name to it.
        /// </summary>
        public const string SYSTEM_USERNAME = "CWM System";

        /// <summary>
        /// The Configuration setter saves every assigned configuration back to this path, including
        /// the clamped MaxConcurrentAutoTransitions value.
        /// </summary>
        private readonly string _configPath;
        private readonly string _mapViewerConfigPath;
        /// <summary>
        /// Holds messages returned by GetServerInfo. Entries are added by the Configuration setter,
        /// the Initialize pool thread and the bundle cache rebuild, and only the rebuild path locks
        /// the list while adding.
        /// </summary>
        public List<string> _startupErrors;

        /// <summary>
        /// Replaced by every InitializeTeams call. It answers the team, view and edit checks used
        /// by GetAllowedTransitions, CanEditFeature and CanViewFeature, and stays null until the
        /// Initialize pool thread reaches InitializeTeams.
        /// </summary>
        private FeaturePermissionBehaviorBase FeaturePermissionBehavior;

        /// <summary>
        /// Replaced each time Configuration is assigned and reached through the Storage property.
        /// Dispose disposes whichever instance is current.
        /// </summary>
        private AdoStateMachineStorage _storage;

        /// <summary>
        /// Static, so RebuildCurrentFeatures runs one rebuild at a time across every StateMachine
        /// instance in the process.
        /// </summary>
        public static object rebuildLock = new object();

        /// <summary>
        /// Held as a writer lock for the whole Configuration setter, so two assignments cannot
        /// interleave. A writer waits at most five minutes for it.
        /// </summary>
        private ReaderWriterLock _configLocker = new ReaderWriterLock();
        /// <summary>
        /// Progress text reported by GetServerInfo. RebuildCurrentFeatures sets it step by step and
        /// resets it to the empty string, which means no operation is running.
        /// </summary>
        private string _currentOperation = "";

        public string CurrentOperation
        {
            get
            {
                var lockWasTaken = false;
                var temp = _currentOperation;
                try
                {
                    Monitor.Enter(temp, ref lockWasTaken);
                    // string.Copy hands the caller a separate string instance with the same text.
                    return string.Copy(_currentOperation);
                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(temp);
                }
            }
            set
            {
                var lockWasTaken = false;
                var temp = _currentOperation;
                try
                {
                    Monitor.Enter(temp, ref lockWasTaken);
                    _currentOperation = value;

                }
                finally
                {
                    if (lockWasTaken) Monitor.Exit(temp);
                }
            }
        }

        /// <summary>
        /// Backing field for Configuration. The getter reads it without taking _configLocker.
        /// </summary>
        private GARRALIA.FieldServer.StateMachineConfiguration _configuration;
        internal GARRALIA.FieldServer.StateMachineConfiguration Configuration
        {
            get
            {
                return this._configuration;
            }
            set
            {
                try
                {
                    try
                    {
                        // 5 * 60 * 1000 is 300000 ms, which is five minutes. ReaderWriterLock
                        // reports a timeout with ApplicationException, which is rethrown here as
                        // ConfigurationLockException.
                        this._configLocker.AcquireWriterLock(5 * 60 * 1000);
                    }
                    catch (ApplicationException ex)
                    {
                        throw new ConfigurationLockException(ex);
                    }

                    // The field is assigned before validation, so a configuration that fails the
                    // provider-name check below is already stored when the exception leaves.
                    this._configuration = value;

                    // This value sizes both the per-layer fetch and the SemaphoreSlim in
                    // ProcessAutomaticTransitions. SemaphoreSlim rejects a maximum count below 1
                    // and Take(0) would fetch nothing, so 0 or -3 becomes 1.
                    if (this._configuration.MaxConcurrentAutoTransitions < 1)
                    {
                        this._configuration.MaxConcurrentAutoTransitions = 1;
                    }

                    // The constructor assigns Configuration before it creates the timer, so the
                    // first assignment skips this. Later assignments fire after one second and
                    // then every interval, for example every 60000 ms for an interval of 60
                    // seconds.
                    if (_stateMachineStartTimer != null)
                    {
                        _stateMachineStartTimer.Change(1000, 1000 * _configuration.AutomaticTransitionEvaluationInterval);
                    }

                    // The exception still passes through the finally block below, so the writer
                    // lock is released.
                    if (String.IsNullOrEmpty(_configuration.StorageProviderName))
                    {
                        throw new InvalidServerConfigurationException("Server configuration error: State machine storage provider is not configured.");
                    }

                    // Connection details come from the field server's system data connection and
                    // not from this configuration. Only StorageProviderName is checked here.
                    var newStorage = new AdoStateMachineStorage();

                    var conf = Ioc.Factory.GetOrCreate<IInternalFieldServerService>().GetFieldServerConfiguration();

                    var configDict = new Dictionary<string, string> { };
                    configDict["Schema"] = conf.SystemDataConnection.DefaultSchemaName;
                    configDict["ConnectionString"] = conf.SystemDataConnection.ConnectionString;
                    // The platform is passed as the enum member's name text, which Enum.GetName
                    // produces.
                    configDict["DatabasePlatform"] = Enum.GetName(typeof(DatabaseType), conf.SystemDataConnection.DatabaseType);


                    // A bad connection does not abort the assignment. The error is logged and
                    // added to _startupErrors, and the new storage is still assigned, registered
                    // and initialized, so the problem shows in GetServerInfo.
                    try
                    {
                        newStorage.Configure(configDict);
                        if (!newStorage.IsValidConfiguration)
                        {
                            throw new InvalidServerConfigurationException("Server configuration error: State machine storage provider configuration is invalid.");
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Invalid State Machine Configuration or System Data Connection");
                        this._startupErrors.Add("Invalid State Machine Configuration or System Data Connection");
                    }

                    this._storage = newStorage;

                    // Registered so that code resolving IStateMachineStorage from the factory gets
                    // this same instance.
                    Ioc.Factory.Register<IStateMachineStorage>(this._storage, true);

                    // Runs on every assignment, not only at startup, so each reconfiguration
                    // re-adds the built-in states and rebuilds the team behavior in the
                    // background.
                    this.Initialize();

                    this._configuration.Save(this._configPath);

                }
                finally
                {
                    // Released in finally so that a throw anywhere above still frees the lock for
                    // the next assignment.
                    this._configLocker.ReleaseWriterLock();
                }
            }
        }
        /// <summary>
        /// Only a valid token is needed, with no permission check, to read the whole configuration.
        /// </summary>
        public GARRALIA.FieldServer.StateMachineConfiguration GetConfiguration(string token)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.Configuration;
        }
        
        /// <summary>
        /// Delegates to the current storage, so the result reflects the connection from the most
        /// recent configuration assignment.
        /// </summary>
        public string ValidateConnection()
        {
            return this.Storage.ValidateConnection();   
        }

        /// <summary>
        /// Fetched from the field server on each access and never cached, so edits made there are
        /// seen at once. Every feature-service lookup and query in this class goes through it.
        /// </summary>
        internal MapViewerConfiguration MapViewerConfiguration
        {
            get
            {
                var fieldService = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
                return fieldService.GetMapViewerConfiguration();
            }
        }

        #endregion

        #region state change locking
        private readonly object _stateChangeObjectLocksLock = new object();
        private SortedList<string, object> _stateChangeObjectLocks = new SortedList<string, object>();
        /// <summary>
        /// Builds the key as oid + "__" + identifier, so oid "17" in service "parcels" gives
        /// "17__parcels", and the same pair always returns the same object. SetFeatureState and the
        /// per-feature ProcessAutomaticTransitions lock on it, and the outer lock guards the
        /// SortedList, which is not thread-safe. Entries are kept once added.
        /// </summary>
        private object GetLockingObject(
            string featureServiceIdentifier,
            string oid
        ) {
            lock (_stateChangeObjectLocksLock)
            {
                var key = oid.ToString() + "__" + featureServiceIdentifier;
                if (_stateChangeObjectLocks.ContainsKey(key))
                {
                    return _stateChangeObjectLocks[key];
                }
                else
                {
                    var obj = new object();
                    _stateChangeObjectLocks.Add(key, obj);
                    return obj;
                }
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Opens the configuration file and later saves it back to the same path through the
        /// Configuration setter.
        /// </summary>
        public StateMachine(string configPath, string mapViewerConfigPath) :
            this(GARRALIA.FieldServer.StateMachineConfiguration.Open(configPath), configPath, mapViewerConfigPath) { }

        /// <summary>
        /// Order matters. _startupErrors must exist before Configuration is assigned because the
        /// setter may add to it, and the setter runs while _stateMachineStartTimer is still null.
        /// </summary>
        public StateMachine(GARRALIA.FieldServer.StateMachineConfiguration config, string configSavePath, string mapViewerConfigPath)
        {
            _startupErrors = new List<string>();
            _configPath = configSavePath;
            _mapViewerConfigPath = mapViewerConfigPath;
            this.Configuration = config;

            //Set up Timer
            const int startTimerDelay = 15000;
            // The first tick comes after 15000 ms and the following ticks every
            // AutomaticTransitionEvaluationInterval seconds. Each tick only signals the worker
            // thread.
            _stateMachineStartTimer = new Timer(this.AutomaticTransitionsTimer, null, startTimerDelay, 1000 * _configuration.AutomaticTransitionEvaluationInterval);
            // A dedicated thread rather than a pool thread, since it blocks on the event for the
            // life of the service. Dispose joins it.
            _automaticTransitionThread = new Thread(AutomaticTransitionWorkerThead);
            _automaticTransitionThread.Start();
        }

        /// <summary>
        /// Brings the next automatic pass forward to ten seconds from now while keeping the
        /// configured period. It is called after project initialization and when a batch transition
        /// starts.
        /// </summary>
        private void ResetAutoTransitionTimer() {
            this._stateMachineStartTimer.Change(
                TimeSpan.FromSeconds(10),
                TimeSpan.FromSeconds(this.Configuration.AutomaticTransitionEvaluationInterval));
        }

        /// <summary>
        /// This method should not rely on the state of the Configuration
        /// as the configuration may still be null 
        /// (it is reloaded on servers after first initialize
        /// </summary>
        public void Initialize()
        {
            // Set before the background work starts, so GetServerInfo reports
            // ServiceIsInitializing as false even while the states and teams are still being set
            // up.
            this._serviceIsInitialized = true;
            // kicks off a thread that completes initialization while webservice requests come in.
            // requests are handled normally (with workarounds for missing initial state)
            System.Threading.ThreadPool.QueueUserWorkItem(delegate {
                try
                {
                    // The returned states are kept for later use. Until this line runs,
                    // _initialState and _archiveState are null, and code that reads their Id or
                    // Name, such as RemoveState and the query methods, throws
                    // NullReferenceException.
                    this._initialState = this.Storage.AddState(StateMachine.INITIAL_STATE_NAME, true);
                    this._archiveState = this.Storage.AddState(StateMachine.ARCHIVED_STATE_NAME, false);
                    // No scan is requested at startup. RebuildTeamPermissions and
                    // RebuildCurrentFeatures call this with doScan set to true.
                    this.InitializeTeams(false);
                    this.Storage.Init();
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error initializing State Machine Service", ex);
                    this._startupErrors.Add("Error initializing State Machine" + ex.Message + ex.StackTrace);
                    this._serviceIsInitialized = true;
                }

            });
        }

        /// <summary>
        /// Chooses the permission behavior from the CAM flag and creates a new behavior object on
        /// every call, passing doScan to its constructor.
        /// </summary>
        public void InitializeTeams(bool doScan) {
            var service = Ioc.Factory.GetOrCreate<IFieldServerService>();
            var isCAM = service.GetIsCAMEnabled();
            if (isCAM) {
                this.FeaturePermissionBehavior = new CAMPermissionBehavior(this, doScan);
            }
            else {
                this.FeaturePermissionBehavior = new StandaloneFieldServerPermissionBehavior(this, doScan);
            }
        }

        /// <summary>
        /// Only CAM mode builds the indexed-column table. In any other mode this returns without
        /// touching storage.
        /// </summary>
        public void RebuildFeatureDataTable() {
            var service = Ioc.Factory.GetOrCreate<IFieldServerService>();
            var isCAM = service.GetIsCAMEnabled();
            if (!isCAM) {
                // Calculations are not necessary outside of CAM mode.
                return;
            }
            this.Storage.RebuildFeatureDataTable();
        }

        /// <summary>
        /// Only users holding the CAM administrator permission may start the rebuild. Others get
        /// AuthorizationException.
        /// </summary>
        public Guid RebuildTeamPermissions(string adminToken) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(adminToken, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)) {
                throw new AuthorizationException();
            }
            return this.RebuildTeamPermissions();
        }
        /// <summary>
        /// The returned Guid is created here and is not passed to InitializeTeams or stored
        /// anywhere.
        /// </summary>
        public Guid RebuildTeamPermissions() {
            var operationId = Guid.NewGuid();
            this.InitializeTeams(doScan:true);
            return operationId;
        }


        public Guid RebuildCurrentFeatures(string adminToken) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(adminToken, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)) {
                throw new AuthorizationException();
            }
            return this.RebuildCurrentFeatures();
        }

        /// <summary>
        /// Runs its three steps in order under rebuildLock and updates CurrentOperation before each
        /// one. "Rebuild Complete" stays visible for 15 seconds before the text is cleared, and the
        /// lock is held during that wait.
        /// </summary>
        public Guid RebuildCurrentFeatures()
        {
            var ret = Guid.NewGuid();

            lock (rebuildLock)
            {
                CurrentOperation = "1/3 Initializing Permissions";
                InitializeTeams(doScan:true);

                CurrentOperation = "2/3 Building Bundle Cache Table ";
                // rebuild:true rescans every configured bundle table instead of looking up a
                // single bundle id.
                this.UpdateBundleCache(rebuild: true);

                CurrentOperation = "3/3 Building Cache for Indexed Columns";
                RebuildFeatureDataTable();
                CurrentOperation = "Rebuild Complete";
                System.Threading.Thread.Sleep(15000);
                CurrentOperation = "";
            }

            // Marks the service as initialized after a full rebuild, even when an earlier
            // initialization attempt failed.
            this._serviceIsInitialized = true;
            return ret;
        }
        
        /* 
         * This should be in the storage class but the map viewer config is needed, and the storage 
         * class should probably not rely upon map viewer config - but you can break that depenency with leaked abstractions now.
         * 
         */
        public void UpdateBundleCache(Guid? guid = null, bool rebuild = false)
        {
            // Works in two modes. With rebuild false it caches the type of the one bundle id
            // given, if that id is not already cached. With rebuild true it reads every row of
            // every bundle table.
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var mapViewerConfig = this.MapViewerConfiguration;
            // Each tuple holds the bundle table static key, the bundle key column, the bundle type
            // column and the resolved feature service. Bundle configs whose table cannot be
            // resolved are dropped, so Item4 is never null below.
            var allProjectBundlers = (from dm in mapViewerConfig.DynamicMaps
                                      select dm.BundleConfig).Select(
                                          b => new Tuple<string, string, string, FeatureService>(
                                              b.BundleTableStaticKey,
                                              b.BundleKeyColumn,
                                              b.BundleTypeColumn,
                                              fieldServer.GetFeatureService(b.BundleTableStaticKey)
                                          )).Where(
                                              b => (b.Item4 != null)
                                          ).ToList();


            
            // One-off mode returns early when no guid is given or when storage already has a name
            // for it, so repeated calls for a known bundle cost one storage lookup.
            if (!rebuild) {
                // one off
                try
                {
                    if (guid == null) {
                        return;
                    }

                    if (this.Storage.GetBundleName(guid.Value) == null) {
                        var bundlFullDetails = allProjectBundlers.Select(bundle => {

                                var cols = new List<string> { bundle.Item2, bundle.Item3 };

                                var info = bundle.Item4.GetTableInfo();

                                // Matches the stored key text in either of two lowercase forms:
                                // the one LowerWithCurlies produces, or the plain lowercase
                                // ToString form. This lets rows written in either form be found.
                                var whereClause = "LOWER(" + bundle.Item2 + ") = '" + guid.LowerWithCurlies() + "' OR " +
                                    "LOWER(" + bundle.Item2 + ") = '" + guid.ToString().ToLower() + "'";

                                var bundleObj = bundle.Item4.Query(whereClause: whereClause, oids: null, subFields: cols).FirstOrDefault();

                                // The bundle type comes from the type column of the first matching
                                // row. A table with no match yields null.
                                var bundleKind = bundleObj == null ? null : getStringValue(bundleObj, bundle.Item3);

                                return bundleKind;
                            }
                        ).ToList().Where(it => (it != null)).FirstOrDefault();

                        // When no table knows the guid, the error is logged and nothing is cached,
                        // so a later call will query again.
                        if (bundlFullDetails == null) {
                            Logger.LogError("Found a bundle guid that isn't in the current configuration. Make sure the bundle configuration is correct, and that the bundle id is getting set in the CSN.");
                            return;
                        }
                        this.Storage.CreateOrUpdateBundleRecord(guid.Value, bundlFullDetails);
                    }
                    else {
                        return;
                    }
                }
                catch (Exception ex) {

                    Logger.LogError("Error updating bundle record: id " + guid, ex);
                    // In one-off mode errors are logged and rethrown to the caller, unlike the
                    // rebuild branch, which only records them.
                    throw;
                }

            }
            else {
                try
                {
                    // For each bundle table, all ids are fetched first and then only the key and
                    // type columns of those rows are read.
                    foreach (var bundle in allProjectBundlers)
                    {
                        List<string> cols = new List<string>();
                        cols.Add(bundle.Item2);
                        cols.Add(bundle.Item3);
                        var ids = bundle.Item4.QueryIds();
                        var rows = bundle.Item4.Query(oids: ids, subFields: cols);
                        foreach (var row in rows)
                        {
                            // Key values that do not parse as a Guid, including missing or null
                            // ones, are logged as a warning and skipped, so one bad row does not
                            // stop the rebuild.
                            var bundleIdStr = getGuidValue(row, bundle.Item2);
                            var bundleKind = getStringValue(row, bundle.Item3);

                            if (bundleIdStr == null)
                            {
                                Logger.LogWarning("Found invalid bundle guid:" + bundleKind + " " + getStringValue(row, (bundle.Item2)) + " ");
                                continue;
                            }

                            // CreateOrUpdateBundleRecord may receive a null type when a row's type
                            // column is empty.
                            this.Storage.CreateOrUpdateBundleRecord(bundleIdStr.Value, bundleKind);
                        }
                    }
                }
                catch (Exception ex) {

                    Logger.LogError("Error rebuilding bundle cache table", ex);
                    // A rebuild failure is swallowed. It is logged and added to _startupErrors,
                    // where GetServerInfo shows it.
                    lock (this._startupErrors)
                    {
                        this._startupErrors.Add("Error rebuilding bundle cache table" + ex.Message + ex.StackTrace);
                    }
                    
                }

            }

            
        }

        /// <summary>
        /// Matches the column key with case-sensitive Equals. It returns null when the column is
        /// absent or its value is null, otherwise the value's ToString text.
        /// </summary>
        private static Func<DataObject, string, string> getStringValue = (DataObject obj, string columnName) => {
            var val = obj.Properties.PropertyArray.FirstOrDefault(it => it.Key.Equals(columnName));
            if (val != null && val.Value != null) {
                return val.Value.ToString();
            }
            return null;
        };
        /// <summary>
        /// Guid.TryParse accepts both braced and plain forms and fails on null or empty text, so a
        /// missing column gives null, not an exception.
        /// </summary>
        private static Func<DataObject, string, Guid?> getGuidValue = (DataObject obj, string columnName) => {
            var valStr = getStringValue(obj, columnName);
            if (Guid.TryParse(valStr, out Guid valGuid)) {
                return valGuid;
            }
            return null;
        };


        #endregion


        #region Dispose

        /// <summary>
        /// Passes false, so the finalizer only sets _isDisposed. The thread, event and storage
        /// shutdown happen only in Dispose(true).
        /// </summary>
        ~StateMachine()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize keeps the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        protected bool _isDisposed = false;
        /// <summary>
        /// The flag is set first so that repeated calls do nothing. ProcessAutomaticTransitions
        /// also reads it and stops chaining transitions once it is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                this._isDisposed = true;

                if (disposing)
                {
                    //child objects shut down here
                    // tell the auto transition thread to exit
                    Logger.LogEvent("Shutting down StateMachine");
                    // The exit flag is set before the event is signaled. The woken worker runs one
                    // more pass, in which the per-feature loop sees the flag and returns, and then
                    // the while condition ends the thread.
                    this._exitAutomaticTransitionsThread = true;
                    this._startAutomaticTransitions.Set();

                    // in case it's currently waiting on the semaphore:
                    this._startAutomaticTransitions.Set();

                    this._storage.Dispose();

                    // Blocks the caller until the worker thread has left its loop.
                    this._automaticTransitionThread.Join();
                    Logger.LogEvent("Stopped auto transition thread");
                }
            }
        }

        #endregion

        #region Piecewise release methods

        /// <summary>
        /// ServiceIsInitializing is the inverse of _serviceIsInitialized, and CurrentOperation is
        /// read through its property.
        /// </summary>
        public ServerInfo GetServerInfo()
        {
            return new ServerInfo() {
                MidaLiaVersion = GARRALIA.Util.Configuration.Instance.Version,
                ServiceIsInitializing = !_serviceIsInitialized,
                CurrentOperation = this.CurrentOperation,
                StartupErrors = this._startupErrors
            };
        }
        #endregion
        
        #region Feature Tracking Configuration Methods

        /// <summary>
        /// Each Set releases one waiting thread and then resets. Several Sets made while the worker
        /// is busy count as one, so they lead to at most one extra pass.
        /// </summary>
        private readonly AutoResetEvent _startAutomaticTransitions = new AutoResetEvent(false);

        internal ConcurrentQueue<Guid> _batchQueue = new ConcurrentQueue<Guid>();
        internal ConcurrentDictionary<Guid, BatchTransitionOperation> _batchOperations =
                        new ConcurrentDictionary<Guid, BatchTransitionOperation>();

        internal AdoStateMachineStorage Storage
        {
            get { return _storage; }
        }

        /// <summary>
        /// Throws when the map viewer is not configured. An unknown guid returns null rather than
        /// throwing.
        /// </summary>
        public FeatureService GetFeatureService(Guid featureServiceGuid)
        {
            var mapviewerConfiguration = this.MapViewerConfiguration;
            if (mapviewerConfiguration == null)
            {
                throw new InvalidServerConfigurationException("Map viewer is not configured.");
            }
            return mapviewerConfiguration.AllFeatureServices.FirstOrDefault(it => it.Id == featureServiceGuid);
        }

        /// <summary>
        /// Compares GetFeatureServiceIdentifier of each service, which is its StaticKey, with the
        /// identifier using case-sensitive string equality.
        /// </summary>
        public FeatureService GetFeatureService(string identifier)
        {
            var mapviewerConfiguration = this.MapViewerConfiguration;
            if (mapviewerConfiguration == null)
            {
                throw new InvalidServerConfigurationException("Map viewer is not configured.");
            }
            return mapviewerConfiguration.AllFeatureServices.FirstOrDefault(it => GetFeatureServiceIdentifier(it) == identifier);
        }

        /// <summary>
        /// An unknown guid passes null to the overload below, which then throws
        /// NullReferenceException when it reads StaticKey.
        /// </summary>
        private string GetFeatureServiceIdentifier(Guid featureServiceGuid)
        {
            return GetFeatureServiceIdentifier(GetFeatureService(featureServiceGuid));
        }

        public string GetFeatureServiceIdentifier(FeatureService service)
        {
            //WARNING DANGER : If the way we get a feature service identifier changes
            // then we need to make sure this patch is updated.
            // Wrote this method because the storage layers needs to 
            // get a feature service identifier, and it can't access the mapviewer config
			return service.StaticKey;
        }

        #endregion

        #region Automatic Transitions

        private readonly Timer _stateMachineStartTimer;
        private readonly Thread _automaticTransitionThread;
        /// <summary>
        /// Volatile because the timer, worker and pool threads read it while Dispose writes it on
        /// another thread.
        /// </summary>
        private volatile bool _exitAutomaticTransitionsThread = false;
        private State _initialState;
        private State _archiveState;
        /// <summary>
        /// Volatile because GetServerInfo reads it on request threads while Initialize and
        /// RebuildCurrentFeatures write it.
        /// </summary>
        private volatile bool _serviceIsInitialized = false;
        /// <summary>
        /// Runs on a timer pool thread and only signals the event. The actual work stays on the
        /// single worker thread, so passes never overlap each other.
        /// </summary>
        private void AutomaticTransitionsTimer(Object data)
        {
            try
            {
                this._startAutomaticTransitions.Set();
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception on automatic transitions timer thread.", ex);
            }
        }

        /// <summary>
        /// An exception in one pass is logged and the loop waits for the next signal, so one
        /// failure does not stop later passes.
        /// </summary>
        private void AutomaticTransitionWorkerThead()
        {
            while (!this._exitAutomaticTransitionsThread)
            {
                try
                {
                    this._startAutomaticTransitions.WaitOne();
                    this.ProcessAutomaticTransitions();
                }
                catch (Exception ex)
                {
                    Logger.LogError("Unexpected exception on state machine worker thread. (Automatic Transitions)", ex);
                }
            }
        }

        /// <summary>
        /// Progress text set during a pass and reset to the empty string when the pass finishes.
        /// </summary>
        public string AutoTransitionProgress { get; set; }

        /// <summary>
        /// This is the main processing method for the state machine service -- it will take a bunch of
        /// database read operations into memory so that we don't have to check the db after each transition
        /// this allows up to parallel process transitions.
        /// </summary>
        private void ProcessAutomaticTransitions()
        {
            // Read once per pass, so changing debug logging takes effect from the next pass.
            var debugLogging = Ioc.Factory.GetOrCreate<IInternalFieldServerService>().GetFieldServerConfiguration().EnableDebugLogging;
            var keepFetching = false;

            // Runs at the start of every pass, before any candidate features are read.
            this.Storage.FixUnTracked(this);

            // first find out what states are automatic transition states..
            // only check workflows that are map layers and have state tracking enabled.
            // We need a distinct because we could have multiple map layers pointed to the same feature service.
            // so the same workflow could show up twice
            var qq = from mapFs in this.MapViewerConfiguration.DynamicMaps
                     where mapFs.Enabled
                     from f in mapFs.MapLayers
                     where f.EnableStateTracking && !String.IsNullOrEmpty(f.StaticKey)
                     select new KeyValuePair<string,Workflow>(
                            f.StaticKey, this.Storage.GetWorkflowForFeatureService(f.StaticKey)
                        );
            // Pairs each state-tracked layer's static key with the FromState of every automatic
            // transition spec in its workflow. Layers without a workflow are dropped. Nothing here
            // removes duplicate keys.
            var staticKeysAndWorkflowsWithAutoTransitions = (
                     from it in qq
                     where it.Value != null
                     select new KeyValuePair<string, IEnumerable<State>>(it.Key, it.Value.SpecializedTransitionSpecs<AutomaticTransitionSpec>().Select(spec => spec.FromState))
            ).ToList();
                


            // next, find out what features are in those feature services
            var featureFetchCount = this.Configuration.MaxConcurrentAutoTransitions;
            // Collects the candidates of every layer, so one pass can process up to the number of
            // layers times MaxConcurrentAutoTransitions features.
            List<FeatureState> featuresToProcess = new List<FeatureState>();
            using (var db = this.Storage.GetDatabase())
            {
                foreach (var it in staticKeysAndWorkflowsWithAutoTransitions)
                {
                    var autoStates= it.Value.Select(st => st.Id).ToList();
                     

                    // Takes only each feature's newest state, and only when that state is the
                    // start of an automatic transition, capped per layer. With a cap of 10 and
                    // three layers, at most 30 features are loaded.
                    var featureStatesReq = this.Storage.NewestFeatureStates(db)
                        .Where(f => f.FEATURE.FEATURESPEC.NAME == it.Key && autoStates.Contains(f.STATE_ID))
                        .Take(featureFetchCount);

                    // Materialized and converted inside the using block because Convert reads
                    // navigation properties such as FEATURE, STATE and BUNDLE through this open
                    // context.
                    var tmp = featureStatesReq.ToArray();

                    List<FeatureState> temp = (from fs in tmp select fs.Convert(db)).ToList();

                    // Overwritten for each layer, so only the last layer decides. With a cap of
                    // 10, a last layer returning 10 rows sets it to true, and one returning 3 sets
                    // it to false whatever earlier layers returned.
                    keepFetching = temp.Count == featureFetchCount;
                
                    
                    featuresToProcess.AddRange(temp);

                }

                
            }

            

            int maxCount = this.Configuration.MaxConcurrentAutoTransitions;
            // Lets at most maxCount features be processed at once. Both counts are at least 1
            // because the Configuration setter clamps the value.
            SemaphoreSlim concurrentFeatureProcessingSem = new SemaphoreSlim(maxCount, maxCount);

            // Walks the candidates in order. For each one it takes a semaphore slot, reports
            // progress at most every three seconds and queues the work on the thread pool. After
            // the loop it waits until all queued work has finished.
            Action<IProgress<double>> l = p =>{

                Stopwatch timer = new Stopwatch();
                timer.Start();
                for (int i = 0; i < featuresToProcess.Count; i++) {
                    // Checked before each feature so that Dispose can stop the pass between
                    // features.
                    if (this._exitAutomaticTransitionsThread) {
                        return;
                    }
                    var f = featuresToProcess[i];

                    concurrentFeatureProcessingSem.Wait();

                    if (timer.Elapsed > TimeSpan.FromSeconds(3)) {
                        if (p != null) {
                            // Reports the percentage of features queued so far. The fifth of
                            // twenty, i = 4, gives 5.0 / 20 * 100 = 25.
                            p.Report((i+1.0)/featuresToProcess.Count * 100);
                        }
                        timer.Restart();
                    }

                    // f is declared inside the loop body, so each queued closure captures its own
                    // feature and not a shared loop variable.
                    ThreadPool.QueueUserWorkItem(obj => {
                        try
                        {
                            this.ProcessAutomaticTransitions(f);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("Error in parallel auto transition background thread", ex);
                        }
                        finally {
                            // Released in finally so that a feature that throws still frees its
                            // slot. Otherwise the loop, and the drain below, could wait forever.
                            concurrentFeatureProcessingSem.Release();
                        }
                    });

                }

                // for the finally
                for (int i = 0; i < maxCount; i++) {
                    // Taking every slot succeeds only after each in-flight item has released its
                    // slot. With maxCount 4, the fourth Wait returns once all queued work is done,
                    // so the pass does not end while features are still being processed.
                    concurrentFeatureProcessingSem.Wait();
                }
            };

            // Formats with one decimal place, so 25 becomes "Auto transitions: 25.0% complete.".
            // Progress<T> runs this handler asynchronously from Report.
            Action<double> runWithTracking = data => {
                var msg = string.Format("Auto transitions: {0:00.0}% complete.", data);
                this.AutoTransitionProgress = msg;
                if (debugLogging) Logger.LogEvent(msg);
            };
            // process each feature
            {
                
                    {
                        // An empty pass logs nothing and leaves AutoTransitionProgress unchanged.
                        if (featuresToProcess.Count > 0)
                        {
                            Logger.LogEvent("About to process transitions for " + featuresToProcess.Count + " features.");
                            var progIndicator = new Progress<double>(runWithTracking);
                            l(progIndicator);
                            this.AutoTransitionProgress = "";
                            
                        }
                    }

                    // A full last batch suggests more candidates remain, so the event is set at
                    // once and the worker starts another pass instead of waiting for the timer.
                    if (keepFetching)
                    {
                        _startAutomaticTransitions.Set();   
                    }
                
            }

        }

        /// <summary>
        /// Applies automatic transitions to one feature, following chains of them, and returns the
        /// newest state it knows about. It holds the feature's lock throughout, so it is serialized
        /// with manual SetFeatureState calls on the same feature.
        /// </summary>
        private FeatureState ProcessAutomaticTransitions(FeatureState currentFeatureState) {

            try
            {
                var storage = this.Storage;

                // A layer with no workflow has no automatic transitions, so the given state is
                // returned unchanged.
                var workflow = storage.GetWorkflowForFeatureService(currentFeatureState.FeatureServiceIdentifier);
                if (workflow == null)
                {
                    return currentFeatureState;
                }

                // The lock is reentrant for the same thread. SetFeatureState calls this method
                // while it already holds the same object.
                lock (this.GetLockingObject(currentFeatureState.FeatureServiceIdentifier, currentFeatureState.OID)) {
                    // The stored newest row's Id must still equal the one being processed. If
                    // another change happened since the candidate was loaded, the feature is
                    // skipped and a later pass picks up its new state.
                    if (storage.GetFeatureState(currentFeatureState.FeatureServiceIdentifier, currentFeatureState.OID).Id != currentFeatureState.Id)
                    {
                        return currentFeatureState;
                    }

                    // Without a matching service in the map viewer configuration the evaluators
                    // cannot run, so the state is returned as it is.
                    var service = GetFeatureService(currentFeatureState.FeatureServiceIdentifier);
                    if (service == null) {
                        return currentFeatureState;
                    }

                    // keep evaluating the transitions until we exhaust all possible transitions.
                    Action<int> l = null;
                    // Recursive lambda. Each state change calls it again with iter + 1 from the
                    // new state, and break stops evaluating the remaining specs of the old state.
                    l = iter => {
                        if (this._isDisposed) {
                            return;
                        }
                        // Re-evaluated on every call because currentFeatureState changes as the
                        // chain advances.
                        var triggeredTransitions = workflow.SpecializedTransitionSpecs<AutomaticTransitionSpec>().Where(
                            it => it.FromState.Id == currentFeatureState.State.Id
                        );
                        if (triggeredTransitions.Count() > 0) {
                            foreach (var tSpec in triggeredTransitions) {
                                // pick an evaluator depending on what is in your automatictransitionspec
                                // currently there is no way to have more than one trigger for an automatic transition.
                                AutomaticTransitionResult shouldChangeState = AutomaticTransitionEvaluator.GetEvaluator(tSpec).Evaluate(tSpec, service, currentFeatureState);

                                // Checked after evaluation, so once 20 transitions have been taken
                                // in one chain the loop logs a warning and stops instead of taking
                                // a 21st.
                                if (iter >= 20) {
                                    Logger.LogWarning("Processed over 20 transitions in a row automatically. This could be the result of an infinite loop in a workflow");
                                    return;
                                }


                                if (shouldChangeState.ChangeState) {
                                    // we use set state explicitly because we don't want to change the updatetime
                                    // and we need better control over transitioning with metadata.

                                    if (shouldChangeState.NewState != null) {
                                        // Records the new state and carries the project id, owner
                                        // and bundle id over from the current state. The user is
                                        // recorded as, for example, "CWM System (transition:
                                        // Approve)".
                                        currentFeatureState = storage.SetFeatureState(
                                            currentFeatureState.FeatureServiceIdentifier,
                                            currentFeatureState.OID,
                                            shouldChangeState.NewState,
                                            StateMachine.SYSTEM_USERNAME +
                                                " (transition: " + tSpec.Name + ")",
                                            shouldChangeState.Metadata,
                                            currentFeatureState.ProjectId,
                                            currentFeatureState.Owner,
                                            currentFeatureState.BundleId
                                        );
                                        l(iter + 1);
                                        break;
                                    }
                                    else {
                                        // check the state change happened (was due to the updated location match above)
                                        // if the state id's are the same here, then the location match must have
                                        // failed, and we should stop processing
                                        var beforeTransitionState = currentFeatureState.State.Id;
                                        
                                        // With no NewState, the evaluator may have changed the
                                        // stored state itself. The stored state is re-read and
                                        // compared with the state before the transition.
                                        currentFeatureState = storage.GetFeatureState(
                                            currentFeatureState.FeatureServiceIdentifier,
                                            currentFeatureState.OID
                                        );
                                        var afterTransitionState = currentFeatureState.State.Id;

                                        
                                        // An unchanged state id ends the chain. A changed one
                                        // continues from the re-read state.
                                        if (afterTransitionState == beforeTransitionState) {
                                            break;
                                        }
                                        else {
                                            l(iter + 1);
                                            break;
                                        }

                                    }
                                    
                                }
                            }
                        }
                    };
                    l(0);
                   
                    // The state after the whole chain, which is what SetFeatureState returns to
                    // its caller.
                    return currentFeatureState;

                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The returned state is the last one reached and may
                // already include some of the chain's transitions.
                Logger.LogError("Error occurred while processing automatic transition: " + ex.Message);
                return currentFeatureState;
            }
        }

        #endregion

        #region Administrative Methods

        /// <summary>
        /// Requires the CAM administrator permission. It archives tracked features whose service is
        /// gone from the map configuration or whose OID no longer exists in the service.
        /// </summary>
        public void CleanUpOldFeatures(string token) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, GARRALIA.FieldServer.Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)) {
                throw new AuthorizationException();
            }
            string userName = security.GetTokenUsername(token);

            // Fetches the first 100000 non-archived features the caller may see. Features beyond
            // that page are not examined in this call.
            var features = this.QueryFeatureStatesWithPermission(
                token,
                filterValues: null,
                rangeFilters: null,
                excludeValues: null,
                multiColumnFilter: null,
                basicSearch: null,
                includeArchive: false,
                orderByColumnAndDirection: null,
                page: 1, pageSize: 100000
            ).Features;

            // Grouped by service so that each service's id list is fetched only once.
            var admingGroups = features.GroupBy(the => the.FeatureServiceIdentifier);
            foreach (var grp in admingGroups) {
                try
                {
                    FeatureService currentService = this.GetFeatureService(grp.Key);
                    // A static key no longer in the map configuration sends every feature in the
                    // group to Archived with a note naming the administrator.
                    if (currentService == null) { // the idenitifier doesn't exist in the config
                        grp.ToList().ForEach(
                            feature => this.ForceSetFeatureState(
                                feature.FeatureServiceIdentifier,
                                feature.OID,
                                _archiveState,
                                "Feature is not in Map Config. Admin (" + userName + ") moved to archive",
                                feature.ProjectId
                            )
                        );
                        continue;
                    }
                    
                    // Compares OID text against the service's current ids. With ids 1, 2 and 3 and
                    // tracked OIDs "2" and "5", only "5" is archived.
                    var existingOids = currentService.QueryIds().Select(it => it.ToString()).toHashSet();
                    var doesntBelong = grp.Where(the => !existingOids.Contains(the.OID)).ToList();
                    doesntBelong.ForEach(
                        feature => this.ForceSetFeatureState(
                            feature.FeatureServiceIdentifier,
                            feature.OID,
                            _archiveState,
                            "Feature does not exist in the db. Admin (" + userName + ") moved to archive",
                            feature.ProjectId
                        )
                    );
                }
                catch (Exception ex) {
                    // service points to an invalid layer i.e. doesn't exist => skip.
                }
            }
        }


        #endregion

        #region Responsibilities


        public State[] GetStates()
        {
            // Reads all states from storage on every call.
            return this.Storage.GetStates().ToArray();
        }
        public State[] GetStates(string token)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetStates();
        }

        public State GetState(string name) {
            // Exact, case-sensitive name match. First throws InvalidOperationException when no
            // state has that name.
            State actual = this.Storage.GetStates().First(it => it.Name.Equals(name));
            return actual;
        }

        public State GetStateById(string token, Guid id)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetStateById(id);
        }
        public State GetStateById(Guid id)
        {
            // First throws InvalidOperationException when no state has the id.
            State actual = this.Storage.GetStates().First(it => it.Id == id);
            return actual;
        }

        public State AddState(string name, bool ownerCanEdit = false) {
            // No permission check. The token overload below requires the CAM administrator
            // permission.
            return this.Storage.AddState(name, ownerCanEdit);
        }

        public State AddState(string token, string name, bool ownerCanEdit = false)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.AddState(name, ownerCanEdit);
        }

        public void RemoveState(Guid id) {
            Storage.RemoveState(id);
        }


        public void RemoveState(string token, Guid id)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            // The built-in Uploaded and Archived states cannot be deleted through the token
            // overload. The token-free overload above has no such guard.
            if (id == this._initialState.Id || id == this._archiveState.Id)
            {
                throw new FieldServerException("Cannot delete this state.");
            }
            this.RemoveState(id);
        }

        public State UpdateState(State state)
        {
            // Passes the state straight to storage with no permission check.
            return this.Storage.UpdateState(state);
        }

        public State UpdateState(string token, State state)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.UpdateState(state);

        }

        /// <summary>
        /// Returns whatever storage returns. The update and overwrite methods below look workflows
        /// up from this list.
        /// </summary>
        public IEnumerable<Workflow> GetWorkflows()
        {
            return this.Storage.GetWorkflows();
        }

        public Workflow AddWorkflow(string name, IEnumerable<TransitionSpec> transitions)
        {
            return this.Storage.AddWorkflow(name, transitions);
        }

        public Workflow AddWorkflow(string token, string name, IEnumerable<TransitionSpec> transitions)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.AddWorkflow(name, transitions);
        }

        public Workflow ImportWorkflow(string token, Workflow workflow)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.ImportWorkflow(workflow);
        }

        /// <summary>
        /// Creates any states the imported workflow uses and gives the workflow and every
        /// transition fresh ids. Each transition is then bound to this server's state records
        /// through UpdateStatesForTransition before storage.
        /// </summary>
        public Workflow ImportWorkflow(Workflow workflow)
        {
            var states = workflow.GetStatesUsedInWorkflow();
            states.ForEach(
                state => this.AddState(state.Name, state.OwnerCanEdit)
            );

            // Fresh ids keep an imported workflow from reusing the ids it had where it was
            // exported.
            workflow.Id = Guid.NewGuid();
            foreach (var transition in workflow.Transitions)
            {
                transition.Id = Guid.NewGuid();
            }

            // Select is deferred, so UpdateStatesForTransition runs only when AddWorkflow
            // enumerates the sequence. This happens after the states above exist.
            var updatedTransitionSpecs = workflow.Transitions.Select(
                (t) =>
                {
                    t.UpdateStatesForTransition(this);
                    return t;
                }
            );
            
            // Stored under the imported name, with the rebound transitions.
            return this.AddWorkflow(workflow.Name, updatedTransitionSpecs);
        }

        public Workflow OverwriteWorkflow(string token, Guid workflowIdToOverwrite, Workflow newWorkflow)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.OverwriteWorkflow(workflowIdToOverwrite, newWorkflow);
        }

        public Workflow OverwriteWorkflow(Guid workflowIdToOverwrite, Workflow newWorkflow)
        {
            // An unknown id leaves targetWorkflow null, and the next line then throws
            // NullReferenceException.
            Workflow targetWorkflow = this.GetWorkflows().FirstOrDefault(it => it.Id == workflowIdToOverwrite);
            var currentStates = targetWorkflow.GetStatesUsedInWorkflow();
            var newStates = newWorkflow.GetStatesUsedInWorkflow();

            // get any new states and create them
            var belongsToNewWorkflow = newStates.Where(
                i => !(from n in currentStates select n.Name).Contains(i.Name)
            ).ToList();
            // Only states whose names are not in the old workflow are added. Names are compared
            // case-sensitively.
            belongsToNewWorkflow.ForEach(
                state => this.AddState(state.Name, state.OwnerCanEdit)
            );

            // set the workflow to have the old id and name
            newWorkflow.Id = workflowIdToOverwrite;
            // The replacement keeps the old workflow's id and name whatever the new one carried,
            // so feature-service assignments to the old id keep working.
            newWorkflow.Name = targetWorkflow.Name;

            // update transition specs to use new state records
            var updatedTransitions = newWorkflow.Transitions.Select(
                t =>
                {
                    t.UpdateStatesForTransition(this);
                    return t;
                }
            );

            // ToArray forces the deferred rebinding before the ids are cleared on the next line.
            newWorkflow.Transitions = updatedTransitions.ToArray();
            // Transition ids are cleared before the update is handed to storage.
            newWorkflow.Transitions.ToList().ForEach(it => it.Id = null);

            // save the new workflow
            return Storage.UpdateWorkflow(newWorkflow);
        }

        public void RemoveWorkflow(Guid id)
        {
            this.Storage.RemoveWorkflow(id);
        }


        public void RemoveWorkflow(string token, Guid id)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            this.RemoveWorkflow(id);
        }

        public Workflow UpdateWorkflow(Workflow workflow)
        {
            // Rebinds every transition to this server's state records. ToArray on the next line
            // runs the deferred Select before storage sees the workflow.
            var updatedTransitions = workflow.Transitions.Select((t) =>
                {
                    t.UpdateStatesForTransition(this);
                    return t;
                }
            );

            workflow.Transitions = updatedTransitions.ToArray();
            return this.Storage.UpdateWorkflow(workflow);
        }

        public Workflow UpdateWorkflow(string token, Workflow workflow)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            return this.UpdateWorkflow(workflow);
        }



        public void AssignWorkflowToFeatureService(Guid featureService, Guid workflowId)
        {
            // Converts the service guid into its static key, which is how storage identifies
            // feature services. An unknown guid throws NullReferenceException.
            this.Storage.AssignWorkflowToFeatureService(this.GetFeatureServiceIdentifier(featureService), workflowId);
        }

        public void AssignWorkflowToFeatureService(string token, Guid featureService, Guid workflowId)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            this.AssignWorkflowToFeatureService(featureService, workflowId);
        }

        public void UnAssignWorkflowForFeatureService(Guid featureService)
        {
            // Also converts the guid to a static key, so an unknown guid throws here too.
            this.Storage.UnAssignWorkflowForFeatureService(this.GetFeatureServiceIdentifier(featureService));
        }
        public void UnAssignWorkflowForFeatureService(string token, Guid featureService)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
            {
                throw new AuthorizationException();
            }
            this.UnAssignWorkflowForFeatureService(featureService);
        }


        public IEnumerable<string> GetTrackedFeatureServices()
        {
            return this.Storage.GetTrackedFeatureServices();
        }

        public IEnumerable<string> GetTrackedFeatureServices(string token)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            // Needs only the "access" permission, not the administrator permission that the other
            // management calls require.
            if (!security.TokenUserHasPermission(token, "access"))
            {
                throw new AuthorizationException();
            }
            return this.GetTrackedFeatureServices();
        }

        public Workflow GetWorkflowForFeatureServiceByGuid(Guid featureService)
        {
            // Storage is keyed by static key, so the guid is first resolved through the map viewer
            // configuration.
            return this.Storage.GetWorkflowForFeatureService(this.GetFeatureServiceIdentifier(featureService));
        }

        public Workflow GetWorkflowForFeatureServiceByGuid(string token, Guid featureService)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetWorkflowForFeatureServiceByGuid(featureService);
        }

        /// <summary>
        /// Resolves the key through the field server and then back through this class's guid
        /// lookup. Returns null when the field server does not know the key.
        /// </summary>
        public Workflow GetWorkflowForFeatureService(string staticKey)
        {
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var service = fieldServer.GetFeatureService(staticKey);
            if (service == null)
            {
                return null;
            }
            var wf = GetWorkflowForFeatureServiceByGuid(service.Id);
            return wf;
        }

        public Workflow GetWorkflowForFeatureService(string token, string staticKey)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetWorkflowForFeatureService(staticKey);

        }

        /// <summary>
        /// Gives each state name its view and view-and-edit permission names. The query methods
        /// treat a user as able to see a state when they hold either one.
        /// </summary>
        IEnumerable<KeyValuePair<string, string[]>> getGlobalStatePermissions(IEnumerable<State> states) {
            return states.Select(
                st => new KeyValuePair<string, string[]>(
                    st.Name, 
                    new string[] {
                        StateMachinePermissions.GetStateViewPermissionName(st.Name),
                        StateMachinePermissions.GetStateViewAndEditPermissionName(st.Name)
                    }
                )
            ).ToArray();
        }
        /// <summary>
        /// Builds a dictionary of workflow name to state name to its view and edit permission
        /// names. It covers every state for every workflow, not only the states a workflow uses.
        /// ToDictionary throws ArgumentException on duplicate workflow or state names.
        /// </summary>
        Dictionary<string, Dictionary<string, string[]>> getWorkflowStatePermissions(
            IEnumerable<Workflow> workflows,
            IEnumerable<State> states
        ) {

            // query_state_wfName_stateName_view, 
            // query_state_wfName_stateName_viewandedit, 

            var stateNames = states.Select(st => st.Name).ToArray();
                
            // we need the names as keys, but we also need to know which permission
            // maps to which key/combination of keys, which is where the array of strings comes into play.
            var wfToValueStateNameAndValue = workflows.ToDictionary(
                wf => wf.Name,
                wf => stateNames.ToDictionary(
                    st => st,
                    st => new[] { 
                        StateMachinePermissions.GetViewPermissionName(wf.Name,st),
                        StateMachinePermissions.GetEditPermissionName(wf.Name,st)
                    }
                )
            );
            return wfToValueStateNameAndValue;
        }

        /// <summary>
        /// Use this to build the filter criteria for things like the autocomplete boxes seem on the browse page.
        /// That is, grab all values 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public Dictionary<string, List<object>> QueryUniqueBrowseFeatureValues(string token, IEnumerable<string> columns)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            try
            {
                // The user name is passed on so that storage can apply owner- and user-based
                // filtering.
                var userName = security.GetTokenUsername(token);

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                // Only enabled team names are considered, and the next line keeps those for which
                // the caller holds the team permission.
                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;

                // The team list, the all-teams flag, the no-team flag and the state lists built
                // below are the same permission inputs that every browse query in this class
                // gathers before it calls storage.
                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());

                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);

                // Keeps the names of states the caller holds either permission for. With states
                // Uploaded and Archived and only the Uploaded view permission, the result is
                // ["Uploaded"].
                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);

                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()
                        
                );

                // execute a sql query that gets all the unique values for each column as defined by the tokensvalue of the token
                var uniqueMetaDataFields = Storage.QueryUniqueFeatureValues(
                    columns,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission // Dictionary<string, string[]>  workflow Name,  state name
                );
                     
                // Returns a list of distinct values for each requested column, restricted by the
                // permissions gathered above.
                return uniqueMetaDataFields;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                // Any failure, including a permission lookup failure, is logged and wrapped in
                // FieldServerException.
                throw new FieldServerException("Error querying values from browse view", e);
            }
        }

        /// <summary>
        /// Use this to build the filter criteria for things like the autocomplete boxes seem on the browse page.
        /// That is, grab all values 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="column"></param>
        /// <param name="likeValue"></param>
        /// <returns></returns>
        public List<object> QueryUniqueBrowseFeatureValuesLike(string token, string column, object likeValue) {
            // Works like the multi-column version but for one column, with likeValue passed on to
            // storage to narrow the values.
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            try
            {
                var userName = security.GetTokenUsername(token);

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;

                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());

                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);

                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);

                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()

                );

                // execute a sql query that gets all the unique values for each column as defined by the tokensvalue of the token
                var uniqueMetaDataFields = Storage.QueryUniqueFeatureValues(
                    column,
                    likeValue,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission // Dictionary<string, string[]>  workflow Name,  state name
                );

                // Restricted by the same permissions as the browse query itself.
                return uniqueMetaDataFields;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new FieldServerException("Error querying values from browse view", e);
            }

        }

        /// <summary>
        /// Use this to build the filter criteria for things like the autocomplete boxes seem on the browse page.
        /// That is, grab all values 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public List<object> QueryUniqueBrowseFeatureValuesWithFilters(
            string token,
            string column,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters,
            MultiValueFilter multiColumnFilter,
            string basicSearch
        ) {
            // Works like QueryUniqueBrowseFeatureValuesLike, but the same filters as a browse
            // query further narrow the distinct values of the column.
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            try
            {
                var userName = security.GetTokenUsername(token);

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;

                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());

                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);

                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);

                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()

                );

                // execute a sql query that gets all the unique values for each column as defined by the tokensvalue of the token
                var uniqueMetaDataFields = Storage.QueryUniqueFeatureValues(
                    column, filterValues, rangeFilters, excludeFilters, multiColumnFilter, basicSearch,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission // Dictionary<string, string[]>  workflow Name,  state name
                );

                // Errors are logged and wrapped below, as in the other unique-value queries.
                return uniqueMetaDataFields;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new FieldServerException("Error querying values from browse view", e);
            }

        }


        /// <summary>
        /// Returns one page of feature states the caller may see, after the filters, search text
        /// and ordering are applied. The permission inputs are gathered the same way as for the
        /// unique-value queries.
        /// </summary>
        public FeatureResultSet QueryFeatureStatesWithPermission(
            string token,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues,
            MultiValueFilter multiColumnFilter,
            string basicSearch,
            bool includeArchive,
            string orderByColumnAndDirection,
            int page,
            int pageSize)
        {            
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            try
            {
                var userName = security.GetTokenUsername(token);

                var archiveFilter = new List<SingleValueFilter>();
                if (excludeValues != null)
                {
                    // ToList copies the caller's exclude filters into a new list, so adding the
                    // archive filter does not change the caller's collection.
                    archiveFilter = excludeValues.ToList();
                }

                // Archived features stay hidden unless the caller both asks for them and is an
                // administrator. An administrator with includeArchive false and a normal user with
                // includeArchive true both get the Archived exclusion.
                if (!includeArchive || !security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
                {
                    archiveFilter.Add(new SingleValueFilter{ ColumnName = "STATE_NAME", FilterValue =  this._archiveState.Name});
                }

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;
                
                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());
                
                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);
                
                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);


                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()

                );

                var features = Storage.QueryFeatureStatesWithPermission(
                    filterValues,
                    rangeFilters,
                    archiveFilter,
                    multiColumnFilter,
                    basicSearch,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission, // Dictionary<string, string[]>  workflow Name,  state name
                    orderByColumnAndDirection,
                    page,
                    pageSize
                );
                // Returns the page built by storage.
                return features;
            }
            catch (Exception e)
            {
                Logger.LogError("Error in QueryFeatureStates()", e);
                throw e;
            }
            
        }


        /// <summary>
        /// Returns one page of bundles, using the same archive rule and permission inputs as
        /// QueryFeatureStatesWithPermission.
        /// </summary>
        public BundleResultSet QueryBundlesWithPermission(
            string token,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues,
            MultiValueFilter multiColumnFilter,
            string basicSearch,
            bool includeArchive,
            string orderByColumnAndDirection,
            int page,
            int pageSize) {

            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            try {
                var userName = security.GetTokenUsername(token);

                var archiveFilter = new List<SingleValueFilter>();
                if (excludeValues != null) {
                    archiveFilter = excludeValues.ToList();
                }

                // Same rule as for features: archived rows show only for an administrator who
                // asked for them.
                if (!includeArchive || !security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)) {
                    archiveFilter.Add(new SingleValueFilter { ColumnName = "STATE_NAME", FilterValue = this._archiveState.Name });
                }

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;

                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());

                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);

                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);


                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()

                );

                var features = Storage.QueryBundlesWithPermission(
                    filterValues,
                    rangeFilters,
                    archiveFilter,
                    multiColumnFilter,
                    basicSearch,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission, // Dictionary<string, string[]>  workflow Name,  state name
                    orderByColumnAndDirection,
                    page,
                    pageSize
                );
                return features;
            }
            catch (Exception e) {
                Logger.LogError("Error in QueryBundles()", e);
                throw e;
            }

        }

        /// <summary>
        /// Checks that the caller may view the given feature. The siblings are then read with the
        /// trust-key token, so the check applies to this feature only.
        /// </summary>
        public IEnumerable<FeatureState> GetBundledFeatureStates(string token, FeatureState featureState) {
            if (!this.CanViewFeature(token, featureState.FeatureServiceIdentifier, featureState.OID)) {
                throw new AuthorizationException();
            }

            try
            {
                return GetBundledFeatureStates(featureState);
            }
            catch (Exception ex)
            {
                throw new FieldServerException("Error in GetBundledFeatureStates()", ex);
            }
                
        }
        public IEnumerable<FeatureState> GetBundledFeatureStates(FeatureState featureState) {
            var isInCurrentMap = MapViewerConfiguration.DynamicMaps.FirstOrDefault(theMap =>
                theMap.MapLayers.Any(layer =>
                    layer.StaticKey == featureState.FeatureServiceIdentifier
                )
            );

            try
            {
                // the user should be able to see db stuff using the tokenValue with trust key so that they can see the associated bundled features
                string tokenValue = Ioc.Factory.GetOrCreate<IInternalUserManagementService>().GetConfiguration().GetTokenWithTrustKey;

                // Filters on the feature's BundleId, using the trust-key token from the user
                // management configuration so that permission filtering does not hide siblings of
                // the bundle.
                var bundledStates = StateMachineExtensions.QueryFeatureStatesAsEnumerable(
                    this,
                    tokenValue,
                    new List<SingleValueFilter>
                    {
                        new SingleValueFilter
                        {
                            ColumnName = FeatureState.BundleIdColumn,
                            FilterValue = featureState.BundleId
                        }
                    },
                    null, null, null, null, true, "", 500
                );

                var bundledStatesList = bundledStates.ToList();
                return bundledStatesList;
            }
            catch (Exception ex)
            {
                Logger.LogError("Error getting bundled features: " + ex.Message);
                // Any error is logged and an empty list is returned, so callers cannot tell a
                // failure from a feature with no bundle.
                return new List<FeatureState>();
            }
        }

        /// <summary>
        /// Returns null when the feature has no bundle id or storage has no name for it. Otherwise
        /// it returns the id text and the cached bundle name.
        /// </summary>
        internal StringKeyValuePair GetBundleKeyValuePair(FeatureState featureState) {
            if (featureState.BundleId == null || String.IsNullOrEmpty( this.Storage.GetBundleName(featureState.BundleId.Value) )) {
                return null;
            }
            else {
                return new StringKeyValuePair(featureState.BundleId.Value.ToString(), this.Storage.GetBundleName(featureState.BundleId.Value));
            }
        }

        public IEnumerable<FeatureState> GetFeatureStates(Guid featureService, string[] oids)
        {
            return this.Storage.GetFeatureStates(this.GetFeatureServiceIdentifier(featureService), oids);
        }

        public IEnumerable<FeatureState> GetFeatureStates(string token, Guid featureService, string[] oids)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetFeatureStates(featureService, oids);
        }



        /// <summary>
        /// No permission check. The current state is re-recorded as toState by the system user, and
        /// the stored owner and bundle id are kept. A feature with no stored state throws
        /// NullReferenceException on fs.Owner.
        /// </summary>
        public FeatureState ForceSetFeatureState(Guid featureService, string oid, State toState, string stateChangeInfo, Guid projectId) {
            var storage = this.Storage;
            var fs = storage.GetFeatureState(this.GetFeatureServiceIdentifier(featureService), oid);
            return storage.SetFeatureState(this.GetFeatureServiceIdentifier(featureService), oid, toState, StateMachine.SYSTEM_USERNAME, stateChangeInfo, projectId, fs.Owner, fs.BundleId);
        }

        /// <summary>
        /// Same as the guid overload, but takes the static key directly. CleanUpOldFeatures uses it
        /// to archive features.
        /// </summary>
        public FeatureState ForceSetFeatureState(string featureService, string oid, State toState, string stateChangeInfo, Guid projectId) {
            var storage = this.Storage;
            var fs = storage.GetFeatureState(featureService, oid);
            return storage.SetFeatureState(featureService, oid, toState, StateMachine.SYSTEM_USERNAME, stateChangeInfo, projectId, fs.Owner, fs.BundleId);
        }

        /// <summary>
        /// Requires the CAM administrator permission and an existing target user. The feature keeps
        /// its current state, and the new row records the changer and the new owner.
        /// </summary>
        public FeatureState ChangeOwner(string token, Guid featureService, string oid, string newOwner) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)) {
                throw new AuthorizationException();
            }

            if (!security.UserExists(newOwner)) {
                throw new FieldServerException("User " + newOwner + " does not exist");
            }
            
            var storage = this.Storage;
            var fs = storage.GetFeatureState(this.GetFeatureServiceIdentifier(featureService), oid);
            return storage.SetFeatureState(
                this.GetFeatureServiceIdentifier(featureService), 
                oid, 
                fs.State, 
                security.GetTokenUsername(token),
                "Owner changed by " + security.GetTokenUsername(token),
                fs.ProjectId,
                newOwner, // owner
                fs.BundleId);
        }
        
        /// <summary>
        /// Performs a manual state change. It optionally moves matching bundle siblings first, then
        /// under the feature's lock checks for a stale state, the workflow and whether the
        /// transition is allowed. It records the change and finally runs any automatic transitions
        /// it triggers.
        /// </summary>
        public FeatureState SetFeatureState(
            string token,
            string featureService,            
            string oid,
            State toState,
            string stateChangeInfo,
            Guid previousStateId,
            bool includeBundledFeatures=false)
        {

            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();

            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }

            var storage = this.Storage;

            var workflow = storage.GetWorkflowForFeatureService(featureService);

            // Siblings are changed by recursive calls with includeBundledFeatures left false, so
            // the recursion goes one level deep. Each sibling passes its own current Id as
            // previousStateId.
            if (includeBundledFeatures) {
                // change the state of each bundled feature first, then change the state
                // of this feature. We do it this way because these state changes
                // move up the bundle stack, and we need the initial state change
                // to not have the one bundled child record state marked as the
                // most recent state. Yes, It's a hack.
                try {
                    var featureServiceProxy = fieldServer.GetFeatureService(featureService);
                    var currentFeatureState = this.GetFeatureState(featureServiceProxy.StaticKey, oid);
                    var bundledStates = this.GetBundledFeatureStates(currentFeatureState);
                    // Excludes the feature itself and any sibling that is not in the same current
                    // state as this feature.
                    bundledStates = bundledStates.Where(it => 
                        !(it.FeatureServiceIdentifier == featureServiceProxy.StaticKey && it.OID == oid) 
                        && 
                        it.State.Id == currentFeatureState.State.Id
                    ); // don't include the same state that it's already in
                    // Keeps only siblings whose layer uses the same workflow. A sibling layer
                    // without a workflow throws NullReferenceException here, and the catch below
                    // wraps it.
                    bundledStates = bundledStates.Where((it) => {
                        var bundledFeatureService = it.FeatureServiceIdentifier;
                        var wfname = Storage.GetWorkflowForFeatureService(bundledFeatureService);
                        return wfname.Id == workflow.Id;
                    }).ToList();

                    foreach (var bundle in bundledStates)
                    {
                        this.SetFeatureState(token, bundle.FeatureServiceIdentifier, bundle.OID, toState, stateChangeInfo, bundle.Id);
                    }

                }
                catch (Exception e)
                {
                    // A failure stops the call before the main feature is changed. Siblings
                    // already changed keep their new state.
                    throw new FieldServerException("Problem setting bundled feature states: " + e.Message);
                }

            }


            var retValue = (FeatureState)null;
            // The same lock object as in ProcessAutomaticTransitions, so a manual change and an
            // automatic pass cannot interleave on one feature.
            lock (this.GetLockingObject(featureService, oid))
            {
                var fs = storage.GetFeatureState(featureService, oid);
                if (fs == null)
                {
                    throw new FieldServerException("State tracking does not exist for this object. Please initialize the project and try again.");
                }

                // Optimistic concurrency check. If the client read history row A but another
                // change has since written row B, a call that passes A's id throws, and nothing is
                // written.
                if (fs.Id != previousStateId) {
                    throw new FieldServerException("State has changed since this feature was retrieved. Please refresh and try again.");
                }
                if (workflow == null)
                {
                    throw new FieldServerException("No workflow specified for this feature service.");
                }
                
                var user = security.GetTokenUsername(token);
                // Computed inside the lock, against the state that was just checked for staleness.
                var transitions = this.GetAllowedTransitions(token, fs, featureService, oid);
                // Allowed when the caller may set any state, when a permitted manual transition
                // goes to a state with the same name, or when the target is the current state,
                // which simply re-records it.
                var allowedTransition = (security.TokenUserHasPermission(token, Globals.CAM_SET_ANY_STATE_NAME)
                    ? true
                    : transitions.Any(tSpec => tSpec.ToState.Name == toState.Name))
                    || fs.State.Id == toState.Id;
                if (!allowedTransition)
                {
                    throw new AuthorizationException("This state change is not allowed by this user.");
                }
                else
                {
                    // set the state here first -- it helps make the db state as expected
                    // before choosing what the new outcome is.
                    var updatedState = storage.SetFeatureState(featureService, oid, toState, security.GetTokenUsername(token), stateChangeInfo, fs.ProjectId, fs.Owner, fs.BundleId);
                    // now auto process the state
                    retValue = this.ProcessAutomaticTransitions(updatedState);
                }
            }

            // Returns the state after any automatic chain, which may differ from toState.
            return retValue;
        }

        public FeatureState GetFeatureState(string featureServiceId, string oid)
        {
            // No permission check. The token overload only requires a valid token.
            return this.Storage.GetFeatureState(featureServiceId, oid);
        }

        public FeatureState GetFeatureState(string token, string featureServiceId, string oid)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetFeatureState(featureServiceId, oid);
        }

        public IEnumerable<FeatureState> GetHistory(Guid featureService, string oid)
        {
            // Resolves the guid to a static key. An unknown guid throws NullReferenceException.
            return this.Storage.GetHistory(this.GetFeatureServiceIdentifier(featureService), oid);
        }

        public IEnumerable<FeatureState> GetHistory(string token, Guid featureService, string oid)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            return this.GetHistory(featureService, oid);
        }

        
        /// <summary>
        /// The token's user becomes both the recorded user and the owner. A null state means
        /// Uploaded, and only a layer with state tracking enabled for this static key is accepted.
        /// </summary>
        public void InitializeFeature(string token, string staticKey, string oid, State state, string metadata, Guid projectId, Guid? bundleId)
        {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();

            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            
            var username = security.GetTokenUsername(token);

            var owner = username;

            if ( state == null)
            {
                state = this._initialState;
            }

            

            var timestamp = DateTime.Now;
            {
                var mapViewerConfig = fieldServer.GetMapViewerConfiguration();
                var featureService = mapViewerConfig.FeatureServices.FirstOrDefault(
                    fs => (fs.EnableStateTracking && fs.StaticKey == staticKey)
                );
                if (featureService == null)
                {
                    throw new FieldServerException("Did not find feature service that has tracking enabled with staticKey: " + staticKey);
                }

                // With a null bundleId, UpdateBundleCache returns at once. Otherwise the bundle's
                // type is cached before the state row refers to it.
                this.UpdateBundleCache(bundleId);

                this.Storage.SetFeatureState(staticKey, oid, state, username, metadata, projectId,owner, bundleId);
            }
        }

        /// <summary>
        /// Puts every feature of a project into the state machine. It queries each tracked layer
        /// for rows carrying the project id, groups the rows by bundle, updates the team cache and
        /// writes Uploaded states for new features or features moved from another project.
        /// </summary>
        public void InitializeStatesForProject(Guid projectId, string username, string token)
        {
            var startTime = DateTime.Now;
            // Does not zero-pad, so hour 9, minute 5 and second 3 print as "9:5:3".
            Func<DateTime, String> Format = (date) => {
                return (
                    String.Format("{0}:{1}:{2} {3}/{4}/{5}", date.Hour, date.Minute, date.Second, date.Month, date.Day, date.Year)
                );
            };
            // Uses the Hours component, not TotalHours, so a span of 26 hours prints as 2 hours.
            Func<TimeSpan, String> FormatSpan = (span) => {
                return (
                    String.Format("{0} hours, {1} minutes, {2} seconds", span.Hours, span.Minutes, span.Seconds)
                );
            };

            Logger.LogEvent("Started Project Initialization " + Format(startTime));

            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if(!security.IsValidToken(token)){
                throw new AuthorizationException();
            }

            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var project = fieldServer.GetProject(projectId, false);
            // Resolved from the factory as the base type, so whichever team manager is registered
            // is used.
            var teamManagementService = Ioc.Factory.GetOrCreate<TeamManagerBase>();

            // create a list of all the features that are in the project in the mapping tool.


            var projectServices = this.MapViewerConfiguration.DynamicMaps.Where(dm => dm.Enabled).SelectMany(
                dm => dm.MapLayers).Where(
                    fs => fs.EnableStateTracking && !String.IsNullOrEmpty(fs.MidaLiaProjectIdColumnName) && !string.IsNullOrEmpty(fs.StaticKey)
                ).DistinctBy(fs => fs.StaticKey).ToList();

            // Builds a dictionary per static key of OID text to (static key, bundle id text, row).
            // A duplicate OID throws in ToDictionary, and a row without the OID column throws
            // NullReferenceException.
            var featureTableByStaticKey =  projectServices.ToDictionary(
                    fs => fs.StaticKey, // dictionary key
                    fs => {
                        var realizedFeatureSvc = EsriServiceHelper.GetProxy(fs);
                        var mappedLayerId = EsriServiceHelper.GetLayerId(realizedFeatureSvc, fs.LayerId.ToString());
                        var oidName = fs.GetTableInfo().OIDPropName;
                        var bundleKeyAtt = fs.BundleKey;
                        // do a query manually because getfeaturesbyquery is implemented to raise an exception at the moment
                        var query = new ESRI.ArcGIS.SOAP.QueryFilter()
                        {
                            WhereClause = "LOWER(" + fs.MidaLiaProjectIdColumnName + ") = '" + projectId.LowerWithCurlies() + "' OR " +
                                            "LOWER(" + fs.MidaLiaProjectIdColumnName + ") = '" + projectId.ToString().ToLower() + "'"
                        };

                        var identifier = fs.StaticKey;

                        // The project id is matched in both the LowerWithCurlies form and the
                        // plain lowercase form, as in UpdateBundleCache.
                        var queryResult = fs.Query(realizedFeatureSvc, whereClause: query.WhereClause);
                        var tableAsDict = queryResult.ToDictionary(
                            it => ((PropertySetProperty[])it.Properties.PropertyArray).FirstOrDefault(prop => prop.Key.Equals(oidName, StringComparison.CurrentCultureIgnoreCase)).Value.ToString(),
                            it => {
                                var bundleId = "";
                                var bundleProp = ((PropertySetProperty[])it.Properties.PropertyArray).FirstOrDefault(prop => prop.Key.Equals(bundleKeyAtt));
                                // A missing bundle column or a null value gives "", so all
                                // unbundled rows end up in one group below.
                                bundleId = (bundleProp == null ? null : bundleProp.Value) != null ? bundleProp.Value.ToString() : "";
                                return new Tuple<string, string, DataObject>( // entry value
                                    identifier,  //  static key
                                    bundleId,
                                    it           //  data
                                );
                            }
                        );
                        return tableAsDict;
                    }
                );


            // filter out the ones that don't have any features
            var trackableProjectFeatures = featureTableByStaticKey.Where(it => it.Value.Count > 0).ToDictionary(
                it => it.Key,
                it => it.Value
            );


            // find the features which are already in the db
            var notYetInitializedFeatures = trackableProjectFeatures.Select(it => {
                // These are the OIDs that matched the project id in the layer.
                var ofs = it.Value.Keys.ToArray(); // these are the oids that came back from querying with the project id.
                // Keeps the OIDs that already have stored states, so the dictionary below maps
                // each static key to its already-tracked OIDs. Keys with none are dropped.
                var existingOids = Storage.GetFeatureStates(it.Key, ofs).Select(the => the.OID).toHashSet();
                return new KeyValuePair<string, HashSet<string>>(it.Key, existingOids);
            }).Where(it => it.Value.Count > 0).ToDictionary(
                it => it.Key,
                it => it.Value
            );


            // finally, add all of the features, grouped by bundle
            var groupByBundle = trackableProjectFeatures.SelectMany(
                it => it.Value
            ).GroupBy(
                the => the.Value.Item2
            );
            
            // Each group holds the features of one bundle id across all layers. The team list is
            // read from the group's first feature and applied to the whole group.
            foreach (var gr in groupByBundle)
            {
                string[] teamsArray = new string[0];
                var bundleId = gr.Key;

                Guid bundleGuid;
                // The empty text of unbundled rows fails TryParse, so those states get a null
                // bundle id and no cache update.
                var hasBundleGuid = Guid.TryParse(bundleId, out bundleGuid);
                if (hasBundleGuid)
                {
                    this.UpdateBundleCache(bundleGuid);
                }
                Guid? parsedGuid = hasBundleGuid ? (Guid?)bundleGuid : null;

                try
                {
                    var firstFeature = gr.FirstOrDefault();
                    var staticKey = firstFeature.Value.Item1;
                    var oid = firstFeature.Key;
                    // A team lookup failure is logged and the group is written with an empty team
                    // list.
                    teamsArray = teamManagementService.QueryTeamsForFeature(staticKey, oid).ToArray();
                }
                catch (Exception ex) {
                    Logger.LogError("Code error in InitializeStatesProject()", ex);
                }

                // The group is split by static key, because the team cache and state storage work
                // per layer.
                var oidsByStaticKey = gr.ToLookup(the => the.Value.Item1, the => the.Key.ToString());
                var staticKeyGroupsList = gr.GroupBy(the => the.Value.Item1).ToList();
                foreach (var ggg in staticKeyGroupsList)
                {
                    var groupStaticKey = ggg.Key;
                    var arrayOfOids = oidsByStaticKey[groupStaticKey].ToArray();

                    // Writes the group's team list for every OID of this layer in the group.
                    teamManagementService.UpdateCache(groupStaticKey, arrayOfOids, teamsArray);

                    foreach (var oid in arrayOfOids)
                    {
                        var projectFeature = trackableProjectFeatures[groupStaticKey][oid];
                        var data = projectFeature.Item3;

                        // An already-tracked feature stays as it is when its stored project id
                        // matches. It is reset to Uploaded only when it belongs to another
                        // project.
                        if (notYetInitializedFeatures.ContainsKey(groupStaticKey) &&
                            notYetInitializedFeatures[groupStaticKey].Contains(oid)
                        )
                        {
                            var currentFeatureState = this.GetFeatureState(groupStaticKey, oid);
                            if (currentFeatureState.ProjectId != projectId)
                            {
                                // if the state currently in the db doesn't have the correct project id, then
                                // just reset it to the initial state in the workflow.

                                this.Storage.SetFeatureState(groupStaticKey, oid, this._initialState, StateMachine.SYSTEM_USERNAME, "State re-initialized after field edit.", projectId, username, parsedGuid);
                                continue;
                            }
                        }
                        else
                        {

                            // A feature seen for the first time gets an Uploaded state owned by
                            // the calling user, recorded by the system user.
                            this.Storage.SetFeatureState(groupStaticKey, oid, this._initialState, StateMachine.SYSTEM_USERNAME, "State initialized after project upload. (static key: " + groupStaticKey + ")", projectId, username, parsedGuid);
                            continue;
                        }
                    }
                }
            }
            var finishTime = DateTime.Now;
            Logger.LogEvent("Finished Project Initialization: " + projectId.ToString() + "\r\n" + FormatSpan(finishTime - startTime));
            // Brings the next automatic pass forward so that the new Uploaded states are evaluated
            // within ten seconds.
            this.ResetAutoTransitionTimer();
        }


// Batch transition methods
        public Guid StartBatchTransition(string token, Guid querySetId, State toState, string commitMessage)
        {
            // Starts a batch change of a saved query set to toState. It requires the
            // BULK_TRANSITION permission plus either set-any-state or the state's batch
            // permission, and every feature type in the set must have a workflow that uses the
            // target state.
            try
            {
                // can this person start a batch transition? Is the user allowed to send any permission set?
                var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
                var canBatchTransition =
                    (
                        security.TokenUserHasPermission(token, "BULK_TRANSITION") &&
                        (security.TokenUserHasPermission(token, Globals.CAM_SET_ANY_STATE_NAME) ||
                            security.TokenUserHasPermission(token, StateMachinePermissions.GetStateBatchTransitionPermissionName(toState.Name))
                        )
                    );

                if (!canBatchTransition)
                {
                    throw new AuthorizationException("User does not have permission to start batch transition. Bulk Transition and (set any state or specific state batch transition) permisions are required.");
                }


                // Lists the feature service names in the query set, and each is mapped to its
                // workflow.
                List<string> uniqueFeatureNames = this.Storage.UniqueFeatureNamesForQuerySet(querySetId);
                var workflows = uniqueFeatureNames.ToDictionary(
                    sk => sk,
                    sk => this.GetWorkflowForFeatureService(sk)
                );

                // paranoid check here
                var allFeaturesCanBeSetToTheDesiredState = workflows.All(layer => {
                    // A feature type with no workflow gives a null wf here, which throws
                    // NullReferenceException and is logged and rethrown below.
                    var wf = layer.Value;
                    return wf.Transitions.Any(tspec => tspec.UsesState(toState.Name));
                });
                if (!allFeaturesCanBeSetToTheDesiredState) {
                    var shouldnt = workflows.Where(layer => {
                        var wf = layer.Value;
                        return !wf.Transitions.Any(tspec => tspec.UsesState(toState.Name));
                    }).Select(the => the.Key).ToList();

                    // Joins the failing layer names with commas, so ["a","b"] becomes "a,b". An
                    // empty list gives "".
                    var dependantLayers = (shouldnt.Count > 0 ? shouldnt.Aggregate((a, b) => a + "," + b) : "");
                    var exc = new InvalidRequestException(
                        "Can't transition these features to state (" + toState.Name + "). Found the following feature types that do not have the destination state in their workflow: " + Environment.NewLine + dependantLayers
                    );
                    throw exc;
                }

                var username = security.GetTokenUsername(token);

                // Only creates the batch record. The timer reset on the next line brings the next
                // automatic pass forward.
                var id = this.Storage.CreateBatchTransition(toState, querySetId, commitMessage, username);
                this.ResetAutoTransitionTimer();
                return id;
                
            }
            catch (Exception ex)
            {
                Logger.LogError("Error starting batch transition: ", ex);
                throw;
            }
        }
        
        /// <summary>
        /// Saves the ids matching a browse query under the caller's permissions, as
        /// QueryFeatureStatesWithPermission would find them, and returns the saved query's id.
        /// </summary>
        public Guid SaveFeatureQuery(
            string token,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues,
            MultiValueFilter multiColumnFilter,
            string basicSearch,
            bool includeArchive
        ) {

            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token))
            {
                throw new AuthorizationException();
            }
            try
            {
                var userName = security.GetTokenUsername(token);

                var archiveFilter = new List<SingleValueFilter>();
                if (excludeValues != null)
                {
                    archiveFilter = excludeValues.ToList();
                }

                if (!includeArchive || !security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME))
                {
                    archiveFilter.Add(new SingleValueFilter { ColumnName = "STATE_NAME", FilterValue = this._archiveState.Name });
                }

                var states = Storage.GetStates();

                var workflows = Storage.GetWorkflows();

                var teamsConfig = this.MapViewerConfiguration.TeamConfig.EnabledTeamNames;

                var teams = teamsConfig.Where(t => security.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(t))).ToArray();

                var hasAllTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());

                var noTeamPermission = security.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());

                // state permission so that the view page can strip out any states that the user cannot see
                var globalStatesToPermissionNames = this.getGlobalStatePermissions(states);

                var globalStateNamesWithPerms = globalStatesToPermissionNames
                    .Where(st => st.Value.Any(perm => security.TokenUserHasPermission(token, perm)))
                    .Select(st => st.Key).ToArray();

                // <wf name   state name    perm name>
                var wfStatesWithPermName = this.getWorkflowStatePermissions(workflows, states);


                // < wf name  < state name,  true / false canView > >
                var wfStatesWithCheckedPermission = wfStatesWithPermName.ToDictionary(
                    wf => wf.Key, // workflow name
                    wf => wf.Value.Where(
                                wfState => wfState.Value.Any(wfStatePerm => security.TokenUserHasPermission(token, wfStatePerm))
                            ).Select(it => it.Key).ToArray()

                );

                var queryId = Storage.SaveFeatureQuery(
                    filterValues,
                    rangeFilters,
                    archiveFilter,
                    multiColumnFilter,
                    basicSearch,
                    userName,
                    teams,
                    hasAllTeamPermission,
                    noTeamPermission,
                    globalStateNamesWithPerms,
                    wfStatesWithCheckedPermission // Dictionary<string, string[]>  workflow Name,  state name
                );


                return queryId;
            }
            catch (Exception e)
            {
                Logger.LogError("Error saving feature ids from query", e);
                // Unlike the browse queries, failures are logged and Guid.Empty is returned
                // instead of throwing.
                return Guid.Empty;
            }
            
        }

        /// <summary>
        /// This saves the features that are in the map but don't show up with the current query filters
        /// </summary>
        public void SaveCustomFilter(string token, IDictionary<string, string[]> features) {
            // Requires the SPATIAL_FILTER permission. The filter is stored under the token's user
            // name and maps each feature service to OIDs.
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.TokenUserHasPermission(token, Globals.SPATIAL_FILTER)) {
                throw new AuthorizationException();
            }
            string username = security.GetTokenUsername(token);
            this.Storage.SaveCustomFilter(username, features);
        }

        /// <summary>
        /// If this user had a custom map filter, it will be deleted
        /// </summary>
        public void ClearCustomFilter(string token) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            // we don't need to check permissions because we just delete anything with the token user.
            string username = security.GetTokenUsername(token);
            // Clears the filter stored under the token's user name.
            this.Storage.ClearCustomFilter(username);
        }

        public bool UserHasCustomFilterSet(string token) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            // Lacking the permission returns false rather than throwing, so callers can use this
            // as a plain check.
            if (!security.TokenUserHasPermission(token, Globals.SPATIAL_FILTER)) {
                return false;
            }
            string username = security.GetTokenUsername(token);
            return this.Storage.UserHasCustomFilter(username);
        }

//Permission-based Set-Apis
        
        public IEnumerable<ManualTransitionSpec> GetAllowedTransitions(string token, FeatureState fromState, string featureServiceStaticKey, string oid)
        {
            // Lists the manual transitions the caller may take from fromState. The feature service
            // must exist, the caller needs team permission for the feature, and the layer needs a
            // workflow. An administrator with set-any-state also gets a synthetic transition to
            // every state of the workflow.
            try
            {
                var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
                if (!security.IsValidToken(token))
                {
                    throw new AuthorizationException();
                }
                var stateMachine = Ioc.Factory.GetOrCreate<IStateMachineService>();
                var fieldServer = Ioc.Factory.GetOrCreate<IFieldServerService>();
                // Uses the token-taking field server lookup. A missing service is treated as an
                // error, not as an empty result.
                var service = fieldServer.GetFeatureService(token, featureServiceStaticKey);
                if (service == null)
                {
                    throw new UnexpectedException("Expected to find feature service from Static Key: " + featureServiceStaticKey + " but didn't");
                }

                // Without team permission for this feature, no transitions are offered, even to
                // holders of set-any-state.
                if (!this.FeaturePermissionBehavior.UserHasTeamPermissionForFeature(token, featureServiceStaticKey, oid))
                {
                    return new ManualTransitionSpec[] { };
                }

                var workflow = stateMachine.GetWorkflowForFeatureService(token, featureServiceStaticKey);
                if (workflow == null)
                {
                    return new ManualTransitionSpec[] { };
                }
                var retVal = new List<ManualTransitionSpec>();
                // From-states are matched by name, not id, so a state record re-created under the
                // same name still matches.
                var triggeredTransitions = workflow.SpecializedTransitionSpecs<ManualTransitionSpec>().Where(
                    tSpec => tSpec.FromState.Name == fromState.State.Name
                );
                foreach (var tSpec in triggeredTransitions)
                {
                    var transitionPermission = StateMachinePermissions.GetTransitionSpecPermissionName(tSpec);
                    // A transition is allowed when the caller holds its permission, or when it
                    // allows owners and the caller owns the feature.
                    if (security.TokenUserHasPermission(token, transitionPermission))
                    {
                        retVal.Add(tSpec);
                    }
                    else if (tSpec.OwnerCanTransition)
                    {
                        var userName = security.GetTokenUsername(token);
                        if (fromState.Owner == userName)
                        {
                            retVal.Add(tSpec);
                        }
                    }
                }


                // if the user can move to any state then add each one as an option.
                var states = workflow.GetStatesUsedInWorkflow().Select(
                    state => this.GetState(state.Name)
                );

                // GetState resolves each state by name and throws InvalidOperationException when a
                // state used in the workflow is missing from storage.
                if (security.TokenUserHasPermission(token, Globals.CAM_SET_ANY_STATE_NAME))
                {
                    retVal.AddRange(
                        states.Select(
                            it =>
                                {
                                    var tr = new ManualTransitionSpec();
                                    tr.FromState = fromState.State;
                                    // The synthetic specs are all named "AdminSetState" and go
                                    // from the current state to each state of the workflow, the
                                    // current one included.
                                    tr.Name = "AdminSetState";
                                    tr.ToState = it;
                                    tr.TransitionDescription = "Admin Set State to: " + it.Name;
                                    return tr;
                                }
                            
                        )
                    );
                    return retVal.Distinct();
                }
                else
                {

                    return retVal.Distinct();
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        public bool CanEditFeature(string token, string featureServiceStaticKey, string oid)
        {
            // Delegates to the permission behavior chosen by InitializeTeams.
            return this.FeaturePermissionBehavior.CanEditFeature(token, featureServiceStaticKey, oid);
        }

        public bool CanViewFeature(string token, string featureServiceStaticKey, string oid)
        {
            return this.FeaturePermissionBehavior.CanViewFeature(token, featureServiceStaticKey, oid);
        }

        // Processing Notes Event methods

        public IEnumerable<ProcessingNote> GetProcessingNotes(string featureServiceId, string oid) {
            // No permission check in this overload. The token overload only requires a valid
            // token.
            return Storage.GetProcessingNotes(featureServiceId, oid);
        }
        public IEnumerable<ProcessingNote> GetProcessingNotes(string token, string featureServiceId, string oid) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            return GetProcessingNotes(featureServiceId, oid);
        }


        public IEnumerable<ProcessingNote> GetAllProcessingNotes(string featureServiceId, string oid) {
            return Storage.GetAllProcessingNotes(featureServiceId, oid);
        }
        public IEnumerable<ProcessingNote> GetAllProcessingNotes(string token, string featureServiceId, string oid) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            return GetAllProcessingNotes(featureServiceId, oid);
        }

        public IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string featureServiceId, string oid) {
            return Storage.GetDeletedProcessingNotes(featureServiceId, oid);
        }
        public IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string token, string featureServiceId, string oid) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            return GetDeletedProcessingNotes(featureServiceId, oid);
        }

        public ProcessingNote AddProcessingNote(string featureServiceId, string oid, string note) {
            // Recorded as created by the system user.
            return Storage.AddProcessingNote(featureServiceId, oid, SYSTEM_USERNAME, note);
        }
        public ProcessingNote AddProcessingNote(string token, string featureServiceId, string oid, string note) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            var user = security.GetTokenUsername(token);
            // Adding a note needs only view permission for the feature, not edit permission.
            if (!this.CanViewFeature(token, featureServiceId, oid)) {
                throw new AuthorizationException(user + " does not have permission to add a processing note for this feature");
            }

            return Storage.AddProcessingNote(featureServiceId, oid, user, note);
        }
        public ProcessingNote EditProcessingNote(ProcessingNote note) {
            // ModifiedBy is overwritten whatever the caller set.
            note.ModifiedBy = SYSTEM_USERNAME;
            return Storage.EditProcessingNote(note);
        }
        public ProcessingNote EditProcessingNote(string token, ProcessingNote note) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            var user = security.GetTokenUsername(token);
            // Checked against the feature id carried in the caller's note, and view permission is
            // enough to edit.
            if (!this.CanViewFeature(token, note.FeatureServiceId, note.OID.ToString())) {
                throw new AuthorizationException(user + " does not have permission to edit a processing notes for this feature");
            }

            note.ModifiedBy = user;
            return Storage.EditProcessingNote(note);
        }

        public void DeleteProcessingNote(ProcessingNote note) {
            Storage.DeleteProcessingNote(note);
        }
        public void DeleteProcessingNote(string token, ProcessingNote note) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            var user = security.GetTokenUsername(token);
            // the rights are judged on the note as stored on the named feature, not as the caller sent it
            var stored = Storage.GetAllProcessingNotes(note.FeatureServiceId, note.OID).FirstOrDefault(it => it.Id == note.Id);
            // A note id that is not stored for the named feature is rejected before any permission
            // is checked.
            if (stored == null) {
                throw new UnexpectedException("Processing Note not found!");
            }
            // you can delete the note if you're an admin, if you can edit, or if you're the owner of the note
            if (!security.TokenUserHasPermission(token, Globals.CAM_ADMINISTRATOR_PERMISSION_NAME)
                && !CanEditFeature(token, stored.FeatureServiceId, stored.OID)
                && stored.CreatedBy != user) {
                throw new AuthorizationException("User " + user + " cannot delete this note.");
            }
            DeleteProcessingNote(note);
        }

        public string GetFeatureHyperlink(string token, string staticKey, string oid) {
            var security = Ioc.Factory.GetOrCreate<IUserManagementService>();
            if (!security.IsValidToken(token)) {
                throw new AuthorizationException();
            }
            return GetFeatureHyperlink(staticKey, oid);
        }
        /// <summary>
        /// Builds the client app URL, then /DataProcessing/Default/FeatureDetails with staticKey
        /// and oid as query parameters, inserted as given without URL encoding.
        /// </summary>
        public string GetFeatureHyperlink(string staticKey, string oid) {
            var fs = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var url = (String.Format("{0}/DataProcessing/Default/FeatureDetails?staticKey={1}&oid={2}", fs.GetClientAppUrl(), staticKey, oid));
            return (url);
        }
        
        #endregion
    }
}
