/*
 * Authorizes MVC actions against the token kept in session, refreshing it when it is blank. A
 * request needs a valid token, and when either server reports startup errors the token user must
 * also hold administrator permission. With no Permissions, Roles or Users set, such a token
 * passes; otherwise one matching permission, role or username is enough. The three service clients
 * are closed in finally once the try is entered.
 */
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web
{

    [AttributeUsage(AttributeTargets.Method)]
    public class FieldServerAuthorizeAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Comma-separated permission names; holding any one of them grants access.
        /// </summary>
        public String Permissions { get; set; }

        protected override bool AuthorizeCore(HttpContextBase httpContext) {
            var token = httpContext.Session.GetMidaLiaToken();

            if (string.IsNullOrWhiteSpace(token)) {
                token = httpContext.RefreshMidaLiaToken();
                if (string.IsNullOrWhiteSpace(token))
                    return false;
            }


            var userManagementService = ClientFactory.GetUserManagementClient();
            var stateMachineService = ClientFactory.GetStateMachineClient();
            var fieldServerService = ClientFactory.GetFieldServerClient();
            try {
                //Not authenticated
                if (!userManagementService.IsValidToken(token))
                    return false;

                var serverInfo = stateMachineService.GetServerInfo();
              var serverInfo2 = fieldServerService.GetServerInfo();
              // Merges the second server's startup errors into the first result's list, so the
              // count below covers both services.
              serverInfo.StartupErrors.AddRange(serverInfo2.StartupErrors);


              bool hasStartupErrors = serverInfo.StartupErrors.Count > 0;
              if (hasStartupErrors && !userManagementService.TokenUserHasPermission(token, "administrator"))
                return false;

              if (string.IsNullOrWhiteSpace(Permissions) && string.IsNullOrWhiteSpace(this.Roles) && String.IsNullOrWhiteSpace(Users))
                return true;

                if (!string.IsNullOrWhiteSpace(Permissions)) {
                    // Entries are used exactly as split, so "a, b" tests "a" and " b" with the
                    // leading space kept; the role and user lists below behave the same way.
                    foreach (var permission in Permissions.Split(','))
                        if (userManagementService.TokenUserHasPermission(token, permission))
                            return true;
                }

                if (!string.IsNullOrWhiteSpace(this.Roles)) {
                    foreach (var role in this.Roles.Split(','))
                        if (userManagementService.TokenUserIsInRole(token, role))
                            return true;
                }

                if (!string.IsNullOrWhiteSpace(Users)) {
                    var users = Users.Split(',');
                    // GetTokenUsername is called once per listed user, and names compare ignoring
                    // case under the current culture. When Users is set and none match, this
                    // returns false right here.
                    return users.Where(f => userManagementService.GetTokenUsername(token).Equals(f, StringComparison.CurrentCultureIgnoreCase)).Count() > 0;
                }
            } finally {
                ClientFactory.CloseClient(userManagementService);
                ClientFactory.CloseClient(stateMachineService);
                ClientFactory.CloseClient(fieldServerService);
            }

            return false;
        }
    }
}
