/*
 * Drives the web site's data processing and map viewer administration pages as a logged-on user,
 * and checks each change by reading it back from the hosted service. Reads go through the state
 * machine or field server clients. Users are created and logged on with helpers imported from
 * FieldServerWebWithServiceTests. Form posts that succeed answer 302, while forms returned with an
 * error answer 200. The state machine and map configuration are shared by the class's tests, so
 * each test works under user and workflow names of its own, and the tracked feature test removes
 * the map it adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.Web.Services.WCF;
using GARRALIA.Util;
using GARRALIA.Tests.FieldServerService;
using Xunit;
using static GARRALIA.Tests.FieldServerWeb.FieldServerWebWithServiceTests;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// The web site's data processing (workflows, transitions, tracked features and their notes)
    /// and map viewer administration against the running FieldServer service and its state machine.
    /// </summary>
    public class FieldServerWebDataProcessingTests : IClassFixture<FieldServerServiceHost>, IClassFixture<WebSite>
    {
        /// <summary>
        /// Passed as the admin token to every direct service call here.
        /// </summary>
        private const string Key = FieldServerServiceHost.TrustKey;
        private readonly WebSite _site;

        /// <summary>
        /// The service fixture is taken only so the host runs; this class reaches it through
        /// ClientFactory.
        /// </summary>
        public FieldServerWebDataProcessingTests(FieldServerServiceHost service, WebSite site) { _site = site; }

        /// <summary>
        /// A fresh listing on each call, so each read sees the latest saved transitions; null when
        /// no workflow has that name.
        /// </summary>
        private static GARRALIA.FieldServer.StateMachine.Workflow Workflow(string name)
        {
            return ClientFactory.GetStateMachineClient().GetWorkflows().FirstOrDefault(w => w.Name == name);
        }

        [Fact]
        public void Workflows_CreateAddTransitionExportImportClone()
        {
            MakeUser("wfadmin", "CAM_ADMINISTRATOR");
            LogOn(_site, "wfadmin");

            // Posting under Guid.Empty creates the workflow, as the lookup after the 302 confirms.
            var create = Submit(_site, "/DataProcessing/Admin/ManageWorkflow/" + Guid.Empty, "/DataProcessing/Admin/ManageWorkflow",
                new Dictionary<string, string> { { "Workflow.Name", "Inspection" } });
            Assert.Equal(302, create.Status);
            var workflow = Workflow("Inspection");
            Assert.NotNull(workflow);

            // The transition type goes in the query as its full type name, which typeof gives
            // through ToString.
            var add = _site.Get("/DataProcessing/Admin/AddTransition?type=" + typeof(ManualTransitionSpec) + "&workflowId=" + workflow.Id);
            Assert.Equal(302, add.Status);
            // Read back from the service because the new transition's id is only known there;
            // Single also checks that exactly one was added.
            var transitionId = Workflow("Inspection").Transitions.Single().Id;
            var edit = Submit(_site, "/DataProcessing/Admin/EditTransition/" + transitionId, "/DataProcessing/Admin/EditTransition",
                new Dictionary<string, string> { { "ManualSpec.Name", "Approve" } });
            Assert.Equal(302, edit.Status);
            Assert.Equal("Approve", Workflow("Inspection").Transitions.Single().Name);

            var export = _site.Get("/DataProcessing/Admin/ExportWorkflowById/" + workflow.Id);
            Assert.Equal(200, export.Status);
            Assert.Contains("Approve", export.Body);
            // The exported body is posted back as an uploaded file under a new workflow name, and
            // the imported copy must keep the Approve transition.
            Assert.Equal(302, _site.PostFile("/DataProcessing/Admin/ImportWorkflow", "workflowName", "Imported", "file", "Inspection.xml", Encoding.UTF8.GetBytes(export.Body)).Status);
            Assert.Equal("Approve", Workflow("Imported").Transitions.Single().Name);

            // The clone is named by the query string and must carry the same transition as its
            // source.
            Assert.Equal(302, _site.Get("/DataProcessing/Admin/CloneWorkflow/" + workflow.Id + "?name=Copied").Status);
            Assert.Equal("Approve", Workflow("Copied").Transitions.Single().Name);
            Assert.Contains("Copied", _site.Get("/DataProcessing/Admin/ConfigureDataProcessing").Body);
        }

        [Fact]
        public void Workflows_ASecondWorkflowOfTheSameNameIsRefused()
        {
            MakeUser("wfadmin2", "CAM_ADMINISTRATOR");
            LogOn(_site, "wfadmin2");
            var name = new Dictionary<string, string> { { "Workflow.Name", "Twice" } };
            Assert.Equal(302, Submit(_site, "/DataProcessing/Admin/ManageWorkflow/" + Guid.Empty, "/DataProcessing/Admin/ManageWorkflow", name).Status);

            // The same name posted again returns the form with an error instead of a redirect, and
            // the service still holds a single workflow of that name.
            var again = Submit(_site, "/DataProcessing/Admin/ManageWorkflow/" + Guid.Empty, "/DataProcessing/Admin/ManageWorkflow", name);
            Assert.Equal(200, again.Status);
            Assert.Contains("Workflow already exists", again.Body);
            Assert.Single(ClientFactory.GetStateMachineClient().GetWorkflows(), w => w.Name == "Twice");
        }

        [Fact]
        public void MapViewerAdmin_SavesTeamsAndALookup_TileServiceNeedsArcGisServer()
        {
            MakeUser("mapadmin", UserManagerPermissions.ADMINISTRATOR, "advanced_configuration");
            LogOn(_site, "mapadmin");
            var fs = ClientFactory.GetFieldServerClient();
            Assert.Contains("OperationalMapServices", _site.Get("/MapViewer/Admin/ConfigureMap").Body);

            // The team list is posted as indexed form names, the way MVC model binding reads a
            // list.
            var teams = _site.Post("/MapViewer/Admin/ConfigureTeams", "Type=AssignedFeatures&EnabledTeamNames[0]=North&TrackedFeaturesOnly=false");
            Assert.Equal(302, teams.Status);
            Assert.Equal(new[] { "North" }, fs.GetMapViewerConfiguration(Key).TeamConfig.EnabledTeamNames);
            Assert.Contains("North", _site.Get("/MapViewer/Admin/ConfigureTeams").Body);
            // "None" puts every team setting back to its default.
            Assert.Equal(302, _site.Post("/MapViewer/Admin/ConfigureTeams", "Type=None&EnabledTeamNames[0]=North").Status);
            // Empty even though North was posted again with Type=None.
            Assert.Empty(fs.GetMapViewerConfiguration(Key).TeamConfig.EnabledTeamNames);

            // The key is sent as owners and read back as OWNERS, and the plus signs in the query
            // text decode to spaces, giving SELECT name FROM owners.
            var lookup = _site.Post("/MapViewer/Admin/ManageLookup", "FormAction=Add&LookupConfig.StaticKey=owners&LookupConfig.QueryText=SELECT+name+FROM+owners&LookupConfig.ConnectionDBType=POSTGRES&action=Add");
            Assert.Equal(302, lookup.Status);
            Assert.Equal("SELECT name FROM owners", fs.GetMapViewerConfiguration(Key).ExternalLookups.Single(l => l.StaticKey == "OWNERS").QueryText);
            // Deleting by the upper-case key leaves the lookup list empty.
            Assert.Equal(302, _site.Get("/MapViewer/Admin/DeleteLookup/OWNERS").Status);
            Assert.Empty(fs.GetMapViewerConfiguration(Key).ExternalLookups);

            // A tile service is checked against its ArcGIS Server REST endpoint before it is saved;
            // none answers here.
            var tiles = _site.Post("/MapViewer/Admin/ManageTileService/" + Guid.Empty, "FormAction=Add&BaseMapService.ServiceInstance=127.0.0.1:6080/arcgis&BaseMapService.ServiceName=World&BaseMapService.DisplayName=World&BaseMapService.IsWindowsAuthSecured=false&action=save");
            // 200 rather than a redirect: the form comes back with the network error and no static
            // map is saved.
            Assert.Equal(200, tiles.Status);
            Assert.Contains("There is a problem with your network connection", tiles.Body);
            Assert.Empty(fs.GetMapViewerConfiguration(Key).StaticMaps);
        }

        [Fact]
        public void TrackedFeature_BrowseDetailsStateAndNotes()
        {
            // A map service layer as ManageDynamicService records it from ArcGIS Server's schema
            // (no ArcGIS Server here), with identify results and processing notes on.
            var fs = ClientFactory.GetFieldServerClient();
            // The configuration is changed as a whole: read, edited and written back. A NETWORK
            // map left from an earlier run is removed first and the teams get a new
            // TeamConfiguration.
            var config = fs.GetMapViewerConfiguration(Key);
            config.DynamicMaps.RemoveAll(m => m.StaticKey == "NETWORK");
            config.TeamConfig = new TeamConfiguration();
            var layer = new FeatureService { Id = Guid.NewGuid(), LayerName = "Poles", LayerId = "0", StaticKey = "POLES", PrimaryKey = "OBJECTID", IdentifyEnabled = true, EnableProcessingNotes = true };
            var map = new DynamicMap { Id = Guid.NewGuid(), DisplayName = "Network", StaticKey = "NETWORK", ServiceInstance = "http://127.0.0.1:6080/arcgis", ServiceName = "Network", ReturnIdentifyResults = true, MapLayers = { layer } };
            config.DynamicMaps.Add(map);
            fs.SetMapViewerConfiguration(Key, config);
            // The last name is the view-attributes permission that FieldServerPermissions derives
            // for this map.
            MakeUser("featureadmin", "CAM_ADMINISTRATOR", "CAM_METRICS", UserManagerPermissions.ADMINISTRATOR, UserManagerPermissions.ACCESS,
                FieldServerPermissions.GetMapServiceAttributesPermissionName(map, EsriServicePermission.ViewAttributes));
            LogOn(_site, "featureadmin");

            // Enabling tracking through the page must set EnableStateTracking on the service's
            // POLES layer.
            Assert.Equal(302, _site.Get("/DataProcessing/Admin/EnableTracking/" + layer.Id).Status);
            Assert.True(fs.GetFeatureService(Key, "POLES").EnableStateTracking);

            // The user's field edit reaches the state machine through the site's own WCF service
            // (MidaLiaWebService.svc); the user owns the feature.
            var token = ClientFactory.GetUserManagementClient().GetToken(new Credential("featureadmin", "Secret#123"), 60);
            // A plain BasicHttpBinding channel to the site's own service, authorised by the user
            // management token.
            var web = new ChannelFactory<IMidaLiaWebService>(new BasicHttpBinding(), _site.Url + "/Services/WCF/MidaLiaWebService.svc").CreateChannel();
            // Feature 17 is given no state and, as the details page later shows, lands in
            // Uploaded; feature 18 goes straight into Archived, so each state group holds one
            // feature.
            web.IntializeFeature(token, "POLES", "17", "created in the field", Guid.NewGuid(), null, null);
            web.IntializeFeature(token, "POLES", "18", "archived", Guid.NewGuid(), null, ClientFactory.GetStateMachineClient().GetStates(Key).Single(st => st.Name == "Archived"));

            Assert.Equal(200, _site.Get("/DataProcessing/Browse").Status);
            // The browse list reads the state machine's feature cache, which syncs after 5 s without writes.
            WebSite.Reply rows = null;
            // Polls once a second for up to 30 tries, which covers the cache's 5 second sync; each
            // request asks for rows 0 to 9.
            for (int i = 0; i < 30 && (rows == null || !rows.Body.Contains("Poles")); i++, System.Threading.Thread.Sleep(1000))
                rows = _site.Get("/DataProcessing/Browse/BrowseFeaturesAjaxHandler?sEcho=1&iDisplayStart=0&iDisplayLength=10");
            Assert.Contains("Poles", rows.Body);
            // The aging report's table pages through every state group (Uploaded and Archived).
            Assert.Contains("\"iTotalRecords\":2,\"iTotalDisplayRecords\":2", _site.Get("/DataProcessing/Reporting/AgingDetailAjaxHandler?sEcho=1&iDisplayStart=0&iDisplayLength=1").Body);
            var details = _site.Get("/DataProcessing/Default/FeatureDetails?staticKey=POLES&oid=17");
            Assert.Contains("Uploaded", details.Body);
            // A REST client asks with the user's token and no session of its own.
            Assert.Equal("{\"CanView\":true}", new WebClient().DownloadString(_site.Url + "/Rest/Token/TokenUserCanViewFeature?staticKey=POLES&oid=17&token=" + WebUtility.UrlEncode(token)));

            // A workflow whose owner may move features on to Reviewed, given to the layer on its page.
            var sm = ClientFactory.GetStateMachineClient();
            // Review starts from Uploaded, where feature 17 sits, and AddState makes the Reviewed
            // target. OwnerCanTransition lets featureadmin, who initialised the feature, apply it.
            var uploaded = sm.GetStates(Key).Single(st => st.Name == "Uploaded");
            var review = new ManualTransitionSpec { Name = "Review", FromState = uploaded, ToState = sm.AddState(Key, "Reviewed", false), OwnerCanTransition = true, TransitionDescription = "Review it" };
            var workflow = sm.AddWorkflow(Key, "Poles", new TransitionSpec[] { review });
            // The workflow is assigned through the layer's page by its id, then confirmed on the
            // state machine.
            var assign = Submit(_site, "/DataProcessing/Admin/ManageFeatureService/" + layer.Id, "/DataProcessing/Admin/ManageFeatureService/" + layer.Id,
                new Dictionary<string, string> { { "WorkflowID", workflow.Id.ToString() } });
            Assert.Equal(302, assign.Status);
            Assert.Equal("Poles", sm.GetWorkflowForFeatureService(Key, "POLES").Name);

            // The change names the target state, and the details page must then show Reviewed.
            var change = Submit(_site, "/DataProcessing/Default/ManageFeatureState?staticKey=POLES&oid=17", "/DataProcessing/Default/ManageFeatureState",
                new Dictionary<string, string> { { "ChangeState", "Reviewed" } });
            Assert.Equal(302, change.Status);
            Assert.Contains("Reviewed", _site.Get("/DataProcessing/Default/FeatureDetails?staticKey=POLES&oid=17").Body);

            var note = _site.Post("/DataProcessing/Default/ProcessingNotes", "NewProcessingNote.FeatureServiceId=POLES&NewProcessingNote.OID=17&NewProcessingNote.Note=Pole+leans+north");
            // A note post answers 200 rather than a redirect; the note is then read back on the
            // notes page of the same feature.
            Assert.Equal(200, note.Status);
            Assert.Contains("Pole leans north", _site.Get("/DataProcessing/Default/ProcessingNotes?staticKey=POLES&oid=17").Body);

            // The service keeps its map configuration file from run to run.
            config.DynamicMaps.Remove(map);
            // Written back without the added map.
            fs.SetMapViewerConfiguration(Key, config);
        }
    }
}
