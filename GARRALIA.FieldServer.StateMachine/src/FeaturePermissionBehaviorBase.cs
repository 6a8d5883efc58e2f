/*
 * Base class for the per-feature view and edit permission rules. The constructor picks a team
 * manager from the map viewer's team configuration type, registers it in the factory under
 * TeamManagerBase, and initializes it at once when asked. UserHasTeamPermissionForFeature uses
 * that manager's cached team list to check the token user's team permissions, and
 * FeatureInAnyTeams asks it about membership. Subclasses supply the CanViewFeature and
 * CanEditFeature decisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    public abstract class FeaturePermissionBehaviorBase
    {
        protected IInternalStateMachineService _stateMachine;

        public TeamManagerBase TeamManager;

        /// <summary>
        /// These field initializers run before the constructor body, so the constructor can read
        /// the map viewer configuration.
        /// </summary>
        protected IInternalFieldServerService _fieldServer = Factory.GetOrCreate<IInternalFieldServerService>();
        protected IUserManagementService _userManager = Factory.GetOrCreate<IUserManagementService>();

        public abstract bool CanViewFeature(string token, string featureServiceStaticKey, string oid);
        public abstract bool CanEditFeature(string token, string featureServiceStaticKey, string oid);

        public FeaturePermissionBehaviorBase(IInternalStateMachineService stateMachine, bool doScan)
        {
            _stateMachine = stateMachine;
            var mapViewerConfig = _fieldServer.GetMapViewerConfiguration();
            // Without a team config, TeamManager stays null and nothing is registered.
            // UserHasTeamPermissionForFeature returns true in that case before it touches the
            // manager.
            if (mapViewerConfig.TeamConfig != null)
            {
                switch (mapViewerConfig.TeamConfig.Type)
                {
                    case TeamConfigType.Disabled:
                        TeamManager = new NoTeamManager(stateMachine);
                        break;
                    case TeamConfigType.Boundary:
                        TeamManager = new BoundaryTeamManager(stateMachine);
                        break;
                    case TeamConfigType.Attribute:
                        TeamManager = new AttributeTeamManager(stateMachine);
                        break;
                }
                Factory.Register<TeamManagerBase>(TeamManager, true);

                // When doScan is false, Initialize is not called here, so the polygon scan and
                // cache build are left to later code.
                if (doScan)
                {
                    TeamManager.Initialize();
                }
            }
        }

        public bool ViewEditDataEnabled(string featureServiceStaticKey)
        {
            var featureService = _fieldServer.GetFeatureService(featureServiceStaticKey);
            var mviewConfig = _fieldServer.GetMapViewerConfiguration();
            // The first dynamic map with a layer whose static key matches exactly is the one used.
            var dynaMap = mviewConfig.DynamicMaps.FirstOrDefault(dm => dm.MapLayers.Any(fs => fs.StaticKey == featureServiceStaticKey));

            if (dynaMap == null || featureService == null)
            {
                // The feature was not found in a recognizable dynamic map.
                return false;
            }
            // Both the map's identify setting and the service's identify flag must be on.
            if (dynaMap.ReturnIdentifyResults && featureService.IdentifyEnabled)
            {
                return true;
            }
            return false;
        }

        public bool UserHasTeamPermissionForFeature(string token, string featureStaticKey, string featureOid)
        {
            var config = _fieldServer.GetMapViewerConfiguration();
            var teamConfig = config.TeamConfig;
            var layer = config.FeatureServices.FirstOrDefault(it => it.StaticKey == featureStaticKey);
            // When TrackedFeaturesOnly is set, layers without state tracking skip the team checks
            // entirely.
            if (teamConfig != null && teamConfig.TrackedFeaturesOnly && !layer.EnableStateTracking)
            {
                return true;
            }
            if (teamConfig == null || teamConfig.Type == TeamConfigType.Disabled)
            {
                return true;
            }
            // A feature in one or more teams passes if the user has the all-teams permission or
            // permission for any one of its teams. Example: teams [East, West] with only West
            // granted gives true. A feature in no team needs the separate no-team permission.
            var teamNames = TeamManager.GetCachedTeamsForFeature(featureStaticKey, featureOid);
            if (teamNames.Count > 0)
            {
                var token_usr_has_all_team_perm = _userManager.TokenUserHasPermission(token, FieldServerPermissions.GetAllTeamsPermissionName());
                var token_usr_has_permission_for_teams = teamNames.Where(it => _userManager.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(it))).FirstOrDefault() != null;

                return token_usr_has_all_team_perm || token_usr_has_permission_for_teams;
            }
            return _userManager.TokenUserHasPermission(token, FieldServerPermissions.GetNoTeamPermissionName());
        }
        public bool FeatureInAnyTeams(string featureStaticKey, string featureOid, IEnumerable<string> teams)
        {
            // Any stops at the first team that reports the feature as a member.
            var inTeam = teams.Any(team => TeamManager.IsFeatureInTeam(featureStaticKey, featureOid, team));
            return inTeam;
        }
    }
}
