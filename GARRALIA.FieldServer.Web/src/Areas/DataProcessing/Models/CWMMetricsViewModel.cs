namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds the feature service names for the metrics page
    /// </summary>
    public class CWMMetricsViewModel
    {
        /// <summary>
        /// This starts empty, so the view can enumerate it even when loading the service names
        /// fails.
        /// </summary>
        public List<string> featureServices { get; set; }

        public CWMMetricsViewModel()
        {
            featureServices = new List<string>();
        }
    }
}
