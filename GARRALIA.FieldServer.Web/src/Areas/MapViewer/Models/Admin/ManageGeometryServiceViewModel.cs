/*
 * Form model for editing the geometry service. It wraps the service's view model together with the
 * form action and any validation message.
 */
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageGeometryServiceViewModel
    {
        public GeometryServiceViewModel GeometryService { get; set; }

        public string FormAction { get; set; }

        public string ValidationErrorDescription { get; set; }

        public ManageGeometryServiceViewModel()
        {
            GeometryService = new GeometryServiceViewModel();
        }

        /// <summary>
        /// Chaining to this() sets an empty view model first, so a null store still leaves
        /// GeometryService non-null. A non-null store runs the view model's service probe.
        /// </summary>
        public ManageGeometryServiceViewModel(GeometryService store) : this()
        {
            //Map the store entity to this view model
            if (store != null)
            {
                GeometryService = new GeometryServiceViewModel(store);
            }
 
        }
    }
}
