/*
 * Serves files over HTTP on loopback for download tests. The constructor builds the expected Basic
 * authorization value when a login is given, finds a free port by briefly binding a TcpListener to
 * port 0, starts an HttpListener there and runs the serving loop in the background. Each request
 * is answered with 401, 404 or the file's bytes. Dispose closes the listener, which ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Platform.Tests.Update
{
    /// <summary>
    /// Test stand-in for the update server: serves a folder's files over HTTP on a free loopback
    /// port and, when given a login, answers requests without it with a Basic challenge.
    /// </summary>
    internal sealed class LoopbackFileServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string rootFolder;
        private readonly string expectedAuthorization;

        public LoopbackFileServer(string rootFolder, string login = null, string password = null)
        {
            this.rootFolder = rootFolder;
            // For login u and password p the value is "Basic " plus the base64 of the UTF-8 bytes
            // of "u:p", which is "Basic dTpw". With no login it stays null and every request is
            // served.
            this.expectedAuthorization = login == null
                ? null
                : "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));

            // Port 0 makes the system choose a free port. The probe is stopped right away so the
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            this.BaseUrl = $"http://127.0.0.1:{port}/";
            this.listener.Prefixes.Add(this.BaseUrl);
            this.listener.Start();
            // The loop is not awaited; it runs until the listener is closed.
            Task.Run(this.ServeAsync);
        }

        public string BaseUrl { get; }

        public int ChallengesSent { get; private set; }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task ServeAsync()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // GetContextAsync throws once Dispose closes the listener, and that exception
                    // is what ends the loop.
                    return;
                }

                // Disposing the response sends it, so the continue statements below still complete
                // each request with its status.
                using (var response = context.Response)
                {
                    // An exact string comparison: a missing header reads as null, which never
                    // equals the expected value, so an unauthenticated request is always
                    // challenged.
                    if (this.expectedAuthorization != null && context.Request.Headers["Authorization"] != this.expectedAuthorization)
                    {
                        // Counts 401 answers so a test can prove a challenge was actually sent.
                        this.ChallengesSent++;
                        response.StatusCode = 401;
                        response.AddHeader("WWW-Authenticate", "Basic realm=\"updates\"");
                        continue;
                    }

                    // For /files/sub/b.txt the leading slash is trimmed, escapes such as %20 are
                    // decoded, and the result is joined to the root folder.
                    var path = Path.Combine(this.rootFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
                    if (!File.Exists(path))
                    {
                        response.StatusCode = 404;
                        continue;
                    }

                    var bytes = File.ReadAllBytes(path);
                    // The length is set before writing the body, so the response is sent with a
                    // Content-Length header.
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
