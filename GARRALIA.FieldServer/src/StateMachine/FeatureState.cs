/*
 * Holds one tracked feature's workflow record (its State, owner, bundle, merge date, teams and
 * custom values) for data-contract serialization. Team names exist in one of two forms at a time:
 * a comma-joined string for transport and a list for code. The Teams and SerializedTeamInfo
 * accessors convert between the two on demand, and whichever form was written last is the one that
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class FeatureState
    {
        private List<string> _deserializedTeams;
        private string _serializedTeamInfo;

        public static readonly string UserColumn = "USER_NAME";
        public static readonly string FeatureNameColumn = "TRACKED_FEATURE_NAME";
        public static readonly string StateColumn = "STATE_NAME";
        public static readonly string OwnerColumn = "OWNER";
        public static readonly string BundleTypeColumn = "BUNDLE_NAME";
        public static readonly string BundleIdColumn = "BUNDLE_ID";
        public static readonly string MergeDateColumn = "MERGE_DATE";
        public static readonly string TeamsColumn = "TEAM_NAMES";
        public static readonly string PrimaryKeyIdColumn = "PK_ID";

        /// <summary>
        /// DataContractSerializer does not run this constructor. After that kind of deserialization
        /// CustomValues stays null, and Teams is rebuilt lazily from SerializedTeamInfo instead.
        /// Setting Teams here means a new object serializes its teams as an empty string.
        /// </summary>
        public FeatureState()
        {
            Teams = new List<string>();
            CustomValues = new Dictionary<string, object>();
        }

        public List<string> Teams
        {
            get
            {
                // The list is parsed only once per string; for example "North,South" becomes
                // ["North","South"], and an empty string becomes a list with one empty entry.
                // Clearing the string afterward makes the list the only source, so later edits to
                // it appear in SerializedTeamInfo.
                if (_deserializedTeams == null)
                {
                    _deserializedTeams = _serializedTeamInfo != null ? _serializedTeamInfo.Split(',').ToList() : new List<string>();
                }

                _serializedTeamInfo = null;

                return _deserializedTeams;
            }
            set
            {
                _serializedTeamInfo = null;
                _deserializedTeams = value;
            }
        }

        [DataMember]
        public string SerializedTeamInfo
        {
            get
            {
                // Whenever a list exists, it is joined back with commas, so ["North","South"]
                // yields "North,South" and an empty list yields "". The raw string is returned
                // only while nothing has parsed it yet.
                return _deserializedTeams != null ? ((_deserializedTeams.Count > 0 ? _deserializedTeams.Aggregate((a, b) => a + "," + b) : "")) : _serializedTeamInfo;   
            }

            set
            {
                _serializedTeamInfo = value;
                _deserializedTeams = null;
            }
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string FeatureServiceIdentifier { get; set; }

        [DataMember]
        public string OID { get; set; }

        [DataMember]
        public State State { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string Metadata { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public DateTime MergeDate { get; set; }

        [DataMember]
        public string FeatureServiceDisplayName { get; set; }

        [DataMember]
        public string GeometryType { get; set; }

        [DataMember]
        public Guid? BundleId { get; set; }

        [DataMember]
        public string BundleType { get; set; }

        [DataMember]
        public bool HasProcessingNote { get; set; }

        [DataMember]
        public Dictionary<string, Object> CustomValues { get; set; }



        [DataMember]
        public double NumColumn_1 { get; set; }


        public string SearchResultDetails { get; set; }
    }
}
