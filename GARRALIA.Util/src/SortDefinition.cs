using System;
using System.Runtime.Serialization;

namespace GARRALIA.Util
{
    /// <summary>
    /// One sort key of a list query: a property name and a direction.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SortDefinition
    {
        public SortDefinition()
        {
            SortDirection = SortDirection.Ascending;
        }

        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public SortDirection SortDirection { get; set; }
    }
}
