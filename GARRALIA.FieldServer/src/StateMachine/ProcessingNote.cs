/*
 * Data contract for one note on a feature, tied to it by OID and FeatureServiceId, with creation
 * and modification details. The nullable Id, LastModified and DeletedDate may be absent.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class ProcessingNote
    {
        [DataMember]
        public System.Guid? Id { get; set; }

        [DataMember]
        public string OID { get; set; }

        [DataMember]
        public string FeatureServiceId { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public DateTime? LastModified { get; set; }

        [DataMember]
        public string ModifiedBy { get; set; }

        [DataMember]
        public string CreatedBy { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime? DeletedDate { get; set; }
    }
}
