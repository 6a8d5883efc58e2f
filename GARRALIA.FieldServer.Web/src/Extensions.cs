using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace GARRALIA.FieldServer.Web
{
    /// <summary>
    /// Extensions the web application uses: the FieldServer token kept in the session, readable
    /// names of enum values and lists, and an HtmlHelper for controllers.
    /// </summary>
    public static class Extensions
    {
        /// <summary>Session key of the FieldServer token of the signed-in user.</summary>
        public const string TOKEN_SESSION_KEY = "MidaLiaToken";

        /// <summary>The FieldServer token held by the session, or null.</summary>
        public static string GetMidaLiaToken(this HttpSessionStateBase session)
        {
            return session == null ? null : session[TOKEN_SESSION_KEY] as string;
        }

        public static void SetMidaLiaToken(this HttpSessionStateBase session, string token)
        {
            session[TOKEN_SESSION_KEY] = token;
        }

        /// <summary>
        /// Gets the token again when the session has lost it: from the forms ticket of the
        /// signed-in user (the log-on stores the token there), or, with Windows authentication,
        /// a new token for the request's Windows identity. Stores it in the session and returns
        /// it; null when there is none.
        /// </summary>
        public static string RefreshMidaLiaToken(this HttpContextBase context)
        {
            string token = null;
            var identity = context.User == null ? null : context.User.Identity;
            if (identity == null || !identity.IsAuthenticated)
                return null;

            var formsIdentity = identity as FormsIdentity;
            if (formsIdentity != null)
            {
                token = formsIdentity.Ticket.UserData;
            }
            else
            {
                var client = ClientFactory.GetUserManagementClient();
                try
                {
                    token = client.GetToken(new Credential { Type = CredentialType.Integrated, Username = identity.Name },
                        ApplicationVariables.MidaLiaWebServerConfig.TokenExpirationMinutes);
                }
                catch
                {
                    token = null;
                }
                finally
                {
                    ClientFactory.CloseClient(client);
                }
            }

            if (string.IsNullOrWhiteSpace(token))
                return null;
            context.Session.SetMidaLiaToken(token);
            return token;
        }

        /// <summary>The [Description] of an enum value, or its name when it has none.</summary>
        public static string ToFriendlyString(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>The items joined with commas; "" for null or empty.</summary>
        public static string ToFriendlyString(this IEnumerable<string> list)
        {
            return list == null ? string.Empty : string.Join(",", list);
        }

        public static object CopyPropertiesTo(this object source, object target)
        {
            return GARRALIA.Util.Extensions.CopyPropertiesTo(source, target);
        }

        /// <summary>An HtmlHelper on the controller's context, for building markup in an action.</summary>
        public static HtmlHelper GetHtmlHelper(this Controller controller)
        {
            var viewContext = new ViewContext(controller.ControllerContext, new WebFormView(controller.ControllerContext, "~/"),
                controller.ViewData, controller.TempData, TextWriter.Null);
            return new HtmlHelper(viewContext, new ViewPage());
        }
    }
}
