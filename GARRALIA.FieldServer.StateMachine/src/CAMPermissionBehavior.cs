/*
 * Decides whether the user behind a token may view or edit a feature of a feature service. Both
 * checks first require view/edit to be enabled for the service and the user to pass the team
 * check. They then load the feature's stored state and the service's workflow. With no stored
 * state, access comes from attribute permissions on the dynamic map that has the service as a
 * layer. With a stored state, the checks try ownership, then workflow-and-state permissions, then
 * state-only permissions, in that order. The static delegates wrap the same permission-name
 * builders.
 */
using GARRALIA.FieldServer.Exceptions;
using System.Linq;
using System;

namespace GARRALIA.FieldServer.StateMachine
{
    public class CAMPermissionBehavior : FeaturePermissionBehaviorBase
    {
        public CAMPermissionBehavior(IInternalStateMachineService stateMachine, bool doScan)
            : base(stateMachine, doScan)
        {
        }

        public override bool CanViewFeature(string token, string featureServiceStaticKey, string oid)
        {
            if (!ViewEditDataEnabled(featureServiceStaticKey)) return false;
            if (!UserHasTeamPermissionForFeature(token, featureServiceStaticKey, oid)) return false;
            var feat = _stateMachine.GetFeatureState(featureServiceStaticKey, oid);
            var wflow = _stateMachine.GetWorkflowForFeatureService(featureServiceStaticKey);

            // The feature has no stored state, so map-service attribute permissions decide, and
            // either View or EditData grants viewing.
            if (feat == null)
            {
                var maps = _fieldServer.GetMapViewerConfiguration().DynamicMaps;
                var dm = maps.FirstOrDefault(map => map.MapLayers.Any(fs => fs.StaticKey == featureServiceStaticKey));
                // The service must be a layer of some dynamic map, or the check throws instead of
                // denying access.
                if (dm == null) throw new UnexpectedException("Expected to find Dynamic Map from Feature Service, but couldn't find it.");

                var p = FieldServerPermissions.GetMapServiceAttributesPermissionName(dm, EsriServicePermission.View);
                var q = FieldServerPermissions.GetMapServiceAttributesPermissionName(dm, EsriServicePermission.EditData);
                return _userManager.TokenUserHasPermission(token, p) || _userManager.TokenUserHasPermission(token, q);
            }

            var username = _userManager.GetTokenUsername(token);

            // This owner match is ordinal and case-sensitive, and it grants viewing in any state.
            if (feat.Owner.Equals(username)) return true;

            // When the service has a workflow, edit permission for the workflow and state also
            // grants viewing.
            if (wflow != null)
            {
                var p = StateMachinePermissions.GetViewPermissionName(wflow.Name, feat.State.Name);
                var q = StateMachinePermissions.GetEditPermissionName(wflow.Name, feat.State.Name);
                if (_userManager.TokenUserHasPermission(token, p) || _userManager.TokenUserHasPermission(token, q)) return true;
            }

            // The last fallback checks state permissions that do not depend on the workflow.
            var r = StateMachinePermissions.GetStateViewPermissionName(feat.State.Name);
            var s = StateMachinePermissions.GetStateViewAndEditPermissionName(feat.State.Name);
            return _userManager.TokenUserHasPermission(token, r) || _userManager.TokenUserHasPermission(token, s);
        }

        public override bool CanEditFeature(string token, string featureServiceStaticKey, string oid)
        {
            if (!ViewEditDataEnabled(featureServiceStaticKey)) return false;
            if (!UserHasTeamPermissionForFeature(token, featureServiceStaticKey, oid)) return false;
            var feat = _stateMachine.GetFeatureState(featureServiceStaticKey, oid);
            var wflow = _stateMachine.GetWorkflowForFeatureService(featureServiceStaticKey);

            // Unlike viewing, only EditData on the map service grants editing here.
            if (feat == null)
            {
                var maps = _fieldServer.GetMapViewerConfiguration().DynamicMaps;
                var dm = maps.FirstOrDefault(map => map.MapLayers.Any(fs => fs.StaticKey == featureServiceStaticKey));
                if (dm == null) throw new UnexpectedException("Expected to find Dynamic Map from Feature Service, but couldn't find it.");
                var p = FieldServerPermissions.GetMapServiceAttributesPermissionName(dm, EsriServicePermission.EditData);
                return _userManager.TokenUserHasPermission(token, p);
            }

            var username = _userManager.GetTokenUsername(token);
            // The owner may edit only when the state allows owner edits, either generally or for
            // this workflow, and the match here ignores case using the current culture.
            if (feat.State.OwnerCanEdit || feat.State.OwnerCanEditForWorkflow(wflow))
            {
                if (feat.Owner.Equals(username, StringComparison.CurrentCultureIgnoreCase)) return true;
            }

            if (wflow != null)
            {
                var q = StateMachinePermissions.GetEditPermissionName(wflow.Name, feat.State.Name);
                if (_userManager.TokenUserHasPermission(token, q)) return true;
            }

            // A state-only view permission is not enough; only the view-and-edit permission grants
            // editing.
            var s = StateMachinePermissions.GetStateViewAndEditPermissionName(feat.State.Name);
            return _userManager.TokenUserHasPermission(token, s);
        }

        protected static Func<string, string> globalStateView =
            (state) =>StateMachinePermissions.GetStateViewPermissionName(state);

        protected static Func<string, string> globalStateEdit =
            (state) => StateMachinePermissions.GetStateViewAndEditPermissionName(state);

        /// <summary>
        /// Both workflow delegates take (state, workflow) and pass the arguments to the builders in
        /// (workflow, state) order.
        /// </summary>
        protected static Func<string, string, string> workflowStateView =
            (state, workflow) => StateMachinePermissions.GetViewPermissionName(workflow, state);

        protected static Func<string, string, string> workflowStateEdit =
            (state, workflow) => StateMachinePermissions.GetEditPermissionName(workflow, state);
    }
}
