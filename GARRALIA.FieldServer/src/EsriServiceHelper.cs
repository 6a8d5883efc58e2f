/*
 * Builds ArcGIS SOAP proxies for map, feature and geoprocessing services and gives each one the
 * authentication the server's catalog asks for. Each proxy factory opens a catalog proxy at the
 * instance's "/services" endpoint through GetSecuredCatalogProxy. That call probes the server to
 * learn whether it wants Windows credentials or tokens. The factory then finds the named service
 * among the catalog's descriptions and passes a new proxy for its URL through ApplySecurity with
 * the same ServiceSecurityInfo. Tokens are fetched by posting form fields to the token endpoint,
 * then cached on that ServiceSecurityInfo for 45 minutes. Two static dictionaries hold one
 * ResourcePool per service Id, built from the private factories and replaced by ReInitialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
namespace GARRALIA.FieldServer
{
    public class EsriServiceHelper
    {
        /// <summary>
        /// Holds what the catalog probe learned about one server, plus the token last fetched for
        /// it; ApplySecurity reads all of it and writes only the two token fields.
        /// </summary>
        private class ServiceSecurityInfo
        {
            /// <summary>
            /// The token endpoint reported by the catalog, or the instance root plus "/tokens" when
            /// the reported value has an empty host.
            /// </summary>
            public string TokenServerUrl { get; set; }
            public bool IsWindowsAuth { get; set; }
            public bool RequiresTokens { get; set; }
            /// <summary>
            /// Stays empty until ApplySecurity fetches a token; TokenTimestamp records the local
            /// time of that fetch and drives the 45-minute reuse window.
            /// </summary>
            public string CachedToken { get; set; }
            public DateTime TokenTimestamp { get; set; }

            public ServiceSecurityInfo()
            {
                this.IsWindowsAuth = false;
                this.RequiresTokens = false;
            }
        }

        /// <summary>
        /// Pools keyed by the service definition's Id; in this class entries are written only by
        /// ReInitialize.
        /// </summary>
        static ConcurrentDictionary<Guid, ResourcePool<MapServerProxy, DynamicMap>> MapServiceProxies = new ConcurrentDictionary<Guid, ResourcePool<MapServerProxy, DynamicMap>>();
        static ConcurrentDictionary<Guid, ResourcePool<FeatureServerProxy, FeatureService>> FeatureServerProxies = new ConcurrentDictionary<Guid, ResourcePool<FeatureServerProxy, FeatureService>>();
        /// <summary>
        /// Factory delegates handed to each new pool; each lambda picks the DynamicMap or
        /// FeatureService overload of CreateProxyWithSecurity by its parameter type.
        /// </summary>
        static Func<DynamicMap, MapServerProxy> createMapServerProxyDelegate = new Func<DynamicMap, MapServerProxy>(dm => CreateProxyWithSecurity(dm));
        static Func<FeatureService, FeatureServerProxy> createFeatureServerProxyDelegate = new Func<FeatureService, FeatureServerProxy>(fs => CreateProxyWithSecurity(fs));
        static object _reInitializeLock = new object();

        /// <summary>
        /// Replaces any pool for this Id with a new one bound to the feature-server factory. If
        /// building the pool throws, the assignment never happens and the old entry stays. The
        /// failure is only logged as a warning with the exception text appended, so callers see no
        /// exception.
        /// </summary>
        public static void ReInitialize(FeatureService serviceDefinition)
        {
            try
            {
                EsriServiceHelper.FeatureServerProxies[serviceDefinition.Id] = new ResourcePool<FeatureServerProxy, FeatureService>(createFeatureServerProxyDelegate, serviceDefinition);
            }
            catch (Exception ex)
            {
                Logger.LogWarning("ReInitialize failed for FeatureService: " + serviceDefinition.LayerName + ex);
            }
        }
        /// <summary>
        /// Map-service counterpart: the pool is swapped by Id, and a failure while building it is
        /// logged by service name and swallowed, leaving the previous entry in place.
        /// </summary>
        public static void ReInitialize(DynamicMap serviceDefinition)
        {
            try
            {
                EsriServiceHelper.MapServiceProxies[serviceDefinition.Id] = new ResourcePool<MapServerProxy, DynamicMap>(createMapServerProxyDelegate, serviceDefinition);
            }
            catch (Exception)
            {
                Logger.LogWarning("ReInitialize failed for MapService: " + serviceDefinition.ServiceName);
            }
        }

        /// <summary>
        /// Resolves the feature service's URL through the secured catalog and returns a proxy with
        /// the same authentication the probe settled on. securityInfo starts null, so the probe
        /// runs on every call.
        /// </summary>
        private static FeatureServerProxy CreateProxyWithSecurity(FeatureService serviceDefinition)
        {
            ServiceSecurityInfo securityInfo = null;
            var catalogProxy = GetSecuredCatalogProxy(serviceDefinition.ServiceInstance, serviceDefinition.ServiceUser, serviceDefinition.ServicePwd, ref securityInfo);

            var services = catalogProxy.GetServiceDescriptions();
            // Type must equal "FeatureServer" exactly, while the name matches ignoring case under
            // the current culture; when several entries match, the first in catalog order wins.
            var featureServices = services.FirstOrDefault(itr => itr.Type == "FeatureServer" && itr.Name.Equals(serviceDefinition.ServiceName, StringComparison.CurrentCultureIgnoreCase));
            if (featureServices == null)
                throw new FieldServerException("Service not found: " + serviceDefinition.ServiceName + ". Is the service available and are your credentials correct?");

            return ApplySecurity(
                        new FeatureServerProxy() { Url = featureServices.Url },
                        serviceDefinition.ServiceUser,
                        serviceDefinition.ServicePwd,
                        securityInfo);
        }

        /// <summary>
        /// Same lookup as the feature factory but for "GPServer" entries; it is not pooled, so
        /// every call runs a fresh probe and builds a new proxy.
        /// </summary>
        public static GPServerProxy GetProxy(GeoProcessingService serviceDefinition)
        {
            ServiceSecurityInfo securityInfo = null;
            var catalogProxy = GetSecuredCatalogProxy(serviceDefinition.ServiceInstance, serviceDefinition.ServiceUser, serviceDefinition.ServicePwd, ref securityInfo);

            var services = catalogProxy.GetServiceDescriptions();
            var gpServices = services.FirstOrDefault(itr => itr.Type == "GPServer" && itr.Name.Equals(serviceDefinition.ServiceName, StringComparison.CurrentCultureIgnoreCase));
            if (gpServices == null)
                throw new FieldServerException("Service not found: " + serviceDefinition.ServiceName + ". Is the service available and are your credentials correct?");

            return ApplySecurity(
                        new GPServerProxy() { Url = gpServices.Url },
                        serviceDefinition.ServiceUser,
                        serviceDefinition.ServicePwd,
                        securityInfo);
        }

        /// <summary>
        /// Bypasses the pool and builds a new proxy directly.
        /// </summary>
        public static FeatureServerProxy GetProxy(FeatureService serviceDefinition)
        {
            return CreateProxyWithSecurity(serviceDefinition);
        }

        /// <summary>
        /// Takes the map definition's instance, credentials and service name but searches for a
        /// "FeatureServer" entry, not a "MapServer" one. It therefore returns the feature proxy for
        /// the service published under the map's name.
        /// </summary>
        public static FeatureServerProxy GetProxy(DynamicMap serviceDefinition)
        {
            ServiceSecurityInfo securityInfo = null;
            var catalogProxy = GetSecuredCatalogProxy(serviceDefinition.ServiceInstance, serviceDefinition.ServiceUser, serviceDefinition.ServicePwd, ref securityInfo);

            var services = catalogProxy.GetServiceDescriptions();
            var featureServices = services.FirstOrDefault(itr => itr.Type == "FeatureServer" && itr.Name.Equals(serviceDefinition.ServiceName, StringComparison.CurrentCultureIgnoreCase));
            if (featureServices == null)
                throw new FieldServerException("Service not found: " + serviceDefinition.ServiceName + ". Is the service available and are your credentials correct?");

            return ApplySecurity(
                        new FeatureServerProxy() { Url = featureServices.Url },
                        serviceDefinition.ServiceUser,
                        serviceDefinition.ServicePwd,
                        securityInfo);
        }

        /// <summary>
        /// MapServer version of the feature factory; both the pool delegate and GetMapProxy use it.
        /// </summary>
        private static MapServerProxy CreateProxyWithSecurity(DynamicMap map)
        {
            ServiceSecurityInfo securityInfo = null;
            var catalogProxy = GetSecuredCatalogProxy(map.ServiceInstance, map.ServiceUser, map.ServicePwd, ref securityInfo);

            var services = catalogProxy.GetServiceDescriptions();
            var mapServices = services.FirstOrDefault(itr => itr.Type == "MapServer" && itr.Name.Equals(map.ServiceName, StringComparison.CurrentCultureIgnoreCase));
            if (mapServices == null)
                throw new FieldServerException("Service not found: " + map.ServiceName + ". Is the service available and are your credentials correct?");

            return ApplySecurity(
                        new MapServerProxy() { Url = mapServices.Url },
                        map.ServiceUser,
                        map.ServicePwd,
                        securityInfo); ;
        }

        public static MapServerProxy GetMapProxy(DynamicMap map)
        {
            return CreateProxyWithSecurity(map);
        }

        /// <summary>
        /// Gets a data object corresponding to the layer with the provided name or id.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="layerNameOrId"></param>
        /// <returns></returns>
        public static DataObjectTable GetLayerInfo(FeatureServerProxy proxy, string layerNameOrId)
        {
            // Fetches every table of the service on each call, before the input is examined.
            var tables = proxy.GetTables(new ESRI.ArcGIS.SOAP.ServerSymbolOutputOptions(), false);

            int layerId;
            // Any string that parses as an int is treated as an id, so "12" finds the table with
            // ID 12 and never a table named "12". Other strings must match Name exactly and
            // case-sensitively. Null is returned when nothing matches.
            if (!int.TryParse(layerNameOrId, out layerId))
                return tables.FirstOrDefault(table => table.Name == layerNameOrId);

            return tables.FirstOrDefault(table => table.ID == layerId);
        }

        /// <summary>
        /// Gets the id of the layer with the provided name or id.
        /// If a name is provided, the DataObjectTable for the layer with the matching name is found,
        /// and its "ID" property is returned.
        /// If an id is provided, the parsed integer value of the "layerNameOrId" string is returned.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="layerNameOrId"></param>
        /// <returns></returns>
        public static int GetLayerId(FeatureServerProxy proxy, string layerNameOrId)
        {
            int layerId;
            // Numeric input comes back as is without contacting the service, so an id with no
            // table still returns. Only names are looked up, and an unmatched name throws.
            if (!int.TryParse(layerNameOrId, out layerId))
            {
                var namedTable = proxy.GetTables(new ESRI.ArcGIS.SOAP.ServerSymbolOutputOptions(), false).FirstOrDefault(table => table.Name == layerNameOrId);
                if (namedTable == null)
                    throw new FieldServerException("Layer not found: " + layerNameOrId);
                return namedTable.ID;
            }

            return layerId;
        }

        /// <summary>
        /// Builds the catalog proxy at the instance URL, with trailing slashes trimmed, plus
        /// "/services". It probes the server when securityInfo is null and returns the proxy with
        /// security applied. The ref parameter hands the filled ServiceSecurityInfo back, so the
        /// caller's service proxy uses the same settings and cached token.
        /// </summary>
        private static ServiceCatalogProxy GetSecuredCatalogProxy(string instance, string username, string password, ref ServiceSecurityInfo securityInfo)
        {
            var catalogProxy = new ServiceCatalogProxy() { Url = instance.TrimEnd('/') + "/services" };

            // If security info was not already initialized for this service, populate it.
            if (securityInfo == null)
            {
                securityInfo = new ServiceSecurityInfo();

                try
                {
                    securityInfo.RequiresTokens = catalogProxy.RequiresTokens();
                    securityInfo.TokenServerUrl = catalogProxy.GetTokenServiceURL();
                    if (
                        securityInfo.TokenServerUrl.StartsWith("http:///")
                        ||
                        securityInfo.TokenServerUrl.StartsWith("https:///")
                        )
                        securityInfo.TokenServerUrl = instance.TrimEnd('/') + "/tokens";

                }

                catch (WebException webex)
                {
                    // 401 Unauthorized usually means we are using Windows authentication to access the service
                    if (webex.Response is HttpWebResponse && ((HttpWebResponse)webex.Response).StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // A 401 from the probe is taken as Windows authentication. Credentials are
                        // set here so the confirming call below is sent with them.
                        securityInfo.IsWindowsAuth = true;
                        ApplySecurity(catalogProxy, username, password, securityInfo);

                        // Attempt to confirm that the Windows credentials provieded allow access
                        try
                        {
                            // Throwaway call just to confirm working credentials
                            catalogProxy.GetMessageVersion();
                        }
                        catch (WebException webex2)
                        {
                            // A second 401 means the supplied or default Windows credentials were
                            // rejected, and it becomes a FieldServerException; any other web error
                            // is rethrown.
                            if (webex2.Response is HttpWebResponse && ((HttpWebResponse)webex2.Response).StatusCode == HttpStatusCode.Unauthorized)
                            {
                                throw new FieldServerException("Bad username or password for feature service");
                            }
                            else
                            {
                                throw webex2;
                            }
                        }
                    }
                    else
                    {
                        // Web errors other than a 401, including ones with no HTTP response,
                        // propagate to the caller; non-web exceptions from the probe propagate as
                        // well.
                        throw webex;
                    }
                }
            }

            // For Windows auth this repeats the credential setup done above. That is harmless,
            // because that branch only sets credential properties and leaves Url untouched.
            return ApplySecurity(catalogProxy, username, password, securityInfo);
        }

        /// <summary>
        /// Configures the proxy in place and returns it. Windows auth takes precedence over tokens.
        /// Token auth applies only when the server requires tokens and a non-blank username is
        /// given; otherwise the proxy is returned unchanged.
        /// </summary>
        private static T ApplySecurity<T>(T proxy, string username, string password, ServiceSecurityInfo securityInfo)
            where T : System.Web.Services.Protocols.SoapHttpClientProtocol
        {
            if (securityInfo.IsWindowsAuth)
            {
                proxy.PreAuthenticate = true;
                // A blank or whitespace username falls back to the process's default credentials.
                if (string.IsNullOrWhiteSpace(username))
                    proxy.UseDefaultCredentials = true;

                else
                {
                    var userParts = username.Split('\\');
                    var domain = "";
                    string user = username;
                    if (userParts.Length == 2)
                    {
                        domain = userParts[0];
                        user = userParts[1];
                    }
                    proxy.Credentials = new NetworkCredential(user, password, domain);
                }
            }
            else if (securityInfo.RequiresTokens && !string.IsNullOrWhiteSpace(username))
            {
                bool getNewToken = false;
                if (string.IsNullOrWhiteSpace(securityInfo.CachedToken))
                {
                    getNewToken = true;
                }
                else
                {
                    // A token fetched within the last 45 minutes is reused. For a fetch at 10:00,
                    // a call at 10:44 reuses it and one at 10:46 fetches a new one.
                    var tokenLife = TimeSpan.FromMinutes(45);
                    if (securityInfo.TokenTimestamp.Add(tokenLife) < DateTime.Now)
                    {
                        getNewToken = true;
                    }
                }

                if (getNewToken)
                {
                    // A failed token request returns an empty string, which is cached as is;
                    // because a blank token counts as missing, the next call requests again.
                    var appendToken = GetNewTokenWithPOST(securityInfo.TokenServerUrl, username, password);

                    securityInfo.CachedToken = appendToken;
                    securityInfo.TokenTimestamp = DateTime.Now;
                }

                // The token is appended as a query string to the current Url, so applying this
                // twice to one proxy would append it twice; each factory here applies it once to a
                // fresh proxy.
                proxy.Url = proxy.Url + "?token=" + securityInfo.CachedToken;
            }

            return proxy;
        }

        /// <summary>
        /// Sends the request as a POST whose form-encoded body is the given text, so that
        /// credentials travel in the body rather than in the URL.
        /// </summary>
        public static void WriteFormPOST(HttpWebRequest request, string body)
        {
            // Method, content type and length are set before GetRequestStream opens the body. The
            // body is written as UTF-8 bytes with no further encoding, so the caller must pass
            // text that is already form-encoded.
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            var bodyBytes = System.Text.Encoding.UTF8.GetBytes(body);
            request.ContentLength = bodyBytes.Length;
            using (var requestStream = request.GetRequestStream())
            {
                requestStream.Write(bodyBytes, 0, bodyBytes.Length);
            }
        }

        /// <summary>
        /// Posts the credentials as form fields and returns the response body as the token, or an
        /// empty string on a non-success status code.
        /// </summary>
        public static string GetNewTokenWithPOST(string url, string username, string password)
        {
            // A URL that lacks "tokens" in any case gets "/tokens" appended, and then exactly one
            // trailing slash. So ".../arcgis/" becomes ".../arcgis/tokens/" and ".../tokens"
            // becomes ".../tokens/".
            if (!url.Contains("tokens", StringComparison.CurrentCultureIgnoreCase))
            {
                url = url.TrimEnd(new char[] { '/' }) + "/tokens";
            }

            url = url.TrimEnd(new char[] { '/' }) + "/";

            using (var client = new System.Net.Http.HttpClient())
            {
                // Asks for a token tied to the requesting IP, with expiration value 60.
                var values = new Dictionary<string, string>
                {
                    { "username", username },
                    { "password", password },
                    { "clientid", "requestip" },
                    { "expiration", "60" }
                };

                var content = new FormUrlEncodedContent(values);

                // Blocks the calling thread on the async request; a network failure surfaces as an
                // AggregateException from Result rather than the inner exception.
                var response = client.PostAsync(url, content).Result;

                var responseString = "";
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    responseString = responseContent.ReadAsStringAsync().Result;
                }

                return responseString;
            }
        }

        /// <summary>
        /// Requests a new token from a token service that requires a referer value to be passed.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="referer"></param>
        /// <returns></returns>
        public static string GetNewTokenWithPOSTAndReferrer(string url, string username, string password, string referer)
        {
            if (!url.Contains("tokens", StringComparison.CurrentCultureIgnoreCase))
            {
                url = url.TrimEnd(new char[] { '/' }) + "/tokens";
            }

            url = url.TrimEnd(new char[] { '/' }) + "/";

            using (var client = new System.Net.Http.HttpClient())
            {
                var values = new Dictionary<string, string>
                {
                    { "username", username },
                    { "password", password },
                    { "clientid", "requestip" },
                    { "expiration", "60" },
                    { "referer", referer }
                };

                var content = new FormUrlEncodedContent(values);

                var response = client.PostAsync(url, content).Result;

                var responseString = "";
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    responseString = responseContent.ReadAsStringAsync().Result;
                }

                return responseString;
            }
        }

    }
}
