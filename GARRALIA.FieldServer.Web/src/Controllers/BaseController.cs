/*
 * Common base for the site's controllers. It provides a back-navigation action limited to
 * same-site targets, and it keeps administrator credentials in session state and checks them. It
 * runs work under the request's Windows identity when those credentials are domain ones. It also
 * reads or writes the map viewer configuration through a field-server client that is opened per
 * call and released in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Controllers
{
    public class BaseController : Controller
    {
        protected IList<string> alerts = new List<string>();
        protected string status = "none";

        [FieldServerAuthorize]
        public ActionResult HandleBack(string backUrl)
        {
            // Empty targets and off-site targets both fall back to the application root.
            if (string.IsNullOrEmpty(backUrl))
            {
                return Redirect(Url.Content("~/"));
            }

            if (!IsSameSiteUrl(backUrl))
            {
                return Redirect(Url.Content("~/"));
            }

            return Redirect(backUrl);
        }

        private bool IsSameSiteUrl(string url)
        {
            if (Url.IsLocalUrl(url))
            {
                return true;
            }

            Uri target;
            return Request.Url != null
                && Uri.TryCreate(Request.Url, url, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase);
        }

        protected Credential Credentials
        {
            get
            {
                // Stored under a fixed session key, so the credentials last only for the current
                // session, and the cast yields null when nothing is stored.
                return (Credential)Session["WIN_ADMIN_CREDENTIALS"];
            }
            set
            {
                Session["WIN_ADMIN_CREDENTIALS"] = value;
            }
        }

        protected bool HasValidCredentials
        {
            get
            {
                if (Credentials == null)
                {
                    return false;
                }
                // A validation exception counts as invalid rather than propagating.
                try
                {
                    return GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ValidateAdminCredentials(Credentials);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        protected void ImpersonateIfRequired(Action action)
        {
            // Credentials must be set before calling, since its Type is read without a null check.
            // Only WindowsDomain credentials run the action inside the impersonation scope, which
            // ends when the using block disposes it.
            if (Credentials.Type == CredentialType.WindowsDomain)
            {
                using (Request.LogonUserIdentity.Impersonate())
                {
                    action();
                }
            }
            else
            {
                action();
            }
        }

        protected MapViewerConfiguration GetMapViewerConfiguration()
        {
            var client = ClientFactory.GetFieldServerClient();
            try
            {
                MapViewerConfiguration config;
                config = client.GetMapViewerConfiguration(Session.GetMidaLiaToken());
                return config;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        protected void SetMapViewerConfiguration(MapViewerConfiguration config)
        {
            var client = ClientFactory.GetFieldServerClient();
            try
            {
                client.SetMapViewerConfiguration(Session.GetMidaLiaToken(), config);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
    }
}
