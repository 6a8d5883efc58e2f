using System;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Common.Api;

namespace GARRALIA.FieldServer.Web.Areas.Rest_v1.Controllers
{
    /// <summary>
    /// This controller is responsible for creating, trusting, extending authorizing access to field server.
    /// </summary>
    public class TokenController : Controller
    {
        // returns a valid token for the user that was username and password authenticated
        public ActionResult GetUserToken(string username, string password)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new TokenResponse<string>(userManagementClient.GetToken(new Credential(username, password), ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes)), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }
        
        public ActionResult GetTokenTrusted(string trustedKey, String username)
        {
            // get the trusted token generation key from the config file;
            var config = Config.Load();
            var midaliaConfigKey = config.TrustedTokenGenerationKey;

            //check for invalid trust key and count them
            if (trustedKey!=midaliaConfigKey)
            {
                Config.invalidAttempts++;
            }
            //after too many invalid trust keys, ignore all the requests
            if (Config.IsTrustedTokenLockedOut)
            {
                return Json(new ErrorResponse<string>("Invalid token key has been tried too many times."), JsonRequestBehavior.AllowGet);            
            }

            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
             return Json(new TokenResponse<string>(userManagementClient.GetTokenWithTrust(trustedKey, username, ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes)), JsonRequestBehavior.AllowGet);
            }
            finally
            { 
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns whether or not the provided token is valid
        public ActionResult IsValidToken(string token)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new IsValidResponse<bool>(userManagementClient.IsValidToken(token)), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns the username that the provided token belongs to
        public ActionResult GetTokenUsername(string token)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new UsernameResponse<string>(userManagementClient.GetTokenUsername(token)), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns wether or not the Token's corresponding Username holds the specified Permission
        public ActionResult TokenUserHasPermission(string token, string permissionName)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new PermissionResponse<string, bool>(
                    permissionName,
                    userManagementClient.TokenUserHasPermission(token, permissionName)),
                        JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns the UTC time when the provided token will expire.
        public ActionResult GetTokenExpiration(string token)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new ExpirationResponse<DateTime>(userManagementClient.GetTokenExpiration(token)), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // expires the provided token
        public ActionResult ExpireToken(string token)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                userManagementClient.ExpireToken(token);
                return Json(new { }, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // bumps the token's max lifetime from the time that it is called.
        public ActionResult ExtendToken(string token)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                userManagementClient.ExtendToken(token, ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
                return Json(new { }, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns wether or not the provided token belongs to a user with the specified role
        public ActionResult TokenUserIsInRole(string token, string roleName)
        {
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                return Json(new RoleResponse<string, bool>(
                    roleName,
                    userManagementClient.TokenUserIsInRole(token, roleName)),
                        JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // gets whether or not the user is permitted to view the feature
        public ActionResult TokenUserCanViewFeature(string token, string staticKey, string oid)
        {
            var stateMachineClient = ClientFactory.GetStateMachineClient();
            try
            {
                var canView = stateMachineClient.CanViewFeature(token, staticKey, oid);
                return Json(new CanViewResponse<bool>(canView), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachineClient);
            }
        }
    } 
} // namespace
