/*
 * Handles log-on and log-off against the FieldServer user-management service. A posted log-on is
 * checked in order: form validation, then whether the service responds, then a token request. When
 * the token is valid, it goes into the session and into the UserData of an encrypted forms ticket
 * whose lifetime matches the token's. Log-off asks the service to expire the token, then clears
 * the forms cookie and the session locally.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.FieldServer.Web.Models;

namespace GARRALIA.FieldServer.Web.Controllers
{
    /// <summary>
    /// Log on and off against the FieldServer user-management service. The service's token is
    /// kept in the session and in the forms ticket (so that RefreshMidaLiaToken finds it again).
    /// </summary>
    public class AccountController : BaseController
    {
        [AllowAnonymous]
        public ActionResult LogOn(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View(new LogOnModel());
        }

        [AllowAnonymous]
        [HttpPost]
        public ActionResult LogOn(LogOnModel model, string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            // The Required attributes on LogOnModel fail here, so an empty user name or password
            // never reaches the service.
            if (!ModelState.IsValid)
                return View(model);

            // Checking first gives a distinct message and avoids opening a client that would only
            // fail.
            if (!ServiceAdmin.ServiceResponding())
            {
                ModelState.AddModelError("", "The FieldServer service is not responding; you cannot log on now.");
                return View(model);
            }

            string token = null;
            var client = ClientFactory.GetUserManagementClient();
            try
            {
                // The token's lifetime comes from the web server config; the same value sets the
                // ticket's expiry below.
                token = client.GetToken(new Credential(model.UserName, model.Password), ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
            }
            catch (Exception)
            {
                token = null;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }

            // A thrown call and a null, empty or blank token all land here, so a service error
            // after the ping also shows as a bad password.
            if (string.IsNullOrWhiteSpace(token))
            {
                ModelState.AddModelError("", "The user name or password provided is incorrect.");
                return View(model);
            }

            Session.SetMidaLiaToken(token);
            // The token rides in the ticket's UserData so RefreshMidaLiaToken can restore it when
            // the session is lost; RememberMe becomes the ticket's persistent flag.
            var ticket = new FormsAuthenticationTicket(1, model.UserName, DateTime.Now,
                DateTime.Now.AddMinutes(ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes), model.RememberMe, token);
            Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket)));

            // IsLocalUrl is false for null, empty or off-site URLs, which fall back to Home.
            if (Url.IsLocalUrl(returnUrl))
                return Redirect(returnUrl);
            return RedirectToAction("Index", "Home");
        }

        public ActionResult LogOff()
        {
            var token = Session.GetMidaLiaToken();
            // The service call is skipped when there is no token or the service is down, and its
            // errors are swallowed so local sign-out always runs.
            if (!string.IsNullOrWhiteSpace(token) && ServiceAdmin.ServiceResponding())
            {
                var client = ClientFactory.GetUserManagementClient();
                try { client.ExpireToken(token); }
                catch (Exception) { }
                finally { ClientFactory.CloseClient(client); }
            }
            FormsAuthentication.SignOut();
            Session.Abandon();
            return RedirectToAction("LogOn");
        }
    }
}
