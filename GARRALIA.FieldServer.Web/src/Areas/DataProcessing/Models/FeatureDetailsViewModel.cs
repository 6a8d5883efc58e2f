namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using GARRALIA.FieldServer.MapViewer;
    using GARRALIA.FieldServer.StateMachine;

    /// <summary>
    /// Holds FeatureDetails variables
    /// </summary>
    public class FeatureDetailsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the FeatureDetailsViewModel class.
        /// </summary>
        public FeatureDetailsViewModel()
        {
            // Both references start as new empty objects, so the view can read their members
            // without null checks.
            this.Feature = new FeatureState();
            this.FeatureService = new FeatureService();
        }

        /// <summary>
        /// Gets or sets a references to the feature
        /// </summary>
        public FeatureState Feature { get; set; }

        /// <summary>
        /// Gets or sets a reference to the feature service
        /// </summary>
        public FeatureService FeatureService { get; set; }
    }
}
