using GARRALIA.Util;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.Serialization;


namespace GARRALIA.FieldServer.MapViewer
{
    /// <summary>
    /// A rectangular map extent, or a pointer to a feature whose geometry defines the extent.
    /// </summary>
    [DataContract]
    public class CustomExtent
    {
        #region Public read-only properties

        public override string ToString()
        {
            // Formatted with the current culture, so decimal commas can appear in some locales.
            return string.Format("xmin:{0}, ymin:{1}, xmax:{2}, ymax:{3}", XMin, YMin, XMax, YMax);
        }

        public string ToJson()
        {
            // Gives only the members of a JSON object, without braces. It uses the invariant
            // culture, so decimal points are used whatever the current culture is.
            return string.Format(CultureInfo.InvariantCulture, "\"xmin\":{0}, \"ymin\":{1}, \"xmax\":{2}, \"ymax\":{3}", XMin, YMin, XMax, YMax);
        }

        /// <summary>
        /// Used when getting feature geometry from a service (i.e. to replicate by a user defined feature in the extent layer).
        /// The Url is the url path to the feature
        /// </summary>
        public string FeatureGeometryUrl
        {
            get
            {
                // All three parts are needed. Without them no query URL is built and an empty
                // string is returned.
                if (string.IsNullOrEmpty(this.FeatureLayerUrl) || string.IsNullOrEmpty(this.FeatureName) || string.IsNullOrEmpty(this.FeatureValue))
                {
                    return string.Empty;
                }
                // Single quotes are doubled to escape them in the SQL-like where clause. Example:
                // O'Neil gives where=NAME='O''Neil'. The value is then URL-encoded.
                return string.Format("{0}/query?where={1}='{2}'&f=json", this.FeatureLayerUrl, this.FeatureName.ToUpper(), System.Uri.EscapeDataString(this.FeatureValue.Replace("'", "''")));
            }
        }

        #endregion

        #region Public Members

        [DataMember]
        public virtual System.Guid Id { get; set; }

        [DataMember]
        [Display(Name = "Name")]
        public virtual string DisplayName { get; set; }

        [DataMember]
        [Display(Name = "Extent Type")]
        public virtual ExtentType Type { get; set; }

        [DataMember]
        [Display(Name = "Feature Layer Url")]
        public virtual string FeatureLayerUrl { get; set; }

        [DataMember]
        [Display(Name = "Feature Name")]
        public virtual string FeatureName { get; set; }

        [DataMember]
        [Display(Name = "Feature Value")]
        public virtual string FeatureValue { get; set; }

        [DataMember]
        [Display(Name = "X Min")]
        public virtual double XMin { get; set; }

        [DataMember]
        [Display(Name = "X Max")]
        public virtual double XMax { get; set; }

        [DataMember]
        [Display(Name = "Y Min")]
        public virtual double YMin { get; set; }

        [DataMember]
        [Display(Name = "Y Max")]
        public virtual double YMax { get; set; }


        /// <summary>
        /// Target spatial reference.  Defaults to 102100
        /// </summary>
        [DataMember]
        [Display(Name = "Spatial Reference")]
        public virtual int SpatialReference { get; set; }
        #endregion

        #region Constructors

        public CustomExtent()
        {
            // 102100 is the default spatial reference, set here because an int would otherwise
            // default to 0.
            SpatialReference = 102100;
        }

        #endregion
    }
}
