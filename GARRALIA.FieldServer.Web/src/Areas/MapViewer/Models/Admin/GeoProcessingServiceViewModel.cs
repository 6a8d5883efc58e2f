/*
 * View model for a geoprocessing service, copied from its store entity. It exposes the service's
 * GPServer URL, its token endpoint and a fresh token on demand. Unlike its map and geometry
 * counterparts, its constructor copies fields and makes no network request.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Web.Classes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class GeoProcessingServiceViewModel
    {
        public GeoProcessingServiceViewModel()
        {
            Status = ServiceStatus.Indeterminate;
        }

        /// <summary>
        /// A null store leaves every field at its default and sets Status to Indeterminate.
        /// </summary>
        public GeoProcessingServiceViewModel(GeoProcessingService store)
        {
            //Map the store entity to this view model
            if (store != null)
            {
                Id = store.Id;
                ServiceInstance = store.ServiceInstance;
                ServiceName = store.ServiceName;
                ServiceUser = store.ServiceUser;
                ServicePwd = store.ServicePwd;
                StaticKey = store.StaticKey;
            }
            else
            {
                Status = ServiceStatus.Indeterminate;
            }
        }

        [Display(Name = "Id")]
        public Guid Id { get; set; }

        [Display(Name = "Service Url")]
        public string ServiceUrl
        {
            get
            {
                // Example: instance X and name Tools give X/rest/services/Tools/GPServer.
                return ServiceInstance + "/rest/services/" + ServiceName + "/GPServer";
            }
        }

        [Display(Name = "Service Url no Token")]
        public string ServiceUrlNoToken
        {
            get
            {
                return ServiceInstance + "/rest/services/" + ServiceName + "/GPServer";
            }
        }

        public string TokenUrl
        {
            get
            {
                // Trailing slashes are trimmed, so X/ and X both give X/tokens. A null
                // ServiceInstance throws NullReferenceException.
                return ServiceInstance.TrimEnd('/') + "/tokens";
            }
        }

        [Display(Name = "Service Instance")]
        public string ServiceInstance { get; set; }

        [Display(Name = "Service Name")]
        public string ServiceName { get; set; }

        [Display(Name = "Static Key")]
        public string StaticKey { get; set; }

        [Display(Name = "Preferred Display Name")]
        public string DisplayName { get; set; }

        [Display(Name = "Task Name")]
        public virtual string TaskName { get; set; }

        [Display(Name = "Service Status")]
        public ServiceStatus Status { get; set; }

        [Display(Name = "Token Service User")]
        public string ServiceUser { get; set; }

        [Display(Name = "Token Service Password")]
        public string ServicePwd { get; set; }

        [Display(Name ="Is Windows Auth Secured")]
        public bool IsWindowsAuthSecured { get; set; }

        [ScriptIgnore]
        public string TokenString
        {
            get
            {
                string tokenString=string.Empty;
                if (!string.IsNullOrEmpty(this.ServiceUser) && !string.IsNullOrEmpty(this.ServicePwd))
                {
                    tokenString = "?token=" + EsriServiceHelper.GetNewTokenWithPOST(this.TokenUrl, this.ServiceUser, this.ServicePwd);
                }
                return tokenString;
            }
        }

        /// <summary>
        /// Any exception from fetching the URL gives Unavailable, and a fetch that completes gives
        /// Available. This method has no Windows-authentication shortcut.
        /// </summary>
        private ServiceStatus GetServiceStatus(string url)
        {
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
