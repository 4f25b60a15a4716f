/*
 * Runs a WebSocket server for one client on loopback for the tests. The constructor picks a free
 * port, starts an HttpListener on it and launches Serve in the background. Serve accepts the first
 * request as a WebSocket and completes _connection with it. It then joins the frames of each text
 * message, decodes the whole message with the shared Codec, queues the packet in Received and
 * passes it to the optional callback. Send blocks until a client has connected. Dispose aborts the
 * socket and closes the listener, which ends Serve through the exceptions it catches.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DradaLix.Framework;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Utilities.PackageRegistration;

namespace Platform.Tests.Framework
{
    /// <summary>
    /// A WebSocket server on a free loopback port for one client: it decodes every packet it
    /// receives with the framework's codec and lets the test answer on any channel.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        #region Fields

        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Completed once by Serve with the accepted socket. Send waits on it and also locks on it.
        /// Dispose reads its result only after it has completed.
        /// </summary>
        private readonly TaskCompletionSource<WebSocket> _connection = new TaskCompletionSource<WebSocket>();

        #endregion

        #region Constructors

        /// <summary>
        /// The callback runs on Serve's background task after the packet is already in Received, so
        /// it can answer with Send.
        /// </summary>
        public LoopbackServer(Action<LoopbackServer, Packet> onPacket = null)
        {
            OnPacket = onPacket;
            Port = GetFreePort();
            // HttpListener requires each prefix to end in a slash.
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            // The task is never awaited, so Serve catches its own expected shutdown exceptions.
            Task.Run(Serve);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so every server instance shares one registry and codec, built from the packet
        /// types of the assembly that holds the session type.
        /// </summary>
        public static PacketCodec Codec { get; } = new PacketCodec(new PacketTypeRegistry(new[] { typeof(DradaLixSession).Assembly }));

        public int Port { get; }

        /// <summary>
        /// Holds packets in arrival order, so a test can block on Take or TryTake until the
        /// client's next packet arrives.
        /// </summary>
        public BlockingCollection<Packet> Received { get; } = new BlockingCollection<Packet>();

        private Action<LoopbackServer, Packet> OnPacket { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Encodes the message for the channel and sends it as one complete UTF-8 text frame,
        /// blocking until it is sent. Reading Result blocks until a client has connected. The lock
        /// keeps concurrent callers from overlapping sends, since a WebSocket allows only one
        /// outstanding send at a time.
        /// </summary>
        public void Send(byte channel, BaseMessage message)
        {
            var bytes = Encoding.UTF8.GetBytes(Codec.Encode(channel, message));
            lock (_connection)
            {
                _connection.Task.Result.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)
                    .GetAwaiter().GetResult();
            }
        }

        public void Dispose()
        {
            // Reading Result on an incomplete task would block, so only a socket that exists is
            // aborted.
            if (_connection.Task.IsCompleted)
            {
                _connection.Task.Result.Abort();
            }

            _listener.Close();
        }

        private static int GetFreePort()
        {
            // Port 0 makes the system choose an unused port, which is read back and released so
            // HttpListener can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private async Task Serve()
        {
            try
            {
                var context = await _listener.GetContextAsync();
                var webSocket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                _connection.SetResult(webSocket);

                // A message larger than the 64 KiB buffer arrives over several receives, with
                // EndOfMessage false on all but the last, so the stream gathers the pieces.
                var buffer = new byte[65536];
                var text = new MemoryStream();
                while (true)
                {
                    var result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // Answers the client's close handshake, then stops reading.
                        await webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        return;
                    }

                    text.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        var packet = Codec.Decode(Encoding.UTF8.GetString(text.ToArray()));
                        // Empties the stream for the next message and keeps its capacity.
                        text.SetLength(0);
                        Received.Add(packet);
                        OnPacket?.Invoke(this, packet);
                    }
                }
            }
            catch (Exception exception) when (exception is HttpListenerException || exception is WebSocketException || exception is ObjectDisposedException)
            {
                // The test closed the server.
            }
        }

        #endregion
    }
}
