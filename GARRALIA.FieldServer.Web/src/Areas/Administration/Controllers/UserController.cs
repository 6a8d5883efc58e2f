/*
 * An MVC controller that administers user accounts through a user-management service client and
 * lets a signed-in user read and save their own settings. Each action takes a fresh client from
 * ClientFactory and closes it in a finally block, passing the session's MidaLia token on every
 * service call. Add and edit posts gather model-state errors into one alert and, on failure,
 * render the form again through the matching GET action. Outcomes are reported with AlertSuccess
 * or AlertError, then the action redirects to the Default controller's UsersRolesPermissions page.
 */
using GARRALIA.FieldServer.Web.Areas.Administration.Models;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.FieldServer.Web.Models;
using GARRALIA.FieldServer.Web.Models.Shared;
using GARRALIA.FieldServer.Web.Services;
using GARRALIA.Util;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    [Authorize]
    public class UserController : BaseController
    {
        /// <summary>
        /// Unanchored pattern for a run of ASCII letters, digits or underscores, so IsMatch is true
        /// for any input that contains at least one such character, e.g. "a-b".
        /// </summary>
        public static Regex AlphaNumeric = new Regex(@"[0-9a-zA-Z_]+");

        /// <summary>
        /// Builds a new redirect result each time it is read, so one result object is never shared
        /// between requests.
        /// </summary>
        private ActionResult DefaultAction
        {
            get { return RedirectToAction("UsersRolesPermissions", "Default"); }
        }

        #region Index, Create, Edit, Details, Remove

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Index()
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                // Checks support before any other call, so a service without user management shows
                // the NotSupported view and GetUsers is never reached.
                if (!service.SupportsUserAndRoleManagement(Session.GetMidaLiaToken()))
                {
                    ViewBag.Functionality = "User management";
                    return View("NotSupported");
                }

                ViewBag.AdditionalInfo = service.GetSupportedAdditionalUserInfo(Session.GetMidaLiaToken());

                var users = service.GetUsers(Session.GetMidaLiaToken());
                // Each user is mapped through GetFromService with false as the last argument,
                // whereas Edit, Details and the import pass true.
                var userModels = users.Select(
                    f =>
                    UserViewModel.GetFromService(service, Session.GetMidaLiaToken(), f, false))
                    .ToList();
                return View(userModels);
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
                // A blank model is built from the service and the token; it is also what a failed
                // post falls back to.
                var model = new UserViewModel(service, Session.GetMidaLiaToken());
                model.scanEmailFromAuthProvider = false;
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult Create(UserViewModel userInfo)
        {
            var service = ClientFactory.GetUserManagementClient();
            string errors = "";
            try
            {
                if (!ModelState.IsValid)
                {
                    // Collects every error from every field, each prefixed with a newline, so two
                    // failures give "\nmsgA\nmsgB".
                    foreach (ModelState modelState in ModelState.Values)
                    {
                        if (modelState.Errors.Count > 0)
                        {
                            foreach (var error in modelState.Errors)
                            {
                                errors += "\n" + error.ErrorMessage;
                            }
                        }
                    }
                    this.AlertError(errors);
                    // Renders the form again through the GET action, which opens and closes its
                    // own client while this one stays open until the finally below.
                    return Create();
                }

            // When asked, slot 1 of AdditionalUserInfo is filled from GetUserEmail before the user
            // is created, replacing whatever was typed there.
            if (userInfo.scanEmailFromAuthProvider)
            {
                userInfo.AdditionalUserInfo[1].Value = service.GetUserEmail(Session.GetMidaLiaToken(), userInfo.Username, true);
            }
                service.CreateUser(Session.GetMidaLiaToken(), userInfo.Username,
                                   userInfo.Password, userInfo.ExportAdditionalUserInfo());

                // Only checked roles are assigned, and roles flagged pairIsWindows are skipped;
                // e.g. checked Admin (not Windows) and Domain Users (Windows) adds only Admin.
                foreach (var role in userInfo.Roles.Where(f => f.Value))
                {
                    if (!role.pairIsWindows)
                    {
                        service.AddUserToRole(Session.GetMidaLiaToken(), userInfo.Username, role.Key);
                    }
                }

                this.AlertSuccess(String.Format("User <strong>{0}</strong> successfully created.", userInfo.Username));
                return DefaultAction;
            }
            catch (Exception ex)
            {
                // Any failure from the service lands here, and errors is still empty in this path
                // because a validation failure has already returned.
                this.AlertError(errors +  "\n" + ex.Message);

                return Create();
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Imports Email info from Active Directory
        /// </summary>
        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult ImportAllEmailFromAD(bool replaceAll = false)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var users = service.GetUsers(Session.GetMidaLiaToken());
                int count = 0;
                // Each user is loaded again with its full details and then written back with
                // UpdateUser, whether or not its email changed.
                foreach (var user in users)
                {
                    var uvm = UserViewModel.GetFromService(service, Session.GetMidaLiaToken(), user, true);
                    // Slot 1 is refreshed only when it is empty, unless replaceAll is set; count
                    // rises only when the lookup returns a non-empty address, so 5 users with 2
                    // blanks resolved gives "Total users updated: 2".
                    if (string.IsNullOrEmpty(uvm.AdditionalUserInfo[1].Value) || replaceAll)
                    {
                        string email = service.GetUserEmail(Session.GetMidaLiaToken(), uvm.Username, true);
                        if (!string.IsNullOrEmpty(email))
                        {
                            uvm.AdditionalUserInfo[1].Value = email;
                            count++;
                        }
                    }
                    service.UpdateUser(Session.GetMidaLiaToken(), uvm.Username, uvm.Password, uvm.ExportAdditionalUserInfo());
                }

                this.AlertSuccess("Email addresses updated from AD for users. Total users updated: " + count);
                return RedirectToAction("Index", "Default/UsersRolesPermissions");
            }
            catch (Exception ex)
            {
                // A single exception ends the loop, and users already updated keep their new
                // values.
                this.AlertError("Problem importing Email addresses from Active Directory" + ex.Message);
                return RedirectToAction("Index", "Default/UsersRolesPermissions");
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Edit(string id)
        {
            // A slash in the route value becomes a backslash, so "dom/jo" is looked up as
            // "dom\jo".
            id = id.Replace('/', '\\');

            var service = ClientFactory.GetUserManagementClient();
            try
            {
                var model = UserViewModel.GetFromService(service, Session.GetMidaLiaToken(), id, true);
                model.scanEmailFromAuthProvider = false;
                return  View(model);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        public ActionResult Edit(UserViewModel userInfo)
        {
            var service = ClientFactory.GetUserManagementClient();
            string errors = "";
            try
            {
                if (!ModelState.IsValid)
                {
                    foreach (ModelState modelState in ModelState.Values)
                    {
                        if (modelState.Errors.Count > 0)
                        {
                            foreach (var error in modelState.Errors)
                            {
                                errors += "\n" + error.ErrorMessage;
                            }
                        }
                    }
                    this.AlertError(errors);
                    // Reloads the stored user by name, so the edit form shows the saved data again
                    // rather than what was posted.
                    return Edit(userInfo.Username);
                }


                if (userInfo.scanEmailFromAuthProvider)
                {
                    userInfo.AdditionalUserInfo[1].Value = service.GetUserEmail(Session.GetMidaLiaToken(), userInfo.Username, true);
                }
                service.UpdateUser(Session.GetMidaLiaToken(), userInfo.Username,
                                   userInfo.Password, userInfo.ExportAdditionalUserInfo());

                // Checked role names are lower-cased before they are compared with the roles the
                // service returns.
                var newRoles = from role in userInfo.Roles where role.Value select role.Key.ToLower();
                var existingRoles = service.GetUserRoles(Session.GetMidaLiaToken(), userInfo.Username);

                // Computes both differences; e.g. existing {admin, viewer} and checked {admin,
                // editor} adds editor and removes viewer.
                var rolesToRemove = existingRoles.Where(p => !newRoles.Contains(p));
                var rolesToAdd = newRoles.Where(p => !existingRoles.Contains(p));

                foreach (var role in rolesToAdd)
                {
                    service.AddUserToRole(Session.GetMidaLiaToken(), userInfo.Username, role);
                }

                foreach (var role in rolesToRemove)
                {
                    // Roles of Windows authentication type are kept even when unchecked.
                    if(service.GetRoleType(role) != AuthenticationType.Windows)
                    {
                        service.RemoveUserFromRole(Session.GetMidaLiaToken(), userInfo.Username, role);
                    }
                }

                this.AlertSuccess(String.Format("User <strong>{0}</strong> successfully edited.", userInfo.Username));
                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            catch (Exception ex)
            {
                this.AlertError(errors + "\n" + ex.Message);

                // The alert combines any collected errors with the exception message before the
                // form is reloaded.
                return Edit(userInfo.Username);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Details(string username)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                return View(
                    UserViewModel.GetFromService(service, Session.GetMidaLiaToken(), username, true));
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

            //Make sure the signed in user is not the same as the user we are removing
            if (service.GetTokenUsername(Session.GetMidaLiaToken()) == id)
            {
                this.AlertError(String.Format("Delete request matches currently logged in user.", id));
                
                return RedirectToAction("UsersRolesPermissions", "Default");
            }

            try
            {
                // Every role and every permission is taken away from the user before the user
                // record itself is removed.
                var userRoles = service.GetUserRoles(Session.GetMidaLiaToken(), id);
                foreach (var userRole in userRoles)
                {
                    service.RemoveUserFromRole(Session.GetMidaLiaToken(), id, userRole);
                }

                var userPermissions = service.GetAllPermissionsForUser(Session.GetMidaLiaToken(), id);
                foreach (var userPermission in userPermissions)
                {
                    service.RemovePermissionFromUser(Session.GetMidaLiaToken(), id, userPermission.PermissionName);
                }

                service.RemoveUser(Session.GetMidaLiaToken(), id);

                // The name is HTML-encoded because the alert text carries <strong> markup.
                this.AlertSuccess(String.Format("User <strong>{0}</strong> successfully deleted.", HttpUtility.HtmlEncode(id)));

                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            catch (Exception)
            {

                // The exception detail is not shown, and roles or permissions removed before the
                // failure stay removed.
                this.AlertError(String.Format("Could not delete the user <strong>{0}</strong>, please try again.", HttpUtility.HtmlEncode(id)));

                return RedirectToAction("UsersRolesPermissions", "Default");
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Remove(UserViewModel user)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                // Only RemoveUser is called here; roles and permissions are not stripped first as
                // in the delete action.
                service.RemoveUser(Session.GetMidaLiaToken(), user.Username);
                return DefaultAction;
            }
            catch (Exception ex)
            {
                // Errors are added to the model state under the empty key, so they apply to the
                // model as a whole, and the same user is shown again.
                this.ModelState.AddModelError("", ex);

                return View(user);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }
        #endregion

        #region userDefinedSettings

        /// <summary>
        /// Needs only the "access" permission, because it works only on the settings of the token's
        /// own user.
        /// </summary>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult ManageUserDefinedSettings()
        {
            UserDefinedSettingsViewModel model = new UserDefinedSettingsViewModel();

            var service = ClientFactory.GetUserManagementClient();
            try
            {
                try
                {
                    string userName = service.GetTokenUsername(Session.GetMidaLiaToken());

                    UserSettings userSettings = service.GetUserDefinedSettings(Session.GetMidaLiaToken(), userName);
                
                    // The lower-cased name goes into the default settings; when the service
                    // returns settings, that object replaces them whole, along with its own
                    // Username.
                    model.userSettings.Username = userName.ToLower();
                    if (userSettings != null)
                       model.userSettings = userSettings;
                }
                catch (Exception ex)
                {
                    // On failure the view still renders with the default model and an alert.
                    this.AlertError("Exception in user defined settings. " + ex.Message);
                }
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }

            return View(model);
        }

        [FieldServerAuthorize(Permissions = "access")]
        [HttpPost]
        public ActionResult ManageUserDefinedSettings(UserDefinedSettingsViewModel model)
        {
            var service = ClientFactory.GetUserManagementClient();
            try
            {
                try
                {
                    string userName = service.GetTokenUsername(Session.GetMidaLiaToken());
                    // Any posted Username is overwritten with the token's lower-cased name, so the
                    // update always targets the signed-in user.
                    model.userSettings.Username = userName.ToLower();
                    service.UpdateUserDefinedSettings(Session.GetMidaLiaToken(), model.userSettings);
                }
                catch (Exception ex)
                {
                    this.AlertError("Exception in user defined settings. " + ex.Message);
                }
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
            // The posted model is shown again after the save attempt, whether it succeeded or
            // raised an alert.
            return View(model);
        }
        #endregion

    }
}
