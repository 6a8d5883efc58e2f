/*
 * Renders the administration landing page and the users, roles and permissions summary page. The
 * summary action opens a user-management client and a field-server client. It collects the
 * provider name, management support, license info and active-user count into the model and
 * ViewBag. Both clients are handed to ClientFactory.CloseClient in a finally block, so that runs
 * even when a call throws.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Areas.Administration.Models;
using System.Web.Security;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Util;
using GARRALIA.FieldServer.Web.Classes;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    [Authorize]
    public class DefaultController : BaseController
    {
        [FieldServerAuthorize]
        public ActionResult Index()
        {
            return View();
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult UsersRolesPermissions()
        {
            var client = ClientFactory.GetUserManagementClient();
            var ret = new UserRolesPermissionsViewModel();
            var client2 = ClientFactory.GetFieldServerClient();
            try
            {
                string provName = client.GetProviderName();
                // The comparison ignores case, so a provider name of "WINDOWS" also sets the flag.
                ViewBag.UsingWindowsAuthentication = provName.Equals("Windows", StringComparison.CurrentCultureIgnoreCase);
                ViewBag.SupportsUserAndRoleManagement = client.SupportsUserAndRoleManagement(Session.GetMidaLiaToken());

                ret.LicenseInfo = client2.GetLicenseInfo(Session.GetMidaLiaToken());

                ViewBag.CurrentActiveUserCount = client.GetActiveUsers().Count();

                return View(ret);
            }
            finally
            {
                ClientFactory.CloseClient(client);
                ClientFactory.CloseClient(client2);
            }
        }
    }
}
