/*
 * One page of FeatureState results with paging values and two counts, shaped like BundleResultSet.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class FeatureResultSet
    {
        /// <summary>
        /// Starts Features as an empty list, so a directly built result can be filled without a
        /// null check.
        /// </summary>
        public FeatureResultSet()
        {
            Features = new List<FeatureState>();
        }
        [DataMember]
        public List<FeatureState> Features { get; set; }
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
