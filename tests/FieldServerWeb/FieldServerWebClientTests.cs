/*
 * Drives the field-side web client end to end against the hosted service and web site fixtures. A
 * field user and a project file are prepared through SolutionAndPostProcessingTests; the client
 * then logs on, lists solutions, uploads the file and asks the site to merge it. The upload uses
 * the identifier AuthorizeFileUpload hands out for the file's byte length. The merge result must
 * name the project id that BuildCrpc reported.
 */
using System;
using System.IO;
using System.Linq;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Web.Client;
using GARRALIA.Tests.FieldServerService;
using Xunit;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// The field side's client (035) against the site (034) and its service (031): log on, the
    /// solution lists, a project uploaded through FileStream.ashx and merged by DataTransfer.asmx.
    /// </summary>
    public class FieldServerWebClientTests : IClassFixture<FieldServerServiceHost>, IClassFixture<WebSite>
    {
        private readonly FieldServerServiceHost _host;
        private readonly WebSite _site;

        public FieldServerWebClientTests(FieldServerServiceHost host, WebSite site) { _host = host; _site = site; }

        [Fact]
        public void FieldClient_LogsOn_UploadsAProject_AndReadsItsMergeResult()
        {
            // The helper test class is built on this fixture's host, so the user and file it makes
            // belong to the same running service.
            var setup = new SolutionAndPostProcessingTests(_host);
            var fs = ClientFactory.GetFieldServerClient();
            setup.PublishForFieldUser(fs, "walt");
            ClientFactory.CloseClient(fs);
            string crpc = setup.BuildCrpc("walt", out Guid projectId);

            var client = new FieldServerWebClient { RootUrl = _site.Url + "/" };
            var service = client.GetService();
            // A wrong password surfaces as an exception whose message carries the site's refusal
            // text.
            Assert.Contains("Invalid username or password.", Assert.ThrowsAny<Exception>(() => service.GetUserToken("walt", "wrong")).Message);
            string token = service.GetUserToken("walt", "Secret#123");
            Assert.True(service.IsValidToken(token));
            // The unlicensed server offers no solution for download.
            Assert.Empty(service.GetSolutionsForDownload(token));
            Assert.Equal(new[] { "Field" }, service.GetSolutionsForUpload(token));

            string fileId = service.AuthorizeFileUpload(token, new FileInfo(crpc).Length);
            var files = client.GetFileHandler();
            Exception error = null;
            // Upload errors arrive by event rather than as exceptions, so the handler records them
            // and the null check after the upload catches them.
            files.FileError += (s, e) => error = e.Exception;
            // Begin and End are paired at once, so the upload has finished before the merge is
            // asked for.
            files.EndUploadFile(files.BeginUploadFile(fileId, crpc, null, "upload"));
            Assert.Null(error);

            var result = service.MergeUploadedFile(token, fileId).Single();
            Assert.True(result.Success, result.Message);
            Assert.Equal(projectId, result.ProjectId);
        }
    }
}
