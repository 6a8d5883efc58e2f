// Stand-in for xsp4 (Debian's mono-xsp4 4.2), which does not start under Mono 6.8 on these
// machines: its server classes need Mono.Security TLS types that Mono 6 no longer has. This one
// takes the same --port, --address and --root options and serves the web folder over plain HTTP
// through ASP.NET's own hosting (System.Web.Hosting), one request at a time per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace Mono.WebServer.XSP
{
    public static class Server
    {
        public static int Main(string[] args)
        {
            int port = 8080; string address = "0.0.0.0"; string root = ".";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--address": address = args[++i]; break;
                    case "--root": root = args[++i]; break;
                    // This option is accepted and ignored. Real xsp4 uses it so that pressing
                    // Enter does not stop the server. This server never reads the console and runs
                    // until the process is killed.
                    case "--nonstop": break;
                    // Options that real xsp4 accepts but this server does not, such as
                    // --applications, end here with a message on standard error and exit code 1.
                    default: Console.Error.WriteLine("Unknown option " + args[i]); return 1;
                }
            }
            root = Path.GetFullPath(root);
            // ASP.NET loads the host class in the application's own domain, from its bin folder.
            var bin = Path.Combine(root, "bin");
            var self = typeof(Server).Assembly.Location;
            var copy = Path.Combine(bin, Path.GetFileName(self));
            if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
                File.Copy(self, copy, true);

            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", address == "0.0.0.0" ? "+" : address, port));
            listener.Start();
            Console.WriteLine("Listening on address: {0}\nRoot directory: {1}\nListening on port: {2}", address, root, port);
            while (true)
            {
                var context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(ref host, root, context));
            }
        }

        private static void Serve(ref Host host, string root, HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                byte[] body;
                using (var ms = new MemoryStream()) { request.InputStream.CopyTo(ms); body = ms.ToArray(); }
                var headers = new List<string>();
                foreach (string key in request.Headers.AllKeys) { headers.Add(key); headers.Add(request.Headers[key]); }
                Reply reply;
                try
                {
                    reply = host.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                        request.ProtocolVersion.ToString(), headers.ToArray(), body, request.RemoteEndPoint.Address.ToString(), request.LocalEndPoint.Port);
                }
                catch (AppDomainUnloadedException)
                {
                    // The application restarted (e.g. web.config or bin changed): start it again.
                    host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
                    reply = host.Process(request.HttpMethod, request.Url.AbsolutePath, request.Url.Query.TrimStart('?'),
                        request.ProtocolVersion.ToString(), headers.ToArray(), body, request.RemoteEndPoint.Address.ToString(), request.LocalEndPoint.Port);
                }
                var response = context.Response;
                response.StatusCode = reply.Status;
                for (int i = 0; i + 1 < reply.Headers.Length; i += 2)
                {
                    var name = reply.Headers[i];
                    if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) || name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)) continue;
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) response.ContentType = reply.Headers[i + 1];
                    else if (name.Equals("Location", StringComparison.OrdinalIgnoreCase)) response.RedirectLocation = reply.Headers[i + 1];
                    else response.Headers.Add(name, reply.Headers[i + 1]);
                }
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { context.Response.StatusCode = 500; context.Response.Close(); } catch { }
            }
        }
    }

    [Serializable]
    public class Reply
    {
        public int Status = 200;
        public string[] Headers = new string[0];
        public byte[] Body = new byte[0];
    }

    /// <summary>Lives in the application's domain and runs each request through HttpRuntime.</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public Reply Process(string verb, string path, string query, string protocol, string[] headers, byte[] body, string remote, int port)
        {
            var wr = new WorkerRequest(verb, path, query, protocol, headers, body, remote, port);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            return wr.Reply();
        }
    }

    internal class WorkerRequest : SimpleWorkerRequest
    {
        private readonly string _verb, _path, _query, _protocol, _remote;
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly byte[] _body;
        private readonly int _port;
        private int _status = 200;
        private readonly List<string> _outHeaders = new List<string>();
        private readonly MemoryStream _out = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        public WorkerRequest(string verb, string path, string query, string protocol, string[] headers, byte[] body, string remote, int port)
            : base(path.TrimStart('/'), query, TextWriter.Null)
        {
            _verb = verb; _path = path; _query = query; _protocol = protocol; _body = body; _remote = remote; _port = port;
            for (int i = 0; i + 1 < headers.Length; i += 2) _headers[headers[i]] = headers[i + 1];
        }

        public Reply Reply() { return new Reply { Status = _status, Headers = _outHeaders.ToArray(), Body = _out.ToArray() }; }

        public override string GetHttpVerbName() { return _verb; }
        public override string GetHttpVersion() { return "HTTP/" + _protocol; }
        public override string GetUriPath() { return _path; }
        // The file part of the path and what follows it (e.g. /x/Service.asmx and /Method).
        public override string GetFilePath() { return _path.Substring(0, FileEnd()); }
        public override string GetPathInfo() { return _path.Substring(FileEnd()); }
        public override string GetFilePathTranslated() { return HttpRuntime.AppDomainAppPath + GetFilePath().TrimStart('/').Replace('/', Path.DirectorySeparatorChar); }
        private int FileEnd()
        {
            foreach (var ext in new[] { ".asmx/", ".ashx/", ".svc/", ".aspx/", ".axd/" })
            {
                int i = _path.IndexOf(ext, StringComparison.OrdinalIgnoreCase);
                if (i >= 0) return i + ext.Length - 1;
            }
            return _path.Length;
        }
        public override string GetRawUrl() { return string.IsNullOrEmpty(_query) ? _path : _path + "?" + _query; }
        public override string GetQueryString() { return _query; }
        public override string GetRemoteAddress() { return _remote; }
        public override int GetLocalPort() { return _port; }
        public override string GetServerName() { string h; return _headers.TryGetValue("Host", out h) ? h.Split(':')[0] : "localhost"; }
        public override string GetKnownRequestHeader(int index)
        {
            string v; return _headers.TryGetValue(GetKnownRequestHeaderName(index), out v) ? v : null;
        }
        public override string GetUnknownRequestHeader(string name) { string v; return _headers.TryGetValue(name, out v) ? v : null; }
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var pair in _headers)
                if (GetKnownRequestHeaderIndex(pair.Key) < 0) list.Add(new[] { pair.Key, pair.Value });
            return list.ToArray();
        }
        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override int GetPreloadedEntityBodyLength() { return _body.Length; }
        public override int GetTotalEntityBodyLength() { return _body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override void SendStatus(int statusCode, string statusDescription) { _status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { _outHeaders.Add(GetKnownResponseHeaderName(index)); _outHeaders.Add(value); }
        public override void SendUnknownResponseHeader(string name, string value) { _outHeaders.Add(name); _outHeaders.Add(value); }
        public override void SendResponseFromMemory(byte[] data, int length) { _out.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename)) { f.Seek(offset, SeekOrigin.Begin); var b = new byte[length < 0 ? f.Length - offset : length]; int n = f.Read(b, 0, b.Length); _out.Write(b, 0, n); }
        }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
