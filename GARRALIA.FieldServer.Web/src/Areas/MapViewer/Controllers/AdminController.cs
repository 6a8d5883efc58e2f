/*
 * Serves the administrative pages that edit the map viewer configuration: external lookups, tile
 * and dynamic map services, geometry and geoprocessing services, proxy prefixes, team settings,
 * indexed columns and map extents. Most actions follow one cycle. They read the configuration with
 * GetMapViewerConfiguration, change one collection or property on it, hand the whole object back
 * through SetMapViewerConfiguration, then raise an alert and redirect, usually to ConfigureMap.
 * GET actions build a view model whose FormAction ("Add", "Edit" or "Update") the matching POST
 * action reads to choose between appending and overwriting. Service forms normalize the instance
 * URL, probe the service's JSON description with WebFetch and Newtonsoft's JObject, and use a
 * posted "action" field to tell a test ("ping", "validate") from a save.
 */
namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Mvc;
    using Classes;
    using static Extensions;
    using GARRALIA.FieldServer.MapViewer;
    using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin;
    using GARRALIA.FieldServer.Web.Models.Shared;
    using Newtonsoft.Json.Linq;
    using Services;
    using Web.Controllers;

    /// <summary>
    /// Every public action carries FieldServerAuthorize. The initial-extent and custom-extent
    /// actions and ConfigureMap require "administrator"; all the others require
    /// "advanced_configuration". Clients taken from ClientFactory are released through CloseClient
    /// in finally blocks, so they are closed whether the action returns normally or fails.
    /// </summary>
    public class AdminController : BaseController
    {
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageAllLookups()
        {
            var mvConfig = this.GetMapViewerConfiguration();

            return this.View();
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageLookup(string id = "")
        {
            ManageLookupViewModel model = null;
            var mapViewerConfig = this.GetMapViewerConfiguration();
            IFieldServerService client = ClientFactory.GetFieldServerClient();

            try
            {
                // The default parameter value makes a request with no id land here, so the plain
                // URL opens a blank "Add" form.
                if (id == "")
                {
                    model = new ManageLookupViewModel();
                    model.FormAction = "Add";
                }
                else
                {
                    // The key match ignores case on both sides, so an id of "roads" finds a stored
                    // key "ROADS". If nothing matches, lookup is null and whatever the view model
                    // constructor does with null decides what follows.
                    var lookup = mapViewerConfig.ExternalLookups.FirstOrDefault(it => it.StaticKey.ToLower() == id.ToLower());
                    model = new ManageLookupViewModel(lookup);
                    model.FormAction = "Edit";

                    // The preview uses a separate LookupConfiguration with the key trimmed and
                    // upper-cased, the same shape the POST action saves, so the query the service
                    // runs matches what would be stored.
                    var lookupConfig = new LookupConfiguration
                    {
                        StaticKey = model.LookupConfig.StaticKey.Trim().ToUpper(),
                        QueryText = model.LookupConfig.QueryText,
                        ConnectionStringName = model.LookupConfig.ConnectionStringName,
                        ConnectionDBType = model.LookupConfig.ConnectionDBType
                    };

                    // The remote call runs the lookup's query for a preview. Any exception, here
                    // or above, becomes an error alert, and the view still renders with the model
                    // as far as it was built.
                    model.Values = client.GetLookupResults(this.Session.GetMidaLiaToken(), lookupConfig);
                }
            }
            catch (Exception e)
            {
                this.AlertError("Error: " + e.Message);
            }
            finally
            {
                // Closing the client in finally releases it on the success path and on the error
                // path alike.
                ClientFactory.CloseClient(client);
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult ManageLookup(ManageLookupViewModel model)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            IFieldServerService client = ClientFactory.GetFieldServerClient();

            try
            {
                // The checks run in order and throw at the first failure, so the user sees one
                // message at a time. The messages carry <strong> markup for the alert to render.
                if (string.IsNullOrWhiteSpace(model.LookupConfig.ConnectionDBType.ToString()))
                {
                    throw new Exception("<strong>Connection DB Type</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.LookupConfig.StaticKey))
                {
                    throw new Exception("<strong>Static Key</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.LookupConfig.QueryText))
                {
                    throw new Exception("<strong>Query Text</strong> is a required field.");
                }

                // The pattern allows only ASCII letters, digits and underscores: "Road_01" passes,
                // while "Road-01" and "road 01" fail. An empty key would match, but the blank
                // check above has already rejected it.
                if (!Regex.Match(model.LookupConfig.StaticKey, @"^[a-zA-Z0-9_]*$").Success)
                {
                    throw new Exception("Static key must be only letters, numbers or underscores. Failed on: " + model.LookupConfig.StaticKey);
                }

                // The action value is lower-cased first, so "Validate" and "VALIDATE" also lead
                // here. If the form has no action field, ToLower throws and the catch below turns
                // that into an error alert.
                if (Request.Form["action"].ToLower() == "validate")
                {
                    // The validate path builds the same normalized configuration as the GET
                    // preview, runs it, and returns the form without touching the map viewer
                    // configuration.
                    var lookupConfig = new LookupConfiguration
                    {
                        StaticKey = model.LookupConfig.StaticKey.Trim().ToUpper(),
                        QueryText = model.LookupConfig.QueryText,
                        ConnectionStringName = model.LookupConfig.ConnectionStringName,
                        ConnectionDBType = model.LookupConfig.ConnectionDBType
                    };

                    model.Values = client.GetLookupResults(this.Session.GetMidaLiaToken(), lookupConfig);
                    return this.View(model);
                }

                // FormAction is bound from the posted form. "Add" and "Edit" are tested
                // separately, and any other value skips both and still redirects to ConfigureMap.
                if (model.FormAction == "Add")
                {
                    // Uniqueness ignores case: with "ROADS" stored, a new key "roads" is rejected.
                    // The exception's message becomes the alert text through the catch below.
                    var exists = mapViewerConfig.ExternalLookups.FirstOrDefault(it => it.StaticKey.ToLower() == model.LookupConfig.StaticKey.ToLower());
                    if (exists != null)
                    {
                        throw new ArgumentNullException("model", "An external lookup with the static key " + model.LookupConfig.StaticKey + " already exists.");
                    }

                    // The stored key is trimmed and upper-cased, so "Roads_1" is saved as
                    // "ROADS_1". The case-insensitive matches elsewhere in this controller still
                    // find it when it is typed in lower case.
                    var lookupConfig = new LookupConfiguration
                    {
                        StaticKey = model.LookupConfig.StaticKey.Trim().ToUpper(),
                        QueryText = model.LookupConfig.QueryText,
                        ConnectionStringName = model.LookupConfig.ConnectionStringName,
                        ConnectionDBType = model.LookupConfig.ConnectionDBType
                    };

                    mapViewerConfig.ExternalLookups.Add(lookupConfig);

                    this.SetMapViewerConfiguration(mapViewerConfig);
                    this.AlertSuccess("Lookup configuration added successfully");
                }

                if (model.FormAction == "Edit")
                {
                    // An edit finds its target by the submitted key, ignoring case, and then
                    // overwrites every field with the posted values. Unlike the add path, it keeps
                    // the key's casing as typed.
                    var lookup = mapViewerConfig.ExternalLookups.FirstOrDefault(it => it.StaticKey.ToLower() == model.LookupConfig.StaticKey.ToLower());

                    lookup.StaticKey = model.LookupConfig.StaticKey;
                    lookup.QueryText = model.LookupConfig.QueryText;
                    lookup.ConnectionStringName = model.LookupConfig.ConnectionStringName;
                    lookup.ConnectionDBType = model.LookupConfig.ConnectionDBType;

                    this.SetMapViewerConfiguration(mapViewerConfig);
                    this.AlertSuccess("Lookup configuration updated successfully");
                }
            }
            catch (Exception e)
            {
                // Any failure, from a required-field check to the remote call, re-renders the form
                // with the posted model and the exception message. The finally block still closes
                // the client.
                this.AlertError("Problem with lookup configuration: " + e.Message);

                return this.View(model);
            }

            finally
            {
                ClientFactory.CloseClient(client);
            }

            return this.RedirectToAction("ConfigureMap");
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult DeleteLookup(string id)
        {
            try
            {
                var mapViewerConfig = this.GetMapViewerConfiguration();

                var lookup = mapViewerConfig.ExternalLookups.FirstOrDefault(it => it.StaticKey == id);

                var lookupConfigViewModel = new ManageLookupViewModel(lookup);

                // List.Remove returns false instead of throwing when the item is absent, so the
                // configuration is written back and the success alert raised either way.
                mapViewerConfig.ExternalLookups.Remove(lookup);

                this.SetMapViewerConfiguration(mapViewerConfig);

                this.AlertSuccess("Lookup configuration deleted successfully");
            }
            catch (Exception e)
            {
                this.AlertError("Problem deleting lookup configuration: " + e.Message);
            }

            return this.RedirectToAction("ConfigureMap");
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult DeleteTileService(Guid id)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            try
            {
                var map = mapViewerConfig.StaticMaps.FirstOrDefault(x => x.Id == id);
                mapViewerConfig.StaticMaps.Remove(map);
                this.SetMapViewerConfiguration(mapViewerConfig);
                this.AlertSuccess("Base Map Service Deleted");
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
            }

            return this.RedirectToAction("ConfigureMap");
        }

        /// <summary>
        /// The delete tile service.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// The <see cref="ActionResult"/>.
        /// </returns>
        [HttpPost]
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult DeleteTileService(Guid id, ManageStaticMapServiceViewModel model)
        {
            // Only renders the posted model. The configuration is neither read nor changed here.
            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult DeleteDynamicService(Guid id)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();

            try
            {
                var map = mapViewerConfig.DynamicMaps.FirstOrDefault(x => x.Id == id);
                mapViewerConfig.DynamicMaps.Remove(map);
                this.SetMapViewerConfiguration(mapViewerConfig);
                this.AlertSuccess("Dynamic Map Service Deleted");
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
            }

            return this.RedirectToAction("ConfigureMap");
        }

        /// <summary>
        /// The delete dynamic service.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// The <see cref="ActionResult"/>.
        /// </returns>
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult DeleteDynamicService(Guid id, ManageDynamicMapServiceViewModel model)
        {
            // Only renders the posted model. The configuration is neither read nor changed here.
            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult ConfigureMap()
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var viewModel = new ConfigureMapViewModel(
                mapViewerConfig.StaticMaps,
                mapViewerConfig.DynamicMaps,
                mapViewerConfig.CustomExtents,
                mapViewerConfig.GeometryService,
                mapViewerConfig.AllFeatureServices,
                mapViewerConfig.ProxyPrefixes,
                mapViewerConfig.TeamConfig,
                mapViewerConfig.GeoProcessingServices,
                mapViewerConfig.IndexColumnConfig,
                mapViewerConfig.ExternalLookups);

            viewModel.InitialMapExtent = mapViewerConfig.InitialMapExtent;

            return this.View(viewModel);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpGet]
        public ActionResult ConfigureInitialExtent()
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            // The form always edits a new CustomExtent. When no initial extent is defined, the
            // form starts blank. Otherwise the five copied values fill it, and the stored object
            // itself is never bound to the form.
            var model = new CustomExtent();

            // if initial map extent is defined copy the values to CustomExtent
            if (mapViewerConfig.InitialMapExtent != null)
            {
                var extent = mapViewerConfig.InitialMapExtent;
                model.XMin = extent.XMin;
                model.XMax = extent.XMax;
                model.YMin = extent.YMin;
                model.YMax = extent.YMax;
                model.SpatialReference = extent.SpatialReference;
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult ConfigureInitialExtent(CustomExtent model)
        {
            try
            {
                if (model == null)
                {
                    throw new ArgumentNullException("model", "Custom map extent cannot be null");
                }
                var mapViewerConfig = this.GetMapViewerConfiguration();
                // The bound model object itself becomes InitialMapExtent, with no field-by-field
                // copy and no range checks on the coordinates.
                mapViewerConfig.InitialMapExtent = model;
                this.SetMapViewerConfiguration(mapViewerConfig);

                this.AlertSuccess("Initial Extent Saved");
            }
            catch (Exception exception)
            {
                this.AlertError(exception.Message);
                // A null model is swapped for a blank extent, so the view always gets an object to
                // render.
                return this.View(model == null ? new CustomExtent() : model);
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult CreateInitialExtentFromExtent(CustomExtent extent)
        {
            return this.View("ConfigureInitialExtent", extent);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageIndexedColumns(bool persist = false)
        {
            var config = this.GetMapViewerConfiguration();
            // Both conditions must hold for the draft to be used: persist must be true and the
            // session entry must be non-null. The draft is cast to CustomColumnConfiguration,
            // which is the only type the POST action stores there.
            var column = persist && this.Session["CustomColumnModel"] != null ? (CustomColumnConfiguration)this.Session["CustomColumnModel"] : config.IndexColumnConfig;

            try
            {
                return this.View(column);
            }
            catch (Exception exception)
            {
                this.AlertError(exception.Message);
                return this.View(column);
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult ManageIndexedColumns(CustomColumnConfiguration model)
        {
            var action = this.Request.Form["Action"];

            // Saving writes the posted model into the configuration and clears the session draft,
            // so a later visit without persist shows the stored version. The comparison ignores
            // case.
            if (action.Equals("SaveIndexConfiguration", StringComparison.CurrentCultureIgnoreCase))
            {
                this.AlertSuccess("Configuration Saved");
                var config = this.GetMapViewerConfiguration();
                config.IndexColumnConfig = model;
                this.SetMapViewerConfiguration(config);
                this.Session["CustomColumnModel"] = null;
                return this.RedirectToAction("ManageIndexedColumns");
            }

            if (action.StartsWith("remove", StringComparison.CurrentCultureIgnoreCase))
            {
                // The column index is the part after the first hyphen: "remove-2" gives 2, and
                // RemoveAt then drops the third column. An action with no hyphen or a non-numeric
                // part makes Split or int.Parse throw, and this action has no catch.
                var index = int.Parse(action.Split('-')[1]);
                model.Columns.RemoveAt(index);
            }
            else if (action.StartsWith("add", StringComparison.CurrentCultureIgnoreCase))
            {
                // A new column starts with placeholder name and alias values for the user to
                // overwrite.
                model.Columns.Add(new ColumnConfig { Name = "NEW_COLUMN_NAME", Alias = "New Column Alias" });
            }

            // The edited model goes to session and the browser is redirected with persist=true.
            // The GET action then shows the draft instead of the stored configuration, and nothing
            // is saved until the save action is posted.
            this.Session["CustomColumnModel"] = model;
            return this.RedirectToAction("ManageIndexedColumns", new { persist = true });
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpGet]
        public ActionResult ConfigureTeams(string teamStaticKey = "", string teamAttributeName = "")
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var model = new ConfigureTeamsViewModel();
            try
            {
                if (mapViewerConfig.TeamConfig != null)
                {
                    model.TeamNameColumn = mapViewerConfig.TeamConfig.TeamNameColumn;
                    model.TeamTableStaticKey = mapViewerConfig.TeamConfig.TeamTableStaticKey;
                    model.EnabledTeamNames = mapViewerConfig.TeamConfig.EnabledTeamNames;
                    model.Type = mapViewerConfig.TeamConfig.Type;
                    model.TrackedFeaturesOnly = mapViewerConfig.TeamConfig.TrackedFeaturesOnly;
                }

                return this.View(model);
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
                // model is assigned before the try and never reassigned, so the null test only
                // guards the render.
                return this.View(model == null ? new ConfigureTeamsViewModel() : model);
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult ConfigureTeams(ConfigureTeamsViewModel model)
        {
            try
            {
                if (model == null)
                {
                    throw new ArgumentNullException("model", "Team Config cannot be null");
                }
                var mapViewerConfig = this.GetMapViewerConfiguration();
                // Each type prepares the model differently before it is copied into a new
                // TeamConfiguration below. A type with no case here passes through unchanged.
                switch (model.Type)
                {
                    case TeamConfigType.None:
                        // The "None" type discards every submitted field. The model is replaced by
                        // a fresh view model, so the saved configuration holds only that object's
                        // defaults.
                        model = new ConfigureTeamsViewModel();
                        break;
                    case TeamConfigType.TeamPolygon:
                        // A polygon team setup needs both a layer static key and a team name
                        // column. Each missing value throws with its own message.
                        if (string.IsNullOrEmpty(model.TeamTableStaticKey))
                        {
                            throw new Exception("Polygon Team Layer Static Key cannot be null");
                        }

                        if (string.IsNullOrEmpty(model.TeamNameColumn))
                        {
                            throw new ArgumentException("model", "Team name cannot be null if Boundary Layer Static Key is defined");
                        }

                        // The layer must match the key, ignoring case, and have the geometry type
                        // "esriGeometryPolygon" exactly. With "teams" entered, a polygon layer
                        // keyed "TEAMS" matches, while a line layer with that key does not. Find
                        // returns the first match or null.
                        var teamLayer = mapViewerConfig.FeatureServices.Find(
                            x => x.StaticKey.Equals(model.TeamTableStaticKey, StringComparison.CurrentCultureIgnoreCase) &&
                            x.GeometryType == "esriGeometryPolygon");

                        if (teamLayer == null)
                        {
                            throw new ArgumentException("model", string.Concat("Team layer with static key ", model.TeamTableStaticKey, " could not be found or is not a polygon layer."));
                        }

                        // set these to the actual layer name and attribute name (case-sensitive) for comparing
                        model.TeamTableStaticKey = teamLayer.StaticKey;

                        // The column lookup also ignores case. The name is then replaced with the
                        // attribute's stored spelling, so "team_name" entered is saved as
                        // "TEAM_NAME" when that is how the layer defines it.
                        var mapAttribute = teamLayer.MapAttributes.Find(attr => attr.Name.Equals(model.TeamNameColumn, StringComparison.CurrentCultureIgnoreCase));

                        if (mapAttribute == null)
                        {
                            throw new Exception(string.Format("The attribute <strong>{0}</strong> doesn't exist in layer {1}", model.TeamNameColumn, teamLayer.LayerName));
                        }

                        model.TeamNameColumn = mapAttribute.Name;

                        break;
                    case TeamConfigType.AssignedFeatures:
                        // Assigned-feature teams do not use a boundary layer, so any submitted
                        // layer key is dropped before saving.
                        model.TeamTableStaticKey = null;
                        break;
                }

                // The previous TeamConfiguration is replaced, not updated, so nothing from the old
                // settings survives unless CopyPropertiesTo brings it over from the model.
                mapViewerConfig.TeamConfig = new TeamConfiguration();

                // copy model properties to the actual config object
                model.CopyPropertiesTo(mapViewerConfig.TeamConfig);

                this.SetMapViewerConfiguration(mapViewerConfig);
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
                // Any validation failure re-renders the form with the submitted values and the
                // message, and nothing is saved.
                return this.View(model == null ? new ConfigureTeamsViewModel() : model);
            }

            // The success alert is reached only when the try block finished without throwing.
            this.AlertSuccess("Boundary Configuration updated");

            // remove model object so URL won't be too long
            return this.RedirectToAction("ConfigureTeams");
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageGeometryService()
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var viewModel = new ManageGeometryServiceViewModel(mapViewerConfig.GeometryService);

            if (mapViewerConfig.GeometryService != null)
            {
                viewModel.GeometryService.ServiceInstance = mapViewerConfig.GeometryService.ServiceInstance;
                viewModel.GeometryService.ServiceUser = mapViewerConfig.GeometryService.ServiceUser;
                viewModel.GeometryService.ServicePwd = mapViewerConfig.GeometryService.ServicePwd;
                viewModel.FormAction = "Update";
            }
            else
            {
                // This replaces the view model built from the null service above with one built
                // from a default service.
                viewModel = new ManageGeometryServiceViewModel(GeometryService.CreateDefault());
                viewModel.FormAction = "Add";
            }

            return this.View("ManageGeometryService", viewModel);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageGeoProcessingService(Guid id)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();

            var model = new ManageGeoProcessingServiceViewModel();
            if (id == Guid.Empty)
            {
                model = new ManageGeoProcessingServiceViewModel();
                model.FormAction = "Add";
            }
            else
            {
                var mapViewerCfg = this.GetMapViewerConfiguration();
                var service = mapViewerCfg.GeoProcessingServices.FirstOrDefault(x => x.Id == id);
                model = new ManageGeoProcessingServiceViewModel(service);
                model.FormAction = "Update";
            }

            return this.View(model);
        }

        [HttpPost]
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageGeoProcessingService(Guid id, ManageGeoProcessingServiceViewModel model)
        {
            string response = "";
            // The action value is read before the try block, so a form without an action field
            // fails here with an exception outside the catches below.
            var action = this.Request.Form["action"].ToLower();
            try
            {
                if (string.IsNullOrWhiteSpace(model.GeoProcessingService.ServiceInstance))
                {
                    throw new Exception("<strong>Service Instance</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.GeoProcessingService.ServiceName))
                {
                    throw new Exception("<strong>Service Name</strong> is a required field.");
                }

                model.GeoProcessingService.ServiceInstance = model.GeoProcessingService.ServiceInstance.TrimEnd('/');
                if (model.GeoProcessingService.ServiceInstance.IndexOf("http://") == -1
                    && model.GeoProcessingService.ServiceInstance.IndexOf("https://") == -1)
                {
                    model.GeoProcessingService.ServiceInstance = "http://" + model.GeoProcessingService.ServiceInstance;
                }

                // Slashes are trimmed from both ends of the name, so "/Tools/Buffer/" becomes
                // "Tools/Buffer". ServiceUrl, read next, is computed by the model from these
                // normalized values.
                model.GeoProcessingService.ServiceName = model.GeoProcessingService.ServiceName.Trim('/');
                var token = model.GeoProcessingService.TokenString;
                var svcUrl = model.GeoProcessingService.ServiceUrl;
                var svcQuery = string.Format("{0}{1}", svcUrl, token);
                svcQuery = string.IsNullOrEmpty(token) ? svcQuery + "?f=json" : svcQuery + "&f=json";

                var mapViewerConfig = this.GetMapViewerConfiguration();
                // The status starts as indeterminate and changes only if a probe runs below.
                model.GeoProcessingService.Status = ServiceStatus.Indeterminate;

                try
                {
                    // Services secured by Windows authentication are not probed, so saving them
                    // skips the URL check entirely.
                    if (model.GeoProcessingService.IsWindowsAuthSecured == false)
                    {
                        response = WebFetch.GetWebRequest(svcQuery);
                        dynamic jToken = JObject.Parse(response);
                        // Dynamic member access on a JObject yields null for a missing property,
                        // so any "error" member in the reply counts as a failed validation. The
                        // throw is caught below and reported like the other probe failures.
                        if (jToken.error != null)
                        {
                            model.GeoProcessingService.Status = ServiceStatus.Unavailable;
                            throw new Exception("The service failed validation at the url provided:  Please check your base url, service name, and credentials and try again.");
                        }

                        model.GeoProcessingService.Status = ServiceStatus.Available;

                        // A ping returns as soon as the probe succeeds, showing the Available
                        // status. The second ping check below is reached only for
                        // Windows-authenticated services, which show Indeterminate because nothing
                        // was probed.
                        if (Request.Form["action"].ToLower() == "ping")
                        {
                            return this.View(model);
                        }
                    }

                    if (Request.Form["action"].ToLower() == "ping")
                    {
                        model.GeoProcessingService.Status = ServiceStatus.Indeterminate;
                        return this.View(model);
                    }

                    if (model.FormAction == "Add")
                    {
                        // An added service gets a new Guid. Its instance, name, credentials and
                        // static key come from the posted model.
                        mapViewerConfig.GeoProcessingServices.Add(
                            new GeoProcessingService
                            {
                                Id = Guid.NewGuid(),
                                ServiceInstance = model.GeoProcessingService.ServiceInstance,
                                ServiceName = model.GeoProcessingService.ServiceName,
                                ServiceUser = model.GeoProcessingService.ServiceUser,
                                ServicePwd = model.GeoProcessingService.ServicePwd,
                                StaticKey = model.GeoProcessingService.StaticKey
                            });
                        this.AlertSuccess("GeoProcessing Service Added");
                    }

                    if (model.FormAction == "Update")
                    {
                        // An update finds its target by the route id and overwrites the same five
                        // fields.
                        var mapSvc = mapViewerConfig.GeoProcessingServices.FirstOrDefault(x => x.Id == id);
                        mapSvc.ServiceInstance = model.GeoProcessingService.ServiceInstance;
                        mapSvc.ServiceName = model.GeoProcessingService.ServiceName;
                        mapSvc.ServiceUser = model.GeoProcessingService.ServiceUser;
                        mapSvc.ServicePwd = model.GeoProcessingService.ServicePwd;
                        mapSvc.StaticKey = model.GeoProcessingService.StaticKey;
                        this.AlertSuccess("GeoProcessing Service Updated");
                    }

                    // The configuration is written back only after a successful probe, or when the
                    // probe was skipped, and only for a non-ping action.
                    this.SetMapViewerConfiguration(mapViewerConfig);

                    return this.RedirectToAction("ConfigureMap");
                }
                catch (Exception ex)
                {
                    // Exceptions are sorted into three messages. An unparsable URL, an HTTP
                    // failure that carries a response, and everything else (network failures,
                    // error replies, JSON parse errors) each get their own text in
                    // ValidationErrorDescription.
                    model.GeoProcessingService.Status = ServiceStatus.Unavailable;

                    if (ex is UriFormatException)
                    {
                        model.ValidationErrorDescription = "Url is not in a valid format, please re-enter the Url and re-submit.";
                    }
                    else if (ex is WebException)
                    {
                        var wex = ex as WebException;
                        model.GeoProcessingService.Status = ServiceStatus.Unavailable;

                        // When the server answered with an error, its HTTP status code and status
                        // description are listed on separate lines. A WebException with no
                        // response, such as a refused connection, is reported as a network
                        // problem.
                        if (wex.Status != WebExceptionStatus.Success && wex.Response != null)
                        {
                            model.ValidationErrorDescription = wex.Message;
                            model.ValidationErrorDescription = "The was a problem validating the Url, more details below.";
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Code</em> : {0}", ((HttpWebResponse)wex.Response).StatusCode);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Description</em> : {0}", ((HttpWebResponse)wex.Response).StatusDescription);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Error Description</em> : {0}", wex.Message);
                        }
                        else
                        {
                            model.ValidationErrorDescription = "There is a problem with your network connection. Unable to connect to URL. \n" + ex.Message;
                        }
                    }
                    else
                    {
                        model.ValidationErrorDescription = "An unknown error occured accessing the specified URL. \n" + ex.Message;
                    }
                    // Probe failures are both alerted and kept on the model, and the form
                    // re-renders with the normalized URL values.
                    this.AlertError(model.ValidationErrorDescription);
                    return this.View(model);
                }
            }
            catch (Exception e)
            {
                // This outer catch receives the required-field errors thrown before the probe. The
                // form then re-renders with the model.
                this.AlertError(e.Message);
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult DeleteGeoProcessingService(Guid id)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            try
            {
                var map = mapViewerConfig.GeoProcessingServices.FirstOrDefault(x => x.Id == id);
                mapViewerConfig.GeoProcessingServices.Remove(map);
                this.SetMapViewerConfiguration(mapViewerConfig);
                this.AlertSuccess("GeoProcessing Service Deleted");
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
            }

            return this.RedirectToAction("ConfigureMap");
        }

        /// <summary>
        /// The manage proxy controller.
        /// </summary>
        /// <returns>
        /// The <see cref="ActionResult"/>.
        /// </returns>
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageProxyPrefixes()
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var viewModel = new ManageProxyPrefixesViewModel(mapViewerConfig.ProxyPrefixes);

            // The constructor is given the stored prefixes, so this tests whether any are defined.
            // If none are, a blank "Add" view model replaces it.
            if (viewModel.ProxyPrefixes != null)
            {
                viewModel.ProxyPrefixes = mapViewerConfig.ProxyPrefixes;
                viewModel.FormAction = "Update";
            }
            else
            {
                viewModel = new ManageProxyPrefixesViewModel();
                viewModel.FormAction = "Add";
            }

            return this.View("ManageProxyPrefixes", viewModel);
        }

        /// <summary>
        /// The manage proxy controller.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// The <see cref="ActionResult"/>.
        /// </returns>
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult ManageProxyPrefixes(ManageProxyPrefixesViewModel model)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            try
            {
                if (model.ProxyPrefixes == null)
                {
                    mapViewerConfig.ProxyPrefixes = "";
                }
                else
                {
                    // Every space is removed, not only those at the ends: " a.example, b.example "
                    // is stored as "a.example,b.example".
                    mapViewerConfig.ProxyPrefixes = model.ProxyPrefixes.Trim().Replace(" ", string.Empty);
                }
            }
            catch (Exception e)
            {
                this.AlertError("Exception while saving Esri proxy information. Exception: " + e.Message);
                return this.View(model);
            }

            // The alert and the save come after the try block, so they run only when normalizing
            // did not throw.
            this.AlertSuccess("Esri Proxy information saved");
            this.SetMapViewerConfiguration(mapViewerConfig);

            return this.RedirectToAction("ConfigureMap");
        }

        [HttpPost]
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageGeometryService(ManageGeometryServiceViewModel model)
        {
            string response = "";
            try
            {
                if (string.IsNullOrWhiteSpace(model.GeometryService.ServiceInstance))
                {
                    throw new Exception("<strong>Service Instance</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.GeometryService.ServiceName))
                {
                    throw new Exception("<strong>Service Name</strong> is a required field.");
                }

                model.GeometryService.ServiceInstance = model.GeometryService.ServiceInstance.TrimEnd('/');
                if (model.GeometryService.ServiceInstance.IndexOf("http://") == -1
                    && model.GeometryService.ServiceInstance.IndexOf("https://") == -1)
                {
                    model.GeometryService.ServiceInstance = "http://" + model.GeometryService.ServiceInstance;
                }

                model.GeometryService.ServiceName = model.GeometryService.ServiceName.Trim('/');
                var token = model.GeometryService.TokenString;
                var svcUrl = model.GeometryService.ServiceUrl;
                var svcQuery = string.Format("{0}{1}", svcUrl, token);
                svcQuery = string.IsNullOrEmpty(token) ? svcQuery + "?f=json" : svcQuery + "&f=json";

                var mapViewerConfig = this.GetMapViewerConfiguration();
                model.GeometryService.Status = ServiceStatus.Indeterminate;

                try
                {
                    if (model.GeometryService.IsWindowsAuthSecured == false)
                    {
                        response = WebFetch.GetWebRequest(svcQuery);
                        dynamic jToken = JObject.Parse(response);
                        if (jToken.error != null)
                        {
                            model.GeometryService.Status = ServiceStatus.Unavailable;
                            throw new Exception("The service failed validation at the url provided:  Please check your base url, service name, and credentials and try again.");
                        }

                        model.GeometryService.Status = ServiceStatus.Available;

                        if (Request.Form["action"].ToLower() == "ping")
                        {
                            return this.View(model);
                        }
                    }

                    if (Request.Form["action"].ToLower() == "ping")
                    {
                        model.GeometryService.Status = ServiceStatus.Indeterminate;
                        return this.View(model);
                    }

                    // Every save creates a new GeometryService with a fresh Guid, so the previous
                    // object and its id are discarded. Name is taken from the model's DisplayName.
                    mapViewerConfig.GeometryService = new GeometryService
                    {
                        Id = Guid.NewGuid(),
                        Name = model.GeometryService.DisplayName,
                        ServiceInstance = model.GeometryService.ServiceInstance,
                        ServiceName = model.GeometryService.ServiceName,
                        ServiceUser = model.GeometryService.ServiceUser,
                        ServicePwd = model.GeometryService.ServicePwd,
                        IsWindowsAuthSecured = model.GeometryService.IsWindowsAuthSecured
                    };

                    this.SetMapViewerConfiguration(mapViewerConfig);
                    this.AlertSuccess("Geometry service updated.");
                    return this.RedirectToAction("ConfigureMap");
                }
                catch (Exception ex)
                {
                    // Unlike the geoprocessing and tile paths, no alert is raised here. Probe
                    // failures reach the page only through ValidationErrorDescription and Status
                    // on the returned model.
                    model.GeometryService.Status = ServiceStatus.Unavailable;

                    if (ex is UriFormatException)
                    {
                        model.ValidationErrorDescription = "Url is not in a valid format, please re-enter the Url and re-submit.";
                    }
                    else if (ex is WebException)
                    {
                        var wex = ex as WebException;
                        model.GeometryService.Status = ServiceStatus.Unavailable;

                        if (wex.Status != WebExceptionStatus.Success && wex.Response != null)
                        {
                            model.ValidationErrorDescription = wex.Message;
                            model.ValidationErrorDescription = "The was a problem validating the Url, more details below.";
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Code</em> : {0}", ((HttpWebResponse)wex.Response).StatusCode);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Description</em> : {0}", ((HttpWebResponse)wex.Response).StatusDescription);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Error Description</em> : {0}", wex.Message);
                        }
                        else
                        {
                            model.ValidationErrorDescription = "There is a problem with your network connection. Unable to connect to URL. \n" + ex.Message;
                        }
                    }
                    else
                    {
                        model.ValidationErrorDescription = "An unknown error occured accessing the specified URL. \n" + ex.Message;
                    }

                    return this.View(model);
                }
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult CreateCustomExtent()
        {
            var userMgmtService = ClientFactory.GetUserManagementClient();
            var model = new ManageCustomExtentViewModel();

            try
            {
                model.FormAction = "Add";
                var roles = userMgmtService.GetRoles(this.Session.GetMidaLiaToken());
                foreach (var role in roles)
                {
                    model.AvailableRoles.Add(new KeyValuePairStringBool { Key = role, Value = true });
                }

                model.PageExtentType = ExtentType.Coordinates;
                return this.View("ManageCustomExtent", model);
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);

                return this.View(model);
            }

            finally
            {
                ClientFactory.CloseClient(userMgmtService);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult CreateCustomExtentFromExtent(CustomExtent extent)
        {
            var userMgmtService = ClientFactory.GetUserManagementClient();
            var model = new ManageCustomExtentViewModel();

            try
            {
                model.FormAction = "Add";
                var roles = userMgmtService.GetRoles(this.Session.GetMidaLiaToken());
                foreach (var role in roles)
                {
                    model.AvailableRoles.Add(new KeyValuePairStringBool { Key = role, Value = true });
                }

                model.PageExtentType = ExtentType.Coordinates;
                model.CustomExtent = extent;
                return this.View("ManageCustomExtent", model);
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);

                return this.View(model);
            }

            finally
            {
                ClientFactory.CloseClient(userMgmtService);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult CreateCustomExtent(ManageCustomExtentViewModel model)
        {
            string action = "";
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var extent = new CustomExtent();
            var userMgmtService = ClientFactory.GetUserManagementClient();

            // The name check runs before anything else and compares exactly: "North" blocks
            // another "North" but not "north". It also applies when the action only re-displays
            // the form.
            if (mapViewerConfig.CustomExtents.FirstOrDefault(ext => ext.DisplayName == model.CustomExtent.DisplayName) != null)
            {
                this.AlertError("There is already an extent named " + model.CustomExtent.DisplayName + ".");
                return this.View("ManageCustomExtent", model);
            }

            try
            {
                // FormAction is compared ignoring case, so "Add" and "ADD" both pass.
                if (model.FormAction != null && model.FormAction.ToLower() == "add")
                {
                    if (Request.Form["Action"] != null)
                    {
                        action = Request.Form["Action"].ToLower();
                    }

                    // With no action posted, the role list is rebuilt from the service before the
                    // form is shown again, but only when the service reports that it supports user
                    // and role management. The roles are appended to those already bound from the
                    // post.
                    if (action == "")
                    {
                        if (userMgmtService.SupportsUserAndRoleManagement(this.Session.GetMidaLiaToken()))
                        {
                            IEnumerable<string> list = userMgmtService.GetRoles(this.Session.GetMidaLiaToken());
                            foreach (var role in list)
                            {
                                model.AvailableRoles.Add(new KeyValuePairStringBool { Key = role, Value = true });
                            }
                        }

                        model.PageExtentType = ExtentType.Coordinates;
                        return this.View("ManageCustomExtent", model);
                    }
                    else if (action == "savecoordinatesextent")
                    {
                        // Two extents count as duplicates when their ToJson strings are identical.
                        // A match sends the user back to ConfigureMap with an error instead of
                        // re-showing the form.
                        foreach (var customExtent in mapViewerConfig.CustomExtents)
                        {
                            if (model.CustomExtent.ToJson() == customExtent.ToJson())
                            {
                                this.AlertError("Extent definition already exists");
                                return this.RedirectToAction("ConfigureMap");
                            }
                        }

                        // The saved extent gets a new Guid, which the edit and delete actions use
                        // to find it later. The form is shown again with a success alert instead
                        // of redirecting.
                        model.CustomExtent.Id = Guid.NewGuid();
                        mapViewerConfig.CustomExtents.Add(model.CustomExtent);

                        this.SetMapViewerConfiguration(mapViewerConfig);
                        this.AlertSuccess("Coordinates extent added");
                        return this.View("ManageCustomExtent", model);
                    }
                    else
                    {
                        throw new Exception("Extent Type Unknown.");
                    }
                }
                else
                {
                    throw new Exception("Action Unknown");
                }
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
                return this.View("ManageCustomExtent", model);
            }

            finally
            {
                ClientFactory.CloseClient(userMgmtService);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpGet]
        public ActionResult EditCustomExtent(Guid id)
        {
            var viewModel = new ManageCustomExtentViewModel();
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var extent = mapViewerConfig.CustomExtents.FirstOrDefault(x => x.Id == id);
            var client = ClientFactory.GetUserManagementClient();

            try
            {
                viewModel.CustomExtent = extent;

                viewModel.FormAction = "Update";
                return this.View("UpdateCustomExtent", viewModel);
            }
            catch (Exception e)
            {
                this.AlertWarning(e.Message);

                return this.View(viewModel);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult EditCustomExtent(Guid id, ManageCustomExtentViewModel model)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var extent = mapViewerConfig.CustomExtents.FirstOrDefault(x => x.Id == id);

            mapViewerConfig.CustomExtents.Remove(extent);
            mapViewerConfig.CustomExtents.Add(model.CustomExtent);

            this.SetMapViewerConfiguration(mapViewerConfig);
            this.AlertSuccess("Coordinates extent modified");

            return this.View("UpdateCustomExtent", model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult DeleteCustomExtent(Guid id)
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            var extent = mapViewerConfig.CustomExtents.FirstOrDefault(x => x.Id == id);

            mapViewerConfig.CustomExtents.Remove(extent);

            this.SetMapViewerConfiguration(mapViewerConfig);
            this.AlertSuccess("Custom map extent deleted");

            return this.RedirectToAction("ConfigureMap");
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageTileService(Guid id)
        {
            ManageStaticMapServiceViewModel viewModel = null;

            if (id == Guid.Empty)
            {
                viewModel = new ManageStaticMapServiceViewModel();
                viewModel.BaseMapService = new StaticMapServiceViewModel();
                viewModel.FormAction = "Add";
            }
            else
            {
                var mapViewerConfig = this.GetMapViewerConfiguration();
                var map = mapViewerConfig.StaticMaps.FirstOrDefault(x => x.Id == id);
                viewModel = new ManageStaticMapServiceViewModel(map);
                viewModel.FormAction = "Update";
                viewModel.MapPreviewLink = this.GetMapPreview(viewModel.BaseMapService.ServiceUrl);
            }

            return this.View(viewModel);
        }

        [HttpPost]
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageTileService(Guid id, ManageStaticMapServiceViewModel model)
        {
            string response = "";
            var action = this.Request.Form["action"].ToLower();
            try
            {
                if (string.IsNullOrWhiteSpace(model.BaseMapService.ServiceInstance))
                {
                    throw new Exception("<strong>Service Instance</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.BaseMapService.ServiceName))
                {
                    throw new Exception("<strong>Service Name</strong> is a required field.");
                }

                // The display name is needed only for saving, so a ping can test a URL before the
                // service has a name.
                if (action == "save" && string.IsNullOrWhiteSpace(model.BaseMapService.DisplayName))
                {
                    throw new Exception("<strong>Display Name</strong> is a required field.");
                }

                model.BaseMapService.ServiceInstance = model.BaseMapService.ServiceInstance.TrimEnd('/');
                if (model.BaseMapService.ServiceInstance.IndexOf("http://") == -1
                    && model.BaseMapService.ServiceInstance.IndexOf("https://") == -1)
                {
                    model.BaseMapService.ServiceInstance = "http://" + model.BaseMapService.ServiceInstance;
                }

                model.BaseMapService.ServiceName = model.BaseMapService.ServiceName.Trim('/');
                var token = model.BaseMapService.TokenString;
                var svcUrl = model.BaseMapService.ServiceUrl;
                var svcQuery = string.Format("{0}{1}", svcUrl, token);
                svcQuery = string.IsNullOrEmpty(token) ? svcQuery + "?f=json" : svcQuery + "&f=json";

                var mapViewerConfig = this.GetMapViewerConfiguration();
                model.BaseMapService.Status = ServiceStatus.Indeterminate;

                try
                {
                    if (model.BaseMapService.IsWindowsAuthSecured == false)
                    {
                        response = WebFetch.GetWebRequest(svcQuery);
                        dynamic jToken = JObject.Parse(response);
                        if (jToken.error != null)
                        {
                            model.BaseMapService.Status = ServiceStatus.Unavailable;
                            throw new Exception("The service failed validation at the url provided:  Please check your base url, service name, and credentials and try again.");
                        }

                        // The reply's singleFusedMapCache flag must be true. A service whose reply
                        // sets it to false is rejected as not being a tile service, before the
                        // preview link or Available status is set.
                        var isMultiFused = (bool)jToken.singleFusedMapCache;
                        if (!isMultiFused)
                        {
                            throw new Exception("The service you attempted to add is not a Tile (static) Service, please try again.");
                        }

                        // The preview link is refreshed from the probed URL only after the tile
                        // check passes.
                        model.MapPreviewLink = this.GetMapPreview(svcUrl);
                        model.BaseMapService.Status = ServiceStatus.Available;

                        if (Request.Form["action"].ToLower() == "ping")
                        {
                            return this.View(model);
                        }
                    }

                    if (Request.Form["action"].ToLower() == "ping")
                    {
                        model.BaseMapService.Status = ServiceStatus.Indeterminate;
                        return this.View(model);
                    }

                    if (model.FormAction == "Add")
                    {
                        // The probe status is stored as the enum's string form. A
                        // Windows-authenticated service is saved with the Indeterminate status,
                        // because the probe was skipped.
                        mapViewerConfig.StaticMaps.Add(
                            new StaticMap
                            {
                                Id = Guid.NewGuid(),
                                Name = model.BaseMapService.DisplayName,
                                ServiceInstance = model.BaseMapService.ServiceInstance,
                                ServiceName = model.BaseMapService.ServiceName,
                                ServiceUser = model.BaseMapService.ServiceUser,
                                ServicePwd = model.BaseMapService.ServicePwd,
                                IsWindowsAuthSecured = model.BaseMapService.IsWindowsAuthSecured,
                                ThumbnailURL = model.BaseMapService.ThumbnailURL,
                                IsSelected = false,
                                Status = model.BaseMapService.Status.ToString()
                            });
                        this.AlertSuccess("Base Map Service Added");
                    }

                    if (model.FormAction == "Update")
                    {
                        // An update finds the stored entry by the route id and overwrites its
                        // name, URL parts, credentials, status, authentication flag and thumbnail.
                        var mapSvc = mapViewerConfig.StaticMaps.FirstOrDefault(x => x.Id == id);
                        mapSvc.Name = model.BaseMapService.DisplayName;
                        mapSvc.ServiceInstance = model.BaseMapService.ServiceInstance;
                        mapSvc.ServiceName = model.BaseMapService.ServiceName;
                        mapSvc.ServiceUser = model.BaseMapService.ServiceUser;
                        mapSvc.ServicePwd = model.BaseMapService.ServicePwd;
                        mapSvc.Status = model.BaseMapService.Status.ToString();
                        mapSvc.IsWindowsAuthSecured = model.BaseMapService.IsWindowsAuthSecured;
                        mapSvc.ThumbnailURL = model.BaseMapService.ThumbnailURL;
                        this.AlertSuccess("Base Map Service Updated");
                    }

                    this.SetMapViewerConfiguration(mapViewerConfig);

                    return this.RedirectToAction("ConfigureMap");
                }
                catch (Exception ex)
                {
                    // Probe failures set Unavailable and fill ValidationErrorDescription with one
                    // of three messages, then re-render the form without an alert.
                    model.BaseMapService.Status = ServiceStatus.Unavailable;

                    if (ex is UriFormatException)
                    {
                        model.ValidationErrorDescription = "Url is not in a valid format, please re-enter the Url and re-submit.";
                    }
                    else if (ex is WebException)
                    {
                        var wex = ex as WebException;
                        model.BaseMapService.Status = ServiceStatus.Unavailable;

                        if (wex.Status != WebExceptionStatus.Success && wex.Response != null)
                        {
                            model.ValidationErrorDescription = wex.Message;
                            model.ValidationErrorDescription = "The was a problem validating the Url, more details below.";
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Code</em> : {0}", ((HttpWebResponse)wex.Response).StatusCode);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Status Description</em> : {0}", ((HttpWebResponse)wex.Response).StatusDescription);
                            model.ValidationErrorDescription += "\n " + string.Format("<em>Error Description</em> : {0}", wex.Message);
                        }
                        else
                        {
                            model.ValidationErrorDescription = "There is a problem with your network connection. Unable to connect to URL. \n" + ex.Message;
                        }
                    }
                    else
                    {
                        model.ValidationErrorDescription = "An unknown error occured accessing the specified URL. \n" + ex.Message;
                    }

                    return this.View(model);
                }
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
            }

            return this.View(model);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageDynamicService(Guid id)
        {
            ManageDynamicMapServiceViewModel viewModel = null;
            try
            {
                if (id != Guid.Empty)
                {
                    var mapViewerConfig = this.GetMapViewerConfiguration();
                    var map = mapViewerConfig.DynamicMaps.FirstOrDefault(x => x.Id == id);
                    var success = map.UpdateLayers();

                    if (success == false)
                    {
                        this.AlertWarning("Could not update map service schema. Service is probably down or security settings changed.");
                    }

                    viewModel = new ManageDynamicMapServiceViewModel(map);
                    viewModel.FormAction = "Update";
                }
                else
                {
                    viewModel = new ManageDynamicMapServiceViewModel();
                    // The early id lets the duplicate-key checks in the POST action exclude this
                    // service's own entry, and lets the redirect after adding open the new entry.
                    viewModel.DynamicMapService.Id = Guid.NewGuid();
                    viewModel.FormAction = "Add";
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from a missing map, sends the user back to
                // ConfigureMap with an error.
                viewModel = new ManageDynamicMapServiceViewModel();
                this.AlertError("Problem accessing map service. Exception: " + e.Message);
                return this.RedirectToAction("ConfigureMap");
            }

            return this.View(viewModel);
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public FileResult ExportDynamicService(Guid id)
        {
            try
            {
                var mapViewerConfig = this.GetMapViewerConfiguration();
                var map = mapViewerConfig.DynamicMaps.FirstOrDefault(x => x.Id == id);

                var xmlSerializer = new DataContractSerializer(typeof(DynamicMap));
                var setting = new System.Xml.XmlWriterSettings { Indent = true };
                var stream = new MemoryStream();
                using (var writer = System.Xml.XmlWriter.Create(stream, setting))
                {
                    xmlSerializer.WriteObject(writer, map);
                }
                // The writer leaves the stream positioned at its end. Rewinding to 0 lets File
                // send the whole document from the start.
                stream.Position = 0;

                return this.File(stream, "application/xml", string.Format("{0}.xml", map.DisplayName));
            }
            catch (Exception e)
            {
                this.AlertError("Problem accessing map service. Exception: " + e.Message);
                // On failure the action alerts and returns null instead of a file.
                return null;
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult ImportDynamicService()
        {
            var mapViewerConfig = this.GetMapViewerConfiguration();
            try
            {
                // Enumerating Request.Files yields the form field names, and each name indexes the
                // posted file. The loop returns on the first non-empty file, so any further files
                // are ignored.
                foreach (string file in Request.Files)
                {   // Loop through the posted file names
                    // Get info about the posted file from the request
                    HttpPostedFileBase hpf = Request.Files[file];
                    if (hpf.ContentLength == 0)
                    {
                        continue;
                    }

                    var outputStream = new MemoryStream();
                    hpf.InputStream.CopyTo(outputStream);
                    outputStream.Position = 0;

                    // Step 1: Read the contents of the uploaded file
                    var serializer = new DataContractSerializer(typeof(DynamicMap));
                    // The reader is created with a default quotas object, so the limits on the XML
                    // document are whatever that object holds.
                    var reader = System.Xml.XmlDictionaryReader.CreateTextReader(outputStream, new System.Xml.XmlDictionaryReaderQuotas());

                    // Step 2: Deserialize by calling ReadObject and cast it to the right type.
                    var map = (DynamicMap)serializer.ReadObject(reader);
                    // The imported map always receives a new Guid, so importing never overwrites a
                    // stored service. The duplicate-key checks in the POST action therefore
                    // compare it against every stored map.
                    map.Id = Guid.NewGuid();
                    var model = new ManageDynamicMapServiceViewModel(map);
                    model.FormAction = "Add";
                    // This calls the POST overload directly, so the current request's form
                    // supplies the action. An upload with no action field defaults to "add", which
                    // saves after validation.
                    return this.ManageDynamicService(Guid.Empty, model);
                }

                // If the post file controls don't appear to work properly the empty file name will error out.
                throw new Exception("File was not uploaded");
            }
            catch (Exception e)
            {
                this.AlertError("Problem importing map service. Exception: " + e.Message);
                return null;
            }
        }

        [HttpPost]
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ManageDynamicService(Guid? id, ManageDynamicMapServiceViewModel model)
        {
            try
            {
                // A missing action field defaults to "add". This is what lets ImportDynamicService
                // post its form without one.
                var action = this.Request.Form["action"] == null ? "add" : this.Request.Form["action"].ToLower();
                var mapViewerConfig = this.GetMapViewerConfiguration();
                if (string.IsNullOrWhiteSpace(model.DynamicMapService.ServiceInstance))
                {
                    throw new Exception("<strong>Service Instance</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.DynamicMapService.ServiceName))
                {
                    throw new Exception("<strong>Service Name</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.DynamicMapService.DisplayName))
                {
                    throw new Exception("<strong>Display Name</strong> is a required field.");
                }

                if (string.IsNullOrWhiteSpace(model.DynamicMapService.StaticKey))
                {
                    throw new Exception("<strong>Static Key</strong> is a required field.");
                }

                // A key already used by another dynamic map fails here. The map's own entry is
                // excluded by id, so re-saving an unchanged key is allowed.
                if (mapViewerConfig.DynamicMaps.Where(x => x.StaticKey == model.DynamicMapService.StaticKey && x.Id != model.DynamicMapService.Id).Count() > 0)
                {
                    throw new Exception("Static key " + model.DynamicMapService.StaticKey + " already in use.");
                }

                if (!Regex.Match(model.DynamicMapService.StaticKey, @"^[a-zA-Z0-9_]*$").Success)
                {
                    throw new Exception("Static key must be only letters, numbers or underscores. Failed on: " + model.DynamicMapService.StaticKey);
                }

                model.DynamicMapService.ServiceInstance = model.DynamicMapService.ServiceInstance.TrimEnd('/');
                if (model.DynamicMapService.ServiceInstance.IndexOf("http://") == -1
                    && model.DynamicMapService.ServiceInstance.IndexOf("https://") == -1)
                {
                    model.DynamicMapService.ServiceInstance = "http://" + model.DynamicMapService.ServiceInstance;
                }

                // On an update, a blank user name clears both credentials. A user name with a
                // blank password keeps the stored password of the entry with the same Id, so the
                // password need not be typed again on each edit.
                if (model.FormAction == "Update")
                {
                    // Replace Username and Password from the Map Service to all the individual layers
                    if (string.IsNullOrEmpty(model.DynamicMapService.ServiceUser))
                    {
                        model.DynamicMapService.ServiceUser = string.Empty;
                        model.DynamicMapService.ServicePwd = string.Empty;
                    }
                    else if (string.IsNullOrEmpty(model.DynamicMapService.ServicePwd))
                    {
                        model.DynamicMapService.ServicePwd = mapViewerConfig.DynamicMaps.FirstOrDefault(x => x.Id == model.DynamicMapService.Id).ServicePwd;
                    }

                    foreach (var featureService in model.DynamicMapService.MapLayers)
                    {
                        featureService.ServiceUser = model.DynamicMapService.ServiceUser;
                        featureService.ServicePwd = model.DynamicMapService.ServicePwd;

                        // Check for PrimaryKey
                        if (!string.IsNullOrEmpty(featureService.StaticKey))
                        {
                            // Layer keys follow the same letters, digits and underscore rule as
                            // the service key.
                            if (!Regex.Match(featureService.StaticKey, @"^[a-zA-Z0-9_]*$").Success)
                            {
                                throw new Exception("Static key must be only letters, numbers or underscores. Failed on: " + featureService.StaticKey);
                            }

                            // A keyed layer's PrimaryKey must equal one of its attribute names
                            // exactly, with the same casing. A mismatch stops the save and
                            // re-renders the form with an alert.
                            if (featureService.MapAttributes.FirstOrDefault(it => it.Name == featureService.PrimaryKey) == null)
                            {
                                this.AlertError(string.Format("Please check that Primary Key is correctly defined for <strong>{0}</strong>", featureService.LayerName));
                                return this.View(model);
                            }
                        }
                    }
                }

                var dynMapCheck = mapViewerConfig.DynamicMaps;
                var dupStaticKeyInDynamicMap = dynMapCheck.FirstOrDefault(map => map.StaticKey == model.DynamicMapService.StaticKey && map.Id != model.DynamicMapService.Id);

                if (dupStaticKeyInDynamicMap != null)
                {
                    throw new Exception("Static Key for Dynamic Map must be unique. Found duplicate in (" + dupStaticKeyInDynamicMap.DisplayName + ")");
                }

                // Keys are grouped as written, case-sensitive, so "Parcel" and "PARCEL" count as
                // different keys. Layers with no static key are left out of this check.
                var dupStaticKeyInFeatureService = model.DynamicMapService.MapLayers.Where(fs => !string.IsNullOrEmpty(fs.StaticKey)).GroupBy(fs => fs.StaticKey).Any(group => group.Count() > 1);
                if (dupStaticKeyInFeatureService)
                {
                    throw new Exception("Static Key must be unique across all feature services.");
                }

                // now check static keys that might be in use in other map services
                var unavailableKeys = mapViewerConfig.DynamicMaps.Where(d => d.Id != model.DynamicMapService.Id)
                                            .SelectMany(its => its.MapLayers).Where(it => !string.IsNullOrEmpty(it.StaticKey) && model.DynamicMapService.MapLayers.Any(thing => thing.StaticKey == it.StaticKey));

                if (unavailableKeys != null && (unavailableKeys.Count() > 0))
                {
                    throw new Exception("Static key(s): <strong>" + unavailableKeys.Select(the => the.StaticKey).ToFriendlyString() + "</strong> are in use in map services: <strong>" + unavailableKeys.Select(the => the.ServiceName).Distinct().ToFriendlyString() + "</strong>");
                }

                if (string.IsNullOrEmpty(model.DynamicMapService.AttachConfig.AttachmentTableStaticKey))
                {
                    // Clear attach config
                    model.DynamicMapService.AttachConfig = new AttachmentConfiguration();
                }
                else
                {
                    // The attachment table is looked up by exact key among this service's own
                    // layers. A missing table stops the save before the column checks run.
                    var attachTable = model.DynamicMapService.MapLayers.FirstOrDefault(it => it.StaticKey == model.DynamicMapService.AttachConfig.AttachmentTableStaticKey);
                    if (attachTable == null)
                    {
                        this.AlertErrorAppend("Static Key for Attachment Table doesn't exist!");
                        return this.View(model);
                    }

                    // All six columns are checked before returning, so every missing column is
                    // appended to the alert in one pass instead of one per save.
                    var hasError = false;

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.ObjectIDColumn))
                    {
                        this.AlertErrorAppend("ObjectID for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.RelatedPrimaryKeyColumn))
                    {
                        this.AlertErrorAppend("Related Primary Key for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.AttachmentBlobColumn))
                    {
                        this.AlertErrorAppend("Attachment BLOB column for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.FileNameColumn))
                    {
                        this.AlertErrorAppend("File Name for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.FileExtensionColumn))
                    {
                        this.AlertErrorAppend("File Extension for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (!attachTable.MapAttributes.Any(att => att.Name == model.DynamicMapService.AttachConfig.DescriptionColumn))
                    {
                        this.AlertErrorAppend("Description for Attachment Table doesn't exist!");
                        hasError = true;
                    }

                    if (hasError)
                    {
                        return this.View(model);
                    }
                }

                // The service name loses its surrounding slashes before being pushed down to every
                // layer below.
                model.DynamicMapService.ServiceName = model.DynamicMapService.ServiceName.Trim('/');

                // Add/Update Service Info to all underlying layers
                model.DynamicMapService.MapLayers.ForEach(fs =>
                {
                    fs.ServiceName = model.DynamicMapService.ServiceName;
                    fs.ServiceInstance = model.DynamicMapService.ServiceInstance;
                    fs.ServiceUser = model.DynamicMapService.ServiceUser;
                    fs.ServicePwd = model.DynamicMapService.ServicePwd;

                    // mark required columns as editable, otherwise the data import tool might fail
                    fs.MapAttributes.ForEach(att =>
                    {
                        if (att.IsRequired)
                        {
                            att.IsEditable = true;
                        }
                    });
                });

                // Update Schema
                try
                {
                    // A successful schema refresh marks the service Available. Any exception here
                    // is rethrown with a longer message, which the outer catch turns into an error
                    // alert on the form.
                    model.DynamicMapService.GetUpdatedMapDefinitionFromArcGISServer();
                    model.DynamicMapService.Status = ServiceStatus.Available.ToFriendlyString();
                    // A ping stops after the schema refresh, so nothing is saved. An add appends
                    // the service and redirects to the GET action with its id, which reopens it in
                    // "Update" mode.
                    if (action == "ping")
                    {
                        this.AlertSuccessAppend("Service Valid!");
                        return this.View(model);
                    }
                    else if (model.FormAction == "Add")
                    {
                        mapViewerConfig.DynamicMaps.Add(model.DynamicMapService);
                        this.SetMapViewerConfiguration(mapViewerConfig);
                        return this.RedirectToAction("ManageDynamicService", new { id = model.DynamicMapService.Id });
                    }
                }
                catch (Exception ex)
                {
                    model.DynamicMapService.Status = ServiceStatus.Unavailable.ToFriendlyString();
                    var message = "The service failed validation at the url provided:  Please check your base url, service name, and credentials and try again. Error: " + ex.Message;
                    // When the error text contains "405", the message adds a hint about leaving
                    // the credentials blank for a public service.
                    if (ex.Message.Contains("405"))
                    {
                        message += " If the Esri security for this service is currently set to public, you may need to leave the username and password fields blank on this page.";
                    }

                    throw new Exception(message);
                }

                // An update locates the stored entry by the route id, not by the model's Id. A
                // route id that matches nothing, or a null id, makes Remove return false and the
                // update fail with an error.
                var removed = mapViewerConfig.DynamicMaps.FirstOrDefault(x => x.Id == id);

                bool result = mapViewerConfig.DynamicMaps.Remove(removed);
                if (result)
                {
                    // Add it back with the correct values now.
                    mapViewerConfig.DynamicMaps.Add(model.DynamicMapService);
                }
                else
                {
                    throw new Exception("Did not find map service to update with ID of " + id);
                }

                this.AlertSuccessAppend("Dynamic Map Service Updated");
                this.SetMapViewerConfiguration(mapViewerConfig);
                // The model's properties become the redirect's route values.
                return this.RedirectToAction("ManageDynamicService", model);
            }
            catch (Exception e)
            {
                this.AlertError(e.Message);
                return this.View("ManageDynamicService", model);
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult ToggleMapService(Guid id)
        {
            var config = this.GetMapViewerConfiguration();
            var mapSvcToToggle = config.DynamicMaps.FirstOrDefault(it => it.Id == id);

            if (mapSvcToToggle == null)
            {
                this.AlertError("Didn't find matching dynamic map service with id of " + id);
                return this.RedirectToAction("ConfigureMap");
            }

            mapSvcToToggle.Enabled = !mapSvcToToggle.Enabled;
            this.SetMapViewerConfiguration(config);

            return this.RedirectToAction("ConfigureMap");
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult PingMapService(Guid id)
        {
            if (id == Guid.Empty)
            {
                this.AlertError("Ping failed! An empty map service identifier was submitted.");
            }
            else
            {
                var config = this.GetMapViewerConfiguration();
                var mapSvcToPing = config.DynamicMaps.FirstOrDefault(it => it.Id == id);
                var staticSvcToPing = config.StaticMaps.FirstOrDefault(it => it.Id == id);
                var geoProcSvcToPing = config.DynamicMaps.FirstOrDefault(it => it.Id == id);

                // The ping proceeds when either a dynamic or a tile map has the id. If both did,
                // the dynamic one would be pinged.
                if (mapSvcToPing == null && staticSvcToPing == null)
                {
                    this.AlertError("Ping failed! The specified map service was not found in the existing map viewer configuration.");
                }
                else
                {
                    try
                    {
                        DynamicMapServiceViewModel mapSvc = null;
                        StaticMapServiceViewModel staticSvc = null;
                        string svcUrl = string.Empty;
                        string svcQuery = string.Empty;

                        if (mapSvcToPing != null)
                        {
                            mapSvc = new DynamicMapServiceViewModel(mapSvcToPing);
                            // As in the save paths, the token (each read fetches a new one) is
                            // appended as is when present, and "&f=json" then follows it;
                            // otherwise "?f=json" starts the query.
                            var token = mapSvc.TokenString;
                            svcUrl = string.IsNullOrEmpty(token) ? mapSvc.ServiceUrl + "?f=json" : mapSvc.ServiceUrl + token + "&f=json";
                        }
                        else
                        {
                            staticSvc = new StaticMapServiceViewModel(staticSvcToPing);
                            var token = staticSvc.TokenString;
                            svcUrl = string.IsNullOrEmpty(token) ? staticSvc.ServiceUrl + "?f=json" : staticSvc.ServiceUrl + token + "&f=json";
                        }

                        // The request and parse run inside the try, so every failure falls into
                        // the catch below. The catch alerts with the same three categories the
                        // save actions use.
                        var response = WebFetch.GetWebRequest(svcUrl);
                        dynamic jToken = JObject.Parse(response);
                        if (jToken.error != null)
                        {
                            this.AlertError("The service failed validation at the url provided:  Please check your base url, service name, and credentials and try again.");
                        }
                        else
                        {
                            this.AlertSuccess("Service " + svcUrl + " pinged successfully.");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is UriFormatException)
                        {
                            this.AlertError("Url is not in a valid format, please re-enter the Url and re-submit.");
                        }
                        else if (ex is WebException)
                        {
                            var wex = ex as WebException;
                            if (wex.Status != WebExceptionStatus.Success && wex.Response != null)
                            {
                                this.AlertError(wex.Message);
                                this.AlertErrorAppend("The was a problem validating the Url, more details below.");
                                this.AlertErrorAppend("\n " + string.Format("<em>Status Code</em> : {0}", ((HttpWebResponse)wex.Response).StatusCode));
                                this.AlertErrorAppend("\n " + string.Format("<em>Status Description</em> : {0}", ((HttpWebResponse)wex.Response).StatusDescription));
                                this.AlertErrorAppend("\n " + string.Format("<em>Error Description</em> : {0}", wex.Message));
                            }
                            else
                            {
                                this.AlertError("There is a problem with your network connection. Unable to connect to URL. \n" + ex.Message);
                            }
                        }
                        else
                        {
                            this.AlertError("An unknown error occured accessing the specified URL. \n" + ex.Message);
                        }
                    }
                }
            }

            return this.RedirectToAction("ConfigureMap");
        }

        private string GetMapPreview(string serviceUrl)
        {
            string response = "";
            try
            {
                // The size argument "400%2C300" is URL-encoded text inside the query. The other
                // parameters are sent empty, so the server uses its own values for them.
                var url = string.Format("{0}/export?bbox={1}&bboxSR=&layers=&layerdefs=&size={2}%2C{3}&imageSR=&format=png&transparent=true&dpi=&time=&layerTimeOptions=&f=pjson", serviceUrl, this._USBoundingBox, "400", "300");

                response = WebFetch.GetWebRequest(url);
                dynamic jToken = JObject.Parse(response);
                return jToken.href;
            }
            catch (Exception)
            {
                // return a preview that will error if exceptions are happening The link will show no image.
                return "";
            }
        }

        /// <summary>
        /// Inserted unchanged as the bbox value of every preview request.
        /// </summary>
        private string _USBoundingBox = "-2915650.6504460364%2C+-19900569.831633948%2C+12397337.251716495%2C+656609.7071165536";
    }
}
