using System.Linq;
using System.ServiceModel;
using GARRALIA.FieldServer;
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
        /// The trust key is also accepted as the admin token; the user management tests show it
        /// resolves to the internal admin.
        /// </summary>
        private const string Admin = FieldServerServiceHost.TrustKey;

        [Fact]
        public void ServerInfoAndLicenceStatus_WithoutAKey()
        {
            var fs = ClientFactory.GetFieldServerClient();

            ServerInfo info = fs.GetServerInfo();
            // The two services report the missing key differently: Rejected here, Unlicensed from
            // user management below.
            Assert.Equal(LicenseStatus.Rejected, info.LicenseStatus);
            Assert.Equal(System.Environment.MachineName, info.FriendlyName);
            Assert.False(fs.GetIsCAMEnabled());
            // Without a licence, no solution is offered for download.
            Assert.Empty(fs.GetDownloadableSolutions(Admin));
            Assert.Equal(LicenseStatus.Unlicensed, ClientFactory.GetUserManagementClient().GetServerInfo().LicenseStatus);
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
            State review = sm.AddState(Admin, "Review", true);

            Assert.Contains("Review", sm.GetStates(Admin).Select(s => s.Name));
            // AddState returns the state with its Id filled in, so Value is present.
            Assert.True(sm.GetStateById(Admin, review.Id.Value).OwnerCanEdit);

            var submit = new ManualTransitionSpec { Name = "Submit", FromState = draft, ToState = review };
            Workflow workflow = sm.AddWorkflow(Admin, "Inspection", new TransitionSpec[] { submit });
            // Read back from the service, so the stored transitions are checked rather than the
            // spec that was sent.
            Workflow stored = sm.GetWorkflows().Single(w => w.Id == workflow.Id);
            var transition = (ManualTransitionSpec)stored.Transitions.Single();
            Assert.Equal("Submit", transition.Name);
            Assert.Equal("Review", transition.ToState.Name);

            sm.RemoveWorkflow(Admin, workflow.Id.Value);
            Assert.DoesNotContain(sm.GetWorkflows(), w => w.Id == workflow.Id);
            // An unknown token is refused for state changes as well as for reads.
            Assert.ThrowsAny<FaultException>(() => sm.AddState("not-a-token", "Other", false));
        }
    }
}
