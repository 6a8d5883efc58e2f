/*
 * Form model for editing a dynamic map service. It holds the store entity directly, together with
 * a preview link, the form action and a validation message.
 */
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageDynamicMapServiceViewModel
    {
        public DynamicMap DynamicMapService { get; set; }

        public string MapPreviewLink { get; set; }

        public string FormAction { get; set; }

        public string ValidationErrorDescription { get; set; }

        public ManageDynamicMapServiceViewModel()
        {
            DynamicMapService = new DynamicMap();
        }

        /// <summary>
        /// A null store leaves DynamicMapService null. A non-null store is held by reference, so
        /// any edit changes the entity itself.
        /// </summary>
        public ManageDynamicMapServiceViewModel(DynamicMap store)
        {
            if (store != null)
            {
                DynamicMapService = store;
            }
        }
    }
}
