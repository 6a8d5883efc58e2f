/*
 * Starts the web application in a fixed order. The suite configuration is initialised once per
 * process, and ClientFactory gets the service URL before any request can build a client. Only then
 * are areas, filters and routes registered, so routing never runs against an unset configuration.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web
{
    /// <summary>
    /// The web application: sets up the suite's configuration and the FieldServer service
    /// address, then the areas, the filters and the root route (Home, Kpi, ProjectStatus, Account).
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            // Unhandled action exceptions render the shared Error view when custom errors are on.
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Handler and service endpoints bypass MVC routing and go to their own handlers.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("{resource}.asmx/{*pathInfo}");
            routes.IgnoreRoute("{resource}.ashx/{*pathInfo}");
            routes.IgnoreRoute("{resource}.svc/{*pathInfo}");

            // The namespace restriction keeps area controllers with the same name from clashing
            // with the root ones.
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                new[] { "GARRALIA.FieldServer.Web.Controllers" });
        }

        protected void Application_Start()
        {
            // The guard skips initialisation when another component in the process has already
            // done it.
            if (!Configuration.Initialized)
                Configuration.Initialize(SoftwareType.FieldServer, Configuration.OEM.getOEMValueFromRegistry());
            ClientFactory.ServerUrl = Properties.Settings.Default.ServiceUrl;

            // Areas are registered before the default route so their more specific routes are
            // matched first.
            AreaRegistration.RegisterAllAreas();
            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
