using System;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// Membership of a tracked feature in a query set (CP_TEMP_QUERYSET_FEATURE).
    /// </summary>
    public class QUERY_SET_FEATURE
    {
        public Guid ID { get; set; }
        public Guid FEATURE_ID { get; set; }
        public Guid SET_ID { get; set; }
        public bool IS_PROCESSED { get; set; }

        public virtual QUERY_SET QUERY_SET { get; set; }
    }
}
