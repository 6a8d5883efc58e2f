/*
 * Runs the web site and the FieldServer service fixtures together, drives them over HTTP and
 * checks the outcome through the service's own clients. A test usually creates users, roles or
 * solutions through the user management and solution clients, logs on to the site, fetches a page
 * and posts its form back, then asks the service what changed. Csn builds a small solution
 * definition, Check finds the posted name of one list item's check box, and Resubmit reposts a
 * fetched form with chosen values. Both fixtures are shared by the class's tests, which is why
 * each test uses user, role and solution names of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Web.Services.Mobile;
using GARRALIA.Tests.FieldServerService;
using GARRALIA.Tests.Imagery;
using GARRALIA.Util;
using Xunit;
using static GARRALIA.Tests.FieldServerWeb.FieldServerWebWithServiceTests;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// The web site (034) against the running service (031): editing users, roles and permissions,
    /// solutions published, uncached and deleted (from the web pages and from Studio's publish
    /// dialog, 025), the mobile services' solution list and file download, Rest/UserManagement.
    /// </summary>
    public class FieldServerWebSolutionTests : IClassFixture<FieldServerServiceHost>, IClassFixture<WebSite>
    {
        /// <summary>
        /// The service host's trust key, passed as the first argument of the user management and
        /// solution client calls below.
        /// </summary>
        private const string Key = FieldServerServiceHost.TrustKey;
        private readonly FieldServerServiceHost _service;
        private readonly WebSite _site;

        /// <summary>
        /// CallerFilePath fills in this source file's path at build time, so the site's settings
        /// file is found relative to the repository rather than to the test's working directory.
        /// </summary>
        private static string ThisFile([CallerFilePath] string source = null) { return source; }

        public FieldServerWebSolutionTests(FieldServerServiceHost service, WebSite site) { _service = service; _site = site; }

        // A solution with one folder database, as SolutionAndPostProcessingTests publishes it.
        private byte[] Csn(string name)
        {
            // Each call makes a fresh folder under the service's cache directory, and the Guid
            // suffix keeps two solutions of the same name from sharing one; the definition's
            // ConnectionString then points its Imagery database at that folder.
            string dir = Path.Combine(_service.CacheDirectory, name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Returned as UTF-8 bytes, the form that PostFile and PublishSolution take; the Studio
            // tests turn them back into text for XmlDocument.LoadXml.
            return Encoding.UTF8.GetBytes("<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"" + name + "\">" +
                "<Database Name=\"Imagery\" CPName=\"Imagery\" ConnectionString=\"Path=" + dir + "\" Architecture=\"XML\" Provider=\"Default\" />" +
                "<Role Name=\"CREW\" PrintedName=\"Crew\" Password=\"\" /></TransferDefinition>");
        }

        // The name of the bool field posted for the list item whose Key is key (e.g. Roles[2].Value).
        private static string Check(string page, string list, string key)
        {
            // list and key go into the pattern unescaped. For example, a page holding
            // name="Roles[2].Key" value="crew" gives the group Roles[2] and the result
            // Roles[2].Value. If no item matches, the group is empty and only ".Value" comes back.
            return Regex.Match(page, "name=\"(" + list + "\\[\\d+\\])\\.Key\" value=\"" + key + "\"").Groups[1].Value + ".Value";
        }

        // Posts the form of a page already fetched (its text and hidden inputs, whatever the order of their
        // attributes, as MVC writes the anti-forgery token's name first) to action, with the given values set.
        private WebSite.Reply Resubmit(string html, string action, IDictionary<string, string> values)
        {
            // Each lookahead finds one attribute anywhere in the tag, so type, name and value may
            // come in any order. The value lookahead is optional, so an input without a value
            // posts an empty one. Only text and hidden inputs are carried, so check boxes must be
            // given in values. Inputs whose name is in values are dropped here and appended again
            // below with the given value, which therefore replaces the page's. Each value is
            // HTML-decoded, since it was read from markup, and then URL-encoded.
            var fields = Regex.Matches(html, "<input (?=[^>]*type=\"(?:text|hidden)\")(?=[^>]*name=\"([^\"]+)\")(?:(?=[^>]*value=\"([^\"]*)\"))?").Cast<Match>()
                .Where(m => !values.ContainsKey(m.Groups[1].Value))
                .Select(m => m.Groups[1].Value + "=" + WebUtility.UrlEncode(WebUtility.HtmlDecode(m.Groups[2].Value)))
                .Concat(values.Select(v => v.Key + "=" + WebUtility.UrlEncode(v.Value)));
            // Posted as an urlencoded body through the site's shared cookie container.
            return _site.Post(action, string.Join("&", fields));
        }

        [Fact]
        public void Administration_EditsUserRoleAndPermission()
        {
            MakeUser("editadmin", UserManagerPermissions.ADMINISTRATOR);
            var um = ClientFactory.GetUserManagementClient();
            um.CreateUser(Key, "erin", "Secret#123", null);
            um.CreateRole(Key, "crew", AuthenticationType.Internal);
            um.CreateRole(Key, "surveyors", AuthenticationType.Internal);
            LogOn(_site, "editadmin");

            var page = _site.Get("/Administration/User/Edit/erin").Body;
            // Check reads the index the edit page gave crew, so the post ticks that role's box;
            // 302 is the redirect that follows a successful save.
            var user = Submit(_site, "/Administration/User/Edit/erin", "/Administration/User/Edit",
                new Dictionary<string, string> { { Check(page, "Roles", "crew"), "true" } });
            Assert.Equal(302, user.Status);
            // The service now reports crew as erin's only role.
            Assert.Equal(new[] { "crew" }, um.GetUserRoles(Key, "erin"));

            page = _site.Get("/Administration/Role/Edit/surveyors").Body;
            var role = Submit(_site, "/Administration/Role/Edit/surveyors", "/Administration/Role/Edit",
                new Dictionary<string, string> { { Check(page, "RoleMembers", "erin"), "true" } });
            Assert.Equal(302, role.Status);
            Assert.Equal(new[] { "erin" }, um.GetRoleUsers(Key, "surveyors"));

            // The permission's widget adds a user, then a role, to those that hold it, and saves.
            um.AddPermissionToRole(Key, "surveyors", "project_cache");
            const string Edit = "/Administration/Permission/Edit";
            page = _site.Get("/Administration/Permission/Widget?perm=project_cache").Body;
            Assert.Contains("<option>crew</option>", page);
            // Each reply's body is the form posted next, so its fields carry the additions made so
            // far through to the final save.
            page = Resubmit(page, Edit, new Dictionary<string, string> { { "userToAdd", "erin" }, { "action", "add user" } }).Body;
            // userToAdd is emptied so that this step adds only the role.
            page = Resubmit(page, Edit, new Dictionary<string, string> { { "userToAdd", "" }, { "roleToAdd", "crew" }, { "action", "add role" } }).Body;
            // The same save posted without the form's anti-forgery token changes no grant.
            _site.Post(Edit, "PermissionName.Key=project_cache&GrantedToUsers[0]=erin&action=save");
            // Only the role granted directly through the client holds the permission, so the
            // tokenless save changed nothing.
            Assert.Equal(new[] { "surveyors" }, um.GetRolesWithPermission(Key, "project_cache"));
            Assert.Equal(302, Resubmit(page, Edit, new Dictionary<string, string> { { "action", "save" } }).Status);
            // Sorted so that the comparison does not depend on the order in which the service
            // lists roles.
            Assert.Equal(new[] { "crew", "surveyors" }, um.GetRolesWithPermission(Key, "project_cache").OrderBy(r => r));
            Assert.Equal(new[] { "erin" }, um.GetUsersWithPermission(Key, "project_cache"));
            var list = _site.Get("/Administration/Permission").Body;
            // The alternation accepts either order of the two roles in the list page's cell.
            Assert.Matches("<td title=\"GrantedToRoles\">(surveyors, crew|crew, surveyors)</td>", list);
            Assert.Matches("<td title=\"GrantedToUsers\">erin</td>", list);
        }

        [Fact]
        public void Administration_RemovesRoleAndUserFromTheirDetailsPagesOnly()
        {
            MakeUser("removeadmin", UserManagerPermissions.ADMINISTRATOR);
            var um = ClientFactory.GetUserManagementClient();
            um.CreateUser(Key, "olga", "Secret#123", null);
            um.CreateRole(Key, "retired", AuthenticationType.Internal);
            um.AddUserToRole(Key, "olga", "retired");
            LogOn(_site, "removeadmin");

            // A link to the remove actions removes nothing.
            _site.Get("/Administration/Role/Remove/retired");
            _site.Get("/Administration/User/Remove/olga");
            Assert.Contains("retired", um.GetRoles(Key));
            Assert.Contains("olga", um.GetUsers(Key));

            // The details pages' Remove buttons do.
            foreach (var details in new[] { "/Administration/Role/Details?roleName=retired", "/Administration/User/Details?username=olga" })
            {
                var page = _site.Get(details).Body;
                // The form action is taken from the details page itself, and the empty dictionary
                // reposts that form's own text and hidden fields unchanged.
                Assert.Equal(302, Resubmit(page, Regex.Match(page, "<form action=\"([^\"]+/Remove/[^\"]+)\"").Groups[1].Value, new Dictionary<string, string>()).Status);
            }
            Assert.DoesNotContain("retired", um.GetRoles(Key));
            Assert.DoesNotContain("olga", um.GetUsers(Key));
        }

        [Fact]
        public void Administration_PublishesUncachesAndDeletesASolution()
        {
            MakeUser("soladmin", FieldServerPermissions.SOLUTION_ADMIN);
            LogOn(_site, "soladmin");
            var fs = ClientFactory.GetFieldServerClient();

            // The body is an unfinished start tag and not a well-formed definition, so the page
            // reports it invalid and no Broken solution reaches the service.
            var invalid = _site.PostFile("/Administration/Solution/Publish", "SolutionName", "Broken", "SolutionFile", "Broken.csn", Encoding.UTF8.GetBytes("<TransferDefinition"));
            Assert.Contains("Solution Invalid", invalid.Body);
            Assert.DoesNotContain("Broken", fs.GetAllSolutions(Key));

            var publish = _site.PostFile("/Administration/Solution/Publish", "SolutionName", "Roads", "SolutionFile", "Roads.csn", Csn("Roads"));
            // A 302 means the publish was accepted and the site redirected.
            Assert.Equal(302, publish.Status);
            Assert.Contains("Roads", fs.GetAllSolutions(Key));
            Assert.Contains("Roads", _site.Get("/Administration/Solution").Body);

            var uncache = _site.Get("/Administration/Solution/Uncache?solutionName=Roads");
            // Uncache answers with a page naming the solution, not with a redirect.
            Assert.Equal(200, uncache.Status);
            Assert.Contains("Roads", uncache.Body);

            var delete = _site.Get("/Administration/Solution/Delete/Roads");
            // Delete over GET redirects, and the service no longer lists the solution.
            Assert.Equal(302, delete.Status);
            Assert.DoesNotContain("Roads", fs.GetAllSolutions(Key));
        }

        [Fact]
        public void StudioPublishesToCsnPublishing_SolutionAppearsInTheService()
        {
            MakeUser("studio", FieldServerPermissions.SOLUTION_ADMIN);
            var doc = new XmlDocument();
            doc.LoadXml(Encoding.UTF8.GetString(Csn("Parcels")));
            var td = new StandaloneTransferDef(doc, null, out string errors) { FileName = Path.Combine(_service.CacheDirectory, "Parcels.csn") };
            using (var dialog = new PublishSolution(td))
            {
                ((TextBox)ImageryTestKit.Get(dialog, "_servicesUrlTextBox")).Text = _site.Url + "/";
                ((TextBox)ImageryTestKit.Get(dialog, "_userNameTextBox")).Text = "studio";
                ((TextBox)ImageryTestKit.Get(dialog, "_passwordTextBox")).Text = "Secret#123";
                ImageryTestKit.Answer("MessageBoxForm", f => f.DialogResult = DialogResult.OK);
                dialog.Show();
                ImageryTestKit.Click(dialog, "_okButton_Click");
                ImageryTestKit.StopAnswers();
                // OK shows the dialog finished the publish; the next assertion confirms it through
                // the service.
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            Assert.Contains("Parcels", ClientFactory.GetFieldServerClient().GetAllSolutions(Key));
        }

        [Fact]
        public void StudioPublish_UserWithoutSolutionRights_IsRefused()
        {
            MakeUser("drafter", UserManagerPermissions.ACCESS);
            var doc = new XmlDocument();
            doc.LoadXml(Encoding.UTF8.GetString(Csn("Drafts")));
            string message = null;
            using (var dialog = new PublishSolution(new StandaloneTransferDef(doc, null, out string errors) { FileName = "Drafts.csn" }))
            {
                ((TextBox)ImageryTestKit.Get(dialog, "_servicesUrlTextBox")).Text = _site.Url;
                ((TextBox)ImageryTestKit.Get(dialog, "_userNameTextBox")).Text = "drafter";
                ((TextBox)ImageryTestKit.Get(dialog, "_passwordTextBox")).Text = "Secret#123";
                // The message box's text is kept so that the refusal's wording can be checked
                // after the dialog has closed.
                ImageryTestKit.Answer("MessageBoxForm", f => { message = (string)ImageryTestKit.Get(f, "msgbox_text"); f.DialogResult = DialogResult.OK; });
                dialog.Show();
                ImageryTestKit.Click(dialog, "_okButton_Click");
                ImageryTestKit.StopAnswers();
                // Cancel shows the dialog did not publish for this user.
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
            Assert.Equal("User does not have administrative privileges and cannot publish solutions.", message);
            Assert.DoesNotContain("Drafts", ClientFactory.GetFieldServerClient().GetAllSolutions(Key));
        }

        [Fact]
        public void MobileSolutionListAndFileDownload()
        {
            var fs = ClientFactory.GetFieldServerClient();
            // Published straight through the service client, with no web page involved.
            fs.PublishSolution(Key, "Field", Csn("Field"));
            MakeUser("fielder");
            var um = ClientFactory.GetUserManagementClient();
            // Download and Merge are granted on this one solution only.
            um.AddPermissionToUser(Key, "fielder", FieldServerPermissions.GetSolutionPermissionName("Field", SolutionPermission.Download));
            um.AddPermissionToUser(Key, "fielder", FieldServerPermissions.GetSolutionPermissionName("Field", SolutionPermission.Merge));
            string token = um.GetToken(new Credential("fielder", "Secret#123"), 30);

            // The unlicensed server offers no solution for download; the upload list has it.
            Assert.DoesNotContain("<string>", _site.Post("/Services/Mobile/DataTransfer.asmx/GetSolutionsForDownload", "token=" + token).Body);
            Assert.Contains("<string>Field</string>", _site.Post("/Services/Mobile/DataTransfer.asmx/GetSolutionsForUpload", "token=" + token).Body);

            // A mobile project as BuildMobileProject leaves it once the service has built it (behind its licence check).
            // The mobile data cache as the site's settings file (in the web root) places it.
            var settings = XDocument.Load(Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "..", "GARRALIA.FieldServer.Web", "src", "MidaLia.FieldServer.Web.config"));
            // The folder comes from the settings file's WebCacheFolder element, with the
            // MobileDataCache subfolder added.
            string cache = Path.Combine(settings.Root.Element("WebCacheFolder").Value, "MobileDataCache");
            // FileSize 10 matches the ten bytes written to the file below.
            var metadata = new FileMetadata { Username = "fielder", CreatedDate = DateTime.Now, FileType = FileType.Download, FileSize = 10 };
            metadata.Save(cache);
            File.WriteAllBytes(metadata.GetFilePath(cache), Encoding.ASCII.GetBytes("0123456789"));

            // start=4 skips bytes 0 to 3 of "0123456789", so the body is the remaining "456789".
            var download = _site.Get("/Services/Mobile/FileStream.ashx?id=" + WebUtility.UrlEncode(metadata.FileId) + "&start=4");
            Assert.Equal(200, download.Status);
            Assert.Equal("456789", download.Body);
            // Forms authentication turns the handler's 401 (unknown file) into the logon redirect.
            Assert.StartsWith("/Account/LogOn", _site.Get("/Services/Mobile/FileStream.ashx?id=unknown").Headers["Location"]);

            _site.Post("/Services/Mobile/DataTransfer.asmx/ReleaseFile", "fileId=" + WebUtility.UrlEncode(metadata.FileId));
            // Releasing the file removes it from the mobile data cache.
            Assert.False(File.Exists(metadata.GetFilePath(cache)));
        }

        [Fact]
        public void RestUserManagementListsUsersRolesAndPermissions()
        {
            MakeUser("restadmin", UserManagerPermissions.ADMINISTRATOR);
            var um = ClientFactory.GetUserManagementClient();
            um.AddPermissionToRole(Key, "restadmin-role", "start_post_processing");
            string token = um.GetToken(new Credential("restadmin", "Secret#123"), 30);

            Assert.Contains("\"restadmin\"", _site.Get("/Rest/UserManagement/GetUsers?adminToken=" + token).Body);
            var roles = _site.Get("/Rest/UserManagement/GetRoles?adminToken=" + token).Body;
            Assert.Contains("\"restadmin-role\"", roles);
            // GetRoles lists roles only, so the user's own name is not among them.
            Assert.DoesNotContain("\"restadmin\"", roles);
            Assert.Contains("start_post_processing", _site.Get("/Rest/UserManagement/GetPermissionsForRole?adminToken=" + token + "&roleName=restadmin-role").Body);
            // The JSON data array holds exactly the one role granted the permission above.
            Assert.Contains("\"data\":[\"restadmin-role\"]", _site.Get("/Rest/UserManagement/GetRolesWithPermission?adminToken=" + token + "&permissionName=start_post_processing").Body);

            var update = _site.Get("/Rest/UserManagement/UpdateUser?adminToken=" + token + "&username=restadmin");
            // An update with no user info still reports success.
            Assert.Contains("\"success\":true", update.Body);
            // An update with user info stores it.
            update = _site.Get("/Rest/UserManagement/UpdateUser?adminToken=" + token + "&username=restadmin&additionalUserInfo[0].Key=Email&additionalUserInfo[0].Value=rest%40example.org");
            Assert.Contains("\"success\":true", update.Body);
            // %40 in the query decodes to @, so the stored value is the plain address.
            Assert.Contains(new StringKeyValuePair("Email", "rest@example.org"), um.GetUserInfo(Key, "restadmin"));
            // A bad token is answered with success false in the JSON body.
            Assert.Contains("\"success\":false", _site.Get("/Rest/UserManagement/GetUsers?adminToken=bad").Body);
        }
    }
}
