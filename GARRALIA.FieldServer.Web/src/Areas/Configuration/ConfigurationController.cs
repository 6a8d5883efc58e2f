/*
 * Base controller for the Configuration area that keeps admin credentials in session state under
 * one key, checks them against ServiceAdmin on demand, and runs actions under the request's
 * Windows identity when those credentials are of Windows type.
 */
using System;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.FieldServer.Web.Controllers;

namespace GARRALIA.FieldServer.Web.Areas.Configuration
{
    public class ConfigurationController : Controller
    {
        protected Credential Credentials
        {
            get { return (Credential)Session["WIN_ADMIN_CREDENTIALS"]; }
            set { Session["WIN_ADMIN_CREDENTIALS"] = value; }
        }

        protected Boolean HasValidCredentials
        {
            get
            {
                if (Credentials == null) {
                    return false;
                }

                // Any exception from validation counts as invalid, so callers only ever see true
                // or false.
                try {
                    return ServiceAdmin.ValidateAdminCredentials(Credentials);
                }
                catch (Exception) {
                    return false;
                }
            }
        }

        protected void ImpersonateIfRequired(Action action)
        {
            // Credentials must be set before this call. The impersonation is undone when the using
            // block ends, even if the action throws.
            if (Credentials.Type == CredentialType.Windows) {
                using (Request.LogonUserIdentity.Impersonate()) {
                    action();
                }
            }
            else {
                action();
            }
        }

        protected System.Collections.Generic.IList<string> alerts = new System.Collections.Generic.List<string>();
    }
}
