/*
 * Renders the home and about pages after asking whether the back-end service responds. Index
 * builds a version banner and a URL suffix that carries the site root and any session token. If
 * the service responds, it sends unauthenticated users to logon according to the configured
 * authentication mode, or sends signed-in users to the map viewer when maps are enabled. About
 * gathers the version plus optional server details, and Administration only renders its view
 * behind FieldServerAuthorize.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Security;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Web.Models;
using GARRALIA.Util;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.FieldServer.Web.Controllers;

namespace GARRALIA.FieldServer.Web.Controllers
{
    [Authorize]
    public class HomeController : BaseController
    {
        public ActionResult Index()
        {
            ViewBag.Message = string.Format("{0} Server {1}.{2}", Configuration.OEM.ShortName, GetType().Assembly.GetName().Version.Major, GetType().Assembly.GetName().Version.Minor);
            ViewBag.SlideUrlExtension = "?url=" + HttpUtility.UrlEncode(string.Format("{0}://{1}{2}", Request.Url.Scheme, Request.Url.Authority, Url.Content("~")).TrimEnd('/'));

            if (!string.IsNullOrWhiteSpace(Session.GetMidaLiaToken()))
            {
                // The token is appended only when the session holds a non-blank one, and it is
                // URL-encoded like the base URL.
                ViewBag.SlideUrlExtension += "&token=" + HttpUtility.UrlEncode(Session.GetMidaLiaToken());
            }


            ViewBag.Status = status;

            bool mapsEnabled = ApplicationVariables.MapEnabled;


            // Determine if authentication is required.
            if (ServiceAdmin.ServiceResponding())
            {
                IUserManagementService UserManagementInstance = ClientFactory.GetUserManagementClient();
                IFieldServerService FieldServerInstance = ClientFactory.GetFieldServerClient();

                try
                {
                    // Forms mode relies on the request identity, while Windows mode requires the
                    // user management service to accept the session token. The map-viewer redirect
                    // is reached only when neither logon redirect applies.
                    if (!User.Identity.IsAuthenticated && Config.Load().AuthenticationMode == AuthenticationMode.Forms)
                    {
                        return RedirectToAction("LogOn", "Account");
                    }
                    else if (!UserManagementInstance.IsValidToken(Session.GetMidaLiaToken()) && Config.Load().AuthenticationMode == AuthenticationMode.Windows)
                    {
                        return RedirectToAction("LogOn", "Account");
                    }
                    else
                    {
                        if (User.Identity.IsAuthenticated)
                        {
                            if (mapsEnabled)
                            {
                                return RedirectToAction("Index", "Default", new { area = "MapViewer" });
                            }
                        }
                    }
                }
                finally
                {
                    // Both clients are closed here on every exit from the try, including the
                    // redirects.
                    ClientFactory.CloseClient(UserManagementInstance);
                    ClientFactory.CloseClient(FieldServerInstance);
                }
            }


            // Reached when the service does not respond, in which case no authentication check or
            // redirect happens, or when no redirect applies.
            return View();
        }

        [AllowAnonymous]
        public ActionResult About(bool? getPfoInfo)
        {
            var model = new AboutViewModel();

            model.Version = Configuration.Instance.Version;

            if (ServiceAdmin.ServiceResponding())
            {
                var service = ClientFactory.GetFieldServerClient();

                try
                {
                    // Errors from either call are swallowed, which leaves the info properties
                    // unset while the page still renders with the version.
                    model.FieldServerInfo = service.GetServerInfo();

                    // A missing getPfoInfo parameter counts as false, so Pfo info is fetched only
                    // when the request passes true.
                    if (getPfoInfo.GetValueOrDefault(false))
                    {
                        model.PfoInfo = service.GetPfoInfo();
                    }
                }
                catch
                {

                }
                finally
                {
                    ClientFactory.CloseClient(service);
                }
            }

            return View(model);
        }

        /// <summary>
        /// GET: /Home/Administration/
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorize]
        public ActionResult Administration()
        {
            return View();
        }
    }
}
