/*
 * Holds one service's name and the attribute models of its layers. Layers starts as an empty list,
 * so callers can add to it directly.
 */
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default
{
    public class ServiceAttributesViewModel
    {
        public ServiceAttributesViewModel()
        {
            this.Layers = new List<LayerAttributesViewModel>();
        }

        public string Name
        {
            get;
            set;
        }

        public IList<LayerAttributesViewModel> Layers { get; set; }
    }
}
