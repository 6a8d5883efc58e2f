/*
 * Defines the WCF service contract for the state service. It covers server info and configuration,
 * states and workflows, workflow assignment to feature services, and paged, filtered queries over
 * feature states and bundles. It also handles state changes, ownership and permission checks,
 * saved queries and custom filters, batch transitions, processing notes and admin rebuilds. Every
 * operation declares FieldServerFault as its fault contract, so a service can send that type to
 * clients as a typed fault. Most operations take a token string first, while
 * IInternalStateMachineService exposes matching members without it.
 */
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using System;
using System.Collections.Generic;
using System.ServiceModel;


namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Service contract of the WCF STATE Service
    /// </summary>
    [ServiceContract(Namespace = "http://services.vendor.example/")]
    public interface IStateMachineService
    {
        // Methods of the WCF STATE Service

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ServerInfo GetServerInfo();
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        StateMachineConfiguration GetConfiguration(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        StateMachine.State[] GetStates(string token);
        /// <summary>
        /// Unlike its neighbours, this takes only the state name and no token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        State GetState(string name);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        State GetStateById(string token, Guid id);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        State AddState(string token, string name, bool ownerCanEdit);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        State UpdateState(string token, State state);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void RemoveState(string token, Guid id);

        /// <summary>
        /// GetWorkflows takes no token, while the workflow operations below it do.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<Workflow> GetWorkflows();
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow AddWorkflow(string token, string name, IEnumerable<TransitionSpec> transitions);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow ImportWorkflow(string token, Workflow workflow);
        /// <summary>
        /// workflowIdToOverwrite names the existing workflow and newWorkflow carries the
        /// replacement; ImportWorkflow, by contrast, takes a workflow and no target id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow OverwriteWorkflow(string token, Guid workflowIdToOverwrite, Workflow newWorkflow);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void RemoveWorkflow(string token, Guid id);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow UpdateWorkflow(string token, Workflow workflow);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void AssignWorkflowToFeatureService(string token, Guid featureService, Guid workflowId);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void UnAssignWorkflowForFeatureService(string token, Guid featureService);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<string> GetTrackedFeatureServices(string token);
        /// <summary>
        /// The two lookups identify the feature service differently: one by Guid, the other by a
        /// static key string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow GetWorkflowForFeatureServiceByGuid(string token, Guid featureService);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Workflow GetWorkflowForFeatureService(string token, string staticKey);

        /// <summary>
        /// Both paged queries take the same arguments: match filters, range filters, exclusions, a
        /// multi-value feature filter, free-text search, an archive switch, an ordering string
        /// holding column and direction, and page and pageSize. Only the result type differs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FeatureResultSet QueryFeatureStatesWithPermission(
            string token,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues,
            MultiValueFilter features,
            string basicSearch,
            bool includeArchive,
            string orderByColumnAndDirection,
            int page,
            int pageSize);

        /// <summary>
        /// Same parameter list as QueryFeatureStatesWithPermission, but returns bundles instead of
        /// feature states.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        BundleResultSet QueryBundlesWithPermission(
            string token,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues,
            MultiValueFilter features,
            string basicSearch,
            bool includeArchive,
            string orderByColumnAndDirection,
            int page,
            int pageSize);

        /// <summary>
        /// Values come back typed as object, so each runtime type must be one the WCF data contract
        /// serializer can resolve; the List&lt;object&gt; results below follow the same rule.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Dictionary<string, List<object>> QueryUniqueBrowseFeatureValues(string token, IEnumerable<string> columns);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        List<object> QueryUniqueBrowseFeatureValuesLike(string token, string column, Object likeValue);
        /// <summary>
        /// Takes the query filter set for a single column, without includeArchive, ordering or
        /// paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        List<object> QueryUniqueBrowseFeatureValuesWithFilters(
            string token,
            string column,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters,
            MultiValueFilter multiColumnFilter,
            string basicSearch);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<FeatureState> GetBundledFeatureStates(string token, FeatureState featureState);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void CleanUpOldFeatures(string token);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        string GetFeatureHyperlink(string token, string staticKey, string oid);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<FeatureState> GetFeatureStates(string token, Guid featureService, string[] oids);
        /// <summary>
        /// featureService is a string here, while ChangeOwner and GetFeatureStates take a Guid. The
        /// false default for includeBundledFeatures is filled in by the C# compiler only at call
        /// sites that use this interface type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FeatureState SetFeatureState(string token, string featureService, string oid, State toState,
            string stateChangeInfo, Guid previousStateId, bool includeBundledFeatures = false);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FeatureState ChangeOwner(string token, Guid featureService, string oid, string newOwner);
        /// <summary>
        /// Takes the current FeatureState together with the feature service static key and oid, and
        /// returns elements typed ManualTransitionSpec.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<ManualTransitionSpec> GetAllowedTransitions(string token, FeatureState fromState,
            string featureServiceStaticKey, string oid);

        /// <summary>
        /// Both permission checks key the feature by static key and oid and return a plain bool.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        bool CanEditFeature(string token, string featureServiceStaticKey, string oid);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        bool CanViewFeature(string token, string featureServiceStaticKey, string oid);

        #region Deprecated methods, still here in case someone is using an API method
        /// <summary>
        /// GetFeatureState keys the feature service by string, while GetHistory below keys it by
        /// Guid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        FeatureState GetFeatureState(string token, string featureServiceId, string oid);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<FeatureState> GetHistory(string token, Guid featureService, string oid);

        /// <summary>
        /// bundleId is nullable, so callers may pass null for it, while projectId is always
        /// required.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void InitializeFeature(string token, string staticKey, string oid, State state, string metadata, Guid projectId, Guid? bundleId);

        /// <summary>
        /// Pre-initialize states for features to help
        /// with 2-way sync.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void InitializeStatesForProject(Guid projectId, string ownerUsername, string token);
        #endregion

        /// <summary>
        /// Takes the same filters as the paged queries but no ordering or paging, and returns a
        /// Guid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Guid SaveFeatureQuery(string token, IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeValues, MultiValueFilter multiColumnFilter, string basicSearch, bool includeArchive);

        /// <summary>
        /// features maps each string key to an array of strings; UserHasCustomFilterSet and
        /// ClearCustomFilter below take only the token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void SaveCustomFilter(string token, IDictionary<string, string[]> features);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        bool UserHasCustomFilterSet(string token);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void ClearCustomFilter(string token);

        /// <summary>
        /// Takes a Guid querySetId and returns another Guid, the same return shape as
        /// SaveFeatureQuery and the rebuild operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Guid StartBatchTransition(string token, Guid querySetId, State ToState, string commitMessage);

        /// <summary>
        /// Takes no token, only a MapViewer.FeatureService, and matches the internal interface
        /// member of the same name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        string GetFeatureServiceIdentifier(MapViewer.FeatureService featureService);

        /// <summary>
        /// The three note queries share a string featureServiceId and oid as their key, whereas
        /// GetFeatureStates uses a Guid for the feature service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<ProcessingNote> GetProcessingNotes(string token, string featureServiceId, string oid);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<ProcessingNote> GetAllProcessingNotes(string token, string featureServiceId, string oid);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string token, string featureServiceId, string oid);
        /// <summary>
        /// No user name is passed here; the internal AddProcessingNote receives user explicitly
        /// instead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ProcessingNote AddProcessingNote(string token, string featureServiceId, string oid, string note);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        ProcessingNote EditProcessingNote(string token, ProcessingNote note);
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        void DeleteProcessingNote(string token, ProcessingNote note);

        /// <summary>
        /// Both rebuilds take an adminToken rather than a plain token and return a Guid rather than
        /// a completion result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Guid RebuildCurrentFeatures(string adminToken);

        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        Guid RebuildTeamPermissions(string adminToken);

        /// <summary>
        /// Like GetServerInfo, this needs no token and takes no arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FieldServerFault))]
        string ValidateConnection();
    }
}
