/*
 * Serves the web site from a child mono process running xsp4 on a free loopback port and gives the
 * tests a small HTTP client for it. The WebSite constructor starts the server and polls the Ping
 * endpoint until it answers; Get, Post and PostFile all go through Send, which shares one cookie
 * container, follows no redirects and returns status, headers and body for any HTTP status.
 * FieldServerWebTests takes WebSite as a class fixture, so one server and one cookie set serve all
 * its tests, and it checks anonymous access, logon, trusted-key lockout, WCF and asmx endpoints,
 * and WebFetch's timeout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using GARRALIA.FieldServer.Web.Classes;
using GARRALIA.FieldServer.Web.Services.WCF;
using Xunit;

namespace GARRALIA.Tests.FieldServerWeb
{
    /// <summary>
    /// Serves the FieldServer web site (034) with xsp4 on 127.0.0.1 for the tests, keeping the
    /// session and logon cookies. Without the FieldServer service (031) the pages take their
    /// "service not responding" paths.
    /// </summary>
    public sealed class WebSite : IDisposable
    {
        private readonly Process _server;
        public readonly string Url;
        /// <summary>
        /// One container for every request, so a session or logon cookie set by one call goes with
        /// the calls after it.
        /// </summary>
        public readonly CookieContainer Cookies = new CookieContainer();

        // The repository holds this file in tests/FieldServerWeb/.
        private static string ThisFile([CallerFilePath] string source = null) { return source; }

        public WebSite()
        {
            // Two levels up from this file's folder is the repository root.
            var repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ThisFile()), "..", ".."));
            var root = Path.Combine(repo, "GARRALIA.FieldServer.Web", "src");
            // Binding port 0 lets the operating system pick a free port, which is read and then
            // released so xsp4 can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            var xsp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xsp4.exe");
            // xsp4.exe is taken from the test output directory and serves the web project's src
            // folder on loopback only.
            _server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --address 127.0.0.1 --root \"{2}\"", xsp, port, root))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            // The handlers discard the text, but reading both redirected streams keeps the child's
            // pipes from filling up and blocking it.
            _server.OutputDataReceived += (s, e) => { };
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // Up to 240 tries 500 ms apart, about two minutes; a WebException while nothing
            // listens yet, or any status other than 200, just leads to another try.
            for (int i = 0; i < 240; i++)
            {
                try { if (Get("/Rest/FieldServer/Ping").Status == 200) return; }
                catch (WebException) { }
                Thread.Sleep(500);
            }
            throw new TimeoutException("The web site did not start");
        }

        public Reply Get(string path) { return Send("GET", path, null, null); }
        public Reply Post(string path, string form) { return Send("POST", path, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form)); }

        // Posts a form value and a file as a browser's file input does (multipart/form-data).
        public Reply PostFile(string path, string field, string value, string fileField, string fileName, byte[] file)
        {
            // A random boundary is unlikely to appear inside the file's bytes.
            string boundary = "----" + Guid.NewGuid().ToString("N");
            var body = new MemoryStream();
            // One text part, then the file part's headers; the file's bytes follow raw and the
            // closing boundary, ending in --, comes after them.
            var head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field + "\"\r\n\r\n" + value + "\r\n--" + boundary +
                "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(head, 0, head.Length);
            body.Write(file, 0, file.Length);
            var tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(tail, 0, tail.Length);
            return Send("POST", path, "multipart/form-data; boundary=" + boundary, body.ToArray());
        }

        private Reply Send(string method, string path, string contentType, byte[] content)
        {
            var request = (HttpWebRequest)WebRequest.Create(Url + path);
            request.Method = method;
            // Redirects are not followed, so tests see the 302 and its Location header themselves.
            request.AllowAutoRedirect = false;
            request.CookieContainer = Cookies;
            // 120000 ms, two minutes per request.
            request.Timeout = 120000;
            // GET passes null content, so it sends neither body nor content type.
            if (content != null)
            {
                request.ContentType = contentType;
                using (var s = request.GetRequestStream()) s.Write(content, 0, content.Length);
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return new Reply { Status = (int)response.StatusCode, Headers = response.Headers, Body = reader.ReadToEnd() };
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited, and that
            // is ignored so Dispose still completes.
            try { _server.Kill(); _server.WaitForExit(10000); } catch (InvalidOperationException) { }
        }

        public class Reply
        {
            public int Status;
            public WebHeaderCollection Headers;
            public string Body;
        }
    }

    public class FieldServerWebTests : IClassFixture<WebSite>
    {
        private readonly WebSite _site;

        public FieldServerWebTests(WebSite site) { _site = site; }

        [Fact]
        public void SiteSendsAnonymousUsersToTheLogOnPage()
        {
            var home = _site.Get("/");
            Assert.Equal(302, home.Status);
            Assert.StartsWith("/Account/LogOn", home.Headers["Location"]);

            var logOn = _site.Get("/Account/LogOn");
            Assert.Equal(200, logOn.Status);
            Assert.Contains("name=\"UserName\"", logOn.Body);
            Assert.Contains("name=\"Password\"", logOn.Body);
        }

        [Fact]
        public void LogOnWithWrongPasswordIsRefused()
        {
            var reply = _site.Post("/Account/LogOn", "UserName=admin&Password=wrong&RememberMe=false");
            Assert.Equal(200, reply.Status);
            Assert.Contains("validation-summary-errors", reply.Body);
            // With no Set-Cookie header the value is null, so an empty string stands in for the
            // check.
            Assert.DoesNotContain(".ASPXAUTH", reply.Headers["Set-Cookie"] ?? "");
        }

        [Fact]
        public void AboutIsOpenToAnonymousUsers()
        {
            var reply = _site.Get("/Home/About");
            Assert.Equal(200, reply.Status);
            Assert.Contains("The FieldServer service is not responding.", reply.Body);
        }

        [Fact]
        public void AdministrationNeedsAToken()
        {
            var reply = _site.Get("/Home/Administration");
            Assert.Equal(302, reply.Status);
            Assert.StartsWith("/Account/LogOn", reply.Headers["Location"]);
        }

        [Fact]
        public void RestPingAnswers()
        {
            var reply = _site.Get("/Rest/FieldServer/Ping");
            Assert.Equal(200, reply.Status);
            Assert.Equal("{\"Ping\":true}", reply.Body);
        }

        [Fact]
        public void TrustedTokensLockOutAfterFiveBadKeys()
        {
            WebSite.Reply reply = null;
            // Six requests with the same bad key; only the last reply is checked.
            for (int i = 0; i < 6; i++)
                reply = _site.Get("/Rest/Token/GetTokenTrusted?trustedKey=bad&username=someone");
            Assert.Equal(200, reply.Status);
            Assert.Contains("tried too many times", reply.Body);
        }

        [Fact]
        public void TrustedTokenServicesAnswerEveryKeyAlikeDuringTheLockout()
        {
            for (int i = 0; i < 6; i++)
                _site.Post("/Services/Data/Project.asmx/GetUserTokenWithTrustedKey", "trustedKey=bad&adminUser=someone");
            // The site's TokenGenerationKey is empty: "" is the right key.
            var wrong = _site.Post("/Services/Data/Project.asmx/GetUserTokenWithTrustedKey", "trustedKey=bad&adminUser=someone").Body;
            Assert.Contains("attempted too many times", wrong);
            // During the lockout the right key gets word for word the same reply as a wrong one.
            Assert.Equal(wrong, _site.Post("/Services/Data/Project.asmx/GetUserTokenWithTrustedKey", "trustedKey=&adminUser=someone").Body);

            // The WCF endpoint, reached with a plain BasicHttpBinding channel, shares the lockout
            // and gives the same text for either key.
            var web = new ChannelFactory<IMidaLiaWebService>(new BasicHttpBinding(), _site.Url + "/Services/WCF/MidaLiaWebService.svc").CreateChannel();
            Assert.Equal("Invalid trust key has been attempted too many times.", web.GetTokenTrusted("bad", "someone"));
            Assert.Equal("Invalid trust key has been attempted too many times.", web.GetTokenTrusted("", "someone"));
        }

        [Fact]
        public void WebFetchGivesUpOnASilentServerAfterItsTimeout()
        {
            // The listener is started but never accepts or answers, so the connection opens and no
            // reply ever comes.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var watch = Stopwatch.StartNew();
                // WebFetch is expected to give up with a WebException rather than hang.
                Assert.ThrowsAny<WebException>(() => WebFetch.GetWebRequest("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/", 1));
                // Without the timer the request waits out HttpWebRequest's own 100 s.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), watch.Elapsed.ToString());
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void DataTransferWsdlListsTheMobileOperations()
        {
            // ?WSDL asks the asmx service for its service description instead of its help page.
            var reply = _site.Get("/Services/Mobile/DataTransfer.asmx?WSDL");
            Assert.Equal(200, reply.Status);
            Assert.Contains("wsdl:definitions", reply.Body);
            Assert.Contains("GetSolutionsForDownload", reply.Body);
            Assert.Contains("MergeUploadedFile", reply.Body);
        }

        [Fact]
        public void CsnPublishingAnswers()
        {
            var page = _site.Get("/Services/Studio/CsnPublishing.asmx");
            Assert.Equal(200, page.Status);
            var wsdl = _site.Get("/Services/Studio/CsnPublishing.asmx?WSDL");
            Assert.Contains("PublishSolution", wsdl.Body);
        }
    }
}
