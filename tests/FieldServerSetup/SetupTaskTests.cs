using System;
using System.IO;
using System.Threading;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Setup.ViewModels;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.FieldServerSetup
{
    /// <summary>
    /// The setup program's task view models, run without WPF (nothing subscribes to PropertyChanged,
    /// so no dispatcher is needed). No FieldServer service runs here: ClientFactory is pointed, as
    /// MainWindow does from the service's config, at a port where nothing listens (Mono's WCF connects
    /// when the channel is made, so the error is the refused connection). Not run in parallel with
    /// other tests: one test points Configuration's BinFolder at a folder of its own.
    /// </summary>
    [Collection("FieldServerSetup")]
    public class SetupTaskTests
    {
        static SetupTaskTests()
        {
            if (!Configuration.Initialized)
                Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            ClientFactory.ServerUrl = "net.tcp://127.0.0.1:9/";
        }

        /// <summary>Checks run on the thread pool and a request made during a check is dropped: ask again until done.</summary>
        private static void CheckUntil(SetupTaskViewModel vm, Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                vm.CheckTaskStatusCommand.Execute(null);
                Thread.Sleep(100);
            }
            Assert.True(done(), vm.TaskStatus);
        }

        [Fact]
        public void LicenceKeyIsRefusedUnlessValid()
        {
            var vm = new LicenseConfigurationViewModel { OrganizationName = "Example Org", MobileServerLicenseNumber = "ABCD-EFGH-1234" };
            // A check clears TaskComplete while it runs, so the wait holds out for the answer of a finished one.
            CheckUntil(vm, () => vm.TaskStatus == "Invalid license code" && vm.TaskComplete == false);
            Assert.Equal(-1, vm.User_Limit);
            Assert.Null(vm.Product);
        }

        [Fact]
        public void SystemDataCheckFailsWhenTheServiceIsDown()
        {
            var vm = new SystemDataViewModel();
            CheckUntil(vm, () => vm.TaskStatus != null && vm.TaskStatus.StartsWith("Unexpected error : "));
            Assert.False(vm.TaskComplete);
        }

        [Fact]
        public void ServerConfigurationSaveFailsWhenTheServiceIsDown()
        {
            var vm = new ServerViewModel { ServerFriendlyName = "Test", CacheDirectory = Path.GetTempPath(), SolutionInstancesToCache = 3 };
            vm.SaveTask();
            Assert.StartsWith("Save Failed : ", vm.TaskStatus);
        }

        [Fact]
        public void UserManagementProviderSaveKeepsItsFailure()
        {
            var vm = new UserManagementViewModel { SelectedProvider = "Internal" };
            vm.SaveTask();
            // The reload that always follows the save does not hide the save's failure.
            Assert.StartsWith("Save Failed : ", vm.TaskStatus);
        }

        [Fact]
        public void SmtpTestNeedsBothAddresses()
        {
            var vm = new EmailValidationViewModel { ToAddress = "admin@example.com" };
            vm.SendMessageCommand.Execute(null);
            Assert.Equal("To Address and From Address are both required.", vm.TaskStatus);
            Assert.False(vm.TaskComplete);
        }

        [Fact]
        public void SmtpTestFailsWhenTheServiceIsDown()
        {
            var vm = new EmailValidationViewModel { ToAddress = "admin@example.com", FromAddress = "setup@example.com" };
            vm.SendMessageCommand.Execute(null);
            Assert.StartsWith("Error: ", vm.TaskStatus);
            Assert.False(vm.TaskComplete);
        }

        [Fact]
        public void SmtpStatusReadsTheServiceHostAndRefusesAFromAddress()
        {
            var bin = Path.Combine(Path.GetTempPath(), "fss-bin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            var config = Path.Combine(bin, "GARRALIA.FieldServer.Service.exe.config");
            const string smtp = "<configuration><system.net><mailSettings><smtp{0}><network host=\"mail.example.com\"/></smtp></mailSettings></system.net></configuration>";
            Configuration.Instance.BinFolder = bin;
            try
            {
                var vm = new EmailValidationViewModel();
                File.WriteAllText(config, string.Format(smtp, ""));
                CheckUntil(vm, () => vm.SmtpServer == "host: mail.example.com");
                Assert.True(vm.TaskComplete);

                File.WriteAllText(config, string.Format(smtp, " from=\"setup@example.com\""));
                CheckUntil(vm, () => vm.SmtpServer == null);
                Assert.StartsWith("Error: from address is defined", vm.TaskStatus);
                Assert.False(vm.TaskComplete);
            }
            finally
            {
                Configuration.Instance.BinFolder = null;
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void AuthorizationModeCheckEndsWhenTheServiceIsDown()
        {
            // The web site's web.config, in FieldServer.Web beside the bin folder.
            var root = Path.Combine(Path.GetTempPath(), "fss-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "FieldServer.Web"));
            File.WriteAllText(Path.Combine(root, "FieldServer.Web", "web.config"),
                "<configuration><system.web><authentication mode=\"Forms\"><forms loginUrl=\"~/Account/LogOn\"/></authentication></system.web></configuration>");
            Configuration.Instance.BinFolder = Path.Combine(root, "bin");
            try
            {
                var vm = new AuthorizationModeViewModel();
                CheckUntil(vm, () => vm.TaskStatus == "Configured for Forms authentication");
                Assert.True(vm.TaskComplete);
            }
            finally
            {
                Configuration.Instance.BinFolder = null;
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SupportPackageFailsWhenTheServiceIsDown()
        {
            var vm = new SupportPackageViewModel { OutputPath = Path.GetTempPath() };
            vm.SaveTask();
            Assert.StartsWith("Package Generation Failed : ", vm.TaskStatus);
        }

        [Fact]
        public void ServiceStartAndStopFailWithoutAServiceControlManager()
        {
            var vm = new ServiceControllerViewModel();
            vm.StartService();
            Assert.StartsWith("Unexpected error : ", vm.TaskStatus);
            vm.StopService();
            Assert.StartsWith("Unexpected error : ", vm.TaskStatus);
        }
    }

    [CollectionDefinition("FieldServerSetup", DisableParallelization = true)]
    public class FieldServerSetupCollection { }
}
