// Stand-in for the chat server: its network side. Kestrel on loopback: web socket connections on any
// path, and the upload endpoint (multipart form data: the file under "data", the token under "token").

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ChatServer
{
    /// <summary>
    /// The chat server stand-in, startable in-process: <c>new ChatServerHost(chatFile, 0)</c> listens on
    /// a free loopback port (see <see cref="Port"/>) until disposed.
    /// </summary>
    public sealed class ChatServerHost : IDisposable
    {
        #region Constants

        public const string UploadPath = "/api/service/upload";

        #endregion

        #region Fields

        private readonly ChatServerCore _core;
        private readonly WebApplication _app;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the users and rooms and starts listening on 127.0.0.1 at the port (0 for a free one).
        /// </summary>
        public ChatServerHost(string chatFile, int port)
        {
            _core = new ChatServerCore(ChatFile.Load(chatFile));

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            _app = builder.Build();
            _app.UseWebSockets();
            _app.Run(Serve);
            _app.StartAsync().GetAwaiter().GetResult();

            var address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Port = new Uri(address).Port;
        }

        #endregion

        #region Properties

        public int Port { get; }

        public string ConnectionString => $"ws://127.0.0.1:{Port}/";

        public string UploadUrl => $"http://127.0.0.1:{Port}{UploadPath}";

        /// <summary>
        /// Cancelled when the host is told to stop (Ctrl+C, SIGTERM) or disposed.
        /// </summary>
        public CancellationToken Stopping => _app.Lifetime.ApplicationStopping;

        #endregion

        #region Requests

        private async Task Serve(HttpContext context)
        {
            if (context.WebSockets.IsWebSocketRequest)
            {
                await ServeSocket(context);
                return;
            }

            if (HttpMethods.IsPost(context.Request.Method) && context.Request.Path == UploadPath)
            {
                await Upload(context);
                return;
            }

            context.Response.StatusCode = StatusCodes.Status404NotFound;
        }

        /// <summary>
        /// 400 without a file, 401 when no connection holds the token, else the stored file's
        /// description.
        /// </summary>
        private async Task Upload(HttpContext context)
        {
            var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
            var file = form?.Files["data"];
            if (file == null)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }

            var content = new MemoryStream();
            await file.CopyToAsync(content);
            var stored = _core.Upload(form["token"], file.FileName, content.ToArray());
            if (stored == null)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(stored));
        }

        /// <summary>
        /// One connection: frames in to the core, frames out through a queue in the order the core made
        /// them; the queue's end (client gone or kicked) closes the socket.
        /// </summary>
        private async Task ServeSocket(HttpContext context)
        {
            using (var socket = await context.WebSockets.AcceptWebSocketAsync())
            {
                var outgoing = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });
                var session = new ChatSession(frame => outgoing.Writer.TryWrite(frame), () => outgoing.Writer.TryComplete());
                var writer = Write(socket, outgoing.Reader);
                _core.Connect(session);
                try
                {
                    await Read(socket, session);
                }
                catch (Exception exception) when (exception is WebSocketException || exception is OperationCanceledException || exception is IOException)
                {
                    // The client went away.
                }
                finally
                {
                    outgoing.Writer.TryComplete();
                    _core.Disconnect(session);
                }

                await writer;
            }
        }

        private async Task Read(WebSocket socket, ChatSession session)
        {
            var buffer = new byte[16 * 1024];
            var text = new MemoryStream();
            while (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseSent)
            {
                // Stopping the server ends the connections still open.
                var result = await socket.ReceiveAsync(buffer, Stopping);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return;
                }

                text.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    _core.Receive(session, Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length));
                    text.SetLength(0);
                }
            }
        }

        private static async Task Write(WebSocket socket, ChannelReader<string> outgoing)
        {
            try
            {
                await foreach (var frame in outgoing.ReadAllAsync())
                {
                    await socket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None);
                }

                if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                }
            }
            catch (Exception exception) when (exception is WebSocketException || exception is IOException || exception is ObjectDisposedException)
            {
                // The client went away.
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }

        #endregion
    }
}
