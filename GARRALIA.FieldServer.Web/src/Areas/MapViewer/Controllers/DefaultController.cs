using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default;
using GARRALIA.Project;

using GARRALIA.Util;

using GARRALIA.FieldServer.MapViewer;
using System.Web.Configuration;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin;
using Newtonsoft.Json.Linq;
using System.Web.UI;
using System.Security.Principal;
using System.Web.Script.Serialization;
using ESRI.ArcGIS.SOAP;
using MidaLia.Licensing;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Controllers
{
	public class DefaultController : BaseController
	{
		//
		// GET: /MapViewer/Default/
		[FieldServerAuthorize(Permissions = "access")]
		[OutputCache(NoStore = true, Duration = 1)]
		public ActionResult Index(string staticKey = "", int oid = -1)
		{
			MapViewerViewModel vm = new MapViewerViewModel();
			//check passed in params
			if (!string.IsNullOrEmpty(staticKey) && oid != -1)
			{
				vm.FeatureServiceStaticKey = staticKey;
				vm.OID = oid;
				// This returns null when the feature is not found or has an unhandled geometry
				// type. The view model then carries the key and OID without a point.
				vm.FeaturePoint = GetFeatureEvelope(staticKey, oid);
			}
            //is there a url parameter we need to pass on?
            string querystring = "?url=" + HttpUtility.UrlEncode(string.Format("{0}://{1}{2}", Request.Url.Scheme, Request.Url.Authority, Url.Content("~")).TrimEnd('/'));
            ViewBag.SlideUrlExtension = querystring;

            //add our license key if we have one
            if (!string.IsNullOrWhiteSpace(Session.GetMidaLiaToken()))
            {
                ViewBag.SlideUrlExtension += "&token=" + HttpUtility.UrlEncode(Session.GetMidaLiaToken());
            }

			//load configuration - include default map layer settings specified by admin
			MapViewerConfiguration config = GetMapViewerConfiguration();

			//build view model from configuration
			try
			{
				// Errors while building the model become an alert, and the view still renders with
				// whatever parts were filled in before the failure.
				BuildModel(vm);
			}
			catch (Exception ex)
			{
				AlertHelpers.AlertError(this, ex.Message);
				Logger.LogError("Error in BuildModel()", ex);
			}

			return View(vm);
		}

		/// <summary>
		/// This resolves a feature to a single representative point: the point itself, or the first
		/// vertex of the first path or ring. A service that is not found, or an empty path or ring
		/// array, throws rather than returning null.
		/// </summary>
		private Point GetFeatureEvelope(string staticKey, int oid)
		{
			MapViewerConfiguration config = GetMapViewerConfiguration();
			//get the feature service
			FeatureService serv = config.FeatureServices.FirstOrDefault(f => f.StaticKey == staticKey);
			//get an esri service proxy instance
			FeatureServerProxy proxy = EsriServiceHelper.GetProxy(serv);
			//get the feature
			GraphicFeature feat = (GraphicFeature)EsriExtensions.GetRecordByOID(serv, proxy, oid);
			if (feat == null)
			{
				return null;
			}
			if (feat.Geometry is Point)
			{
				PointN p = feat.Geometry as PointN;
				return p;
			}
			if (feat.Geometry is Polyline)
			{
				PolylineN pl = feat.Geometry as PolylineN;
				//return the first point of the first path
				return pl.PathArray[0].PointArray[0];
			}
			if (feat.Geometry is Polygon)
			{
				PolygonN p = feat.Geometry as PolygonN;
				//return the first point of the first ring
				return (p.RingArray[0] as Path).PointArray[0];
			}
			return null;
		}

		/// <summary>
		/// Updates the selected base map
		/// </summary>
		/// <param name="model">model with InitialBaseMapUrl</param>
		/// <returns>JsonResult</returns>
		[HttpPost, FieldServerAuthorize(Permissions = "administrator")]
		public ActionResult UpdateInitialBaseMapUrl(MapViewerViewModel model)
		{
			string url = model.InitialBaseMapUrl;
			if (!String.IsNullOrEmpty(url))
			{
				MapViewerConfiguration config = GetMapViewerConfiguration();
				config.InitialBaseMapUrl = url;
				SetMapViewerConfiguration(config);
			}
			return Json(new { success = true, url = url });
		}

		/// <summary>
		/// Redirects to create new extent from a draw session
		/// </summary>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "administrator")]
		public ActionResult NewCustomExtent()
		{
			CustomExtent extent;
			// With no saved extent this returns null, which MVC renders as an empty result rather
			// than a redirect.
			if (Session["LastExtent"] != null)
			{
				extent = Session["LastExtent"] as CustomExtent;
			}
			else
			{
				return null;
			}
			// The extent's properties are sent as route values in the query string of the admin
			// action.
			return RedirectToAction("../Admin/CreateCustomExtentFromExtent", extent);
		}

		/// <summary>
		/// Reidrects the user to the admin page to save the InitialExtent
		/// </summary>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "administrator")]
		public ActionResult NewInitialExtent()
		{
			CustomExtent extent;
			if (Session["LastExtent"] != null)
			{
				extent = Session["LastExtent"] as CustomExtent;
			}
			else
			{
				return null;
			}
			return RedirectToAction("../Admin/CreateInitialExtentFromExtent", extent);
		}

		/// <summary>
		/// Renders the filter map tab
		/// </summary>
		/// <returns>Returns the filter map view</returns>
		public ActionResult FilterMap()
		{
			return View();
		}

		/// <summary>
		/// Posts a request to export projects to the data files
		/// </summary>
		/// <param name="model">
		/// An app specific model for the map viewer. This model contains
		/// data about functionality in the app and other things that need to
		/// be persisted after the post occurs.
		/// </param>
		/// <returns>
		/// If the project exporting is successful then the method returns the
		/// index view and sets up a success message. Otherwise it reloads
		/// the same view and sets up a error (alert) message.
		/// </returns>
		[HttpPost]
		public ActionResult PostProcessProjects(MapViewerViewModel model)
		{
			try
			{
				AlertHelpers.AlertSuccess(this, "Projects Post-Processed!");
			} catch
			{
				AlertHelpers.AlertError(this, "There was a problem with the post-processing, please try again.");
			}
			BuildModel(model);
			return View("Index", model);
		}

		/// <summary>
		/// Posts a request to filter the map
		/// </summary>
		/// <param name="model">
		/// A model for map specific variables. We use this model to help persist
		/// the data from the last page.
		/// </param>
		/// <returns>
		/// If the filering is succesful then the method changes the style
		/// of the map and sets up a success message. Otherwise it
		/// keeps the style of the map and tells the user that the filter
		/// didn't occur.
		/// </returns>
		[HttpPost]
		public ActionResult FilterMap(MapViewerViewModel model)
		{
			try
			{
				// A missing ButtonAction makes ToLower throw. The catch then shows the filter
				// error and still rebuilds the page. Unknown actions fall through with no alert.
				switch (Request["ButtonAction"].ToLower())
				{
					case "applyfilter":
						AlertHelpers.AlertSuccess(this, "Filter values applied.");
						break;
					case "clearfilter":
						model.SelectedFilterUser = "";
						model.SelectedFilterProject = "";
						model.SelectedFilterDownload = "";
						model.SelectedFilterStatus = "";
						model.FilterMergeBeginDate = null;
						model.SelectedFilterUser = null;
						AlertHelpers.AlertSuccess(this, "Filter values cleared.");
						break;
				}
				BuildModel(model);
				return View("Index", model);
			} catch
			{
				AlertHelpers.AlertError(this, "There was a problem with the filter, please try again.");
				BuildModel(model);
				return View("Index", model);
			}
		}

		/// <summary>
		/// Build the initial view model from configuration
		/// </summary>
		/// <param name="model"></param>
		private void BuildModel(MapViewerViewModel model)
		{

			// Both clients are closed in finally, whether or not BuildModel succeeds.
			IFieldServerService fieldClient = ClientFactory.GetFieldServerClient();
			IUserManagementService userClient = ClientFactory.GetUserManagementClient();
			try
			{
				//get base configuration info
				var config = fieldClient.GetMapViewerConfiguration(Session.GetMidaLiaToken());

				//used to show userSettings.FilterList
				UserSettings userSettings = userClient.GetUserDefinedSettings(Session.GetMidaLiaToken(), HttpContext.User.Identity.Name);

				// A null list from user settings means the user has never saved visibility.
				model.LayerVisibilityConfig = userSettings.LayerVisibility;
				//item does not exist yet.
				if (model.LayerVisibilityConfig == null)
				{
					model.LayerVisibilityConfig = new List<LayerVisibilityConfig>();
				}

				//map extent
				if ((config.InitialMapExtent == null) ||
					(config.InitialMapExtent.XMin == 0.0 && config.InitialMapExtent.XMax == 0.0
					&& config.InitialMapExtent.YMin == 0.0 && config.InitialMapExtent.YMax == 0.0))
				{
					//back up if the admin didn't set it
					CustomExtent c = new CustomExtent()
					{
						XMin = -19900569.8316339,
						XMax = -2915650.65044604,
						YMin = 656609.70711655,
						YMax = 12397337.251716
					};
					model.InitialMapExtent = c;
				}
				else if (Session["LastExtent"] != null)
				{
					model.InitialMapExtent = (CustomExtent)Session["LastExtent"];
				}
				else
				{
					model.InitialMapExtent = config.InitialMapExtent;
				}

				#region map extents
				//get extents and extent permissions
				foreach (CustomExtent extent in config.CustomExtents)
				{
					// Each extent needs either its own permission, built from the upper-cased
					// display name, or the all-extents permission. The extent's JSON is the
					// dictionary key, so two extents with identical JSON would throw on Add.
					string userPermName = FieldServerPermissions.GetExtentPermissionName(extent.DisplayName.ToUpper());
					if (userClient.TokenUserHasPermission(Session.GetMidaLiaToken(), userPermName) ||
						userClient.TokenUserHasPermission(Session.GetMidaLiaToken(), FieldServerPermissions.GetAllExtentsPermissionName())
						)
					{
						model.AvailableExtents.Add(extent.ToJson(), extent.DisplayName);
					}
					else
					{
						continue;
					}
				}
				#endregion extents

				#region static map services
				//fill out static maps etc
				foreach (StaticMap map in config.StaticMaps)
				{
					string permName = FieldServerPermissions.GetMapServicePermissionName(map);
					if (userClient.TokenUserHasPermission(Session.GetMidaLiaToken(), permName))
					{
						model.TiledMapServices.Add(new StaticMapServiceViewModel()
						{
							Id = map.Id,
							DisplayName = map.Name,
							ServiceInstance = map.ServiceInstance,
							ServiceName = map.ServiceName,
							ServiceUser = map.ServiceUser,
							ServicePwd = map.ServicePwd,
							IsSelected = map.IsSelected,
							ThumbnailURL = map.ThumbnailURL
						});
					}
					else
					{
						continue;
					}
				}
				#endregion static map services

				#region dynamic map services
				// This query is deferred: it is enumerated here and again by the pruning step
				// below, so both see the same Enabled and ZOrder-sorted set.
				var dynamicMaps = config.DynamicMaps.Where(d => d.Enabled).OrderBy(d => d.ZOrder);
				foreach (DynamicMap dm in dynamicMaps)
				{
					string permName = FieldServerPermissions.GetMapServicePermissionName(dm);
					if (userClient.TokenUserHasPermission(Session.GetMidaLiaToken(), permName))
					{
						model.DynamicMapServices.Add(new DynamicMapServiceViewModel()
						{
							Id = dm.Id,
							DisplayName = dm.DisplayName,
							ServiceInstance = dm.ServiceInstance,
							ServiceName = dm.ServiceName,
							ServiceUser = dm.ServiceUser,
							ServicePwd = dm.ServicePwd,
							ReturnIdentifyResults = dm.ReturnIdentifyResults,
							MapLayers = dm.MapLayers,
							FeatureAccessEnabled = dm.FeatureAccessEnabled,
							ZOrder = dm.ZOrder,
							StaticKey = dm.StaticKey
						});

						//get Layer Visibility configurations so we can save them to the user
						var visibilityConfig = model.LayerVisibilityConfig.FirstOrDefault(it => it.staticKey == dm.StaticKey);
						//layer does not exist yet - will happen when the admin adds a new layer
						if (visibilityConfig == null)
						{
							//create defaults
							var vis = new LayerVisibilityConfig();
							vis.staticKey = dm.StaticKey;
							vis.layerIsVisible = true;
							var visSubLayers = new List<int>();
							// New entries start with the whole layer visible and every sub-layer
							// that has a geometry type. int.Parse throws if a LayerId is not an
							// integer, which aborts BuildModel.
							foreach (var layer in dm.MapLayers)
							{
								//If the layer has no geometry type then it shouldn't be in here.
								//None of these layers should appear in 'model.LayerVisibilityConfig.visibleSubLayers'
								//since it has no layers to render.
								if (layer.GeometryType != null)
								{
									visSubLayers.Add(int.Parse(layer.LayerId));
								}
							}
							vis.visibleSubLayers = visSubLayers;
							//add new layer to settings
							model.LayerVisibilityConfig.Add(vis);
						}
					}
					else
					{
						continue;
					}

				}

				//removing the layers that don't exist anymore
				model.LayerVisibilityConfig = model.LayerVisibilityConfig.Where(it => dynamicMaps.Any(d => d.StaticKey == it.staticKey)).ToList();

				#endregion dynamic map services

				#region geometry service
				if (config.GeometryService != null)
				{
					model.GeometryService = new GeometryServiceViewModel(config.GeometryService);
				}
				else
				{
					// Without a configured geometry service the page falls back to the default
					// service and appends a warning, so earlier alerts are kept.
					model.GeometryService = new GeometryServiceViewModel(GeometryService.CreateDefault());
					string warningMsg = "Warning: No Geometry service specified in Map Viewer configuration. Using default ArcGIS online service." +
						 "Please have an administrator add a geometry service under \"Administration - Map Viewer Administration\"";
					AlertHelpers.AlertWarningAppend(this, warningMsg);
				}
				#endregion

				#region extra stuff
				if (!string.IsNullOrEmpty(config.ProxyPrefixes))
				{
					model.ProxyPrefixes = config.ProxyPrefixes;
				}

				#endregion extra stuff

				if (config.InitialBaseMapUrl == null)
				{
					return;
				}

				//we need everything normalized from here on out
				string checkInitalBaseMapUrl = config.InitialBaseMapUrl;
				// The configured URL is compared without its query string and trailing slash, so
				// "…/MapServer/?token=x" matches a static map whose ServiceUrl starts with
				// "…/MapServer".
				string service = checkInitalBaseMapUrl.Split('?')[0];
				checkInitalBaseMapUrl = service.TrimEnd('/');

				//if the inital base map url points to a local map service,
				//set it as the selected map in the view model
				bool initialMapUrlExistsInConfiguration = false;
				foreach (StaticMap sm in config.StaticMaps)
				{
					var map = new StaticMapServiceViewModel(sm);
					if (map.ServiceUrl.StartsWith(checkInitalBaseMapUrl))
					{
						initialMapUrlExistsInConfiguration = true;
					}
				}

				// When no configured static map matches, the raw configured URL, query string
				// included, is passed through unchanged for the client to load directly.
				if (initialMapUrlExistsInConfiguration == false)
				{
					//its not on the server
					model.InitialBaseMapUrl = config.InitialBaseMapUrl;
				}

				//check if the initial base map is in the model
				foreach (var map in model.TiledMapServices)
				{
					// A matching map the user may see overrides the raw URL with that map's own
					// ServiceUrl. If several match, the last one in TiledMapServices wins.
					if (map.ServiceUrl.StartsWith(checkInitalBaseMapUrl))
					{
						model.InitialBaseMapUrl = map.ServiceUrl;
					}
				}
			}
			finally
			{
				ClientFactory.CloseClient(fieldClient);
				ClientFactory.CloseClient(userClient);
			}
		}

		private string BuildFeatureQuery(string layerUrl, string[] outFields)
		{
			// At least one out field is required. The query uses the already-encoded "1=1" where
			// clause and joins the fields with encoded commas.
			if (outFields.Count() == 0)
			{
				throw new Exception("No out fields specified");
			}
			return string.Format("{0}/query?f=json&where={1}&returnGeometry=false&outFields={2}"
				, layerUrl, "1%3D1", string.Join("%2C", outFields));
		}

		/// <summary>
		/// Save the given extent in session
		/// </summary>
		/// <param name="extent">The spatioral details of the selected extent.</param>
		/// <returns>Returns the selected spatial extent</returns>
		[HttpPost]
		public JsonResult saveLastMapExtent(CustomExtent extent, int zoomLevel = -1)
		{
			Session["LastExtent"] = extent;
			// The zoom level defaults to -1 when the client sends none.
			Session["LastExtentZoomLevel"] = zoomLevel;
			return Json(extent);
		}

		/// <summary>
		/// Load the last saved extent
		/// </summary>
		/// <returns>Returns the selected extent</returns>
		public JsonResult loadLastMapExtent()
		{
			object extent = Session["LastExtent"];
			return Json(extent);
		}

		/// <summary>
		/// Save the spatial filter and set in Session, and update the filter state
		/// </summary>
		/// <param name="geometry"></param>
		/// <returns></returns>
		[HttpPost]
		public JsonResult saveSpatialFilter(SpatialFilterGeometry geometry)
		{
			IFieldServerService client = ClientFactory.GetFieldServerClient();
			IStateMachineService smClient = ClientFactory.GetStateMachineClient();
			
			var token = Session.GetMidaLiaToken();

			try
			{
				var config = client.GetMapViewerConfiguration(token);

				// The client posts the coordinate arrays as "x[]" and "y[]", so they are read from
				// the raw form and overwrite any bound values. Empty or non-numeric entries make
				// double.Parse throw, which ends in the generic error reply.
				geometry.x = Request.Form["x[]"].Split(',').Select(x => double.Parse(x)).ToArray();
				geometry.y = Request.Form["y[]"].Split(',').Select(y => double.Parse(y)).ToArray();

				// The y array must be at least as long as x, or indexing throws. Extra y values
				// are ignored.
				var geomPoints = new SpatialFilterGeometry.XY[geometry.x.Length];
				for (int i = 0; i < geometry.x.Length; i++)
				{
					double x = geometry.x[i];
					double y = geometry.y[i];

					geomPoints[i] = new SpatialFilterGeometry.XY { x = x, y = y };
				}

				int wkid = geometry.wkid;

				// The points form a single ring in the posted WKID. The ring is not closed here,
				// so the first point is not repeated at the end.
				ESRI.ArcGIS.SOAP.PolygonN filterGeom = new ESRI.ArcGIS.SOAP.PolygonN
				{
					RingArray = new ESRI.ArcGIS.SOAP.Ring[] { new ESRI.ArcGIS.SOAP.Ring { PointArray = (from pt in geomPoints select new ESRI.ArcGIS.SOAP.PointN { X = pt.x, Y = pt.y }).ToArray() } },
					SpatialReference = new ESRI.ArcGIS.SOAP.ProjectedCoordinateSystem { WKID = geometry.wkid, WKIDSpecified = true },
					HasM = false,
					HasZ = false,
				};

				ESRI.ArcGIS.SOAP.SpatialFilter spatialFilter = new ESRI.ArcGIS.SOAP.SpatialFilter
				{
					FilterGeometry = filterGeom,
					FilterOwnsGeometry = true,
					SpatialRel = ESRI.ArcGIS.SOAP.esriSpatialRelEnum.esriSpatialRelIntersects
				};

				var featuresSupportingSpatialFilter = (from fs in config.FeatureServices where fs.EnableStateTracking && fs.IsSpatial select fs).DistinctBy(fs => fs.StaticKey).ToList();

				//Because ToDictionary didn't capture exceptions that happened in the lambda
				//this query keeps any exceptions we see for
				//further processing later
				var qqFeatureIdsSupportingSpatialFilterByStaticKey = featuresSupportingSpatialFilter.ToDictionary(fs => fs.StaticKey, fs =>
					{
						try
						{
							var serv = fs;
							var proxy = EsriServiceHelper.GetProxy(serv);
							var layerId = int.Parse(serv.LayerId);
							var rr = proxy.QueryIDs(layerId, "", spatialFilter, "");
							var rd = (from oid in rr select oid.ToString()).ToArray();
							return (object)rd;
						}
						catch (Exception xx)
						{
							return (object)xx;
						}
					});

				var exOnly = from it in qqFeatureIdsSupportingSpatialFilterByStaticKey where it.Value is Exception select it;
				foreach (var ex in from it in qqFeatureIdsSupportingSpatialFilterByStaticKey where it.Value is Exception select it)
				{
					GARRALIA.Util.Logger.LogError("Spatial filter query error. StaticKey: " + ex.Key + "\r\nCheck ArcGIS Server event log for further details", ex.Value as Exception);
				}


				// Only the services that succeeded are sent on; a failed service is left out of
				// the saved filter rather than saved as empty.
				var qsById = qqFeatureIdsSupportingSpatialFilterByStaticKey.Where(it => !(it.Value is Exception)).ToDictionary(it => it.Key, it => (string[])it.Value);

				// The session filter is stored only after the server accepts the filter, so a
				// failure leaves the previous session filter in place.
				smClient.SaveCustomFilter(token, qsById);
				Session["SpatialFilter"] = spatialFilter;
			}
			catch (Exception ex)
			{
				Logger.LogError("Error saving spatial filter", ex);
				return new FieldServerJsonResult(false, "Server Error: Try using a smaller or less complex polygon", new { });
			}
			finally
			{
				ClientFactory.CloseClient(client);
				ClientFactory.CloseClient(smClient);
			}

			return new FieldServerJsonResult();
		}

		/// <summary>
		/// Clear the session spatial filter as well as the server filter
		/// </summary>
		/// <returns></returns>
		[HttpPost]
		public JsonResult clearSpatialFilter()
		{
			var token = Session.GetMidaLiaToken();
			IStateMachineService smClient = ClientFactory.GetStateMachineClient();
			try
			{
				smClient.ClearCustomFilter(token);
			}
			catch (Exception ex)
			{
				Logger.LogError("Error clearing spatial filter", ex);
			}
			finally
			{
				ClientFactory.CloseClient(smClient);
			}

			// The session filter is cleared even when the server call fails. That error is only
			// logged and the caller still gets a success result.
			Session["SpatialFilter"] = null;
			return new FieldServerJsonResult();
		}

		private object GetLayerFeatures(string layerUrl, string[] outFields)
		{
			try
			{
				//fields are here, currently everything is hardcoded
				var query = BuildFeatureQuery(layerUrl, outFields);

				//do stuffs and return json
				var result = WebFetch.GetWebRequest(query);
				return JObject.Parse(result);
			}
			catch (Exception ex)
			{
				// Only the message of the original exception is kept. Its stack and type are not
				// preserved.
				throw new Exception("Query Failed : " + ex.Message);
			}
		}

		/// <summary>
		/// Builds the project view model from a list of projects
		/// </summary>
		/// <param name="projects">projects to build view models from</param>
		/// <returns>ICollection of ProjectViewModel</returns>
		private ICollection<ProjectViewModel> BuildProjectViewModels(ICollection<ProjectModel> projects)
		{
			// A HashSet is used, so duplicates are judged by ProjectViewModel's own equality, and
			// the order of the result is not guaranteed.
			ICollection<ProjectViewModel> viewModels = new HashSet<ProjectViewModel>();
			foreach (ProjectModel project in projects)
			{
				ProjectViewModel projectVm = new ProjectViewModel();
				projectVm.Comment = project.Comment;
				projectVm.DownloadedName = project.DisplayName;
				projectVm.DownloadedOn = project.DownloadedDateTime;
				projectVm.ExportedOn = project.ExportedDateTime;
				projectVm.ProjectId = project.ID;
				projectVm.IsPostProcessingComplete = project.IsPostProcessed;
				projectVm.IsPostProcessingEnabled = project.IsPostProcessable;
				projectVm.MergedOn = project.MergedDateTime;
				projectVm.PostProcessedOn = project.PostProcessedDateTime;
				projectVm.PostProcessingStatus = project.PostProcessingStatus.ToString();
				projectVm.ProjectName = project.Name;
				projectVm.Status = project.ProjectStatus;
				projectVm.UploadedOn = project.RetrievedDateTime;
				projectVm.UserName = project.User;
				if (project.PostProcessingResult != null)
				{
					projectVm.PostProcessingLog = project.PostProcessingResult.Log;
					projectVm.PostProcessingMessage = project.PostProcessingResult.Message;
					projectVm.NumberOfFeaturesProcessed = project.PostProcessingResult.NumVertexProcessed;
					if (project.PostProcessingResult.MergeResult != null)
					{
						projectVm.PostProcessingMergeErrorData =
							project.PostProcessingResult.MergeResult.ErrorDataXml;
						projectVm.PostProcessingMergeLog = project.PostProcessingResult.MergeResult.Log;
						projectVm.PostProcessingMergeMessage =
							project.PostProcessingResult.MergeResult.Message;
					}
				}
				if (project.MergeResult != null)
				{
					projectVm.MergeErrorData = project.MergeResult.ErrorDataXml;
					projectVm.MergeLog = project.MergeResult.Log;
					projectVm.MergeMessage = project.MergeResult.Message;
					projectVm.NumberOfFeaturesMerged = project.MergeResult.NumRecordsMerged;
					projectVm.NumberOfRecords = project.MergeResult.NumRecords;
				}
				viewModels.Add(projectVm);
			}
			return viewModels;
		}

		/// <summary>
		/// Get the configuration from the web service
		/// </summary>
		/// <returns>MapViewerConfiguration</returns>
		protected MapViewerConfiguration GetMapViewerConfiguration()
		{
			IFieldServerService client = ClientFactory.GetFieldServerClient();
			MapViewerConfiguration config = null;
			try
			{
				config = client.GetMapViewerConfiguration(Session.GetMidaLiaToken());
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				ClientFactory.CloseClient(client);
			}

			return config;
		}

		/// <summary>
		/// Saves the configuration to the web service.
		/// </summary>
		/// <param name="config">configuration to be saved</param>
		protected void SetMapViewerConfiguration(MapViewerConfiguration config)
		{
			IFieldServerService client = ClientFactory.GetFieldServerClient();

			try
			{
				client.SetMapViewerConfiguration(Session.GetMidaLiaToken(), config);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				ClientFactory.CloseClient(client);
			}
		}

		/// <summary>
		/// Until the ILayer is saved to the server the visiblity config
		/// from the users settings gets sent to us via postback but it doesn't get saved. 
		/// So JSON is used to save this.
		/// 
		/// Should save the existing layerVisibility config item to the user on the server
		/// </summary>
		/// <param name="layerVisibility"></param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions="access")]
		[HttpPost]
		public JsonResult SaveVisibilityConfig(List<LayerVisibilityConfig> layerVisibility)
		{
			IUserManagementService userClient = ClientFactory.GetUserManagementClient();
			try
			{
				UserSettings userSettings = userClient.GetUserDefinedSettings(Session.GetMidaLiaToken(), HttpContext.User.Identity.Name);
				// This replaces the user's entire visibility list with the posted one. A null post
				// clears it, the same as ClearVisibilityConfig.
				userSettings.LayerVisibility = layerVisibility;
				userClient.UpdateUserDefinedSettings(Session.GetMidaLiaToken(), userSettings);
				return Json(new { success = true });
			}
			catch (Exception ex)
			{
				return Json(new { success = false });
			}
			finally
			{
				ClientFactory.CloseClient(userClient);
			}
		}

		/// <summary>
		/// Clears the layer visibility config item on the user object on the server
		/// </summary>
		/// <param name="layerVisibility"></param>
		/// <returns></returns>
		[FieldServerAuthorize(Permissions = "access")]
		[HttpPost]
		public JsonResult ClearVisibilityConfig(List<LayerVisibilityConfig> layerVisibility)
		{
			IUserManagementService userClient = ClientFactory.GetUserManagementClient();
			try
			{
				UserSettings userSettings = userClient.GetUserDefinedSettings(Session.GetMidaLiaToken(), HttpContext.User.Identity.Name);
				// The posted list is ignored; the stored setting is always set to null, and
				// BuildModel later treats that as "no saved visibility".
				userSettings.LayerVisibility = null;
				userClient.UpdateUserDefinedSettings(Session.GetMidaLiaToken(), userSettings);
				return Json(new { success = true });
			}
			catch (Exception ex)
			{
				return Json(new { success = false });
			}
			finally
			{
				ClientFactory.CloseClient(userClient);
			}
		}

		/// <summary>
		/// Coordinates are bound as parallel arrays, and each x[i], y[i] pair is one vertex in the
		/// spatial reference given by wkid.
		/// </summary>
		public class SpatialFilterGeometry
		{
			public class XY
			{
				public double x { get; set; }
				public double y { get; set; }
			}

			public double[] x { get; set; }
			public double[] y { get; set; }
			public int wkid { get; set; }
		}

	}
}
