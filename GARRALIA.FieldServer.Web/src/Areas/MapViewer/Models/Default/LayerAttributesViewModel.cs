/*
 * Nests attribute data in two levels: a named layer holds a list of features, and each feature
 * holds an id plus two string-to-string dictionaries. Both constructors start every collection
 * empty, so callers can add entries at once without null checks.
 */
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default
{
    public class LayerAttributesViewModel
    {        
        public LayerAttributesViewModel()
        {
            Features = new List<FeatureAttributesViewModel>();
        }
        
        public string Name { get; set; }
        public IList<FeatureAttributesViewModel> Features { get; set; }
    }

    public class FeatureAttributesViewModel
    {
        public FeatureAttributesViewModel()
        {
            Attributes = new Dictionary<string, string>();
            Attachments = new Dictionary<string, string>();
        }

        public string Id { get; set; }
        public IDictionary<string, string> Attributes { get; set; }
        public IDictionary<string, string> Attachments { get; set; }
    }
}
