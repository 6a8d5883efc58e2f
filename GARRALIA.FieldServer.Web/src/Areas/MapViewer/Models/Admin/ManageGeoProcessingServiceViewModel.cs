/*
 * Form model for editing a geoprocessing service. It wraps the service's view model together with
 * the form action and any validation message.
 */
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageGeoProcessingServiceViewModel
    {
        public GeoProcessingServiceViewModel GeoProcessingService { get; set; }

        public string FormAction { get; set; }

        public string ValidationErrorDescription { get; set; }

        public ManageGeoProcessingServiceViewModel()
        {
            GeoProcessingService = new GeoProcessingServiceViewModel();
        }

        /// <summary>
        /// Starts with an empty view model and replaces it only for a non-null store, so
        /// GeoProcessingService is never null after construction.
        /// </summary>
        public ManageGeoProcessingServiceViewModel(GeoProcessingService store)
        {
            GeoProcessingService = new GeoProcessingServiceViewModel();

            //Map the store entity to this view model
            if (store != null)
            {
                GeoProcessingService = new GeoProcessingServiceViewModel(store);
            }
        }
    }
}
