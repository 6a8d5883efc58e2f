/*
 * Gathers the whole map configuration shown on the admin page into one model. Base map,
 * operational map and geoprocessing store entities are each wrapped in their own view model, while
 * extents, proxy prefixes, team, indexed column and lookup settings are kept as given. Wrapping a
 * static, dynamic or geometry entity runs that view model's constructor, which may probe the
 * service over the network, so building this model can be slow. The private helpers build a
 * MapServer URL, fetching a token first when credentials are present, and report whether a request
 * to that URL completes.
 */
using GARRALIA.FieldServer.MapViewer;
using System.Collections.Generic;
using System.Web;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ConfigureMapViewModel
    {
        /// <summary>
        /// Gives each collection an empty instance and each settings object a default one, so the
        /// view can bind to them directly; only InitialMapExtent is left null.
        /// </summary>
        public ConfigureMapViewModel()
        {
            BaseMapServices = new HashSet<StaticMapServiceViewModel>();
            OperationalMapServices = new HashSet<DynamicMapServiceViewModel>();
            CustomExtents = new List<CustomExtent>();
            GeometryService = new GeometryServiceViewModel();
            TeamConfig = new TeamConfiguration();
            ProxyPrefixes = "";
            GeoProcessingServices = new List<GeoProcessingServiceViewModel>();
            IndexedColumnConfig = new CustomColumnConfiguration(); 
            ExternalLookups = new List<LookupConfiguration>();
        }

        /// <summary>
        /// The static, dynamic and geoprocessing store lists must be non-null, because their Count
        /// is read. Extents, prefixes, lookups and the column config are stored as given and may be
        /// null. A null teamConfig is replaced by a new TeamConfiguration.
        /// </summary>
        public ConfigureMapViewModel(List<StaticMap> staticMapsStore,
                                     List<DynamicMap> dynamicMapsStore,
                                     List<CustomExtent> customExtents,
                                     GeometryService geometryServiceStore,
                                     List<FeatureService> featureServiceStore,
                                     string proxyPrefixes,
                                     TeamConfiguration teamConfig,
                                     List<GeoProcessingService> geoProcessingServicesStore,
                                     CustomColumnConfiguration indexColumnConfig,
                                     List<LookupConfiguration> externalLookups)
        {
            BaseMapServices = new HashSet<StaticMapServiceViewModel>();
            OperationalMapServices = new HashSet<DynamicMapServiceViewModel>();
            GeoProcessingServices = new List<GeoProcessingServiceViewModel>();
            // A null geometryServiceStore still yields a view model, with Status Indeterminate and
            // its other fields unset.
            GeometryService = new GeometryServiceViewModel(geometryServiceStore);
            IndexedColumnConfig = indexColumnConfig;
            CustomExtents = customExtents;
            ProxyPrefixes = proxyPrefixes;
            TeamConfig = teamConfig;
            ExternalLookups = externalLookups;

            if (teamConfig == null) TeamConfig = new TeamConfiguration();
            else TeamConfig = teamConfig; 

            //Individually add each into the set of services
            if (staticMapsStore.Count > 0)
            {
                // The view models do not override equality, so each new instance is distinct and
                // every entity gets its own entry in the HashSet.
                foreach (var service in staticMapsStore) BaseMapServices.Add(new StaticMapServiceViewModel(service));
            }
            if (dynamicMapsStore.Count > 0)
            {
                foreach (var service in dynamicMapsStore) OperationalMapServices.Add(new DynamicMapServiceViewModel(service));
            }
            if (geoProcessingServicesStore.Count > 0)
            {
                foreach (var service in geoProcessingServicesStore) GeoProcessingServices.Add(new GeoProcessingServiceViewModel(service)); 
            }
        }

        /// <summary>
        /// Declared as ICollection, but both constructors fill it with a HashSet.
        /// </summary>
        public ICollection<StaticMapServiceViewModel> BaseMapServices { get; set; }

        public ICollection<DynamicMapServiceViewModel> OperationalMapServices { get; set; }

        public IList<CustomExtent> CustomExtents { get; set; }

        public CustomExtent InitialMapExtent { get; set; }
        
        public GeometryServiceViewModel GeometryService { get; set; }

        public string ProxyPrefixes { get; set; }

        public TeamConfiguration TeamConfig { get; set; }

        public List<GeoProcessingServiceViewModel> GeoProcessingServices { get; set; }
        
        public CustomColumnConfiguration IndexedColumnConfig { get; set; }

		public List<LookupConfiguration> ExternalLookups { get; set; }

        /// <summary>
        /// A service counts as valid when both the token request and the request to its MapServer
        /// URL complete without an exception; any exception from either one returns false.
        /// </summary>
        private bool IsServiceValid(StaticMap model)
        {
            try
            {
                Classes.WebFetch.GetWebRequest(GetServiceUrl(model.ServiceInstance, model.ServiceName, model.ServiceUser, model.ServicePwd));
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check, applied to a dynamic map entity.
        /// </summary>
        private bool IsServiceValid(DynamicMap model)
        {
            try
            {
                Classes.WebFetch.GetWebRequest(GetServiceUrl(model.ServiceInstance, model.ServiceName, model.ServiceUser, model.ServicePwd));
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check, applied to the geometry service entity.
        /// </summary>
        private bool IsServiceValid(GeometryService model)
        {
            try
            {
                Classes.WebFetch.GetWebRequest(GetServiceUrl(model.ServiceInstance, model.ServiceName, model.ServiceUser, model.ServicePwd));
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        private string GetServiceUrl(string serviceInstance, string serviceName, string user, string password)
        {
            // Example: instance X and name Roads give X/rest/services/Roads/MapServer, with
            // ?token= and the token appended when credentials are set.
            return serviceInstance + @"/rest/services/" + serviceName + "/MapServer" + GetTokenString(serviceInstance, user, password);
        }

        private string GetTokenString(string serviceInstance, string user, string password)
        {
            // Stays empty, so no query string is added, unless both user and password are
            // non-empty.
            string tokenString = string.Empty;

            if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password))
            {
                // The user and password are URL-encoded so that characters such as '&' or '=' do
                // not break the form-encoded body of the POST request.
                string tokenUrlString = serviceInstance + @"/tokens";
                string postData = string.Format("request=gettoken&username={0}&password={1}", HttpUtility.UrlEncode(user), HttpUtility.UrlEncode(password));
                var req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(tokenUrlString);
                // The form body is written through the helper before GetResponse, which sends the
                // request and waits for the reply.
                EsriServiceHelper.WriteFormPOST(req, postData);
                System.Net.WebResponse resp = req.GetResponse();
                string token;
                using (var stream = resp.GetResponseStream())
                {
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        // The whole response body is used as the token, unchanged.
                        token = reader.ReadToEnd();
                    }
                }
                tokenString = @"?token=" + token;
            }

            return tokenString;
        }
    }
}
