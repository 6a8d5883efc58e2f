/*
 * View model for the geometry service, copied from its store entity. It exposes the GeometryServer
 * URL, its token endpoint and a fresh token on demand. Its store constructor requests the URL to
 * set Status. A Windows-secured service skips that request, and a null store also gets
 * Indeterminate.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Web.Classes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class GeometryServiceViewModel
    {
        public GeometryServiceViewModel()
        {
            Status = ServiceStatus.Indeterminate;
        }

        public GeometryServiceViewModel(GeometryService store)
        {
            //Map the store entity to this view model
            if (store != null)
            {
                Id = store.Id;
                ServiceInstance = store.ServiceInstance;
                ServiceName = store.ServiceName;
                ServiceUser = store.ServiceUser;
                ServicePwd = store.ServicePwd;
                DisplayName = store.Name;
                IsWindowsAuthSecured = store.IsWindowsAuthSecured;
                // Placed after IsWindowsAuthSecured, ServiceInstance and ServiceName are set,
                // because GetServiceStatus and ServiceUrl read them.
                Status = GetServiceStatus(this.ServiceUrl);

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
                // Example: instance X and name Geometry give
                // X/rest/services/Geometry/GeometryServer, with no token added.
                return ServiceInstance + "/rest/services/" + ServiceName + "/GeometryServer";
            }
        }

        [Display(Name = "Service Url no Token")]
        public string ServiceUrlNoToken
        {
            get
            {
                return ServiceInstance + "/rest/services/" + ServiceName + "/GeometryServer";
            }
        }

        [Display(Name = "Service Instance")]
        public string ServiceInstance { get; set; }

        [Display(Name = "Service Name")]
        public string ServiceName { get; set; }

        [Display(Name = "Preferred Display Name")]
        public string DisplayName { get; set; }

        [Display(Name = "Service Status")]
        public ServiceStatus Status { get; set; }

        [Display(Name = "Use Windows Authentication")]
        public bool IsWindowsAuthSecured { get; set; }

        [Display(Name = "Token Service User")]
        public string ServiceUser { get; set; }

        [Display(Name = "Token Service Password")]
        public string ServicePwd { get; set; }

        public bool IsSelected { get; set; }

        public string TokenUrl
        {
            get
            {
                // Trailing slashes are trimmed, so X/ and X both give X/tokens. A null
                // ServiceInstance throws.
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
        /// A fetch that completes gives Available, and any exception from it gives Unavailable.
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
