/*
 * Data contract for one bundle: id, type, its FeatureState list, timestamp and merge date, user,
 * owner, team text and a processing-note flag. Features stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class Bundle
    {
        [DataMember]
        public string BundleId { get; set; }
        [DataMember]
        public string BundleType { get; set; }
        [DataMember]
        public List<FeatureState> Features { get; set; }
        [DataMember]
        public DateTime TimeStamp { get; set; }
        [DataMember]
        public DateTime MergeDate { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public string TeamInfo { get; set; }
        [DataMember]
        public bool HasProcessingNote { get; set; }
    }
}
