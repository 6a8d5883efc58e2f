/*
 * Maps the Configuration area's URLs to controllers, defaulting to the Default controller's Index
 * action with an optional id. It also supplies an authorization attribute for action methods, and
 * that attribute's check depends on the configured authentication mode.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.Configuration
{
    public class ConfigurationAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Configuration";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Configuration_default",
                "Configuration/{controller}/{action}/{id}",
                new { controller = "Default", action = "Index", id = UrlParameter.Optional }
            );
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ConfigurationAuthorizeAttribute : AuthorizeAttribute
    {
        protected override Boolean AuthorizeCore(System.Web.HttpContextBase httpContext)
        {
            // Only Windows mode demands an authenticated identity. The mode is reloaded through
            // Config.Load on every check, and any other mode lets every request through.
            if(Config.Load().AuthenticationMode == System.Web.Configuration.AuthenticationMode.Windows) {
                if(httpContext.User.Identity.IsAuthenticated == false) {
                    return false;
                }
            }

            return true;
        }
    }
}
