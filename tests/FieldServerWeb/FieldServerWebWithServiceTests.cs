/*
 * Exercises the web site over HTTP while it talks to the running service. Each test first creates
 * a user and a role of its own through the user-management client. It then logs on through the
 * site's LogOn form and requests pages, REST endpoints and mobile web-service endpoints, checking
 * status codes, redirects and body text. Some outcomes are checked a second time straight against
 * the service client. The logon persists across later calls on the same site object, as the
 * redirect back to LogOn after LogOff shows. MakeUser, LogOn and Submit are internal static so
 * other tests can reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GARRALIA.FieldServer;
using GARRALIA.Tests.FieldServerService;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// The web site (034) under xsp4 against the running FieldServer service (031, the fixture of
    /// tests/FieldServerService): web.config's ServiceUrl is the fixture's net.tcp://127.0.0.1:808.
    /// </summary>
    public class FieldServerWebWithServiceTests : IClassFixture<FieldServerServiceHost>, IClassFixture<WebSite>
    {
        /// <summary>
        /// The fixture's trust key is the first argument of every user-management call below.
        /// </summary>
        private const string Key = FieldServerServiceHost.TrustKey;
        private readonly WebSite _site;

        /// <summary>
        /// Taking the service fixture as a parameter ties its lifetime to this class. Only the site
        /// is kept in a field.
        /// </summary>
        public FieldServerWebWithServiceTests(FieldServerServiceHost service, WebSite site) { _site = site; }

        // An internal user made through the user-management service, in a role with the given permissions.
        internal static void MakeUser(string name, params string[] permissions)
        {
            // Each user gets a role of its own named name + "-role". Passing no permissions leaves
            // that role empty, which the REST token test relies on.
            var um = ClientFactory.GetUserManagementClient();
            // This password is the one LogOn and the token requests send, form-encoded as
            // Secret%23123 because '#' is %23.
            um.CreateUser(Key, name, "Secret#123", null);
            um.CreateRole(Key, name + "-role", AuthenticationType.Internal);
            um.AddUserToRole(Key, name, name + "-role");
            foreach (var permission in permissions)
                um.AddPermissionToRole(Key, name + "-role", permission);
            // The client is closed once all role and permission calls have been made.
            ClientFactory.CloseClient(um);
        }

        internal static void LogOn(WebSite site, string name)
        {
            // The password is posted form-encoded, so Secret%23123 arrives as the Secret#123 that
            // MakeUser set.
            var reply = site.Post("/Account/LogOn", "UserName=" + name + "&Password=Secret%23123&RememberMe=false");
            // A successful logon answers with a 302 redirect, while a failed one returns the form
            // again with an error text, as the wrong-password check shows.
            Assert.Equal(302, reply.Status);
        }

        // Posts a page's form as a browser would (text, hidden and selected values), with some values replaced.
        internal static WebSite.Reply Submit(WebSite site, string page, string action, IDictionary<string, string> values)
        {
            // The form is fetched first so that its hidden fields and current values are posted
            // back together with the replacements.
            var form = site.Get(page).Body;
            var fields = new List<string>();
            // The pattern matches only inputs written with type before name, with an optional
            // value after the name. A name found in values takes the given value, and any other
            // name keeps its HTML-decoded value. For example, an input named Username with value
            // "" and values {Username: carol} gives Username=carol. Keys in values that match no
            // input are never posted.
            foreach (Match m in Regex.Matches(form, "<input type=\"(?:text|password|hidden)\"[^>]*name=\"([^\"]+)\"(?: value=\"([^\"]*)\")?"))
                fields.Add(m.Groups[1].Value + "=" + WebUtility.UrlEncode(values.ContainsKey(m.Groups[1].Value) ? values[m.Groups[1].Value] : WebUtility.HtmlDecode(m.Groups[2].Value)));
            // '.' does not cross line breaks here, so a select counts only when the option written
            // as bare "selected" sits on the same line. A select without such an option posts
            // nothing.
            foreach (Match m in Regex.Matches(form, "<select id=\"[^\"]*\" name=\"([^\"]+)\">.*?<option selected>([^<]*)"))
                fields.Add(m.Groups[1].Value + "=" + WebUtility.UrlEncode(m.Groups[2].Value));
            // The action URL is given separately, although every caller here posts back to the
            // page it fetched.
            return site.Post(action, string.Join("&", fields));
        }

        [Fact]
        public void LogOn_Pages_LogOff()
        {
            // ADMINISTRATOR opens the administration page and ACCESS the map viewer, and both are
            // visited below.
            MakeUser("webadmin", UserManagerPermissions.ADMINISTRATOR, UserManagerPermissions.ACCESS);

            // A wrong password returns the logon form with its error message rather than a
            // redirect.
            var wrong = _site.Post("/Account/LogOn", "UserName=webadmin&Password=wrong&RememberMe=false");
            Assert.Contains("The user name or password provided is incorrect.", wrong.Body);
            LogOn(_site, "webadmin");

            // With maps enabled the home page is the map viewer.
            Assert.Equal("/MapViewer/Default", _site.Get("/").Headers["Location"]);
            // The viewer page answers 200 itself rather than redirecting again.
            Assert.Equal(200, _site.Get("/MapViewer/Default").Status);
            var about = _site.Get("/Home/About");
            Assert.Equal(200, about.Status);
            // The about page says "not responding" only when the site cannot reach the service.
            Assert.DoesNotContain("not responding", about.Body);
            Assert.Contains("Users", _site.Get("/Home/Administration").Body);
            // The JSON server info reports the service as responding.
            Assert.Contains("\"ServiceResponding\":true", _site.Get("/Rest/FieldServer/ServerInfo").Body);

            _site.Get("/Account/LogOff");
            // After LogOff the protected page redirects to the logon page. StartsWith allows for a
            // query such as a return URL.
            Assert.StartsWith("/Account/LogOn", _site.Get("/Home/Administration").Headers["Location"]);
        }

        [Fact]
        public void MapViewer_WithoutAnInitialExtent_OpensOnTheDefaultArea()
        {
            // ACCESS alone is enough for the map viewer.
            MakeUser("viewer", UserManagerPermissions.ACCESS);
            LogOn(_site, "viewer");
            // The extent is read from the viewer's dt/dd listing, with groups 1 to 4 being xmin,
            // ymin, xmax and ymax.
            var extent = Regex.Match(_site.Get("/MapViewer/Default").Body, "<dt>InitialMapExtent</dt><dd>xmin:([^,]+), ymin:([^,]+), xmax:([^,]+), ymax:([^<]+)</dd>").Groups;
            // Min below max on both axes means the default area is a real, non-empty rectangle.
            Assert.True(double.Parse(extent[1].Value) < double.Parse(extent[3].Value));
            Assert.True(double.Parse(extent[2].Value) < double.Parse(extent[4].Value));
        }

        [Fact]
        public void Administration_CreatesUserAndRole()
        {
            MakeUser("useradmin", UserManagerPermissions.ADMINISTRATOR);
            LogOn(_site, "useradmin");

            // Only Username and Password are replaced; the other fields go back as the form filled
            // them.
            var user = Submit(_site, "/Administration/User/Create", "/Administration/User/Create",
                new Dictionary<string, string> { { "Username", "carol" }, { "Password", "Secret#123" } });
            // A successful create answers with a redirect, and the new user then shows in the user
            // list.
            Assert.Equal(302, user.Status);
            Assert.Contains("carol", _site.Get("/Administration/User").Body);

            var role = Submit(_site, "/Administration/Role/Create", "/Administration/Role/Create",
                new Dictionary<string, string> { { "RoleName", "editors" } });
            Assert.Equal(302, role.Status);
            Assert.Contains("editors", _site.Get("/Administration/Role").Body);
            // The role is checked in the service too, not only on the site's page.
            Assert.Contains("editors", ClientFactory.GetUserManagementClient().GetRoles(Key));
            // A role name holds letters, digits and underscores only.
            Assert.Contains("only letters and numbers", Submit(_site, "/Administration/Role/Create", "/Administration/Role/Create",
                new Dictionary<string, string> { { "RoleName", "field crew" } }).Body);
            // The rejected name never reached the service.
            Assert.DoesNotContain("field crew", ClientFactory.GetUserManagementClient().GetRoles(Key));
        }

        [Fact]
        public void DataProcessing_ListsStatesAndCreatesOne()
        {
            // The permission is given as a plain string rather than a UserManagerPermissions
            // constant.
            MakeUser("camadmin", "CAM_ADMINISTRATOR");
            LogOn(_site, "camadmin");

            var state = Submit(_site, "/DataProcessing/Admin/ManageState", "/DataProcessing/Admin/ManageState",
                new Dictionary<string, string> { { "State.Name", "Reviewed" } });
            Assert.Equal(302, state.Status);
            var page = _site.Get("/DataProcessing/Admin/ConfigureDataProcessing").Body;
            // The new state is appended after the existing Uploaded and Archived.
            Assert.Contains("Uploaded, Archived, Reviewed", page);
            Assert.Contains("WorkFlows", page);
        }

        [Fact]
        public void RestTokensAndMobileServices()
        {
            // A user with an empty role can still get tokens.
            MakeUser("mobile");

            // The token is cut out of the JSON reply's Token field.
            var token = Regex.Match(_site.Get("/Rest/Token/GetUserToken?username=mobile&password=Secret%23123").Body, "\"Token\":\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal("{\"IsValid\":true}", _site.Get("/Rest/Token/IsValidToken?token=" + token).Body);
            _site.Get("/Rest/Token/ExpireToken?token=" + token);
            // After ExpireToken the same token is reported as not valid.
            Assert.Equal("{\"IsValid\":false}", _site.Get("/Rest/Token/IsValidToken?token=" + token).Body);
            // A wrong password shows up as status 500 rather than as a JSON error.
            Assert.Equal(500, _site.Get("/Rest/Token/GetUserToken?username=mobile&password=wrong").Status);

            var soap = _site.Post("/Services/Mobile/DataTransfer.asmx/GetUserToken", "username=mobile&password=Secret%23123");
            // The web service wraps the token in a string element, and the first such element's
            // text is taken.
            var mobileToken = Regex.Match(soap.Body, ">([^<]+)</string>").Groups[1].Value;
            // A token issued through the mobile service is accepted by the user-management
            // service.
            Assert.True(ClientFactory.GetUserManagementClient().IsValidToken(mobileToken));
            // No solution is published (and an unlicensed server offers none).
            var solutions = _site.Post("/Services/Mobile/DataTransfer.asmx/GetSolutionsForDownload", "token=" + mobileToken);
            Assert.Equal(200, solutions.Status);
            Assert.Contains("<ArrayOfString", solutions.Body);
        }
    }
}
