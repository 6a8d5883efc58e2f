/*
 * Exercises the web site's project pages against the hosted service. Each test merges a project
 * for a field user of its own through SolutionAndPostProcessingTests and logs on a site user with
 * a chosen set of permissions. It then reads the status list, details, post-processing queue, KPI
 * counts, post-processing settings or the Project.asmx service. The constructor overwrites the
 * site's settings file so that its cache folder is the service's, and Dispose writes back the text
 * it read. Since xUnit builds a new instance for each test, that rewrite and restore happen around
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using GARRALIA.FieldServer;
using GARRALIA.Tests.FieldServerService;
using GARRALIA.Util;
using Xunit;
using static GARRALIA.Tests.FieldServerWeb.FieldServerWebWithServiceTests;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// The project pages of the web site (034) against the running service (031): a project merged
    /// into the service's project cache as in SolutionAndPostProcessingTests, listed and opened on
    /// the project status pages, post-processed from there (029), counted on the KPI page and
    /// served by Services/Data/Project.asmx; the post-processing settings page.
    /// </summary>
    public class FieldServerWebProjectTests : IClassFixture<FieldServerServiceHost>, IClassFixture<WebSite>, IDisposable
    {
        private const string Admin = FieldServerServiceHost.TrustKey;
        private readonly FieldServerServiceHost _host;
        private readonly WebSite _site;
        private readonly string _settings;
        private readonly string _savedSettings;

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the settings file is
        /// found relative to the test source rather than to the working directory.
        /// </summary>
        private static string ThisFile([CallerFilePath] string source = null) { return source; }

        public FieldServerWebProjectTests(FieldServerServiceHost host, WebSite site)
        {
            _host = host;
            _site = site;
            // The site's settings file: its cache folder is the service's, so that
            // Project.asmx reads the service's project cache.
            _settings = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "..", "GARRALIA.FieldServer.Web", "src", "MidaLia.FieldServer.Web.config"));
            // The whole original text is kept so Dispose can put it back unchanged.
            _savedSettings = File.ReadAllText(_settings);
            // Only the cache folder and the token expiration value are written.
            File.WriteAllText(_settings, "<WebConfigurationModel><WebCacheFolder>" + host.CacheDirectory + "</WebCacheFolder>" +
                "<TokenExpirationMinutes>120</TokenExpirationMinutes></WebConfigurationModel>");
        }

        public void Dispose() { File.WriteAllText(_settings, _savedSettings); }

        /// <summary>
        /// Publishes the solution for the user, merges a freshly built project file into the
        /// service's project cache and returns its id. The merge must report exactly one result,
        /// and it must be a success.
        /// </summary>
        private Guid MergedProject(string user)
        {
            var fs = ClientFactory.GetFieldServerClient();
            var setup = new SolutionAndPostProcessingTests(_host);
            string token = setup.PublishForFieldUser(fs, user);
            Assert.True(fs.MergeProject(token, setup.BuildCrpc(user, out Guid id)).Single().Success);
            ClientFactory.CloseClient(fs);
            return id;
        }

        [Fact]
        public void ProjectStatus_ListsTheCachedProject_AndOpensItsDetails()
        {
            Guid id = MergedProject("fred");
            MakeUser("statusadmin", "project_cache", "view_all_users_projects");
            LogOn(_site, "statusadmin");

            var index = _site.Get("/ProjectStatus").Body;
            // The list's address comes from the index page's data-source attribute, HTML-decoded
            // so that entities such as &amp; become plain characters in the request.
            var source = WebUtility.HtmlDecode(Regex.Match(index, "data-source=\"([^\"]+)\"").Groups[1].Value);
            Assert.Contains("status=All", source);
            var list = _site.Get(source).Body;
            Assert.Contains("\"ID\":\"" + id + "\"", list);
            Assert.Contains("\"User\":\"fred\"", list);

            var details = _site.Get("/ProjectStatus/Details/" + id);
            Assert.Equal(200, details.Status);
            Assert.Contains("<dt>User</dt><dd>fred</dd>", details.Body);
            Assert.Contains("Project merged successfully.", details.Body);
        }

        [Fact]
        public void Details_OfAnotherUsersProject_NeedsViewAllUsersProjects()
        {
            Guid id = MergedProject("gina");
            MakeUser("statusviewer", "project_cache");
            LogOn(_site, "statusviewer");

            var details = _site.Get("/ProjectStatus/Details/" + id).Body;
            // Without view_all_users_projects the page shows a refusal and never the owner's name.
            Assert.Contains("User does not have permission to view this project's details", details);
            Assert.DoesNotContain("gina", details);
        }

        [Fact]
        public void PostProcessing_QueuedFromTheStatusPage_Runs029_AndStatesInitialise()
        {
            Guid id = MergedProject("hank");
            MakeUser("ppstarter", "project_cache", "start_post_processing", "view_all_users_projects");
            LogOn(_site, "ppstarter");

            var queued = _site.Get("/ProjectStatus/PostProcessProject/" + id);
            // Queuing redirects back to the status list instead of waiting for the work.
            Assert.Equal("/ProjectStatus", queued.Headers["Location"]);
            var fs = ClientFactory.GetFieldServerClient();
            // Polls once a second for up to 60 seconds until the project has a post-processed
            // time, DateTime.MinValue meaning not yet run. On timeout the loop just ends and the
            // assertion below decides.
            for (var deadline = DateTime.Now.AddSeconds(60); DateTime.Now < deadline; Thread.Sleep(1000))
                if (fs.GetProject(Admin, id, false).PostProcessedDateTime != DateTime.MinValue)
                    break;
            ClientFactory.CloseClient(fs);
            // The correction engine's licence seat is refused here, as 029 reports it.
            Assert.Contains("LICENSE_UNAVAILABLE", _site.Get("/ProjectStatus/Details/" + id).Body);

            // With format=json the answer is a result and content object; an unknown project id
            // gives result error.
            Assert.Equal("{\"result\":\"success\",\"content\":\"CWM states initialized for project: " + id + "\"}",
                _site.Get("/ProjectStatus/InitializeStatesForProject/" + id + "?format=json").Body);
            Assert.Contains("\"result\":\"error\"", _site.Get("/ProjectStatus/InitializeStatesForProject/" + Guid.NewGuid() + "?format=json").Body);
        }

        [Fact]
        public void Kpi_CountsTheCachedProjects_FiltersAndPrints()
        {
            MergedProject("ivan");
            MakeUser("kpiuser", "project_cache", "view_all_users_projects");
            LogOn(_site, "kpiuser");

            // Other tests of this class merge projects of solution Field too.
            const string fieldRow = "<tr><td>Field</td><td>\\d+</td></tr>";
            // The count is matched as any number here; only the filtered view expects exactly 1.
            Assert.Matches(fieldRow, _site.Get("/Kpi").Body);
            var print = _site.Get("/Kpi/Print").Body;
            Assert.Matches(fieldRow, print);
            // The print view leaves out the page menu.
            Assert.DoesNotContain("id=\"menu\"", print);

            var filtered = Submit(_site, "/Kpi", "/Kpi", new Dictionary<string, string> { { "UserFilter", "ivan" } });
            // Filtered to ivan, whose single merge is that user's only Field project.
            Assert.Contains("<tr><td>Field</td><td>1</td></tr>", filtered.Body);
        }

        [Fact]
        public void PostProcessingConfiguration_IsShownAndSaved()
        {
            MakeUser("ppconfig", "advanced_configuration");
            LogOn(_site, "ppconfig");

            // Only the second start time is posted; the first entry comes back as DateTime's
            // default, midnight on 1 January of year 1, as the assertion below shows.
            var saved = Submit(_site, "/Administration/PostProcessingConfig/Edit", "/Administration/PostProcessingConfig/Edit", new Dictionary<string, string>
            {
                { "MinIntegrityIndex", "90" }, { "ScheduledPostProcessingStartTimes[1]", "13:30" }, { "ExcludedBaseStations[0]", "BASE1" },
            });
            Assert.Equal(302, saved.Status);

            var fs = ClientFactory.GetFieldServerClient();
            var config = fs.GetPostProcessingConfiguration(Admin);
            ClientFactory.CloseClient(fs);
            Assert.Equal(90, config.MinIntegrityIndex);
            Assert.Equal(new[] { "BASE1" }, config.ExcludedBaseStations);
            Assert.Equal(new[] { new DateTime(1, 1, 1), new DateTime(1, 1, 1, 13, 30, 0) }, config.ScheduledPostProcessingStartTimes);
            // The blank filter row is dropped.
            Assert.Equal(2, config.ScheduledPostProcessingProjectSelectionFilter.Count);
            Assert.Contains("BASE1", _site.Get("/Administration/PostProcessingConfig").Body);
        }

        [Fact]
        public void ProjectService_ReadsTheProjectCache_ForProjectCacheUsersOnly()
        {
            Guid id = MergedProject("june");
            MakeUser("cachereader", "project_cache");
            MakeUser("noaccess");
            var um = ClientFactory.GetUserManagementClient();
            string token = um.GetToken(new Credential("cachereader", "Secret#123"), 30);
            string refusedToken = um.GetToken(new Credential("noaccess", "Secret#123"), 30);
            ClientFactory.CloseClient(um);

            // GetProjectIds is posted as form data carrying the URL-encoded token.
            var ids = _site.Post("/Services/Data/Project.asmx/GetProjectIds", "token=" + WebUtility.UrlEncode(token));
            Assert.Contains(id.ToString(), ids.Body);
            // Mono's HTTP POST protocol takes no Guid[] parameter: GetProjects is called by SOAP.
            var soap = new WebClient();
            // A raw SOAP 1.1 call: an XML content type and a quoted SOAPAction made of the
            // service's namespace and the method name.
            soap.Headers["Content-Type"] = "text/xml; charset=utf-8";
            soap.Headers["SOAPAction"] = "\"http://services.fieldserver.example/FieldServer/Data/GetProjects\"";
            // projectIds holds one guid element with the merged id; the response must name its
            // owner, june.
            var projects = soap.UploadString(_site.Url + "/Services/Data/Project.asmx", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<GetProjects xmlns=\"http://services.fieldserver.example/FieldServer/Data\"><token>" + token + "</token><projectIds><guid>" + id + "</guid></projectIds></GetProjects></soap:Body></soap:Envelope>");
            Assert.Contains("june", projects);

            var refused = _site.Post("/Services/Data/Project.asmx/GetProjectIds", "token=" + WebUtility.UrlEncode(refusedToken));
            // A token without project_cache gets a 500 carrying the refusal text.
            Assert.Equal(500, refused.Status);
            Assert.Contains("Token does not have project cache permissions", refused.Body);
        }
    }
}
