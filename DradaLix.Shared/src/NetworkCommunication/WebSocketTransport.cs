using System;
using System.IO;
using System.Net.WebSockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Shared.Enums;
using DradaLix.Shared.Logger;

namespace DradaLix.NetworkCommunication
{
    /// <summary>
    /// A WebSocket connection that carries the JSON packets of every channel as text messages.
    /// The scheme follows the connection protocol: WebSocketSsl connects with wss (the server's
    /// certificate is checked against the machine's trust store), every other protocol with ws.
    /// </summary>
    public sealed class WebSocketTransport : ITransport
    {
        #region Constants

        /// <summary>
        /// The path the server's WebSocket endpoint listens on.
        /// </summary>
        public const string ServicePath = "/";

        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(15);

        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(5);

        #endregion

        #region Fields

        private readonly object _sync = new object();

        private readonly object _sendSync = new object();

        private ClientWebSocket _webSocket;

        #endregion

        #region Constructors

        public WebSocketTransport(ConnectionProtocol protocol, PacketCodec codec)
        {
            Protocol = protocol;
            Codec = codec ?? throw new ArgumentNullException(nameof(codec));
        }

        #endregion

        #region Properties

        public ConnectionProtocol Protocol { get; }

        public PacketCodec Codec { get; }

        public bool IsConnected => _webSocket?.State == WebSocketState.Open;

        private Subject<Packet> OnPacketReceivedSubject { get; } = new Subject<Packet>();

        public IObservable<Packet> OnPacketReceived => OnPacketReceivedSubject.AsObservable();

        private Subject<Exception> OnErrorSubject { get; } = new Subject<Exception>();

        public IObservable<Exception> OnError => OnErrorSubject.AsObservable();

        private Subject<bool> OnConnectionChangedSubject { get; } = new Subject<bool>();

        public IObservable<bool> OnConnectionChanged => OnConnectionChangedSubject.AsObservable();

        #endregion

        #region Methods

        public static string GetScheme(ConnectionProtocol protocol)
        {
            return protocol == ConnectionProtocol.WebSocketSsl ? "wss" : "ws";
        }

        public void Connect(string host, int port)
        {
            var url = $"{GetScheme(Protocol)}://{host}:{port}{ServicePath}";
            var webSocket = new ClientWebSocket();
            lock (_sync)
            {
                CloseSocket();

                try
                {
                    using (var timeout = new CancellationTokenSource(ConnectTimeout))
                    {
                        webSocket.ConnectAsync(new Uri(url), timeout.Token).GetAwaiter().GetResult();
                    }
                }
                catch (Exception exception) when (exception is WebSocketException || exception is OperationCanceledException)
                {
                    webSocket.Dispose();
                    throw new IOException($"Cannot connect to {url}: {exception.GetBaseException().Message}", exception);
                }

                _webSocket = webSocket;
            }

            OnConnectionChangedSubject.OnNext(true);
            Task.Run(() => ReceiveLoop(webSocket));
        }

        public void Disconnect()
        {
            lock (_sync)
            {
                CloseSocket();
            }
        }

        public void Send(byte channel, BaseMessage message)
        {
            var webSocket = _webSocket;
            if (webSocket == null || webSocket.State != WebSocketState.Open)
            {
                throw new InvalidOperationException("The transport is not connected.");
            }

            var bytes = Encoding.UTF8.GetBytes(Codec.Encode(channel, message));

            // A WebSocket takes one send at a time.
            lock (_sendSync)
            {
                webSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)
                    .GetAwaiter().GetResult();
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>
        /// Starts the close handshake without waiting for it, since a caller on the receiving
        /// thread (a handler of a packet) would wait for itself; the socket is dropped if the
        /// server does not answer in time.
        /// </summary>
        private void CloseSocket()
        {
            var webSocket = _webSocket;
            _webSocket = null;
            if (webSocket == null)
            {
                return;
            }

            if (webSocket.State == WebSocketState.Open)
            {
                webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None)
                    .ContinueWith(_ => Task.Delay(CloseTimeout).ContinueWith(__ => webSocket.Abort()));
            }
            else
            {
                webSocket.Abort();
            }
        }

        private async Task ReceiveLoop(ClientWebSocket webSocket)
        {
            var buffer = new byte[8192];
            var text = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }

                    text.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }

                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        ProcessText(Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length));
                    }

                    text.SetLength(0);
                }
            }
            catch (Exception exception) when (exception is WebSocketException || exception is ObjectDisposedException || exception is OperationCanceledException)
            {
                // The connection dropped or was aborted; reported as a close below.
            }
            finally
            {
                webSocket.Dispose();
                ProcessClose(webSocket);
            }
        }

        /// <summary>
        /// A message that does not decode is dropped and reported; the connection stays open. A
        /// handler's failure is caught where the session routes the packet.
        /// </summary>
        private void ProcessText(string text)
        {
            Packet packet;
            try
            {
                packet = Codec.Decode(text);
            }
            catch (InvalidDataException exception)
            {
                Log.Error("Dropped a packet", exception);
                OnErrorSubject.OnNext(exception);
                return;
            }

            OnPacketReceivedSubject.OnNext(packet);
        }

        /// <summary>
        /// Reports the close of the current connection, or of the one Disconnect just closed; the
        /// close of a connection replaced by a newer one is not reported.
        /// </summary>
        private void ProcessClose(ClientWebSocket webSocket)
        {
            lock (_sync)
            {
                if (_webSocket != null && _webSocket != webSocket)
                {
                    return;
                }

                if (_webSocket == webSocket)
                {
                    _webSocket = null;
                }
            }

            OnConnectionChangedSubject.OnNext(false);
        }

        #endregion
    }
}
