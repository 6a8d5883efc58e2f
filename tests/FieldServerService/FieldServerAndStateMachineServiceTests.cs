/*
 * Calls IFieldServerService and IStateMachineService over ClientFactory clients against the
 * service that FieldServerServiceHost starts; xUnit creates that host once and shares it across
 * this class. Admin calls pass the trust key as their token. User tokens come from UserToken,
 * which creates the user first, so every test uses a user name of its own. Tests that change
 * shared configuration restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using Xunit;

namespace GARRALIA.Tests.FieldServerService
{
    /// <summary>
    /// IFieldServerService and IStateMachineService of the running service. No licence key is
    /// installed here, so the licence reads as the code gives it without one.
    /// </summary>
    public class FieldServerAndStateMachineServiceTests : IClassFixture<FieldServerServiceHost>
    {
        /// <summary>
        /// The host enables trusted tokens with this key, so passing it as a token gives admin
        /// rights.
        /// </summary>
        private const string Admin = FieldServerServiceHost.TrustKey;
        private readonly FieldServerServiceHost _host;

        public FieldServerAndStateMachineServiceTests(FieldServerServiceHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Creating a name that already exists is not tried here; every caller passes a new name.
        /// </summary>
        private static string UserToken(string user)
        {
            var um = ClientFactory.GetUserManagementClient();
            um.CreateUser(Admin, user, "Secret#123", null);
            return um.GetToken(new Credential(user, "Secret#123"), 30);
        }

        [Fact]
        public void ServerInfoAndLicenceStatus_WithoutAKey()
        {
            var fs = ClientFactory.GetFieldServerClient();

            ServerInfo info = fs.GetServerInfo();
            // Without a key the field server reports Rejected, while user management reports
            // Unlicensed.
            Assert.Equal(LicenseStatus.Rejected, info.LicenseStatus);
            Assert.Equal(System.Environment.MachineName, info.FriendlyName);
            Assert.False(fs.GetIsCAMEnabled());
            Assert.Empty(fs.GetDownloadableSolutions(Admin));
            Assert.Equal(LicenseStatus.Unlicensed, ClientFactory.GetUserManagementClient().GetServerInfo().LicenseStatus);
            // An unknown token is answered with a fault.
            Assert.ThrowsAny<FaultException>(() => fs.GetLicenseInfo("not-a-token"));
            // Server admins are a Windows group; no Windows logon exists here, so admin
            // credentials are refused.
            Assert.ThrowsAny<FaultException>(() => fs.GetConfiguration(new Credential("root", "secret", LogonType.Admin)));
        }

        [Fact]
        public void StatesAndWorkflows()
        {
            var sm = ClientFactory.GetStateMachineClient();
            State draft = sm.AddState(Admin, "Draft", false);
            // The third argument set to true is read back as OwnerCanEdit.
            State review = sm.AddState(Admin, "Review", true);

            Assert.Contains("Review", sm.GetStates(Admin).Select(s => s.Name));
            Assert.True(sm.GetStateById(Admin, review.Id.Value).OwnerCanEdit);

            var submit = new ManualTransitionSpec { Name = "Submit", FromState = draft, ToState = review };
            Workflow workflow = sm.AddWorkflow(Admin, "Inspection", new TransitionSpec[] { submit });
            // Read back from GetWorkflows, so the checks apply to the stored copy and its
            // transition, not the object that was sent.
            Workflow stored = sm.GetWorkflows().Single(w => w.Id == workflow.Id);
            var transition = (ManualTransitionSpec)stored.Transitions.Single();
            Assert.Equal("Submit", transition.Name);
            Assert.Equal("Review", transition.ToState.Name);

            sm.RemoveWorkflow(Admin, workflow.Id.Value);
            Assert.DoesNotContain(sm.GetWorkflows(), w => w.Id == workflow.Id);
            // An unknown token cannot add states.
            Assert.ThrowsAny<FaultException>(() => sm.AddState("not-a-token", "Other", false));
        }

        [Fact]
        public void Lookups_AUserRunsTheStoredOnes_OnlyAdvancedConfigurationRunsItsOwn()
        {
            var fs = ClientFactory.GetFieldServerClient();
            var stored = new LookupConfiguration { StaticKey = "POLE_TYPES", QueryText = "SELECT 'P' AS \"CODE\", 'Pole' AS \"DESCRIPTION\"" };
            // The previous lookups are kept so that finally can put them back.
            var config = fs.GetMapViewerConfiguration(Admin);
            var lookups = config.ExternalLookups;
            config.ExternalLookups = new List<LookupConfiguration> { stored };
            fs.SetMapViewerConfiguration(Admin, config);
            string token = UserToken("carol");
            var own = new LookupConfiguration { StaticKey = "POLE_TYPES", QueryText = "SELECT 'W' AS \"CODE\", 'Wire' AS \"DESCRIPTION\"" };
            try
            {
                Assert.Equal("Pole", fs.GetLookupResults(token, stored).Single().Value);
                // A query that differs from the stored one runs for the admin.
                Assert.Equal("Wire", fs.GetLookupResults(Admin, own).Single().Value);
                // The user is refused the same StaticKey with a different query, so the match is
                // not by key alone.
                Assert.ThrowsAny<FaultException>(() => fs.GetLookupResults(token, own));
            }
            finally
            {
                // The map viewer configuration file outlives this service; the web tests read it.
                config.ExternalLookups = lookups;
                fs.SetMapViewerConfiguration(Admin, config);
            }
        }

        [Fact]
        public void ProcessingNote_OnlyItsCreatorDeletesIt()
        {
            // A tracked feature "poles" 17 with a note by dave; the map viewer configuration
            // gives nobody edit rights on it.
            Guid spec = Guid.NewGuid(), feature = Guid.NewGuid(), noteId = Guid.NewGuid();
            // Pooling=false closes the connection for real. The rows are inserted directly so that
            // the note's creator is dave.
            using (var conn = new Npgsql.NpgsqlConnection(_host.ConnectionString + ";Pooling=false"))
            using (var cmd = new Npgsql.NpgsqlCommand("INSERT INTO cp_featurespec (id, name) VALUES (@spec, 'poles');" +
                "INSERT INTO cp_feature (id, featurespec_id, pk_id) VALUES (@feature, @spec, '17');" +
                "INSERT INTO cp_processingnote (id, feature_id, created_by, created_date, note) VALUES (@note, @feature, 'dave', now(), 'leaning')", conn))
            {
                cmd.Parameters.AddWithValue("spec", spec);
                cmd.Parameters.AddWithValue("feature", feature);
                cmd.Parameters.AddWithValue("note", noteId);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            string dave = UserToken("dave"), erin = UserToken("erin");
            var sm = ClientFactory.GetStateMachineClient();
            ProcessingNote note = sm.GetProcessingNotes(erin, "poles", "17").Single();
            Assert.Equal("dave", note.CreatedBy);

            // Erin's token still fails after she changes the creator on her copy, so the server
            // does not trust the CreatedBy that is sent.
            note.CreatedBy = "erin";
            Assert.ThrowsAny<FaultException>(() => sm.DeleteProcessingNote(erin, note));
            Assert.Single(sm.GetProcessingNotes(erin, "poles", "17"));

            // The copy dave fetched fresh is deleted with his own token.
            sm.DeleteProcessingNote(dave, sm.GetProcessingNotes(dave, "poles", "17").Single());
            Assert.Empty(sm.GetProcessingNotes(dave, "poles", "17"));
        }
    }
}
