/*
 * Form model for editing a base map service. It wraps the service's view model with a preview
 * link, the form action and a validation message.
 */
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageStaticMapServiceViewModel
    {
        public StaticMapServiceViewModel BaseMapService { get; set; }

        public string MapPreviewLink { get; set; }

        public string FormAction { get; set; }

        public string ValidationErrorDescription { get; set; }

        public ManageStaticMapServiceViewModel()
        {
            BaseMapService = new StaticMapServiceViewModel();
        }

        /// <summary>
        /// An empty view model is set first and is replaced only for a non-null store. The
        /// replacing view model's constructor may probe the service.
        /// </summary>
        public ManageStaticMapServiceViewModel(StaticMap store)
        {
            //Map the store entity to this view model
            BaseMapService = new StaticMapServiceViewModel();
            if (store != null)
            {
                BaseMapService = new StaticMapServiceViewModel(store);
            }
        }
    }
}
