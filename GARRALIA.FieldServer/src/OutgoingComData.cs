/*
 * Defines display settings for columns sent out to clients. Each column has a name, an alias and a
 * numeric order, and the order alone sets how prominently the column is shown.
 * CustomColumnConfiguration groups these columns with team filtering settings.
 */
namespace GARRALIA.FieldServer
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ColumnConfig
    {
        public ColumnConfig()
        {
            Name = "";
            Alias = "";
            Order = 0;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Alias { get; set; }

        [DataMember]
        public double Order { get; set; }

        [DataMember]
        public bool UseRange { get; set; }

        [DataMember]
        public ColumnType DataType { get; set; }

        /// <summary>
        /// The display type is derived from Order: below 10 is Primary, from 10 up to below 100 is
        /// Secondary, and 100 or more is Hidden. For example 9.5 gives Primary, 10 gives Secondary
        /// and 100 gives Hidden. The default Order of 0, and any negative value, gives Primary.
        /// </summary>
        public IndexType DisplayType
        {
            get
            {
                if (Order < 10)
                {
                    return IndexType.Primary;
                }
                if (Order < 100)
                {
                    return IndexType.Secondary;
                }
                return IndexType.Hidden;
            }
        }
    }

    [DataContract]
    public class CustomColumnConfiguration
    {
        public CustomColumnConfiguration()
        {
            Teams = new List<string>();
            Columns = new List<ColumnConfig>();
        }

        [DataMember]
        public List<ColumnConfig> Columns { get; set; }

        [DataMember]
        public bool HideTeams { get; set; }

        /// <summary>
        /// SearchString and Teams carry no DataMember, so data-contract serialization leaves them
        /// out.
        /// </summary>
        public string SearchString { get; set; }

        public List<string> Teams { get; set; }
    }
}
