using System.Collections.Generic;
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// The No Team Manager functionally turns off TM so all features within the system
    /// are able to be used. There are no ‘teams’ which just means all features can be 
    /// viewed and edited by any FS user. 
    /// </summary>
    public class NoTeamManager : TeamManagerBase
    {
        public NoTeamManager(IInternalStateMachineService stateMachine) : base(stateMachine)
        {
        }

        /// <summary>
        /// Null rather than an empty set; nothing here reads it, because membership is answered
        /// directly below.
        /// </summary>
        protected override HashSet<string> QueryOIDSForTeamLayer(string staticKey, string team)
        {
            return null;
        }

        /// <summary>
        /// Every feature counts as team-owned, so team checks never deny anything in this mode.
        /// </summary>
        public override bool IsFeatureInAnyTeam(string staticKey, string oid)
        {
            return true;
        }

        public override bool IsFeatureInTeam(string staticKey, string oid, string team)
        {
            return true;
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Nothing to refresh, since membership is never cached.
        /// </summary>
        protected override void RefreshTeamFeatures(IEnumerable<FeatureService> featureServices, IEnumerable<string> teams)
        {
        }

        /// <summary>
        /// An empty list means no named teams, even though IsFeatureInTeam reports true for any
        /// team.
        /// </summary>
        public override List<string> QueryTeamsForFeature(string staticKey, string oid)
        {
            return new List<string>();
        }
    }
}
