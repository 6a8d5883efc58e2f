/*
 * Stores the row that CURRENT_FEATURE.ToTempFeature fills and turns it into a FeatureState with
 * the same column-by-column mapping. Because FEATURE_ID serves as the entity key here, the state
 * record identifier sits in FEATURESTATE_ID rather than in ID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// Temporary copy of a current feature row, keyed on FEATURE_ID for Entity Framework.
    /// </summary>
    public class CURRENT_TEMP_FEATURE
    {
        /// <summary>
        /// The Key attribute from System.ComponentModel.DataAnnotations makes this nullable Guid
        /// the primary key, so each stored row needs a distinct FEATURE_ID.
        /// </summary>
        [Key]
        public Guid? FEATURE_ID { get; set; }
        public string PK_ID { get; set; }
        public string TRACKED_FEATURE_NAME { get; set; }
        /// <summary>
        /// Carries CURRENT_FEATURE.ID; Convert reads it with .Value to fill FeatureState.Id.
        /// </summary>
        public Guid? FEATURESTATE_ID { get; set; }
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
        public string TEAM_NAMES { get; set; }

        /// <summary>
        /// Same mapping as CURRENT_FEATURE.Convert; a null FEATURESTATE_ID or PROJECTID throws
        /// InvalidOperationException.
        /// </summary>
        public FeatureState Convert()
        {
            // The nested State is built even when STATE_ID is null, a null MERGE_DATE maps to
            // DateTime.MinValue, and only leading and trailing commas are trimmed from TEAM_NAMES.
            var feature = new FeatureState
            {
                Id = this.FEATURESTATE_ID.Value,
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
