namespace GARRALIA.FieldServer.Web.Areas.DataProcessing
{
    using System.Web.Mvc;

    /// <summary>
    /// Object for defining the dataprocessing routing with asp.net
    /// </summary>
    public class DataProcessingAreaRegistration : AreaRegistration
    {
        /// <summary>
        /// Gets the name of the area
        /// </summary>
        public override string AreaName
        {
            // The area name must match the folder and namespace used for the DataProcessing views
            // and controllers.
            get
            {
                return "DataProcessing";
            }
        }

        /// <summary>
        /// Registers the route for the area
        /// </summary>
        /// <param name="context">The AsP.net MVC area registration context</param>
        public override void RegisterArea(AreaRegistrationContext context)
        {
            // The route is prefixed with DataProcessing. Without a controller it goes to
            // Default/Index, and id is optional.
            context.MapRoute(
                "DataProcessing_default",
                "DataProcessing/{controller}/{action}/{id}",
                new { controller = "Default", action = "Index", id = UrlParameter.Optional });
        }
    }
}
