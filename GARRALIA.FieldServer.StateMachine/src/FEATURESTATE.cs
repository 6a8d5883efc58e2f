using System;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// One row of a feature's state history (CP_FEATURESTATE); the newest row by TIMESTAMP is the
    /// feature's current state.
    /// </summary>
    public class FEATURESTATE
    {
        public Guid ID { get; set; }
        public Guid FEATURE_ID { get; set; }
        public DateTime TIMESTAMP { get; set; }
        public string USER_NAME { get; set; }
        public string METADATA { get; set; }
        public Guid? PROJECTID { get; set; }
        public string OWNER { get; set; }
        public Guid? BUNDLE_ID { get; set; }
        public Guid STATE_ID { get; set; }
        public string TEAM_NAMES { get; set; }

        public virtual FEATURE FEATURE { get; set; }
        public virtual STATE STATE { get; set; }
        public virtual BUNDLE BUNDLE { get; set; }

        /// <summary>
        /// A new history row for the feature (created when it is not tracked yet) in the given
        /// state, found by id or else by name.
        /// </summary>
        public static FEATURESTATE CreateFrom(FeatureState featureState, AdoStateMachineStorageContainer context)
        {
            var state = featureState.State;
            var stateName = state.Name == null ? null : state.Name.ToLower();
            var dbState = context.States.FirstOrDefault(it => it.ID == state.Id)
                ?? context.States.FirstOrDefault(it => it.NAME.ToLower() == stateName);
            if (dbState == null)
                throw new InvalidOperationException("State not found: " + state.Name);
            return new FEATURESTATE
            {
                ID = featureState.Id == Guid.Empty ? Guid.NewGuid() : featureState.Id,
                FEATURE = FEATURE.GetOrCreateIfNotExists(featureState.FeatureServiceIdentifier, featureState.OID, context),
                TIMESTAMP = featureState.Timestamp,
                USER_NAME = featureState.User,
                METADATA = featureState.Metadata,
                PROJECTID = featureState.ProjectId,
                OWNER = featureState.Owner,
                BUNDLE_ID = featureState.BundleId,
                STATE_ID = dbState.ID,
                STATE = dbState
            };
        }

        /// <summary>
        /// The row as a FeatureState; with withProcessingNoteFlag the context is asked whether the
        /// feature has a processing note that is not deleted.
        /// </summary>
        public FeatureState Convert(AdoStateMachineStorageContainer context, bool withProcessingNoteFlag = false)
        {
            var team = FEATURE.TEAM != null && !string.IsNullOrEmpty(FEATURE.TEAM.TEAM_NAMES) ? FEATURE.TEAM.TEAM_NAMES : TEAM_NAMES;
            var result = new FeatureState
            {
                Id = ID,
                FeatureServiceIdentifier = FEATURE.FEATURESPEC.NAME,
                OID = FEATURE.PK_ID,
                State = STATE.Convert(),
                Timestamp = TIMESTAMP,
                Metadata = METADATA,
                User = USER_NAME,
                ProjectId = PROJECTID ?? Guid.Empty,
                Owner = OWNER,
                BundleId = BUNDLE_ID,
                BundleType = BUNDLE != null ? BUNDLE.BUNDLE_NAME : null,
                SerializedTeamInfo = string.IsNullOrEmpty(team) ? null : team.Trim(','),
            };
            if (withProcessingNoteFlag)
            {
                var featureId = FEATURE_ID;
                result.HasProcessingNote = context.ProcessingNotes.Any(n => n.FEATURE_ID == featureId && n.DELETED_DATE == null);
            }
            return result;
        }
    }
}
