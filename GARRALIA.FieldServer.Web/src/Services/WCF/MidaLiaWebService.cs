/*
 * A WCF facade that forwards map-viewer, feature-state and token requests to the state-machine,
 * field-server and user-management clients supplied by ClientFactory. Each method opens the
 * clients it needs, makes its calls, and closes every client in a finally block. Feature-state and
 * map methods log exceptions and rethrow them, while token methods have no catch and let faults
 * through unlogged. The map methods keep only dynamic maps for which the token's user holds the
 * per-map permission that FieldServerPermissions derives.
 */
using System;
using System.Linq;
using System.ServiceModel.Activation;
using GARRALIA.FieldServer.MapViewer;
using System.Collections.Generic;
using GARRALIA.FieldServer.StateMachine;
using System.ServiceModel;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Services.WCF
{
    /// <summary>
    /// Allowed means the service runs with or without ASP.NET compatibility mode.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class MidaLiaWebService : IMidaLiaWebService
    {
        public FeatureState GetFeatureState(string token, string staticKey, string pk_id)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            try
            {
                FeatureState fs = client.GetFeatureState(token, staticKey, pk_id);
                return fs;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        public IEnumerable<FeatureState> GetFeatureHistory(string token, string staticKey, string pk_id)
        {
            IStateMachineService smClient = ClientFactory.GetStateMachineClient();
            IFieldServerService fsClient = ClientFactory.GetFieldServerClient();
            try
            {
                // History is keyed by the feature service's Id, not its static key, so the Id is
                // looked up in the token's map-viewer configuration. If no service has that static
                // key, service is null and reading Id throws, which is logged and rethrown.
                var service = fsClient.GetMapViewerConfiguration(token).FeatureServices.FirstOrDefault(fs => fs.StaticKey == staticKey);
                var result = smClient.GetHistory(token, service.Id, pk_id);
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(smClient);
                ClientFactory.CloseClient(fsClient);
            }
        }
        public void IntializeFeature(string token, string staticKey, string pk_id, string metadata, Guid projectId, Guid? bundleId, State toState)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            try
            {
                // The arguments are reordered for the client: toState comes before metadata.
                client.InitializeFeature(token, staticKey, pk_id, toState, metadata, projectId, bundleId);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
        public FeatureState SetFeatureState(string token, string staticKey, string pk_id, string metadata, string editedBy, State toState, Guid previousStateId, bool includeBundledFeatures)
        {
            IStateMachineService client = ClientFactory.GetStateMachineClient();
            try
            {
                // toState moves ahead of metadata here as well.
                FeatureState result = client.SetFeatureState(token, staticKey, pk_id, toState, metadata, previousStateId, includeBundledFeatures);
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        /// <summary>
        /// Overwrites the user and password fields of the listed map and service objects with
        /// asterisks, then points the caller's variable at a new configuration that holds only the
        /// DynamicMaps list. The parameter is ref so the caller sees that replacement.
        /// </summary>
        private void StripSecuritySensitiveInfo(ref MapViewerConfiguration config)
        {
            MapViewerConfiguration newConfig = new MapViewerConfiguration();

            // do not send the username and password
            foreach (DynamicMap map in config.DynamicMaps)
                map.ServiceUser = map.ServicePwd = "***************";
            // Layers inside each dynamic map carry their own credentials and are masked
            // separately.
            foreach (DynamicMap map in config.DynamicMaps)
                foreach (FeatureService layer in map.MapLayers)
                    layer.ServicePwd = layer.ServiceUser = "***************";

            config.GeometryService.ServiceUser = config.GeometryService.ServicePwd = "***************";

            foreach (GeoProcessingService geo in config.GeoProcessingServices)
                geo.ServiceUser = geo.ServiceUser = "***************";

            foreach (StaticMap map in config.StaticMaps)
                map.ServiceUser = map.ServicePwd = "***************";

            // Sections other than DynamicMaps are not copied, so after this call the caller's
            // config has only the masked dynamic maps set.
            newConfig.DynamicMaps = config.DynamicMaps;
            config = newConfig;
        }

        /// <summary>
        /// Gets a list of the MidaLia-Managed maps.
        /// </summary>
        /// <returns></returns>
        public List<DynamicMap> GetMidaLiaMaps(string token)
        {
            IFieldServerService fsClient = ClientFactory.GetFieldServerClient();
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                MapViewerConfiguration config = fsClient.GetMapViewerConfiguration(token);
                // Masking happens before filtering, so the maps returned never carry the real
                // credentials.
                this.StripSecuritySensitiveInfo(ref config);
                // One permission call is made per map. ToList forces all of them to run now, while
                // umClient is still open, before the finally block closes it.
                var maps = config.DynamicMaps.Where(dm => umClient.TokenUserHasPermission(token, FieldServerPermissions.GetMapServicePermissionName(dm))).ToList();
                return maps;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Gets a list of the MidaLia-Managed Layer ESRI URLs
        /// </summary>
        /// <returns></returns>
        public List<StringKeyValuePair> GetEsriServiceURLs(string token, IEnumerable<string> staticKeys)
        {
            IFieldServerService fsClient = ClientFactory.GetFieldServerClient();
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                var urls = new List<StringKeyValuePair>();

                // This configuration is not masked. URLs are built from the proxies of the
                // permitted maps and layers.
                var config = fsClient.GetMapViewerConfiguration(token);

                // ToDictionary throws if two permitted maps share a StaticKey. Layers across all
                // permitted maps may share one; the first of them is used.
                var dictMaps = config.DynamicMaps.Where(dm => umClient.TokenUserHasPermission(token, FieldServerPermissions.GetMapServicePermissionName(dm))).ToDictionary(it => it.StaticKey, it => it);
                var dictLayers = dictMaps.SelectMany(dm => dm.Value.MapLayers).DistinctBy(it => it.StaticKey).ToDictionary(it => it.StaticKey, it => it);

                var mapUrls = dictMaps.Where(dm => staticKeys.Contains(dm.Key))
                    .Select(dm => new StringKeyValuePair(dm.Key, EsriServiceHelper.GetMapProxy(dm.Value).Url.Replace("arcgis/services", "arcgis/rest/services")))
                    .ToList();

                var layerUrls = dictLayers.Where(fs => staticKeys.Contains(fs.Key))
                    .Select(fs => new StringKeyValuePair(fs.Key, EsriServiceHelper.GetProxy(fs.Value).Url.Replace("arcgis/services", "arcgis/rest/services").Replace("MapServer/FeatureServer", "FeatureServer/" + fs.Value.LayerId)))
                    .ToList();

                // Union leaves out pairs that StringKeyValuePair's default equality treats as
                // equal. Map entries come first, then layer entries.
                urls = mapUrls.Union(layerUrls).ToList();
                
                return urls;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Requests a username and password and returns a token if correct credentials
        /// </summary>
        /// <returns></returns>
        public string GetUserToken(string username, string password)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // The token lifetime comes from the server configuration. Faults from the
                // user-management service propagate unchanged.
                return umClient.GetToken(new Credential(username, password), ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Requests a username and trusted key and returns a token if correct credentials
        /// </summary>
        /// <returns></returns>
        public string GetTokenTrusted(string trustedKey, string username)
        {
            // A bad key returns a message string instead of throwing, so callers must tell that
            // text apart from a real token. The lockout flag is checked before the key.
            if (Config.IsTrustedTokenLockedOut)
                return "Invalid trust key has been attempted too many times.";

            bool validTrustKey = Config.CheckTrustKey(trustedKey);

            if (!validTrustKey)
                return "Invalid trust key";

            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Unlike the ASMX variant, a FaultException from this call is passed to the WCF
                // caller as it is.
                return umClient.GetTokenWithTrust(trustedKey, username, ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Tests if user token valid
        /// </summary>
        /// <returns></returns>
        public bool IsValidToken(string token)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Token checks carry no catch, so a failure in the user-management service reaches
                // the caller instead of a false result.
                bool isValidToken = umClient.IsValidToken(token);
                return isValidToken;
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Gets the username of the token owner
        /// </summary>
        /// <returns></returns>
        public string GetTokenUsername(string token)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                return umClient.GetTokenUsername(token);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        /// <summary>
        /// Tests if the token user has a specific permission.
        /// </summary>
        /// <returns></returns>
        public bool TokenUserHasPermission(string token, string permissionName)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                return umClient.TokenUserHasPermission(token, permissionName);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        public DateTime GetTokenExpiration(string token)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                return umClient.GetTokenExpiration(token);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        public void ExpireToken(string token)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Client faults propagate, and the finally still closes the client.
                umClient.ExpireToken(token);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        public void ExtendToken(string token)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // Extension uses the same configured minutes as issuance, so an extended token
                // gets a full lifetime from the user-management service's point of view.
                umClient.ExtendToken(token, ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

        public bool TokenUserIsInRole(string token, string roleName)
        {
            IUserManagementService umClient = ClientFactory.GetUserManagementClient();
            try
            {
                // The role check is passed straight through; the role name is sent as given.
                return umClient.TokenUserIsInRole(token, roleName);
            }
            finally
            {
                ClientFactory.CloseClient(umClient);
            }
        }

    }
}
