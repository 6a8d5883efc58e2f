/*
 * Builds permission-name strings for the state machine by formatting workflow, state and
 * transition names into fixed templates. For example, GetViewPermissionName("Inspection", "Open")
 * gives "CAM_VIEW_WORKFLOW__Inspection__STATE__Open". Only the manual-transition name needs a
 * service call, to find which workflow holds the transition spec.
 */
using System;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
    public class StateMachinePermissions
    {
        public const string ADMINISTER = "CAM_ADMINISTRATOR";
        public const string ACCESS = "access";
        public const string SET_ANY_STATE = "CAM_SET_ANY_STATE";
        public const string EDIT_PROCESSING_NOTES = "MODIFY_DELETE_PROCESSING_NOTES";
        public const string BULK_TRANSITION = "BULK_TRANSITION";
        public const string SPATIAL_FILTER = "SPATIAL_FILTER";
        public const string CWM_METRICS = "CAM_METRICS";

        public static string GetStateViewPermissionName(string stateName)
        {
            return string.Format("CAM_VIEW_DATA_IN_STATE__{0}", stateName);
        }

        public static string GetStateViewAndEditPermissionName(string stateName)
        {
            return string.Format("CAM_VIEW_AND_EDIT_DATA_IN_STATE__{0}", stateName);
        }

        public static string GetViewPermissionName(string workflowName, string state)
        {
            return string.Format("CAM_VIEW_WORKFLOW__{0}__STATE__{1}", workflowName, state);
        }

        public static string GetEditPermissionName(string workflowName, string state)
        {
            return string.Format("CAM_EDIT_WORKFLOW__{0}__STATE__{1}", workflowName, state);
        }

        /// <summary>
        /// Uses the IoC-registered service when one is registered; otherwise it gets a client from
        /// ClientFactory.
        /// </summary>
        private static IStateMachineService getStateMachineClient()
        {
            return Ioc.Factory.IsRegistered<IStateMachineService>() ? Ioc.Factory.GetOrCreate<IStateMachineService>() : ClientFactory.GetStateMachineClient();
        }

        public static string GetTransitionSpecPermissionName(GARRALIA.FieldServer.StateMachine.TransitionSpecs.ManualTransitionSpec tSpec)
        {
            var client = getStateMachineClient();
            try
            {
                // Picks the first workflow holding a manual spec with the same Id; the spec's Name
                // is used only in the result. If no workflow matches, FirstOrDefault returns null
                // and reading Name throws, which the catch turns into a logged error and a null
                // result.
                var workflowName = client.GetWorkflows().FirstOrDefault(wf => wf.SpecializedTransitionSpecs<TransitionSpecs.ManualTransitionSpec>().Any(mTSpec => mTSpec.Id == tSpec.Id)).Name;
                return string.Format("CAM_WORKFLOW__{0}__MANUAL_TRANSITION__{1}", workflowName, tSpec.Name);
            }
            catch (Exception ex)
            {
                GARRALIA.Util.Logger.LogError("Exception in StateMachine Permissions", ex);
                return null;
            }
            finally
            {
                // Runs whether the lookup succeeded or failed, so the client is closed on every
                // path.
                ClientFactory.CloseClient(client);
            }
        }


        public static string GetStateBatchTransitionPermissionName(string state)
        {
            return string.Format("CAM_BATCH_TRANSITION_FOR_STATE__{0}", state);
        }
    }
}
