namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System;
    using GARRALIA.FieldServer.StateMachine;
    using System.Collections.Generic;
    using GARRALIA.FieldServer.Web.Models.Shared;
    using System.Linq;
    
    /// <summary>
    /// Holds bundling variables
    /// </summary>
    public class FeatureBundleViewModel
    {
        /// <summary>
        /// Initializes a new instance of the FeatureBundleViewModel class
        /// </summary>
        public FeatureBundleViewModel()
        {
            // Starting BundledFeatures empty lets MostRecentStateChange return MinValue instead of
            // throwing. IndexedFields is left null here.
            this.BundledFeatures = new List<FeatureState>();
        }

        /// <summary>
        /// Initializes a new instance of the FeatureBundleViewModel class, given the specified parameters.
        /// </summary>
        /// <param name="staticKey">Feature service static key</param>
        /// <param name="oid">Feature service's feature object id (index) </param>
        public FeatureBundleViewModel(string staticKey, string oid)
        {
            this.StaticKey = staticKey;
            this.OID = oid;
            this.BundledFeatures = new List<FeatureState>();
        }

        /// <summary>
        /// Gets or sets static key of feature service
        /// </summary>
        public string StaticKey { get; set; }

        /// <summary>
        /// Gets or sets OID of feature
        /// </summary>
        public string OID { get; set; }

        /// <summary>
        /// Gets or sets permission level user has on the feature
        /// </summary>
        public string PermissionLevel { get; set; }

        /// <summary>
        /// Gets or sets BundleId of the bundle
        /// </summary>
        public string BundleID { get; set; }

        /// <summary>
        /// Gets or sets the BundleType of the bundle
        /// </summary>
        public string BundleType { get; set; }

        /// <summary>
        /// Gets or sets the List of States of the bundled features
        /// </summary>
        public List<FeatureState> BundledFeatures { get; set; }

        public CustomColumnConfiguration IndexedFields { get; set; }

        /// <summary>
        /// This is the latest Timestamp among the bundled features, or DateTime.MinValue when there
        /// are none. A null BundledFeatures throws.
        /// </summary>
        public DateTime MostRecentStateChange
        {
            get
            { 
                if (this.BundledFeatures.Count == 0)
                {
                    return DateTime.MinValue;
                }

                // Enumerable.Max over a non-empty list is valid here, because the empty case has
                // already returned above.
                DateTime dt = this.BundledFeatures.Max(it => it.Timestamp);
                return dt; 
            }
        }
    }
}
