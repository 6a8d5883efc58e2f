using System.Linq;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// This permission behavior supports StandaloneFieldServer's edit and view stacks.
    /// </summary>
    public class StandaloneFieldServerPermissionBehavior : FeaturePermissionBehaviorBase
    {
        /// <summary>
        /// doScan is only handed on to the base class; this class never reads it.
        /// </summary>
        public StandaloneFieldServerPermissionBehavior(IInternalStateMachineService stateMachine, bool doScan) : base(stateMachine, doScan)
        {
        }

        /// <summary>
        /// User can view a given feature by having user permission token and various permission checks 
        /// 
        /// 1. This feature service has view or edit data permission enabled
        /// 2. The user has permission to this feature as part of any team (including “No Team” if we're using team management)
        /// AND      
        ///   a. The user can edit the feature
        ///       OR
        ///   b. The dynamic map holding this feature's layer grants the user a ‘ViewAttributes’ or ‘EditAttributes’ permission
        /// </summary>
        public override bool CanViewFeature(string token, string featureServiceStaticKey, string oid)
        {
            if (!ViewEditDataEnabled(featureServiceStaticKey))
                return false;

            // The team check runs before the edit check, so a user outside the feature's teams is
            // refused even if they hold map edit rights.
            if (!UserHasTeamPermissionForFeature(token, featureServiceStaticKey, oid))
                return false;

            // Edit rights imply view rights, so this short-circuits the map lookup; it repeats the
            // service and team checks already done above.
            if (CanEditFeature(token, featureServiceStaticKey, oid))
                return true;

            // The first dynamic map with a layer of this static key decides the permission names,
            // so a service shared by several maps is judged by that one alone.
            var dynamicMap = _fieldServer.GetMapViewerConfiguration()
                .DynamicMaps.FirstOrDefault(dm => dm.MapLayers.Any(fs => fs.StaticKey == featureServiceStaticKey));
            // A feature service with no containing dynamic map is treated as a configuration
            // error, not as a denial.
            if (dynamicMap == null)
                throw new UnexpectedException("Expected to find Dynamic Map from Feature Service, but couldn't find it.");

            var viewPermissionName = FieldServerPermissions.GetMapServiceAttributesPermissionName(dynamicMap, EsriServicePermission.ViewAttributes);
            var editPermissionName = FieldServerPermissions.GetMapServiceAttributesPermissionName(dynamicMap, EsriServicePermission.EditAttributes);

            // Either attribute permission on the map is enough to view.
            return _userManager.TokenUserHasPermission(token, viewPermissionName) ||
                   _userManager.TokenUserHasPermission(token, editPermissionName);
        }

        /// <summary>
        /// Same checks as CanViewFeature, but the user must have the edit permission on the dynamic map.
        /// </summary>
        public override bool CanEditFeature(string token, string featureServiceStaticKey, string oid)
        {
            if (!ViewEditDataEnabled(featureServiceStaticKey))
                return false;

            if (!UserHasTeamPermissionForFeature(token, featureServiceStaticKey, oid))
                return false;

            // Same lookup as in CanViewFeature; both must pick the same map or view and edit could
            // disagree.
            var dynamicMap = _fieldServer.GetMapViewerConfiguration()
                .DynamicMaps.FirstOrDefault(dm => dm.MapLayers.Any(fs => fs.StaticKey == featureServiceStaticKey));
            if (dynamicMap == null)
                throw new UnexpectedException("Expected to find Dynamic Map from Feature Service, but couldn't find it.");

            var editPermissionName = FieldServerPermissions.GetMapServiceAttributesPermissionName(dynamicMap, EsriServicePermission.EditAttributes);

            return _userManager.TokenUserHasPermission(token, editPermissionName);
        }
    }
}
