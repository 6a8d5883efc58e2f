/*
 * Declares the in-process state service operations: states, workflows and their assignment to
 * feature services, feature states with history, processing notes, bundle caching, team setup and
 * rebuilds. It mirrors most of the WCF contract in IStateMachineService, but no member here takes
 * a token. Feature services are sometimes identified by Guid and sometimes by a string such as a
 * static key, and the two ForceSetFeatureState overloads accept either form.
 */
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using System;
using System.Collections.Generic;

namespace GARRALIA.FieldServer
{
    public interface IInternalStateMachineService
    {
        State[] GetStates();
        State GetState(string name);
        State GetStateById(Guid id);
        State AddState(string name, bool ownerCanEdit);
        State UpdateState(State state);
        void RemoveState(Guid id);

        IEnumerable<Workflow> GetWorkflows();
        Workflow AddWorkflow(string name, IEnumerable<TransitionSpec> transitions);
        Workflow ImportWorkflow(Workflow workflow);
        Workflow OverwriteWorkflow(Guid workflowIdToOverwrite, Workflow newWorkflow);
        void RemoveWorkflow(Guid id);
        Workflow UpdateWorkflow(Workflow workflow);
        void AssignWorkflowToFeatureService(Guid featureService, Guid workflowId);
        void UnAssignWorkflowForFeatureService(Guid featureService);
        IEnumerable<string> GetTrackedFeatureServices();
        Workflow GetWorkflowForFeatureServiceByGuid(Guid featureService);
        Workflow GetWorkflowForFeatureService(string staticKey);

        IEnumerable<FeatureState> GetBundledFeatureStates(FeatureState featureState);
        IEnumerable<FeatureState> GetFeatureStates(Guid featureService, string[] oids);

        /// <summary>
        /// Should only be used to correct the blocked feature state
        /// </summary>
        FeatureState ForceSetFeatureState(Guid featureService, string oid, State toState, string stateChangeInfo, Guid projectId);
        /// <summary>
        /// Overload that names the feature service by string instead of Guid; the remaining
        /// parameters match the Guid overload one for one.
        /// </summary>
        FeatureState ForceSetFeatureState(string featureService, string oid, State toState, string stateChangeInfo, Guid projectId);

        FeatureState GetFeatureState(string featureServiceId, string oid);
        IEnumerable<FeatureState> GetHistory(Guid featureService, string oid);
        string GetFeatureServiceIdentifier(MapViewer.FeatureService featureService);
        /// <summary>
        /// GetProcessingNotes, GetAllProcessingNotes and GetDeletedProcessingNotes share one key, a
        /// string featureServiceId plus oid, and differ only in which set of notes they return.
        /// </summary>
        IEnumerable<ProcessingNote> GetProcessingNotes(string featureServiceId, string oid);
        IEnumerable<ProcessingNote> GetAllProcessingNotes(string featureServiceId, string oid);
        IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string featureServiceId, string oid);
        /// <summary>
        /// The author of a note is passed explicitly as user, whereas the WCF AddProcessingNote
        /// takes a token instead.
        /// </summary>
        ProcessingNote AddProcessingNote(string user, string featureServiceId, string oid, string note);
        ProcessingNote EditProcessingNote(ProcessingNote note);
        void DeleteProcessingNote(ProcessingNote note);

        void UpdateBundleCache(Guid? bundleId, bool rebuild);
        string GetFeatureHyperlink(string staticKey, string oid);

        void InitializeTeams(bool doScan);

        /// <summary>
        /// Both rebuilds take no arguments and return a Guid, like their WCF counterparts, which
        /// add an adminToken.
        /// </summary>
        Guid RebuildCurrentFeatures();
        Guid RebuildTeamPermissions();
    }
}
