/*
 * Manages which users and roles hold each server permission. Index joins the server's permission
 * list with per-entity grant records into one view model per permission, and Widget fills a
 * smaller picker model for a single permission. Edit keeps the granted user and role lists in the
 * posted form, changes them on each button press and writes them to the user-management service
 * only on save. Every action takes the session token from Session.GetMidaLiaToken and releases
 * each client it opens through ClientFactory.CloseClient in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Areas.Administration.Models;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    [Authorize]
    public class PermissionController : BaseController
    {
        private static readonly Type[] PermissionTypes = new Type[] { typeof(FieldServerPermissions), typeof(UserManagerPermissions) };

        /// <summary>
        /// Static, so any caller holding an admin token can use it. It asks the field-server client
        /// for every server permission as key/value pairs. On any exception it logs the message and
        /// returns null instead of throwing, and the finally block releases the client after the
        /// return value is computed.
        /// </summary>
        public static IEnumerable<StringKeyValuePair> GetKnownPermissionNames(string adminToken)
        {
            var client = ClientFactory.GetFieldServerClient();
            try
            {
                var ret = client.GetAllServerPermissions(adminToken);
                return ret;
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception in GetKnownPermissionNames: " + ex.Message);
                return null;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        /// <summary>
        /// Each read builds a new redirect to the UsersRolesPermissions action of the Default
        /// controller, which Edit returns after a successful save.
        /// </summary>
        private ActionResult DefaultAction
        {
            get
            {
                return RedirectToAction("UsersRolesPermissions", "Default");
            }
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Index()
        {
            var client = ClientFactory.GetUserManagementClient();
            string token = Session.GetMidaLiaToken();
            try
            {
                var model = new List<PermissionViewModel>();
                var knownPermissions = GetKnownPermissionNames(token);

                var allPermInfo = client.GetAllPermissionInfo(token);
                // Keeps only grant records whose permission name matches a known key ignoring
                // case, so records for permissions the server does not list never reach the view.
                // The filter is deferred and runs again on each enumeration inside the loop below.
                allPermInfo = allPermInfo.Where(p => knownPermissions.Any(kp => kp.Key.Equals(p.PermissionName, StringComparison.CurrentCultureIgnoreCase)));

                foreach (var permission in knownPermissions)
                {
                    // Splits the grant records for one key by source: Role records give role names
                    // and User records give user names. For key "administrator" with records
                    // (Administrator, Role, Admins) and (administrator, User, user1),
                    // GrantedToRoles is [Admins] and GrantedToUsers is [user1].
                    var GrantedToRoles = allPermInfo.Where(p => p.Source == PermissionSourceType.Role && p.PermissionName.Equals(permission.Key, StringComparison.CurrentCultureIgnoreCase)).Select(p => p.EntityName).ToArray();
                    var GrantedToUsers = allPermInfo.Where(p => p.Source == PermissionSourceType.User && p.PermissionName.Equals(permission.Key, StringComparison.CurrentCultureIgnoreCase)).Select(p => p.EntityName).ToArray();

                    var m = new PermissionViewModel(permission, GrantedToUsers, GrantedToRoles);
                    model.Add(m);
                }

                return View(model);
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception in PermissionController: " + ex.Message);
                return null;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        /// <summary>
        /// Refreshes the group membership for the current active window identity
        /// </summary>
        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult RefreshGroupMembership()
        {
            var fsClient = ClientFactory.GetUserManagementClient();
            try
            {
                // The inner catch only logs, so a failure here does not stop the success alert and
                // redirect below.
                try
                {
                    // Remove random permission from random role to effectively refresh group membership
                    fsClient.RemovePermissionFromRole(Session.GetMidaLiaToken(), "$$", "$$");
                }
                catch (Exception ex)
                {
                    Logger.LogError("Exception in RefreshGroupMembership: " + ex.Message);
                }
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
            }

            AlertHelpers.AlertSuccess(this, "Group Membership Refreshed. NOTE: Active Directory changes may take additional time to propagate across the Windows domain depending on domain configuration.");
            return RedirectToAction("Index", "Default/UsersRolesPermissions");
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        public ActionResult Widget(string perm, string friendlyName)
        {
            // Empty input and the literal texts "undefined" and "null" are all treated as no
            // permission, and friendlyName is handled the same way below.
            if (string.IsNullOrEmpty(perm) || perm == "undefined" || perm == "null")
            {
                perm = null;
            }

            if (string.IsNullOrEmpty(friendlyName) || friendlyName == "undefined" || friendlyName == "null")
            {
                friendlyName = null;
            }

            var model = new PermissionWidgetViewModel();

            string token = Session.GetMidaLiaToken();
            var client = ClientFactory.GetUserManagementClient();
            try
            {
                model.Permission = perm;
                model.FriendlyName = friendlyName;
                model.GrantedToRoles = client.GetRolesWithPermission(token, perm).ToList();
                model.GrantedToUsers = client.GetUsersWithPermission(token, perm).ToList();
                
                // Offers only roles not already granted, comparing lower-cased names: granted
                // [Admins] and known [admins, Viewers] give [Viewers]. Users are filtered the same
                // way on the next line.
                model.AllKnownRoles = client.GetRoles(token).Where(role => !model.GrantedToRoles.Any(grantedRole => grantedRole.ToLower() == role.ToLower())).ToList();
                model.AllKnownUsers = client.GetUsers(token).Where(user => !model.GrantedToUsers.Any(grantedUser => grantedUser.ToLower() == user.ToLower())).ToList();
            }
            catch (Exception ex)
            {
                // On error the view still renders with whatever fields were set before the failing
                // call.
                Logger.LogError("Error occurred in Widget Permission Controller", ex);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
            return View(model);
        }

        [FieldServerAuthorize(Permissions = "administrator")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(PermissionViewModel model)
        {
            // The posted "action" value names the pressed button, and lower-casing it lets "Add
            // User" or "ADD USER" match the cases below.
            string formAction = Request.Form["action"].ToLower();
            // Names are lower-cased before comparing with the granted lists, so the add
            // checks only match entries that are already lower-case.
            string userToAdd = string.IsNullOrEmpty(model.userToAdd) ? "" : model.userToAdd.ToLower();
            string roleToAdd = string.IsNullOrEmpty(model.roleToAdd) ? "" : model.roleToAdd.ToLower();

            try
            {
                // userToAdd feeds both user cases and roleToAdd feeds both role cases.
                switch (formAction)
                {
                    case "add user":
                        // The add cases change only the posted list and re-render the form, and
                        // nothing reaches the service until save. The name is appended lower-cased
                        // and trimmed, so " Bob " is stored as "bob".
                        if (!string.IsNullOrWhiteSpace(userToAdd) && !model.GrantedToUsers.Contains(userToAdd))
                        {
                            var fsClient = ClientFactory.GetUserManagementClient();
                            try
                            {
                                model.GrantedToUsers.Remove(userToAdd);
                                model.GrantedToUsers.Add(userToAdd.Trim());
                            }
                            finally
                            {
                                ClientFactory.CloseClient(fsClient);
                            }
                        }
                        return View(model);
                    case "remove user":
                        // Removal matches ignoring case and drops only the first matching entry,
                        // so a list holding both "Bob" and "bob" keeps one of them.
                        if (!string.IsNullOrWhiteSpace(userToAdd) && model.GrantedToUsers.Contains(userToAdd, StringComparer.CurrentCultureIgnoreCase))
                        {
                            model.GrantedToUsers.Remove(model.GrantedToUsers.First(u => string.Equals(u, userToAdd, StringComparison.CurrentCultureIgnoreCase)));
                        }
                        return View(model);
                    case "add role":
                        if (!string.IsNullOrWhiteSpace(roleToAdd) && !model.GrantedToRoles.Contains(roleToAdd))
                        {
                            var fsClient = ClientFactory.GetUserManagementClient();
                            try
                            {
                                model.GrantedToRoles.Add(roleToAdd.Trim());
                            }
                            finally
                            {
                                ClientFactory.CloseClient(fsClient);
                            }
                        }
                        return View(model);
                    case "remove role":
                        if (!string.IsNullOrWhiteSpace(roleToAdd) && model.GrantedToRoles.Contains(roleToAdd, StringComparer.CurrentCultureIgnoreCase))
                        {
                            model.GrantedToRoles.Remove(model.GrantedToRoles.First(r => string.Equals(r, roleToAdd, StringComparison.CurrentCultureIgnoreCase)));
                        }
                        return View(model);
                    case "save":
                        var client = ClientFactory.GetUserManagementClient();
                        client.GetProviderName().Equals("Windows", StringComparison.CurrentCultureIgnoreCase);
                        try
                        {
                            // Save reconciles the service with the posted lists. It reads who
                            // currently holds the permission and removes it from every user and
                            // role missing from the posted lists, ignoring case. It then adds it
                            // to every posted user and role, including ones that already hold it.
                            // With current users [A, B] and posted [b, C], it removes A and then
                            // adds b and C.
                            var usersWithPermission = client.GetUsersWithPermission(Session.GetMidaLiaToken(), model.PermissionName.Key);

                            var rolesWithPermission = client.GetRolesWithPermission(Session.GetMidaLiaToken(), model.PermissionName.Key);

                            var usersWhoShouldHavePermission = model.GrantedToUsers;
                            var rolesWhoShouldHavePermission = model.GrantedToRoles;

                            // These Where queries are deferred and run when the loops below
                            // enumerate them, after both current lists have been fetched.
                            var usersShouldntHavePermission = usersWithPermission.Where(f => !usersWhoShouldHavePermission.Contains(f, StringComparer.CurrentCultureIgnoreCase));
                            var rolesShouldntHavePermission = rolesWithPermission.Where(f => !rolesWhoShouldHavePermission.Contains(f, StringComparer.CurrentCultureIgnoreCase));


                            foreach (var user in usersShouldntHavePermission)
                            {
                                client.RemovePermissionFromUser(Session.GetMidaLiaToken(), user, model.PermissionName.Key);
                            }

                            foreach (var role in rolesShouldntHavePermission)
                            {
                                client.RemovePermissionFromRole(Session.GetMidaLiaToken(), role, model.PermissionName.Key);
                            }

                            foreach (var user in usersWhoShouldHavePermission)
                            {
                                client.AddPermissionToUser(Session.GetMidaLiaToken(), user, model.PermissionName.Key);
                            }

                            foreach (var role in rolesWhoShouldHavePermission)
                            {
                                client.AddPermissionToRole(Session.GetMidaLiaToken(), role, model.PermissionName.Key);
                            }

                            // An exception partway through leaves the earlier removals and adds
                            // applied, and the outer catch then re-renders the form.
                            return DefaultAction;
                        }
                        finally
                        {
                            ClientFactory.CloseClient(client);
                        }

                    // An unrecognised action value just re-renders the posted model.
                    default:
                        return View(model);
                }
            }
            catch (Exception e)
            {
                // Any exception from the cases is attached as a model-level error, and the form
                // re-renders with the posted lists as they stood.
                base.ModelState.AddModelError("", e);
                return View(model);
            }
        }

    }
}
