/*
 * Registers the Administration MVC area and its single route, which sends administration URLs to
 * area controllers and defaults to Default/Index.
 */
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.Administration
{
    public class AdministrationAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Administration";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // The catch-all {*id} takes every remaining segment, so
            // Administration/Permission/Edit/a/b yields id "a/b".
            context.MapRoute(
                "Administration_default",
                "Administration/{controller}/{action}/{*id}",
                new { controller="Default", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
