/*
 * Runs a loopback HTTP server for the client tests. It binds a free port and accepts requests on a
 * background thread, answering each one on the thread pool from the files of the feed folder. In
 * XML files it swaps the fixed feed address for its own base URL. Each request is recorded as
 * "METHOD path" for Requests to count; the package can be made to answer 404 or to arrive slowly.
 * Dispose closes the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmartUpdate.Tests.Support
{
    /// <summary>
    /// Serves the example feed on 127.0.0.1 with its URLs pointed at this server; like
    /// python3 -m http.server it ignores Range and answers 200 with the whole file.
    /// </summary>
    internal sealed class FeedServer : IDisposable
    {
        /// <summary>
        /// Also names the temporary copy of the package that Client deletes.
        /// </summary>
        public const string PackageName = "PatchFile_1.1.0.zip";
        private static readonly string feedFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed");
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> requests = new List<string>();

        public FeedServer()
        {
            // HttpListener prefixes must end with a slash.
            BaseUrl = string.Format("http://127.0.0.1:{0}/", FreePort());
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            // Background, so an undisposed server does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }

        /// <summary>
        /// When set, packages are sent in 4 KB pieces with this pause between them.
        /// </summary>
        public int PackageDelayMs { get; set; }

        /// <summary>
        /// When true, only the package answers 404; the XML files are still served.
        /// </summary>
        public bool PackageMissing { get; set; }

        public static byte[] Package
        {
            get { return File.ReadAllBytes(Path.Combine(feedFolder, PackageName)); }
        }

        public static string ClosedUrl
        {
            // A port that was free a moment ago and has no listener, so requests to it fail to
            // connect.
            get { return string.Format("http://127.0.0.1:{0}/", FreePort()); }
        }

        public int Requests(string method, string path)
        {
            lock (requests)
            {
                // Paths are stored without their leading slash, e.g. Requests("GET", "patch.xml").
                return requests.FindAll(r => r == method + " " + path).Count;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose; the probe stops at once so HttpListener can bind that
            // port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext throws once Close is called, which ends this loop.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // Each request gets its own pool thread, so a slowed package does not block the
                // XML requests.
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // AbsolutePath excludes the query, so "whatsnew/en.xml?pid=..." maps to a file under
            // the feed folder.
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            lock (requests)
            {
                requests.Add(context.Request.HttpMethod + " " + path);
            }
            string file = Path.Combine(feedFolder, path);
            try
            {
                if (!File.Exists(file) || (PackageMissing && path == PackageName))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                byte[] body = File.ReadAllBytes(file);
                if (file.EndsWith(".xml"))
                {
                    // The rewrite can change the body's length, so the length header is set only
                    // afterwards.
                    body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("http://127.0.0.1:8000/", BaseUrl));
                }
                context.Response.ContentLength64 = body.Length;
                if (context.Request.HttpMethod == "HEAD")
                {
                    return;
                }
                // For example, a 10000-byte package with a delay is sent as 4096, 4096 and 1808
                // bytes; otherwise it goes out in one write.
                int piece = path.EndsWith(".zip") && PackageDelayMs > 0 ? 4096 : body.Length;
                for (int sent = 0; sent < body.Length; sent += piece)
                {
                    context.Response.OutputStream.Write(body, sent, Math.Min(piece, body.Length - sent));
                    context.Response.OutputStream.Flush();
                    // Pauses only when the body is split, including after the last piece.
                    Thread.Sleep(piece < body.Length ? PackageDelayMs : 0);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    // Close also sends the 404 and HEAD answers, which leave through this finally;
                    // errors from a client that hung up are ignored.
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
