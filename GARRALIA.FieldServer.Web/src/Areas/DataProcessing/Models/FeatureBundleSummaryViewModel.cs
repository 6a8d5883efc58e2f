/*
 * Wraps a list of bundle view models so a view receives them as one object.
 */
namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds bundling variables
    /// </summary>
    public class FeatureBundleSummaryViewModel
    {
        public List<FeatureBundleViewModel> bundles { get; set; }
    }
}
