/*
 * Holds two view models, one for a dynamic map service and one for its layers, both copied from
 * store entities. The service model builds its MapServer URL from the instance and the service
 * name. Its store constructor requests that URL to set Status, unless the service uses Windows
 * authentication. TokenUrl and TokenString produce a fresh token from the instance's /tokens
 * endpoint each time they are read. Roles, status and credentials are marked ScriptIgnore, so
 * JavaScriptSerializer leaves them out of JSON.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Web.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    /// <summary>
    /// Summary of one layer of a dynamic map service. The store constructor fills the id, name,
    /// field count and identify flag, and leaves Geometry and MapAttributes unset.
    /// </summary>
    public class DynamicMapServiceLayerViewModel
    {
        public DynamicMapServiceLayerViewModel()
        {
        }

        public DynamicMapServiceLayerViewModel(FeatureService store)
        {

            //Map the store entity to this view model
            if (store != null)
            {
                Id = store.Id;
                Name = store.LayerName;
                // store.MapAttributes must be non-null, because Count() throws on a null source.
                // The count is taken once here and is not updated if MapAttributes changes later.
                NumberOfFields = store.MapAttributes.Count();
                IdentifyEnabled = store.IdentifyEnabled;
            }
        }


        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Display(Name = "Layer Name")]
        public String Name { get; set; }

        [Display(Name = "Geometry Type")]
        public String Geometry { get; set; }

        [Display(Name = "# Fields")]
        public int NumberOfFields { get; set; }

        [Display(Name = "Make Layer Visible")]
        public bool IdentifyEnabled { get; set; }

        [Display(Name = "Layer Attributes")]
        public ICollection<MapAttribute> MapAttributes { get; set; }
    }

    /// <summary>
    /// Summary of a dynamic map service for the admin list. Both constructors leave MapLayers
    /// non-null, since store.MapLayers is counted before it is assigned.
    /// </summary>
    public class DynamicMapServiceViewModel
    {
        public DynamicMapServiceViewModel()
        {
            Status = ServiceStatus.Indeterminate;
            MapLayers = new List<FeatureService>();
        }

        public DynamicMapServiceViewModel(DynamicMap store)
        {
            MapLayers = new List<FeatureService>();

            //Map the store entity to this view model
            if (store != null)
            {
                Id = store.Id;
                ServiceInstance = store.ServiceInstance;
                ServiceName = store.ServiceName;
                ServiceUser = store.ServiceUser;
                ServicePwd = store.ServicePwd;
                DisplayName = store.DisplayName;
                StaticKey = store.StaticKey;
                NumberOfLayers = store.MapLayers.Count();
                ReturnIdentifyResults = store.ReturnIdentifyResults;
                IsWindowsAuthSecured = store.IsWindowsAuthSecured;
                FeatureAccessEnabled = store.FeatureAccessEnabled;
                // The list is shared with the store entity, not copied, so a change made through
                // either one is seen by both.
                MapLayers = store.MapLayers;
                ZOrder = store.ZOrder;
                // Must stay after IsWindowsAuthSecured, ServiceInstance and ServiceName are
                // assigned, because GetServiceStatus reads the flag and ServiceUrl reads the two
                // URL parts.
                Status = GetServiceStatus(this.ServiceUrl);
                Enabled = store.Enabled;
            }
            else
            {
                Status = ServiceStatus.Indeterminate;
            }
        }

        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Display(Name = "Enabled")]
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Built by plain concatenation, so a null instance or name becomes empty; a default
        /// instance gives /rest/services//MapServer.
        /// </summary>
        [Display(Name = "Service Url")]
        public string ServiceUrl
        {
            get
            {
                return ServiceInstance + "/rest/services/" + ServiceName + "/MapServer";
            }
        }

        [Display(Name = "Service Url no Token")]
        public string ServiceUrlNoToken
        {
            get
            {
                return ServiceInstance + "/rest/services/" + ServiceName + "/MapServer";
            }
        }

        [Display(Name = "Display Name")]
        public string DisplayName { get; set; }

        [Display(Name = "Static Key")]
        public string StaticKey { get; set; }

        [Display(Name = "Return Identify Results")]
        public bool ReturnIdentifyResults { get; set; }

        [Display(Name = "Use Windows Authentication")]
        public bool IsWindowsAuthSecured { get; set; }

        [Display(Name = "Feature Access Enabled")]
        public bool FeatureAccessEnabled { get; set; }

        [Display(Name = "# Layers")]
        public int NumberOfLayers { get; set; }

        [Display(Name = "Map Layers")]
        public List<FeatureService> MapLayers { get; set; }

        [Display(Name = "Z-Order")]
        public virtual double ZOrder { get; set; }

        [ScriptIgnore]
        [Display(Name = "Roles")]
        public string[] Roles { get; set; }

        [ScriptIgnore]
        [Display(Name = "Service Status")]
        public ServiceStatus Status { get; set; }

        /// <summary>
        /// Example: roles Admin and Field give "Admin, Field"; a null array gives an empty string.
        /// </summary>
        public string GetRoles()
        {
            if (Roles == null) return "";
            return string.Join(", ", Roles);
        }


        [Display(Name = "Service Instance")]
        public string ServiceInstance { get; set; }

        [Display(Name = "Service Name")]
        public string ServiceName { get; set; }

        [Display(Name = "Token Service User")]
        [ScriptIgnore]
        public string ServiceUser { get; set; }

        [ScriptIgnore]
        [Display(Name = "Token Service Password")]
        public string ServicePwd { get; set; }

        public string TokenUrl
        {
            get
            {
                // Trailing slashes are trimmed, so X/ and X both give X/tokens. A null
                // ServiceInstance throws here, while ServiceUrl does not.
                return ServiceInstance.TrimEnd('/') + "/tokens";
            }
        }
        
        [ScriptIgnore]
        public string TokenString
        {
            get
            {
                string tokenString = string.Empty;
                if (!string.IsNullOrEmpty(this.ServiceUser) && !string.IsNullOrEmpty(this.ServicePwd))
                {
                    tokenString = "?token=" + EsriServiceHelper.GetNewTokenWithPOST(this.TokenUrl, this.ServiceUser, this.ServicePwd);
                }
                return tokenString;
            }
        }

        /// <summary>
        /// Any exception from fetching the URL gives Unavailable, and a fetch that completes gives
        /// Available.
        /// </summary>
        private ServiceStatus GetServiceStatus(string url)
        {
            //If secured, DON'T authenticate until call in app
            if (IsWindowsAuthSecured) return ServiceStatus.Indeterminate;

            try
            {
                WebFetch.GetWebRequest(url);
            }
            catch (Exception) //Not available or not using Esri Rest APIs
            {
                return ServiceStatus.Unavailable;
            }



            //Couldn't establish it invalid, return available status
            return ServiceStatus.Available;
        }


    }
}
