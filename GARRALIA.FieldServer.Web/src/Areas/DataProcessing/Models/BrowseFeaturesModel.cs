namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.StateMachine;
    using System.Collections.Generic;
    using GARRALIA.FieldServer.Web.Models.Shared;
    
    /// <summary>
    /// Holds bundling variables
    /// </summary>
    public class BrowseFeaturesModel
    {
        /// <summary>
        /// The parameterless constructor starts this as a HashSet, so equal FeatureState items
        /// appear only once under that type's equality.
        /// </summary>
        public IEnumerable<FeatureState> FeatureStates { get; set; }

        /// <summary>
        /// Gets or sets the dropdown types to be displayed in the feature type filter dropdown
        /// </summary>
        public IEnumerable<string> FeatureTypesForFilter { get; set; }

        /// <summary>
        /// Gets or sets the dropdown states to be displayed in the states filter dropdown
        /// </summary>
        public IEnumerable<string> StatesForFilter { get; set; }

        /// <summary>
        /// Gets or sets the dropdown state changed by values to be displayed in the state changed by filter dropdown
        /// </summary>
        public IEnumerable<string> StateChangedByForFilter { get; set; }

        /// <summary>
        /// Gets or sets the dropdown owners to be displayed in the owner filter dropdown
        /// </summary>
        public IEnumerable<string> OwnersForFilter { get; set; }

        /// <summary>
        /// Gets or sets the bundles to be displayed in the bundle table
        /// </summary>
        public IEnumerable<FeatureBundleViewModel> Bundles { get; set; }

        /// <summary>
        /// Gets or sets the dropdown teams to be displayed in the team filter dropdown
        /// </summary>
        public IEnumerable<string> TeamsForFilter { get; set; }

        /// <summary>
        /// Gets or sets the dropdown bundle types to be displayed in the bundle type dropdown
        /// </summary>
        public IEnumerable<string> BundleTypesForFilter { get; set; }

        /// <summary>
        /// This is not set by any constructor, so it defaults to false.
        /// </summary>
        public bool UseSpatialFilter { get; set; }

        public CustomColumnConfiguration IndexedFields { get; set; }

        /// <summary>
        /// Initializes a new instance of the BrowseFeaturesModel class.
        /// </summary>
        public BrowseFeaturesModel()
        {
            // Every collection except TeamsForFilter and BundleTypesForFilter starts empty here.
            // Those two stay null until they are assigned.
            FeatureStates = new HashSet<FeatureState>();
            FeatureTypesForFilter = new List<string>();
            StatesForFilter = new List<string>();
            StateChangedByForFilter = new List<string>();
            OwnersForFilter = new List<string>();
            Bundles = new List<FeatureBundleViewModel>();
            IndexedFields = new CustomColumnConfiguration();
        }

        /// <summary>
        /// Initializes a new instance of the BrowseFeaturesModel class.
        /// </summary>
        public BrowseFeaturesModel(ICollection<FeatureState> states)
        {
            // The HashSet is replaced right away by the passed collection, which is kept by
            // reference. All other properties, including the filter lists, Bundles and
            // IndexedFields, stay null with this constructor.
            this.FeatureStates = new HashSet<FeatureState>();
            this.FeatureStates = states;
        }
    }
}
