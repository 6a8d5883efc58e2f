/*
 * Holds one flattened row that pairs a feature with its current state, bundle, workflow and team
 * names, and turns it into two other shapes. ToTempFeature produces a CURRENT_TEMP_FEATURE for
 * temporary storage, and Convert builds the FeatureState domain object with a nested State. Both
 * methods only read this row, so they can be called in any order and any number of times.
 */
using System;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// Read-only row shape of a feature joined with its current state, bundle, workflow and teams.
    /// </summary>
    public class CURRENT_FEATURE
    {
        public Guid? FEATURE_ID { get; set; }
        public string PK_ID { get; set; }
        public string TRACKED_FEATURE_NAME { get; set; }
        /// <summary>
        /// Identifier of the feature-state record, which becomes FeatureState.Id in Convert;
        /// FEATURE_ID is a separate column that Convert does not read.
        /// </summary>
        public Guid? ID { get; set; }
        public DateTime TIMESTAMP { get; set; }
        public DateTime? MERGE_DATE { get; set; }
        public string OWNER { get; set; }
        public string USER_NAME { get; set; }
        public string METADATA { get; set; }
        public Guid? PROJECTID { get; set; }
        public Guid? BUNDLE_ID { get; set; }
        public Guid? STATE_ID { get; set; }
        public string BUNDLE_NAME { get; set; }
        public string STATE_NAME { get; set; }
        public string WORKFLOW_NAME { get; set; }
        /// <summary>
        /// Comma-separated team names; Convert strips commas only from both ends, so
        /// ",TeamA,TeamB," becomes "TeamA,TeamB", a value of only commas becomes an empty string,
        /// and null or empty yields null.
        /// </summary>
        public string TEAM_NAMES { get; set; }

        /// <summary>
        /// Copies every column for temp storage; ID becomes FEATURESTATE_ID because FEATURE_ID is
        /// the temp record's key.
        /// </summary>
        public CURRENT_TEMP_FEATURE ToTempFeature()
        {
            var feat = new CURRENT_TEMP_FEATURE
            {
                FEATURE_ID = this.FEATURE_ID,
                PK_ID = this.PK_ID,
                TRACKED_FEATURE_NAME = this.TRACKED_FEATURE_NAME,
                FEATURESTATE_ID = this.ID,
                TIMESTAMP = this.TIMESTAMP,
                MERGE_DATE = this.MERGE_DATE,
                OWNER = this.OWNER,
                USER_NAME = this.USER_NAME,
                METADATA = this.METADATA,
                PROJECTID = this.PROJECTID,
                BUNDLE_ID = this.BUNDLE_ID,
                STATE_ID = this.STATE_ID,
                BUNDLE_NAME = this.BUNDLE_NAME,
                STATE_NAME = this.STATE_NAME,
                WORKFLOW_NAME = this.WORKFLOW_NAME,
                TEAM_NAMES = this.TEAM_NAMES,
            };
            return feat;
        }

        /// <summary>
        /// Throws InvalidOperationException when ID or PROJECTID is null, so only rows with a state
        /// record may be converted.
        /// </summary>
        public FeatureState Convert()
        {
            // A State object is always created, even when STATE_ID and STATE_NAME are null, and a
            // missing MERGE_DATE becomes DateTime.MinValue, so an unmerged feature carries that
            // sentinel rather than null.
            var feature = new FeatureState
            {
                Id = this.ID.Value,
                OID = this.PK_ID,
                State = new State
                {
                    Id = this.STATE_ID,
                    Name = this.STATE_NAME
                },
                FeatureServiceIdentifier = this.TRACKED_FEATURE_NAME,
                Timestamp = this.TIMESTAMP,
                Owner = this.OWNER,
                User = this.USER_NAME,
                Metadata = this.METADATA,
                ProjectId = this.PROJECTID.Value,
                MergeDate = this.MERGE_DATE.HasValue ? this.MERGE_DATE.Value : DateTime.MinValue,
                BundleId = this.BUNDLE_ID,
                SerializedTeamInfo = String.IsNullOrEmpty(this.TEAM_NAMES) ? null : this.TEAM_NAMES.Trim(new char[] { ',' }),
            };
            return feature;
        }
    }
}
