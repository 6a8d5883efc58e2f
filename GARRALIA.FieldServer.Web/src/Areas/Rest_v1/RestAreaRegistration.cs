/*
 * Registers the Rest_v1 area with two URL patterns that reach the same controllers, both
 * defaulting to the FieldServer controller's ServerInfo action.
 */
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.Rest_v1
{
    public class RestAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "Rest_v1";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute("Rest_4.0_default",
                "Rest/4.0/{controller}/{action}/{id}",
                new { controller = "FieldServer", action = "ServerInfo", id = UrlParameter.Optional });


            // This route is added after the 4.0 route because routes match in order. With this one
            // first, Rest/4.0/UserManagement/GetUsers would bind controller "4.0", action
            // "UserManagement" and id "GetUsers".
            context.MapRoute("Rest_default",
                "Rest/{controller}/{action}/{id}",
                new { controller = "FieldServer", action = "ServerInfo", id = UrlParameter.Optional });
        }
    }
}
