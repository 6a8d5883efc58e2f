/*
 * Runs a plugin's own automatic transition end to end against a fresh PostgreSQL database. The
 * test first writes two states, a workflow holding one custom transition and two feature states
 * through AdoStateMachineStorage. It then puts a stub service and a one-plugin list into Ioc and
 * registers the built-in evaluators and ApproveWhenReadyEvaluator. Only after that does it start a
 * StateMachine and poll storage until feature 17 is approved or a deadline passes. The stub
 * supplies the database connection and one enabled dynamic map whose "poles" layer tracks state.
 * That key is the same one the workflow and feature states use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Plugin;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.FieldServer
{
    /// <summary>A plugin's own automatic transition: approve features whose metadata says "ready".</summary>
    public class ApproveWhenReadySpec : AutomaticTransitionSpec { }

    public class ApproveWhenReadyEvaluator : AutomaticTransitionEvaluator<ApproveWhenReadySpec>
    {
        /// <summary>
        /// Moves the feature only when its metadata is exactly "ready", compared case-sensitively,
        /// so a null or "waiting" value gives ChangeState false. The new state is named "Approved"
        /// and has no Id. The metadata is built from the layer key, so the "poles" layer yields
        /// "approved on poles", which the test asserts.
        /// </summary>
        public override AutomaticTransitionResult Evaluate(ApproveWhenReadySpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            return new AutomaticTransitionResult
            {
                ChangeState = currentFeatureState.Metadata == "ready",
                NewState = new State { Name = "Approved" },
                Metadata = "approved on " + service.StaticKey
            };
        }
    }

    public class AutomaticTransitionTests
    {
        /// <summary>
        /// Every hook is empty; the test only needs a plugin list with one member to register in
        /// Ioc.
        /// </summary>
        private class TestPlugin : IFieldServerPlugin
        {
            public void OnProjectCreated(IFieldServerPluginContext context, RemoteProjectContainer rpc) { }
            public void OnProjectMerged(IFieldServerPluginContext context, Guid projectId) { }
            public void OnProjectInitialized(IFieldServerPluginContext context, Guid projectId) { }
            public void OnPluginInitialized(IFieldServerPluginContext context) { }
        }

        /// <summary>The service side the state machine asks for its configuration and map layers.</summary>
        private class FieldServerService : IInternalFieldServerService
        {
            /// <summary>
            /// The configuration returned on every call; its SystemDataConnection points at the
            /// test database.
            /// </summary>
            private readonly FieldServerConfiguration _config = new FieldServerConfiguration();
            private readonly MapViewerConfiguration _maps = new MapViewerConfiguration();

            /// <summary>
            /// The map has one layer, "poles", with state tracking on. It is enabled so that it is
            /// a layer the storage rows below can refer to.
            /// </summary>
            public FieldServerService(string connectionString)
            {
                _config.SystemDataConnection = new DataConnection { ConnectionString = connectionString, DatabaseType = DatabaseType.POSTGRES, DefaultSchemaName = "public" };
                _maps.DynamicMaps.Add(new DynamicMap
                {
                    Enabled = true,
                    MapLayers = new List<FeatureService> { new FeatureService { StaticKey = "poles", EnableStateTracking = true } }
                });
            }

            /// <summary>
            /// Both getters return the same instances each time, so anything set in the constructor
            /// is what the state machine reads.
            /// </summary>
            public FieldServerConfiguration GetFieldServerConfiguration() { return _config; }
            public MapViewerConfiguration GetMapViewerConfiguration() { return _maps; }
            /// <summary>
            /// This and every stub below throw NotSupportedException, so any call to them would
            /// surface as an error in the run.
            /// </summary>
            public ProjectModelLite GetProject(Guid projectId, bool lightweight) { throw new NotSupportedException(); }
            public void SetMapViewerConfiguration(MapViewerConfiguration configuration) { throw new NotSupportedException(); }
            public void UpdateFeatureService(FeatureService featureService) { throw new NotSupportedException(); }
            public FeatureService GetFeatureService(string staticKey) { throw new NotSupportedException(); }
            public GARRALIA.FieldServer.MapViewer.AttachmentConfiguration GetAttachmentInfo(FeatureService featureService) { throw new NotSupportedException(); }
            public BundleConfiguration GetBundleInfo(FeatureService featureService) { throw new NotSupportedException(); }
            public IEnumerable<FeatureService> GetBundledFeatureServices(FeatureService featureService) { throw new NotSupportedException(); }
            public void PublishSolution(string solutionName, byte[] solutionFile) { throw new NotSupportedException(); }
            public void UncacheSolution(string solutionName) { throw new NotSupportedException(); }
            public void DeleteSolution(string solutionName) { throw new NotSupportedException(); }
            public SolutionInformation GetSolutionInformation(string solutionName) { throw new NotSupportedException(); }
            public IEnumerable<StringKeyValuePair> GetAllServerPermissions(bool includeLockedDownPermissions) { throw new NotSupportedException(); }
            public IEnumerable<string> GetAllSolutions() { throw new NotSupportedException(); }
            public ProjectStatusResult GetProjects(IEnumerable<StringKeyValuePair> filters, IEnumerable<SortDefinition> orderByProperties, DateTime? minDateTime, DateTime? maxDateTime, int? fromResult, int? numResults, bool lightweight) { throw new NotSupportedException(); }
            public List<StringKeyValuePair> CheckInternetAccess() { throw new NotSupportedException(); }
            public PostProcessingConfiguration GetPostProcessingConfiguration() { throw new NotSupportedException(); }
            public void SetPostProcessingConfiguration(PostProcessingConfiguration configuration) { throw new NotSupportedException(); }
            public void PostProcessProject(Guid projectId) { throw new NotSupportedException(); }
            public void PostProcessProjects(IEnumerable<StringKeyValuePair> projectSelectionFilter, int minimumAgeHours, int maximumAgeHours) { throw new NotSupportedException(); }
            public IEnumerable<Guid> GetCurrentPostProcessingQueue() { throw new NotSupportedException(); }
            public void RemoveProjectFromPostProcessingQueue(Guid projectId) { throw new NotSupportedException(); }
            public void ClearPostProcessingQueue() { throw new NotSupportedException(); }
            public Guid GetCurrentPostProcessingProject() { throw new NotSupportedException(); }
            public List<StringKeyValuePair> GetLookupResults(LookupConfiguration lookupConfig) { throw new NotSupportedException(); }
            public string GetClientAppUrl() { throw new NotSupportedException(); }
            public double GetAutoRefreshGroupMembershipMinutes() { throw new NotSupportedException(); }
            public string ValidateProjectStatus(Credential adminCredentials, DataConnection conn) { throw new NotSupportedException(); }
            public void SendMailMessage(string fromAddress, IEnumerable<string> toAddresses, string subject, string body) { throw new NotSupportedException(); }
        }

        [Fact]
        public void PluginEvaluatorMovesReadyFeaturesOnTheTimer()
        {
            // Create drops and rebuilds this process's database, so the test starts with no states
            // or workflows.
            var connectionString = FieldServerDatabase.Create();
            var storage = new AdoStateMachineStorage();
            // The storage reads "ConnectionString", "DatabasePlatform" and "Schema"; these are
            // different key names from the authentication provider's.
            storage.Configure(new Dictionary<string, string> { { "ConnectionString", connectionString }, { "DatabasePlatform", "POSTGRES" }, { "Schema", "public" } });
            // This is a temporary file path handed to the StateMachine as its configuration path;
            // the finally block deletes it.
            var configPath = Path.GetTempFileName();
            try
            {
                // The returned state, with its stored Id, becomes the transition's FromState;
                // "Approved" is resolved later by name through NewState.
                var review = storage.AddState("Review");
                storage.AddState("Approved");
                // CustomTypeName is the spec's full type name, which ties this stored transition
                // to the evaluator registered for ApproveWhenReadySpec below. The JSON "{}" sets
                // nothing on the spec.
                var auto = new CSharpCustomTransitionSpec { Name = "Auto approve", FromState = review, CustomTypeName = typeof(ApproveWhenReadySpec).FullName, JSONConfigurationString = "{}" };
                var workflow = storage.AddWorkflow("Inspection", new TransitionSpec[] { auto });
                // "poles" matches the StaticKey of the stub's map layer and of the feature states
                // below.
                storage.AssignWorkflowToFeatureService("poles", workflow.Id.Value);
                var project = Guid.NewGuid();
                // Both features start in Review. Only 17 carries "ready", so the evaluator should
                // move 17 and leave 18 in place, as the last assertion checks.
                storage.SetFeatureState("poles", "17", review, "alice", "ready", project, "alice", null);
                storage.SetFeatureState("poles", "18", review, "alice", "waiting", project, "alice", null);

                Ioc.Factory.Register<IInternalFieldServerService>(new FieldServerService(connectionString), true);
                Ioc.Factory.Register<IEnumerable<IFieldServerPlugin>>(new IFieldServerPlugin[] { new TestPlugin() }, true);
                // Built-in evaluators are registered first; the plugin's evaluator is added after
                // them, still before the StateMachine is created.
                AutomaticTransitionEvaluator.RegisterKnownTypes();
                AutomaticTransitionEvaluator.Register<ApproveWhenReadyEvaluator, ApproveWhenReadySpec>();

                // The storage provider is named "AdoNet"; the interval and concurrency limits are
                // passed as given.
                var config = new StateMachineConfiguration { StorageProviderName = "AdoNet", AutomaticTransitionEvaluationInterval = 1, MaxConcurrentAutoTransitions = 2 };
                // Disposing the StateMachine at the end of the using block stops it before the
                // final reads.
                using (new GARRALIA.FieldServer.StateMachine.StateMachine(config, configPath, null))
                {
                    // The timer first fires 15 seconds after start.
                    var until = DateTime.Now.AddSeconds(45);
                    // Polls every 500 ms and stops as soon as feature 17 is approved. If 45
                    // seconds pass first, the loop ends and the assertions below fail.
                    while (storage.GetFeatureState("poles", "17").State.Name != "Approved" && DateTime.Now < until)
                        Thread.Sleep(500);
                }

                var approved = storage.GetFeatureState("poles", "17");
                Assert.Equal("Approved", approved.State.Name);
                // The expected user is the system name followed by the transition's Name, "Auto
                // approve".
                Assert.Equal("CWM System (transition: Auto approve)", approved.User);
                Assert.Equal("approved on poles", approved.Metadata);
                // Feature 18's metadata was "waiting", so it must still be in Review.
                Assert.Equal("Review", storage.GetFeatureState("poles", "18").State.Name);
            }
            finally
            {
                storage.Dispose();
                File.Delete(configPath);
            }
        }
    }
}
