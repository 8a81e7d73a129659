// Stands in for IIS: serves a web root over HttpListener, static files itself and ASP.NET requests
// through System.Web.Hosting.ApplicationHost (Mono's System.Web).
// Usage: mono WebHost.exe --root <dir> --port <n> [--address 127.0.0.1]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    [Serializable]
    public class Request
    {
        public string Method, RawUrl, FilePath, PathInfo, Query, Protocol, RemoteAddress, LocalAddress;
        public int RemotePort, LocalPort;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    [Serializable]
    public class Response
    {
        public int Status = 200;
        public string StatusText = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Lives in the application's AppDomain and runs one request at a time per call.</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public Response Process(Request request)
        {
            var wr = new WorkerRequest(request);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            wr.Result.Body = wr.Output.ToArray();
            if (wr.Result.Headers.RemoveAll(h => h[0] == "Transfer-Encoding") > 0) wr.Result.Body = Unchunk(wr.Result.Body);
            return wr.Result;
        }

        /// <summary>System.Web chunks what it streams on HTTP/1.1; HttpListener chunks again itself.</summary>
        static byte[] Unchunk(byte[] body)
        {
            var result = new MemoryStream();
            for (int at = 0; at < body.Length;)
            {
                int end = Array.IndexOf(body, (byte)'\n', at);
                string line = Encoding.ASCII.GetString(body, at, end - at).Trim();
                if (line == "") { at = end + 1; continue; }
                int size = Convert.ToInt32(line, 16);
                if (size == 0) break;
                result.Write(body, end + 1, size);
                at = end + 1 + size + 2;
            }
            return result.ToArray();
        }
    }

    public class WorkerRequest : SimpleWorkerRequest
    {
        readonly Request req;
        public readonly Response Result = new Response();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(Request req) : base(req.FilePath.TrimStart('/'), req.Query, TextWriter.Null) { this.req = req; }

        public override string GetHttpVerbName() { return req.Method; }
        public override string GetHttpVersion() { return req.Protocol; }
        public override string GetUriPath() { return req.FilePath + req.PathInfo; }
        public override string GetFilePath() { return req.FilePath; }
        public override string GetPathInfo() { return req.PathInfo; }
        public override string GetRawUrl() { return req.RawUrl; }
        public override string GetQueryString() { return req.Query; }
        public override byte[] GetQueryStringRawBytes() { return Encoding.UTF8.GetBytes(req.Query); }
        public override string GetFilePathTranslated() { return MapPath(req.FilePath); }
        public override string GetRemoteAddress() { return req.RemoteAddress; }
        public override int GetRemotePort() { return req.RemotePort; }
        public override string GetLocalAddress() { return req.LocalAddress; }
        public override int GetLocalPort() { return req.LocalPort; }
        public override string GetServerName()
        {
            string host = Header("Host");
            return string.IsNullOrEmpty(host) ? req.LocalAddress : host.Split(':')[0];
        }

        public override string GetServerVariable(string name)
        {
            switch (name)
            {
                case "REMOTE_ADDR": case "REMOTE_HOST": return req.RemoteAddress;
                case "SERVER_PROTOCOL": return req.Protocol;
                default: return base.GetServerVariable(name);
            }
        }

        string Header(string name)
        {
            foreach (var h in req.Headers)
                if (string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)) return h[1];
            return null;
        }

        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }

        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var h in req.Headers)
                if (GetKnownRequestHeaderIndex(h[0]) < 0) list.Add(h);
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return req.Body; }
        public override int GetPreloadedEntityBodyLength() { return req.Body.Length; }
        public override int GetTotalEntityBodyLength() { return req.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Result.Status = statusCode;
            Result.StatusText = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { Result.Headers.Add(new[] { name, value }); }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename))
            {
                if (length < 0) length = f.Length - offset;
                f.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length];
                int n = 0, read;
                while (n < length && (read = f.Read(buffer, n, (int)length - n)) > 0) n += read;
                Output.Write(buffer, 0, n);
            }
        }

        /// <summary>
        /// Writing a response from a file handle throws here. IIS sends the file's contents.
        /// </summary>
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { throw new NotSupportedException(); }
        /// <summary>
        /// Flushing sends nothing to the client here. All output stays in Output until
        /// EndOfRequest, and Serve writes it in one piece. IIS sends flushed output to the client
        /// straight away.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }

    public static class Program
    {
        static readonly string[] AspNetExtensions = { ".aspx", ".ashx", ".asmx", ".axd", ".svc", ".asax", ".ascx", ".master", ".config",
            ".cs", ".vb", ".csproj", ".resx", ".resources", ".sitemap", ".skin", ".browser", ".dll", ".exe", ".pdb" };
        static readonly string[] Refused = { "bin", "app_code", "app_data", "app_globalresources", "app_localresources", "app_browsers", "obj" };
        static readonly object hostLock = new object();
        static Host host;
        static string root;

        public static int Main(string[] args)
        {
            string address = "127.0.0.1", port = "8080";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--root") root = args[i + 1];
                else if (args[i] == "--port") port = args[i + 1];
                else if (args[i] == "--address") address = args[i + 1];
            }
            if (root == null) { Console.Error.WriteLine("usage: WebHost.exe --root <dir> --port <n> [--address 127.0.0.1]"); return 2; }
            // System.Web compiles pages under Path.GetTempPath(), in a folder named after the web root;
            // each instance, one per port, gets a temporary folder of its own. TMPDIR is set before the first
            // file call, which is when the runtime reads it.
            string temp = Path.Combine(Environment.GetEnvironmentVariable("TMPDIR") ?? "/tmp", "webhost-" + port);
            Environment.SetEnvironmentVariable("TMPDIR", temp);
            Directory.CreateDirectory(temp);
            root = Path.GetFullPath(root).TrimEnd('/');
            // The application's AppDomain loads Host from its bin folder.
            string self = typeof(Program).Assembly.Location, bin = Path.Combine(root, "bin"), copy = Path.Combine(bin, Path.GetFileName(self));
            Directory.CreateDirectory(bin);
            if (!File.Exists(copy) || !File.ReadAllBytes(copy).SequenceEqual(File.ReadAllBytes(self))) File.Copy(self, copy, true);
            GetHost();
            var listener = new HttpListener();
            string prefix = "http://" + address + ":" + port + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static Host GetHost(Host dead = null)
        {
            lock (hostLock)
            {
                if (host == null || host == dead) host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
                return host;
            }
        }

        static void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                Response result = Handle(context.Request);
                response.StatusCode = result.Status;
                response.StatusDescription = result.StatusText ?? "";
                foreach (var h in result.Headers)
                {
                    switch (h[0].ToLowerInvariant())
                    {
                        case "content-length": case "transfer-encoding": case "connection": case "keep-alive": case "server": case "date": break;
                        case "content-type": response.ContentType = h[1]; break;
                        case "location": response.RedirectLocation = h[1]; break;
                        default: response.Headers.Add(h[0], h[1]); break;
                    }
                }
                response.ContentLength64 = result.Body.Length;
                if (context.Request.HttpMethod != "HEAD") response.OutputStream.Write(result.Body, 0, result.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { response.StatusCode = 500; } catch { }
            }
            finally
            {
                try { response.Close(); } catch { }
            }
        }

        static Response Handle(HttpListenerRequest r)
        {
            string raw = r.RawUrl, query = "";
            int q = raw.IndexOf('?');
            string path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
            if (q >= 0) query = raw.Substring(q + 1);
            string[] segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (path.Contains("..") || (segments.Length > 0 && Array.IndexOf(Refused, segments[0].ToLowerInvariant()) >= 0))
                return Text(404, "Not Found");
            // Split path info after the first segment with an ASP.NET extension.
            string filePath = path, pathInfo = "";
            for (int i = 0, at = 0; i < segments.Length; i++)
            {
                at = path.IndexOf(segments[i], at) + segments[i].Length;
                if (Array.IndexOf(AspNetExtensions, Path.GetExtension(segments[i]).ToLowerInvariant()) >= 0)
                {
                    filePath = path.Substring(0, at);
                    pathInfo = path.Substring(at);
                    break;
                }
            }
            string physical = root + filePath;
            if (Directory.Exists(physical))
            {
                if (!path.EndsWith("/"))
                {
                    var moved = Text(301, "Moved Permanently");
                    moved.Headers.Add(new[] { "Location", path + "/" + (q < 0 ? "" : "?" + query) });
                    return moved;
                }
                // Default.aspx is the only default document tried here. IIS by default also tries
                // names such as Default.htm and index.html.
                if (File.Exists(physical + "Default.aspx")) filePath += "Default.aspx";
            }
            else if (File.Exists(physical) && Array.IndexOf(AspNetExtensions, Path.GetExtension(physical).ToLowerInvariant()) < 0)
            {
                // A static file is sent whole, with only a Content-Type header. The IIS static
                // file handler also sends ETag and Last-Modified headers and answers Range
                // requests.
                var file = new Response { Body = File.ReadAllBytes(physical) };
                file.Headers.Add(new[] { "Content-Type", MimeMapping.GetMimeMapping(physical) });
                return file;
            }
            var request = new Request
            {
                Method = r.HttpMethod, RawUrl = raw, FilePath = filePath, PathInfo = pathInfo, Query = query,
                Protocol = "HTTP/" + r.ProtocolVersion, RemoteAddress = r.RemoteEndPoint.Address.ToString(), RemotePort = r.RemoteEndPoint.Port,
                LocalAddress = r.LocalEndPoint.Address.ToString(), LocalPort = r.LocalEndPoint.Port
            };
            foreach (string name in r.Headers.AllKeys)
                request.Headers.Add(new[] { name, r.Headers[name] });
            var body = new MemoryStream();
            if (r.HasEntityBody) r.InputStream.CopyTo(body);
            request.Body = body.ToArray();
            Host h = GetHost();
            try { return h.Process(request); }
            catch (AppDomainUnloadedException) { return GetHost(h).Process(request); }
        }

        static Response Text(int status, string text)
        {
            var result = new Response { Status = status, StatusText = text, Body = Encoding.UTF8.GetBytes(text) };
            result.Headers.Add(new[] { "Content-Type", "text/plain; charset=utf-8" });
            return result;
        }
    }
}
