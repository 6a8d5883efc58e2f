/*
 * Registers the MapViewer MVC area, so URLs under the MapViewer prefix are routed to the
 * controllers in this area.
 */
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer
{
    public class MapViewerAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "MapViewer";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // A URL that names only a controller runs its Index action, and the id segment may be
            // left off.
            context.MapRoute(
                "MapViewer_default",
                "MapViewer/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
