/*
 * Configuration-area user management controller that adds only an Authorize requirement to
 * BaseController.
 */
using System.Web;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Common.Api;
using GARRALIA.FieldServer.Web.Controllers;

namespace GARRALIA.FieldServer.Web.Areas.Configuration.Controllers
{
    [Authorize]
    public class UserManagementController : BaseController
    {
    }
}
