/*
 * Groups attribute data by service. Services starts as an empty list, so callers can add to it
 * straight away.
 */
using System.Collections.Generic;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default
{
    public class MapAttributesViewModel
    {
        public MapAttributesViewModel()
        {
            Services = new List<ServiceAttributesViewModel>();
        }

        public IList<ServiceAttributesViewModel> Services { get; set; }
    }
}
