/*
 * Form model for creating or editing a custom extent. It carries the extent itself, option
 * dictionaries for choosing a service, a layer and a feature, and the roles that can be ticked.
 * Each Available dictionary is paired with the Selected id string of the same name, which holds
 * the current choice.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Web.Models.Shared;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageCustomExtentViewModel
    {
        /// <summary>
        /// Every collection and selection starts empty rather than null, so the view can enumerate
        /// them straight away. PageExtentType, FormAction and SubmitAction keep their defaults.
        /// </summary>
        public ManageCustomExtentViewModel()
        {
            CustomExtent = new CustomExtent();

            AvailableServices = new Dictionary<string, string>();
            AvailableLayers = new Dictionary<string, string>();
            AvailableFeatures = new Dictionary<string, string>();

            SelectedServiceId = "";
            SelectedLayerId = "";
            SelectedFeatureId = "";

            AvailableRoles = new List<KeyValuePairStringBool>();
        }

        public CustomExtent CustomExtent { get; set; }
        
        public ExtentType PageExtentType { get; set; }

        public string FormAction { get; set; }

        public string SubmitAction { get; set; }

        public IDictionary<string, string> AvailableServices { get; set; }

        [Display(Name="Service")]
        public string SelectedServiceId { get; set; }

        public IDictionary<string, string> AvailableLayers { get; set; }

        [Display(Name="Layer")]
        public string SelectedLayerId { get; set; }

        public IDictionary<string, string> AvailableFeatures { get; set; }

        [Display(Name="Feature")]
        public string SelectedFeatureId { get; set; }

        public List<KeyValuePairStringBool> AvailableRoles{ get; set; }
    }
}
