/*
 * Runs the field server's internet access check with the session token and renders its result,
 * handing the client back to ClientFactory.CloseClient in a finally block whether or not the check
 * throws.
 */
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    [Authorize]
    public class InternetAccessCheckController: BaseController
    {
        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Index()
        {
            var fsClient = ClientFactory.GetFieldServerClient();
            try
            {
                var accesses = fsClient.CheckInternetAccess(Session.GetMidaLiaToken());
                return View(accesses);
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
            }
        }
    }
}
