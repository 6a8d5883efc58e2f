/*
 * Serves the project status pages, where each action gets a field-server client from ClientFactory
 * and closes it in a finally block. The session token is passed on every service call. Index fills
 * defaults for a blank filter model. ProjectData runs a filtered, sorted, paged project query and
 * returns either a view or JSON. GetQueuedPPGuids and PostProcessProject treat the current
 * post-processing project plus the queue as the set of busy projects. InitializeStatesForProject
 * and Details load one project and act on its owning user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Models;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Project;
using GARRALIA.Util;
using System.Web;
using Newtonsoft.Json;

namespace GARRALIA.FieldServer.Web.Controllers
{
    [Authorize]
    public class ProjectStatusController : BaseController
    {
        [FieldServerAuthorize(Permissions = "project_cache")]
        public ViewResult Index(ProjectStatusModel model)
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();

            string midaLiaToken = Session.GetMidaLiaToken();
            try
            {
                // A blank model is seeded with "Merged" ordering, the "All" status and a range
                // running from one year before now up to now.
                if (model.IsBlankViewModel)
                {
                    model.IsBlankViewModel = false;
                    model.SelectedOrderByField = "Merged";
                    model.SelectedStatusOption = "All";
                    model.FromDateTime = DateTime.Now.AddYears(-1);
                    model.ToDateTime = DateTime.Now;
                }

                // Super kludge for post processing status view.
                // We never know if something is uploaded but not marked as complete,
                // because it could be out there and the device can't get to the server.
                if (model.SelectedStatusOption == "Unmerged")
                {
                    // Only the lower bound is cleared here, and ToDateTime keeps whatever value it
                    // already had.
                    model.FromDateTime = DateTime.MinValue;
                }

                try
                {
                    // The return values are not used. Any exception from these calls is appended
                    // as an alert, and the page still renders with the model.
                    service.GetCurrentPostProcessingQueue(Session.GetMidaLiaToken());
                    service.GetCurrentPostProcessingProject(Session.GetMidaLiaToken());
                }
                catch (Exception ex)
                {
                    AlertHelpers.AlertErrorAppend(this, ex.Message);
                }
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// GET/POST project list page for forwards / backwards paging.
        /// Returns the view, or the page result as JSON.
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ActionResult ProjectData(string format = "", string orderByField = "MergedDateTime", string orderByDirection = "D", int fromRecord = 0, int numRecords = 100, string status = "", DateTime? minDate = null, DateTime? maxDate = null)
        {
            // A missing minDate becomes DateTime.MinValue, so there is no effective lower bound,
            // while a missing maxDate stays null.
            var fromDate = minDate.HasValue ? minDate.Value : DateTime.MinValue;
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            ProjectStatusModel model = new ProjectStatusModel();

            model.FromDateTime = fromDate;
            model.ToDateTime = maxDate;

            ProjectStatusResult result = null;

            List<SortDefinition> sortDefs = new List<SortDefinition>();
            SortDefinition sortDef = new SortDefinition();
            // Only the exact value "D" sorts descending. Any other value, including "d" or an
            // empty string, sorts ascending, and a single sort key is sent.
            sortDef.SortDirection = orderByDirection == "D" ? SortDirection.Descending : SortDirection.Ascending;
            sortDef.PropertyName = orderByField;
            sortDefs.Add(sortDef);

            StringKeyValuePair filter = new StringKeyValuePair();
            filter.Key = "ProjectStatus";
            filter.Value = status;

            // Only "All" skips the filter. The default empty status is not "All", so it is still
            // sent as a ProjectStatus filter with an empty value.
            if (filter.Value != "All")
            {
                model.Filters.Add(filter);
            }

            try
            {
                // A non-null upper bound is moved one day later, so a date-only maxDate at
                // midnight reaches the following midnight. fromRecord and numRecords are passed
                // through unchanged as the paging window.
                result = service.GetProjects(Session.GetMidaLiaToken(), model.Filters, sortDefs, model.FromDateTime, model.ToDateTime == null ? (DateTime?)null : model.ToDateTime.Value.AddDays(1), fromRecord, numRecords, true);
                // The page result is materialized into a concrete list before it is returned as
                // JSON or used by the view.
                result.PageResult = result.PageResult.ToList<ProjectModelLite>();

                model.TotalCount = result.TotalCount;


                // Only the exact string "json" selects the JSON response. AllowGet is needed
                // because the MVC JsonResult refuses GET requests by default.
                if (format == "json")
                {
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "success",
                            content = result
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };

                    return getOnlyJson;
                }
                else
                {
                    return base.View(model);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is appended as an alert, and the code after the finally
                // block renders the view with the partly filled model, whose TotalCount was not
                // set.
                AlertHelpers.AlertErrorAppend(this, ex.Message);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
            return base.View(model);
        }

        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ActionResult GetQueuedPPGuids(string format = "json")
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            try
            {
                // The current project is appended after the queued GUIDs, so the list holds the
                // queue followed by the running project, each converted to its string form.
                var currentPPProject = service.GetCurrentPostProcessingProject(Session.GetMidaLiaToken());

                var guidList = service.GetCurrentPostProcessingQueue(Session.GetMidaLiaToken()).ToList();

                guidList.Add(currentPPProject);

                var strList = guidList.ConvertAll(it => { return it.ToString(); });

                if (format == "json")
                {
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "success",
                            content = strList
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };

                    return getOnlyJson;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
            
            // Reached when format is not "json" or when a service call throws. Those exceptions
            // are swallowed silently, and the view gets no model.
            return View();
        }

        [FieldServerAuthorize(Permissions = "start_post_processing")]
        public ActionResult PostProcessProject(Guid id, string format = "")
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            try
            {
                var currentPPProject = service.GetCurrentPostProcessingProject(Session.GetMidaLiaToken());
                var guidList = service.GetCurrentPostProcessingQueue(Session.GetMidaLiaToken()).ToList();

                guidList.Add(currentPPProject);

                string message = "";
                // Any project that is queued or currently processing is rejected with a JSON
                // error, whatever format was requested.
                if (guidList.Contains(id))
                {
                    message += "Project already queued for post processing (" + id + ")";
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "error",
                            content = message
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                    return getOnlyJson;
                }

                // Post process the guid
                service.PostProcessProject(Session.GetMidaLiaToken(), id);

                message += "Initiated post processing for project " + id;
                if (format == "json")
                {
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "success",
                            content = message
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                    return getOnlyJson;
                }
                // Without format "json", a successful request goes back to the Index page, and the
                // message is not shown.
                return RedirectToAction("Index");
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ActionResult InitializeStatesForProject(Guid id, string format = "")
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            IStateMachineService stateMachineService = ClientFactory.GetStateMachineClient();

            string token = Session.GetMidaLiaToken();
            string message = "";
            try
            {
                var project = service.GetProject(token, id, false);

                // The project is loaded only to learn its owning user, which the state machine
                // service needs together with the id and the token.
                string projectUser = project.User;

                stateMachineService.InitializeStatesForProject(id, projectUser, token);

                message += "CWM states initialized for project: " + id.ToString();

                if (format == "json")
                {
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "success",
                            content = message
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                    return getOnlyJson;
                }
            }
            catch (Exception ex)
            {
                // The "Error: " prefix and exception message go only into the JSON reply. Without
                // format "json", failures also fall through to the Index redirect with no alert.
                message += "Error: " + ex.Message;
                if (format == "json")
                {
                    var getOnlyJson = new JsonResult()
                    {
                        ContentType = "json",
                        Data = new
                        {
                            result = "error",
                            content = message
                        },
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
                    return getOnlyJson;
                }
            }
            finally
            {
                // The state machine client is closed before the field-server client, on both
                // success and failure.
                ClientFactory.CloseClient(stateMachineService);
                ClientFactory.CloseClient(service);
            }
            return RedirectToAction("Index");
        }

        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ViewResult Details(Guid id)
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            IUserManagementService userManagementService = ClientFactory.GetUserManagementClient();

            string midaLiaToken = Session.GetMidaLiaToken();
            // The username is resolved from the token before the try block, so it is available for
            // the ownership check below.
            var userName = userManagementService.GetTokenUsername(midaLiaToken);

            try
            {
                var project = service.GetProject(midaLiaToken, id, false);

                // The owner comparison ignores case under the current culture. Because of the
                // short-circuit, the view_all_users_projects permission is queried only for users
                // who do not own the project.
                if (!project.User.Equals(userName, StringComparison.CurrentCultureIgnoreCase) &&
                    !userManagementService.TokenUserHasPermission(midaLiaToken, "view_all_users_projects"))
                {
                    // Denied users get an alert and a view with no model, the same result a load
                    // failure gives below.
                    AlertHelpers.AlertError(this, "User does not have permission to view this project's details");
                    return View();
                }

                return View(project);
            }
            catch (Exception)
            {
                AlertHelpers.AlertError(this, "Project details could not be loaded.");
                return View();
            }
            finally
            {
                ClientFactory.CloseClient(service);
                ClientFactory.CloseClient(userManagementService);
            }
        }
    }
}
