/*
 * Declares the storage operations the state machine relies on: configuration, the catalogue of
 * states and workflows, the workflow linked to each feature service, current state and history of
 * individual features, processing notes, team and bundle records, and permission-filtered queries.
 * Features are addressed throughout by a feature-service string plus an oid string. The query
 * members share one block of permission parameters: an owner, team names, flags for all teams and
 * for features outside teams, global state names and a map of workflow states. A caller therefore
 * passes the same permission context to each query.
 */
using System;
using System.Collections.Generic;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

namespace GARRALIA.FieldServer.StateMachine
{
    public interface IStateMachineStorage
    {
        /// <summary>
        /// Configuration arrives as plain string key/value pairs, and IsValidConfiguration reports
        /// whether the implementation considers them usable.
        /// </summary>
        void Configure(Dictionary<string, string> configurationAttributes);
        bool IsValidConfiguration { get; }

        IEnumerable<State> GetStates();
        // this returns a state object if successful
        State AddState(string name, bool ownerCanEdit = false);
        void RemoveState(Guid id);
        // update the state, the identifying key is state.ID
        State UpdateState(State state);

        IEnumerable<Workflow> GetWorkflows();
        Workflow AddWorkflow(string name, IEnumerable<TransitionSpec> transitions);
        void RemoveWorkflow(Guid id);
        Workflow UpdateWorkflow(Workflow workflow);


        Workflow GetWorkflowForFeatureService(string featureServiceIdentifier);
        void AssignWorkflowToFeatureService(string featureServiceIdentifier, Guid workflowId);
        void UnAssignWorkflowForFeatureService(string featureServiceIdentifier);
        IEnumerable<String> GetTrackedFeatureServices();

        /// <summary>
        /// Returns the distinct values for each requested column under the given permission
        /// context, keyed by column name.
        /// </summary>
        Dictionary<string, List<object>> QueryUniqueFeatureValues(IEnumerable<string> columns,
            string permissionOwner, string[] permissionTeams, bool permissionAllTeams,
            bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates);

        /// <summary>
        /// Single-column variant narrowed by likeValue, which is typed as object rather than
        /// string; the distinct values come back as one flat list.
        /// </summary>
        List<object> QueryUniqueFeatureValues(string column, object likeValue,
            string permissionOwner, string[] permissionTeams, bool permissionAllTeams,
            bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates);

        // history of a feature
        IEnumerable<FeatureState> QueryFeatureStates(string featureServiceIdentifier, string username, Guid? stateId,
            string oid, DateTime? fromTime, DateTime? toTime, string owner, string team);

        /// <summary>
        /// Combines include filters, range filters, exclude filters and an explicit feature set
        /// with a free-text basicSearch. It then applies the permission context, one order-by
        /// string holding both column and direction, and paging by page and pageSize.
        /// QueryBundlesWithPermission takes identical arguments but returns bundles.
        /// </summary>
        FeatureResultSet QueryFeatureStatesWithPermission(IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters, MultiValueFilter features,
            string basicSearch, string permissionOwner, string[] permissionTeams, bool permissionAllTeams,
            bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates,
            string orderByColumnAndDirection, int page, int pageSize);

        BundleResultSet QueryBundlesWithPermission(IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters, MultiValueFilter features,
            string basicSearch, string permissionOwner, string[] permissionTeams, bool permissionAllTeams,
            bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates,
            string orderByColumnAndDirection, int page, int pageSize);

        // current state of the feature, oids can be null
        IEnumerable<FeatureState> GetFeatureStates(string featureServiceIdentifier, string[] oids);
        /// <summary>
        /// Takes the acting user, free-text change info, a project id, an owner and an optional
        /// bundle id along with the target state, and returns the resulting FeatureState.
        /// </summary>
        FeatureState SetFeatureState(string featureServiceIdentifier, string oid, State toState, string username, string stateChangeInfo, Guid projectId, string owner, Guid? bundleId);
        FeatureState GetFeatureState(string featureServiceIdentifier, string oid);
        IEnumerable<FeatureState> GetHistory(string featureServiceIdentifier, string oid);

        /// <summary>
        /// Three note views: active notes, deleted notes and all of them; EditProcessingNote and
        /// DeleteProcessingNote take the note object rather than an id.
        /// </summary>
        IEnumerable<ProcessingNote> GetProcessingNotes(string featureServiceIdentifier, string oid);
        IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string featureServiceIdentifier, string oid);
        IEnumerable<ProcessingNote> GetAllProcessingNotes(string featureServiceIdentifier, string oid);
        ProcessingNote AddProcessingNote(string featureServiceIdentifier, string oid, string createdBy, string note);
        ProcessingNote EditProcessingNote(ProcessingNote note);
        void DeleteProcessingNote(ProcessingNote note);

        /// <summary>
        /// Teams can be set per feature from a list of names, or AddFeaturesToTeam can put many
        /// oids into one team at once.
        /// </summary>
        void SetTeamsForFeature(string featureServiceIdentifier, string oid, IEnumerable<string> teams);

        void AddFeaturesToTeam(string featureServiceIdentifier, string[] oids, string team);

        IEnumerable<FeatureState> GetFeaturesInTeam(string team);

        /// <summary>
        /// These two members name their service parameter staticKey, the name FEATURESPEC uses for
        /// its NAME lookup, where neighbouring members say featureServiceIdentifier.
        /// </summary>
        IEnumerable<string> GetTeamsForFeature(string staticKey, string oid);


        void ClearTeamAssignments(string staticKey, string[] oids);

        /// <summary>
        /// Bundle records pair a Guid with a name that GetBundleName reads back.
        /// </summary>
        void CreateOrUpdateBundleRecord(Guid bundleId, string bundleName);
        void RemoveBundleRecord(Guid bundleId);
        string GetBundleName(Guid bundleId);

        void RebuildFeatureDataTable();
    }
}
