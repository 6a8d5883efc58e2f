using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.FieldServer;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.FieldServerService
{
    /// <summary>
    /// A solution published to the running service, its mobile project (.crpc) and the upload
    /// merged back; the post-processing queue runs 029 on the merged project.
    /// </summary>
    public class SolutionAndPostProcessingTests : IClassFixture<FieldServerServiceHost>
    {
        private const string Admin = FieldServerServiceHost.TrustKey;
        private readonly FieldServerServiceHost _host;
        private readonly string _dir;

        public SolutionAndPostProcessingTests(FieldServerServiceHost host)
        {
            _host = host;
            _dir = Path.Combine(host.CacheDirectory, "Field-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_dir, "Imagery"));
        }

        /// <summary>
        /// Publishes solution "Field" (one folder database) and gives a new user the right to
        /// download and upload it; returns that user's token.
        /// </summary>
        internal string PublishForFieldUser(IFieldServerService fs, string user)
        {
            string csn = "<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"Field\">" +
                "<Database Name=\"Imagery\" CPName=\"Imagery\" ConnectionString=\"Path=" + Path.Combine(_dir, "Imagery") + "\" Architecture=\"XML\" Provider=\"Default\" />" +
                "<Role Name=\"CREW\" PrintedName=\"Crew\" Password=\"\" /></TransferDefinition>";
            // Once per service: writing Field.csn again can meet the service's solution watcher still reading it.
            if (!File.Exists(Path.Combine(_host.CacheDirectory, "Solutions", "Field.csn")))
                fs.PublishSolution(Admin, "Field", Encoding.UTF8.GetBytes(csn));

            var um = ClientFactory.GetUserManagementClient();
            um.CreateUser(Admin, user, "Secret#123", null);
            um.AddPermissionToUser(Admin, user, FieldServerPermissions.GetSolutionPermissionName("Field", SolutionPermission.Download));
            um.AddPermissionToUser(Admin, user, FieldServerPermissions.GetSolutionPermissionName("Field", SolutionPermission.Merge));
            string token = um.GetToken(new Credential(user, "Secret#123"), 30);
            ClientFactory.CloseClient(um);
            return token;
        }

        /// <summary>
        /// The mobile project as CreateProject builds it behind its licence check: the published
        /// solution exports a project, which goes into a new .crpc. As the field application does,
        /// the data comes back in the Retrieve (Return) folder, with a post-processing file set
        /// ($$$PPData).
        /// </summary>
        internal string BuildCrpc(string user, out Guid projectId)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_host.CacheDirectory, "Solutions", "Field.csn"));
            var td = new StandaloneTransferDef(doc, null, out string errors) { FileName = Path.Combine(_host.CacheDirectory, "Solutions", "Field.csn") };
            Assert.Equal("", errors);
            var criteria = new SelectionCriteria { ExportedProjectName = "Field", Username = user, SelectedKeys = new List<SelectedKeyInfo>(), FilterValues = new List<StringKeyValuePair>() };
            criteria.AddSystemValues("Field");
            ProjectModel model = td.ExportToProject.Invoke(criteria);
            var controller = new ProjectController(model);
            foreach (string file in Directory.GetFiles(controller.GetDirectory(GeoDbProjectDirectory.Export)))
                File.Copy(file, Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Retrieve), Path.GetFileName(file)));
            string ppData = Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.Retrieve), "$$$PPData");
            Directory.CreateDirectory(ppData);
            File.WriteAllText(Path.Combine(ppData, "Field.ssf"), "");
            File.WriteAllText(Path.Combine(ppData, "$$PPMerge.gdt"), "");
            controller.Save();

            string crpc = Path.Combine(_dir, "upload.crpc");
            new RemoteProjectContainer(crpc, RemoteProjectContainer.CrpcAddMode.Overwrite).CopyProjectFromCache.Invoke(model);
            Directory.Delete(controller.RootPath, true);
            projectId = model.ID;
            return crpc;
        }

        [Fact]
        public void PublishedSolution_MobileProjectIsLicensed_UploadMergesBack()
        {
            var fs = ClientFactory.GetFieldServerClient();
            string token = PublishForFieldUser(fs, "carol");

            Assert.Contains("Field", fs.GetAllSolutions(Admin));
            Assert.True(fs.GetSolutionInformation(Admin, "Field").ValidationResult.Successful);
            Assert.Equal(new[] { "Field" }, fs.GetUploadableSolutions(token));

            // Without a licence key the service builds no mobile project.
            string refused = Path.Combine(_dir, "refused.crpc");
            Assert.ThrowsAny<FaultException>(() => fs.CreateProject(token, "Field", new SelectionCriteria(), refused));
            Assert.False(File.Exists(refused));

            string crpc = BuildCrpc("carol", out Guid projectId);
            MergeResult result = fs.MergeProject(token, crpc).Single();

            Assert.True(result.Success, result.Message);
            Assert.Equal(projectId, result.ProjectId);
            Assert.True(Directory.Exists(Path.Combine(_host.CacheDirectory, "ProjectCache", projectId.ToString())));
            ProjectModelLite merged = fs.GetProject(Admin, projectId, false);
            Assert.True(merged.IsMerged);
            Assert.Equal("carol", merged.User);
        }

        [Fact]
        public void QueuedProject_IsPostProcessedBy029_AndItsResultIsRead()
        {
            var fs = ClientFactory.GetFieldServerClient();
            string token = PublishForFieldUser(fs, "dave");
            fs.MergeProject(token, BuildCrpc("dave", out Guid projectId)).Single();

            fs.PostProcessProject(Admin, projectId);

            ProjectModelLite project = null;
            for (var deadline = DateTime.Now.AddSeconds(60); DateTime.Now < deadline; Thread.Sleep(1000))
            {
                project = fs.GetProject(Admin, projectId, false);
                if (project.PostProcessedDateTime != DateTime.MinValue)
                    break;
            }
            Assert.Empty(fs.GetCurrentPostProcessingQueue(Admin));
            // The correction engine's licence seat is refused here, as 029 reports it.
            Assert.False(project.IsPostProcessed);
            Assert.Equal(PostProcessingStatus.Unprocessed, project.PostProcessingStatus);
            Assert.Contains("LICENSE_UNAVAILABLE", project.PostProcessMessage);
        }

        [Fact]
        public void PostProcessingRequest_SelectsByTheAgesItGives()
        {
            var fs = ClientFactory.GetFieldServerClient();
            string token = PublishForFieldUser(fs, "fred");
            fs.MergeProject(token, BuildCrpc("fred", out Guid projectId)).Single();

            // Merged just now, so younger than the scheduled run's minimum age of 24 hours.
            fs.PostProcessProjects(Admin, new List<StringKeyValuePair>(), 0, 1);

            ProjectModelLite project = null;
            for (var deadline = DateTime.Now.AddSeconds(60); DateTime.Now < deadline; Thread.Sleep(1000))
            {
                project = fs.GetProject(Admin, projectId, false);
                if (project.PostProcessedDateTime != DateTime.MinValue)
                    break;
            }
            Assert.Contains("LICENSE_UNAVAILABLE", project.PostProcessMessage);
        }
    }
}
