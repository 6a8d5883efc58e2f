/*
 * Storage row for a saved query set, keyed by ID, holding the user name, set type, config, name,
 * metadata, entry date and a completion flag.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace GARRALIA.FieldServer.StateMachine
{
    public class QUERY_SET
    {
        [Key]
        public System.Guid ID { get; set; }
        public Nullable<System.DateTime> DATE_ENTERED { get; set; }
        public string USER_NAME { get; set; }
        public string SET_TYPE { get; set; }
        public string CONFIG { get; set; }
        public bool IS_COMPLETE { get; set; }
        public string SET_NAME { get; set; }
        public string METADATA { get; set; }
    }
}
