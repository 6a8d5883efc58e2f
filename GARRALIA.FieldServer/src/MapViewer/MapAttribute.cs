/*
 * Holds per-attribute display and editing settings as a serializable data contract, such as alias,
 * visibility, edit and search flags, and a display order.
 */
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.MapViewer
{
    [DataContract]
    public class MapAttribute
    {
        #region Public Properties 

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Alias { get; set; }

        [DataMember]
        public virtual bool IsVisible { get; set; }

        [DataMember]
        public virtual bool IsEditable { get; set; }

        [DataMember]
        public virtual bool IsRequired { get; set; }

        [DataMember]
        public virtual double DisplayOrder { get; set; }

        [DataMember]
        public virtual bool IsSearchable { get; set; }

        [DataMember]
        public virtual bool IsIndexed { get; set; }

        [DataMember]
        public virtual string LookupStaticKey { get; set; }

        #endregion

        #region Operations 

        public override string ToString()
        {
            // Example: Name ROAD_ID and Alias Road Id give "ROAD_ID ( Alias: Road Id)"; a null
            // Alias leaves the text after the colon empty.
            return string.Format("{0} ( Alias: {1})", Name, Alias);
        }

        #endregion
    }


}
