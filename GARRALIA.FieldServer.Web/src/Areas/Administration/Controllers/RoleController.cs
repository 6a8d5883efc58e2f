/*
 * Serves administrator pages that list, create, show, edit and delete roles through a
 * user-management service client. Each action gets a client from ClientFactory, passes the session
 * token to the calls that take one, and closes the client in a finally block, so it is released
 * after success or an exception. Create and Edit turn the form's member flags (key is the user,
 * value is whether it is checked) into add and remove calls. The delete actions clear a role's
 * users and permissions before removing the role. Successful writes redirect to
 * UsersRolesPermissions on the Default controller, and failures re-show the form or redirect with
 * an error alert.
 */
namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    using GARRALIA.FieldServer.Web.Areas.Administration.Models;
    using GARRALIA.FieldServer.Web.Controllers;
    using GARRALIA.FieldServer.Web.Models.Shared;
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Mvc;
    using GARRALIA.Util;

    [Authorize]
    public class RoleController : BaseController
    {
        /// <summary>
        /// The pattern is anchored and needs at least one character, so an empty name fails and
        /// every character must be an ASCII letter, digit or underscore. For example "role_1"
        /// matches, while "role 1" and "dom\role" do not.
        /// </summary>
        public static Regex AlphaNumeric = new Regex(@"^[0-9a-zA-Z_]+$");

        /// <summary>
        /// Redirect target for a successful Create and for the POST Remove; the other actions spell
        /// out the same route.
        /// </summary>
        private ActionResult DefaultAction
        {
            get { return RedirectToAction("UsersRolesPermissions", "Default"); }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Index()
        {
            var service = ClientFactory.GetUserManagementClient();
            var token = Session.GetMidaLiaToken();
            try
            {
                // If the service reports no support, the NotSupported view is shown with the
                // feature name in ViewBag and no roles are fetched.
                if (!service.SupportsUserAndRoleManagement(Session.GetMidaLiaToken()))
                {
                    ViewBag.Functionality = "Role management";
                    return View("NotSupported");
                }

                var rawRoles = service.GetRoles(token);
                // Pairs each role with the name of its AuthenticationType. GetRoleType is called
                // once per role, so 5 roles cost 6 service calls in all.
                var roles = rawRoles.Select(role => new KeyValuePairByRef<string, string>(role, Enum.GetName(typeof(AuthenticationType), service.GetRoleType(role)))).ToList();
                return View(roles);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Create()
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var roleModel = new RoleViewModel(service, Session.GetMidaLiaToken());
                // The model is built first, then the type choices are added from the service.
                roleModel.AvailableRoleTypes = service.GetSupportedRoleTypes().ToList();
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult Create(RoleViewModel roleModel)
        {
            // Validation runs before a client is opened, so rejected input makes no service call.
            if (string.IsNullOrWhiteSpace(roleModel.RoleName))
            {
                this.AlertError("Role Name cannot be empty");
                return View(roleModel);
            }

            // Only the Windows type skips the pattern, so a name such as "dom\role" is accepted
            // for it alone. Every other type, WindowsClaim included, must match.
            if (roleModel.RoleType != AuthenticationType.Windows && !AlphaNumeric.IsMatch(roleModel.RoleName))
            {
                this.AlertError("Please enter a role name with only letters and numbers");
                return View(roleModel);
            }

            var service = ClientFactory.GetUserManagementClient();
            try
            {
                service.CreateRole(Session.GetMidaLiaToken(), roleModel.RoleName, roleModel.RoleType);

                // WindowsClaim roles are created with no members. For other types each checked
                // member is added after the role exists. A failure partway leaves the role created
                // with some members, and the form is shown again with the error.
                if (roleModel.RoleType != AuthenticationType.WindowsClaim)
                {
                    foreach (var member in roleModel.RoleMembers.Where(f => f.Value))
                    {
                        service.AddUserToRole(Session.GetMidaLiaToken(), member.Key, roleModel.RoleName);
                    }
                }

                // The name is HTML-encoded because the alert text carries markup. A name like
                // "<b>" shows literally instead of being rendered.
                this.AlertSuccess(string.Format("Role <strong>{0}</strong> successfully created.", HttpUtility.HtmlEncode(roleModel.RoleName)));
                return DefaultAction;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex);
                this.AlertError(ex.Message);
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Details(string roleName)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var roleModel = new RoleViewModel(service, Session.GetMidaLiaToken(), roleName);
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Edit(string id)
        {
            // Forward slashes become backslashes, so "dom/role" is looked up as "dom\role". A null
            // id throws here, before any client is opened.
            id = id.Replace('/', '\\');
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var roleModel = new RoleViewModel(service, Session.GetMidaLiaToken(), id);
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult Edit(RoleViewModel roleModel)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var existingUsers = service.GetRoleUsers(Session.GetMidaLiaToken(), roleModel.RoleName);
                // These queries are lazy and run during the loops below. Both compare against the
                // membership read once before any change is made.
                var correctUsers = roleModel.RoleMembers.Where(f => f.Value).Select(f => f.Key);

                // Matching ignores case under the current culture, so "Alice" checked while
                // "alice" is stored gives neither an add nor a remove.
                var usersToAdd = correctUsers.Where(f => !existingUsers.Contains(f, StringComparer.CurrentCultureIgnoreCase));
                var usersToRemove = existingUsers.Where(f => !correctUsers.Contains(f, StringComparer.CurrentCultureIgnoreCase));

                foreach (var user in usersToAdd)
                {
                    service.AddUserToRole(Session.GetMidaLiaToken(), user, roleModel.RoleName);
                }
                foreach (var user in usersToRemove)
                {
                    service.RemoveUserFromRole(Session.GetMidaLiaToken(), user, roleModel.RoleName);
                }

                this.AlertSuccess(string.Format("Role <strong>{0}</strong> successfully edited.", HttpUtility.HtmlEncode(roleModel.RoleName)));
                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            catch (Exception ex)
            {
                // Unlike Create, a failed edit adds only a model error and sets no alert.
                ModelState.AddModelError("", ex);
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpDelete]
        [ValidateAntiForgeryToken]
        public ActionResult Remove(string id)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                // Users and permissions are cleared before the role is removed. Any exception
                // becomes one generic alert followed by the same redirect, so a failure in the
                // second call can leave an empty role in place.
                service.RemoveAllUsersAndPermissionsFromRole(Session.GetMidaLiaToken(), id);
                service.RemoveRole(Session.GetMidaLiaToken(), id);
                this.AlertSuccess(string.Format("Role <strong>{0}</strong> successfully deleted.", HttpUtility.HtmlEncode(id)));
                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            catch (Exception)
            {
                this.AlertError(string.Format("Could not delete the role <strong>{0}</strong>, please try again.", HttpUtility.HtmlEncode(id)));
                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Remove(RoleViewModel roleModel)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                // Users and permissions are read once up front, then each is removed one at a time
                // before the role itself. This path sets no success alert.
                var users = service.GetRoleUsers(Session.GetMidaLiaToken(), roleModel.RoleName);
                var permissions = service.GetPermissionsForRole(Session.GetMidaLiaToken(), roleModel.RoleName);

                foreach (var user in users)
                {
                    service.RemoveUserFromRole(Session.GetMidaLiaToken(), user, roleModel.RoleName);
                }

                foreach (var permission in permissions)
                {
                    service.RemovePermissionFromRole(Session.GetMidaLiaToken(), roleModel.RoleName, permission);
                }

                service.RemoveRole(Session.GetMidaLiaToken(), roleModel.RoleName);
                return DefaultAction;
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex);
                return View(roleModel);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }
    }
}
