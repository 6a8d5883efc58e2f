/*
 * Persists state-machine states, workflows with their transition specs, and the workflow assigned
 * to each feature service, through an Entity Framework context that GetDatabase builds from the
 * configured connection string, schema, provider factory and platform. Configure must run before
 * anything else, since it sets all four of those and starts the AutomaticSyncWorkerThead thread.
 * Each public operation opens its own context in a using block and converts results before that
 * context is disposed. Operations that change states, workflows or assignments call MarkOutOfSync
 * in a finally block, so it runs whether the save succeeds or throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Npgsql;
using Oracle.ManagedDataAccess.Client;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {
        /// <summary>
        /// Parsed by Configure from the "DatabasePlatform" attribute, and passed to every context
        /// GetDatabase creates.
        /// </summary>
        protected DatabaseType _dbType;

        /// <summary>
        /// Stays null when _dbType matches none of the three platforms handled in Configure.
        /// </summary>
        protected DbProviderFactory _factory;

        protected string _connectionString;

        private object synchronizationLock = new object();

        protected string _schema;

        /// <summary>
        /// Created signalled, so Init's wait returns at once unless the event has been reset by
        /// then.
        /// </summary>
        private ManualResetEvent _signalFresherNotInProgress = new ManualResetEvent(true);

        /// <summary>
        /// Created unsignalled; an AutoResetEvent releases a single waiter per Set and then resets
        /// itself.
        /// </summary>
        private AutoResetEvent _signalFresherStart = new AutoResetEvent(false);

        private int maxFeatureIdCacheSize = 100;

        private Dictionary<string, Type> _cachedViewColumns;

        private ConcurrentDictionary<Guid, DateTime> outOfSyncFeatureIds =
            new ConcurrentDictionary<Guid, DateTime>();

        private DateTime _latestSchemaCacheTime;

        private Stopwatch _stopwatch;

        private Stopwatch _lastFresherOperationTimer = new Stopwatch();

        /// <summary>
        /// Thirty seconds.
        /// </summary>
        private TimeSpan _maxElapsedTimeBetweenFresherOperations = TimeSpan.FromSeconds(30.0);

        private Thread _automaticSyncThread;

        /// <summary>
        /// Volatile so a write from another thread is seen by the sync thread's next read instead
        /// of a cached value.
        /// </summary>
        private volatile bool _exitAutomaticSynchronizationThread;

        protected bool _isDisposed;

        private object checkTimerLock = new object();

        public static string GetTableName(StateMachineTableType table)
        {
            // Returns the enum member's name, for example the name of StateMachineTableType.States
            // if such a member exists, and null for a value that is not a defined member.
            return Enum.GetName(typeof(StateMachineTableType), table);
        }

        public static void RegisterKnownTypes()
        {
            // Registered under both "Ado" and "AdoNet", so either name resolves to this class.
            NamedTypeFactory.Register<IStateMachineStorage, AdoStateMachineStorage>("Ado");
            NamedTypeFactory.Register<IStateMachineStorage, AdoStateMachineStorage>("AdoNet");
        }

        public virtual void Configure(Dictionary<string, string> configurationAttributes)
        {
            // Throws KeyNotFoundException if "ConnectionString" or "DatabasePlatform" is missing.
            // Enum.Parse throws ArgumentException if the platform text is not a DatabaseType
            // member name.
            _connectionString = configurationAttributes["ConnectionString"];
            _dbType = (DatabaseType)Enum.Parse(typeof(DatabaseType), configurationAttributes["DatabasePlatform"]);
            // Schema is optional; without it _schema stays null and SchemaPrefix returns an empty
            // string.
            if (configurationAttributes.ContainsKey("Schema"))
            {
                _schema = configurationAttributes["Schema"];
            }
            // There is no default branch, so any other DatabaseType value leaves _factory unset.
            switch (_dbType)
            {
                case DatabaseType.DbTypeOracle:
                    _factory = OracleClientFactory.Instance;
                    break;
                case DatabaseType.DbTypeSqlServer:
                    _factory = SqlClientFactory.Instance;
                    break;
                case DatabaseType.DbTypePostgreSql:
                    _factory = NpgsqlFactory.Instance;
                    break;
            }
            _stopwatch = new Stopwatch();
            // A new thread starts on every call to Configure. Threads are foreground by default,
            // so this one keeps the process alive until AutomaticSyncWorkerThead returns.
            _automaticSyncThread = new Thread(AutomaticSyncWorkerThead);
            _automaticSyncThread.Start();
        }

        public void Init()
        {
            RestartSyncTimer();
            // Blocks until _signalFresherNotInProgress is signalled, and only then compares the
            // table counts.
            _signalFresherNotInProgress.WaitOne();
            CheckForSynchronizationErrors();
        }

        public void CheckForSynchronizationErrors()
        {
            // Diagnostic only: a count mismatch is logged as a warning, and any exception is
            // logged rather than rethrown.
            try
            {
                using (AdoStateMachineStorageContainer database = GetDatabase())
                {
                    int tempFeatureCount = database.Current_Temp_Features.Count();
                    int currentFeatureCount = database.Current_Features.Count();
                    if (tempFeatureCount != currentFeatureCount)
                    {
                        Logger.LogWarning(
                            $"CP_CURRENT_FEATURES Count: {currentFeatureCount}, CP_TEMP_CURRENT_FEATURES Count: {tempFeatureCount}");
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception);
            }
        }

        /// <summary>
        /// Returns a new context on each call. Callers own it and dispose it through using.
        /// </summary>
        public AdoStateMachineStorageContainer GetDatabase()
        {
            return AdoStateMachineStorageContainer.GetContext(_connectionString, _schema, _factory, _dbType);
        }

        public bool IsValidConfiguration
        {
            get
            {
                // True only when the context's GetValidationErrors yields no entries.
                var result = false;
                using (var database = GetDatabase())
                {
                    var list = database.GetValidationErrors().ToList();
                    result = list.Count == 0;
                }
                return result;
            }
        }

        public string SchemaPrefix
        {
            get
            {
                // For example, a schema of "dbo" gives "dbo.", while a null or empty schema gives
                // "".
                if (!string.IsNullOrEmpty(_schema))
                {
                    return _schema + ".";
                }
                return "";
            }
        }

        public IEnumerable<GARRALIA.FieldServer.StateMachine.State> GetStates()
        {
            using (var db = GetDatabase())
            {
                // The rows are materialized first, and the outer ToArray forces Convert to run
                // now; a lazy Select would otherwise enumerate after the using block has disposed
                // the context.
                var states = db.States.ToArray();
                return states.Select(it => it.Convert()).ToArray();
            }
        }

        public GARRALIA.FieldServer.StateMachine.State AddState(string name, bool ownerCanEdit = false)
        {
            using (var db = GetDatabase())
            {
                // The lookup is case-insensitive. Adding "OPEN" when "Open" exists returns the
                // existing state, and ownerCanEdit is then ignored.
                var dbState = db.States.FirstOrDefault(it => it.NAME.ToUpper() == name.ToUpper());
                if (dbState != null)
                {
                    return dbState.Convert();
                }
                var state = new GARRALIA.FieldServer.StateMachine.State
                {
                    Name = name,
                    OwnerCanEdit = ownerCanEdit
                };
                dbState = STATE.CreateFrom(state);
                db.States.Add(dbState);
                db.SaveChanges();
                return dbState.Convert();
            }
        }

        /// <summary>
        /// The id must exist; if no row matches, a null entity is passed to Remove.
        /// </summary>
        public void RemoveState(Guid id)
        {
            var stateId = id;
            using (var db = GetDatabase())
            {
                var dbState = db.States.FirstOrDefault(st => st.ID == stateId);
                db.States.Remove(dbState);
                db.SaveChanges();
            }
        }

        public GARRALIA.FieldServer.StateMachine.State UpdateState(GARRALIA.FieldServer.StateMachine.State state)
        {
            try
            {
                var stateId = state.Id;
                using (var db = GetDatabase())
                {
                    var dbState = db.States.FirstOrDefault(st => st.ID == stateId);
                    if (dbState == null)
                    {
                        throw new FieldServerException("The state with ID: " + state.Id + " could not be found.");
                    }
                    // The name check is case-insensitive and skips the state being edited, so
                    // renaming "open" to "Open" is allowed, but taking another state's name
                    // throws.
                    var duplicateNameState = db.States.FirstOrDefault(st =>
                        st.NAME.ToUpper() == state.Name.ToUpper());
                    if (duplicateNameState != null && duplicateNameState.ID != dbState.ID)
                    {
                        throw new FieldServerException(
                            "Cannot change state name to " + state.Name + " because a state with that name already exists");
                    }
                    dbState.Update(state);
                    db.SaveChanges();
                    return dbState.Convert();
                }
            }
            finally
            {
                MarkOutOfSync(state);
            }
        }

        public IEnumerable<Workflow> GetWorkflows()
        {
            using (var db = GetDatabase())
            {
                var dbWorkflows = db.Workflows.ToArray();
                var workflows = dbWorkflows.Select(dbWorkflow => dbWorkflow.Convert()).ToArray();
                return workflows;
            }
        }

        public Workflow AddWorkflow(string name, IEnumerable<TransitionSpec> transitions)
        {
            // A null transition list is treated as empty, so a workflow with no transitions is
            // saved.
            transitions = transitions ?? new TransitionSpec[0];
            using (var db = GetDatabase())
            {
                var workflow = new Workflow { Name = name };
                var dbWorkflow = WORKFLOW.CreateFrom(workflow);
                {
                    // Check for duplicate
                    var exisitingWorkFlow = db.Workflows.FirstOrDefault(w =>
                        w.NAME.ToUpper() == name.ToUpper());
                    // The duplicate check (case-insensitive) runs before Add, so throwing here
                    // leaves nothing pending in the context.
                    if (exisitingWorkFlow != null)
                    {
                        throw new FieldServerException("Work flow with name: " + name + " already exists!");
                    }
                }
                db.Workflows.Add(dbWorkflow);
                // All transition specs are built first; TRANSITIONSPEC.CreateFrom receives the
                // same context. The single SaveChanges below then commits the workflow and its
                // specs together.
                var tranSpecsToAdd =
                    transitions.Select((tSpec) =>
                    {
                        return TRANSITIONSPEC.CreateFrom(tSpec, db);
                    }).ToArray();
                foreach (var tSpecToAdd in tranSpecsToAdd)
                {
                    dbWorkflow.TRANSITIONSPECs.Add(tSpecToAdd);
                }
                db.SaveChanges();
                return dbWorkflow.Convert();
            }
        }

        public void RemoveWorkflow(Guid id)
        {
            var workflowId = id;
            using (var db = GetDatabase())
            {
                // The id must exist; with no match dbWorkflow is null and the next line throws
                // NullReferenceException.
                var dbWorkflow = db.Workflows.FirstOrDefault(wf => wf.ID == workflowId);
                var trackedFeatures = dbWorkflow.TRACKEDFEATUREs;
                foreach (var trackedFeature in trackedFeatures)
                {
                    // Tracked features are kept and only unlinked from the workflow, so deleting
                    // the workflow leaves the features in place.
                    trackedFeature.WORKFLOW = null;
                }
                {
                    // We are using ToArray here as the call will pull the results into memory and 
                    // we wont be manipulating them afterwards
                    var transitionSpecs = dbWorkflow.TRANSITIONSPECs.ToArray();
                    // The transition specs are removed along with the workflow, and one
                    // SaveChanges commits all of it.
                    db.TransitionSpecs.RemoveRange(transitionSpecs);
                    db.Workflows.Remove(dbWorkflow);
                    db.SaveChanges();
                }
            }
        }

        public Workflow UpdateWorkflow(Workflow workflow)
        {
            try
            {
                var workflowId = workflow.Id;
                using (var db = GetDatabase())
                {
                    // First throws InvalidOperationException when no workflow has this id, before
                    // anything is changed.
                    var dbWorkflow = db.Workflows.First(it => it.ID == workflowId);
                    dbWorkflow.NAME = workflow.Name;
                    dbWorkflow.WORKFLOW_CONFIG = workflow.SerializeConfig();
                    // ReSharper disable AccessToModifiedClosure because we are doing all this in memory
                    var currentTransitions = dbWorkflow.TRANSITIONSPECs.ToArray();
                    // The stored specs are diffed against the incoming ones by id. For example,
                    // with stored {A,B} and incoming {A, one with no id, C with an unknown id}, B
                    // is removed, the no-id spec is added, A is updated, and C is ignored.
                    var transitionsToRemove = currentTransitions.Where(it => workflow.Transitions.FirstOrDefault(it2 => it2.Id == it.ID) == null).ToList();
                    var transitionsToAdd = workflow.Transitions.Where(it => it.Id == null).ToList();
                    var transitionsToUpdate =
                        workflow.Transitions.Where(
                            it => it.Id != null && currentTransitions.Any(it2 => it2.ID == it.Id)).ToList();
                    // Removals, additions and updates are all only staged in the context; the
                    // single SaveChanges applies them together.
                    transitionsToRemove.ForEach(it => db.TransitionSpecs.Remove(it));
                    transitionsToAdd.Select(it => TRANSITIONSPEC.CreateFrom(it, db)).ToList()
                        .ForEach(it => dbWorkflow.TRANSITIONSPECs.Add(it));
                    transitionsToUpdate.ForEach(it => UpdateTransition(it, db));
                    // ReSharper enable AccessToModifiedClosure
                    db.SaveChanges();
                    return dbWorkflow.Convert();
                }
            }
            finally
            {
                MarkOutOfSync(null, null, workflow);
            }
        }

        private void UpdateTransition(TransitionSpec tSpec, AdoStateMachineStorageContainer context)
        {
            var db = context;
            var tSpecId = tSpec.Id;
            // FromState must be non-null, because it is read before the existence check.
            var fromStateId = tSpec.FromState.Id;
            if (!db.TransitionSpecs.Any(it => it.ID == tSpecId))
            {
                throw new UnexpectedException(
                    "Attempted to modify a transition, but it was not found in the State Machine database");
            }
            var tSpecToModify = db.TransitionSpecs.FirstOrDefault(it => it.ID == tSpecId);
            tSpecToModify.NAME = tSpec.Name;
            tSpecToModify.TRANSITION_CONFIG = tSpec.SerializeConfig();
            // If fromStateId matches no state, STATE is set to null. The caller's SaveChanges
            // persists these edits.
            tSpecToModify.STATE = db.States.FirstOrDefault(it => it.ID == fromStateId);
        }

        public Workflow GetWorkflowForFeatureService(string featureServiceIdentifier)
        {
            using (var db = GetDatabase())
            {
                // Returns null when no feature spec has this name or the spec has no workflow
                // assigned.
                var dbFeature = db.FeatureSpecs.FirstOrDefault(it => it.NAME == featureServiceIdentifier);
                return dbFeature?.WORKFLOW?.Convert();
            }
        }

        public void AssignWorkflowToFeatureService(string trackedFeatureIdentifier, Guid workflowId)
        {
            try
            {
                using (var db = GetDatabase())
                {
                    var dbFeature =
                        db.FeatureSpecs.FirstOrDefault(tf => tf.NAME == trackedFeatureIdentifier);
                    if (dbFeature == null)
                    {
                        // The first assignment for a feature service creates its spec with a new
                        // Guid.
                        dbFeature = new FEATURESPEC
                        {
                            ID = Guid.NewGuid(),
                            NAME = trackedFeatureIdentifier
                        };
                        db.FeatureSpecs.Add(dbFeature);
                    }
                    // An unknown workflowId makes FirstOrDefault return null, so the spec is saved
                    // with no workflow.
                    dbFeature.WORKFLOW = db.Workflows.FirstOrDefault(wf => wf.ID == workflowId);
                    db.SaveChanges();
                }
            }
            finally
            {
                MarkOutOfSync(null, null, null, trackedFeatureIdentifier);
            }
        }

        public void UnAssignWorkflowForFeatureService(string featureServiceIdentifier)
        {
            try
            {
                using (var db = GetDatabase())
                {
                    var dbFeature =
                        db.FeatureSpecs.FirstOrDefault(tf => tf.NAME == featureServiceIdentifier);
                    if (dbFeature != null)
                    {
                        // Both the navigation property and the foreign key are cleared, so the
                        // saved link is removed whichever of the two EF uses. An unknown
                        // identifier changes nothing, and SaveChanges is still called.
                        dbFeature.WORKFLOW = null;
                        dbFeature.WORKFLOW_ID = null;
                    }
                    db.SaveChanges();
                }
            }
            finally
            {
                MarkOutOfSync(null, null, null, featureServiceIdentifier);
            }
        }

        public IEnumerable<string> GetTrackedFeatureServices()
        {
            using (var db = GetDatabase())
            {
                // Names of all feature specs, whether or not they have a workflow, materialized
                // before the context is disposed.
                return db.FeatureSpecs.Select(tf => tf.NAME).ToArray();
            }
        }
    }
}
