/*
 * One page of Bundle results with its paging values PageSize and Begin and the two long counts
 * Total and FilteredTotal; Bundles is null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class BundleResultSet
    {
        [DataMember]
        public List<Bundle> Bundles { get; set; }
        [DataMember]
        public int PageSize { get; set; }
        [DataMember]
        public int Begin { get; set; }
        [DataMember]
        public long Total { get; set; }
        [DataMember]
        public long FilteredTotal { get; set; }
    }
}
