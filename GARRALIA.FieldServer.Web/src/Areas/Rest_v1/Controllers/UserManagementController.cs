/*
 * Exposes user, role and permission administration as JSON actions that forward each request to a
 * user management client. Nearly every action follows one pattern. A null or empty adminToken is
 * replaced with the token stored in the session. A client is obtained from ClientFactory, one
 * client call is made inside try, and the client is closed in finally. Queries return success with
 * the call's result as data, commands return the default success result, and any exception in the
 * try becomes success false carrying the exception message. The returned FieldServerJsonResult
 * reaches the ActionResult return type through its implicit conversion to JsonResult.
 */
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.Rest_v1.Controllers
{
    /// <summary>
    /// In every action the token fallback and ClientFactory.GetUserManagementClient run before the
    /// try, so an exception there leaves the action instead of becoming a success false result.
    /// </summary>
    public class UserManagementController : Controller
    {
        /// <summary>
        /// Returns the token unchanged unless it is null or empty, and otherwise returns the
        /// session's stored token. A whitespace-only token such as " " is passed through unchanged,
        /// because only IsNullOrEmpty is checked.
        /// </summary>
        private string GetMidaLiaTokenIfNullOrEmpty(string token) {
            if (!string.IsNullOrEmpty(token))
                return token;
            return Session.GetMidaLiaToken();
        }

        public ActionResult GetSupportedAdditionalUserInfo(string adminToken) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                // The client call and the result object are both completed before the finally
                // block closes the client, so the returned data is already in hand when the client
                // is released.
                return new FieldServerJsonResult(true, service.GetSupportedAdditionalUserInfo(adminToken));
            } catch (Exception ex) {
                // The message is the exception's Message text and data is null, so callers detect
                // failure by the success flag in the JSON body rather than by an error escaping
                // the action.
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult SupportsUserAndRoleManagement(string adminToken) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.SupportsUserAndRoleManagement(adminToken));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Unlike the admin actions, this one uses the token exactly as given, with no session
        /// fallback, so a null token reaches TokenUserHasPermission directly. The username check
        /// itself is sent without any token.
        /// </summary>
        public ActionResult IsValidUsername(string token, string username) {
            var service = ClientFactory.GetUserManagementClient();
            try {
                // The permission check runs first. Its exception is caught below and its text
                // becomes the response message, so a caller lacking "access" gets success false
                // with that sentence and the username is never checked.
                if(!service.TokenUserHasPermission(token, "access"))
                   throw new Exception("Token does not have required permission");
                return new FieldServerJsonResult(true, service.IsValidUsername(username));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Same guard as IsValidUsername: the given token must hold the "access" permission before
        /// the password is checked, and the password is then passed to the client without a token.
        /// </summary>
        public ActionResult PasswordMeetsComplexityRequirements(string token, string password) {
            var service = ClientFactory.GetUserManagementClient();
            try {

                if (!service.TokenUserHasPermission(token, "access"))
                   throw new Exception("Token does not have required permission");
                return new FieldServerJsonResult(true, service.PasswordMeetsComplexityRequirements(password));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Command action: when the client call returns without throwing, the parameterless result
        /// is sent, meaning success true, an empty message and an empty object as data. The actions
        /// below that return FieldServerJsonResult() behave the same way.
        /// </summary>
        public ActionResult CreateUser(string adminToken, string username, string password,
            IEnumerable<StringKeyValuePair> additionalUserInfo) {

            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.CreateUser(adminToken, username, password, additionalUserInfo);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult CreateRole(string adminToken, string roleName, string authType) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                var at = AuthenticationType.INTERNAL;
                // This Enum.TryParse overload is case-sensitive, so "WINDOWS" parses but "windows"
                // fails and raises the ArgumentException. A numeric string such as "1" also parses
                // even when no member has that value. The INTERNAL initial value is overwritten by
                // TryParse either way.
                if (!Enum.TryParse(authType, out at))
                    throw new ArgumentException("authType - set to either INTERNAL or WINDOWS");

                service.CreateRole(adminToken, roleName, at);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetRoleUsers(string adminToken, string roleName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetRoleUsers(adminToken, roleName));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Parameters bind by name from the request, so username and rolename must be sent under
        /// those names; they are forwarded to the client in that order.
        /// </summary>
        public ActionResult AddUserToRole(string adminToken, string username, string rolename) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.AddUserToRole(adminToken, username, rolename);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetUserInfo(string adminToken, string username) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetUserInfo(adminToken, username));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }


        public ActionResult UpdateUser(string adminToken, string username, IEnumerable<StringKeyValuePair> additionalUserInfo) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                // The third argument is always null here, so only the username and additional info
                // from the request are forwarded; CreateUser passes its password in that position.
                service.UpdateUser(adminToken, username, null, additionalUserInfo);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult RemoveUser(string adminToken, string username) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.RemoveUser(adminToken, username);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult RemoveUserFromRole(string adminToken, string username, string rolename) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.RemoveUserFromRole(adminToken, username, rolename);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult RemoveRole(string adminToken, string rolename) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.RemoveRole(adminToken, rolename);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetUsers(string adminToken) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetUsers(adminToken));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetRoles(string adminToken) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetRoles(adminToken));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// The four permission actions from here on change a grant for a user or a role and return
        /// the default success result. The permissionName is forwarded as given, with no check in
        /// this controller.
        /// </summary>
        public ActionResult AddPermissionToUser(string adminToken, string username, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.AddPermissionToUser(adminToken, username, permissionName);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult AddPermissionToRole(string adminToken, string rolename, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.AddPermissionToRole(adminToken, rolename, permissionName);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult RemovePermissionFromUser(string adminToken, string username, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.RemovePermissionFromUser(adminToken, username, permissionName);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult RemovePermissionFromRole(string adminToken, string rolename, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                service.RemovePermissionFromRole(adminToken, rolename, permissionName);
                return new FieldServerJsonResult();
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// The four lookups from here on differ only in the client query, and each returns the
        /// client's result as data.
        /// </summary>
        public ActionResult GetAllPermissionsForUser(string adminToken, string username) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetAllPermissionsForUser(adminToken, username));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetPermissionsForRole(string adminToken, string roleName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetPermissionsForRole(adminToken, roleName));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetUsersWithPermission(string adminToken, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetUsersWithPermission(adminToken, permissionName));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

        public ActionResult GetRolesWithPermission(string adminToken, string permissionName) {
            adminToken = GetMidaLiaTokenIfNullOrEmpty(adminToken);

            var service = ClientFactory.GetUserManagementClient();
            try {
                return new FieldServerJsonResult(true, service.GetRolesWithPermission(adminToken, permissionName));
            } catch (Exception ex) {
                return new FieldServerJsonResult(false, ex.Message, null);
            } finally {
                ClientFactory.CloseClient(service);
            }
        }

    }
}
