namespace DradaLix.NetworkCommunication
{
    using System;
    using System.IO;
    using System.Net.Security;
    using System.Security.Authentication;
    using System.Threading.Tasks;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using DradaLix.Interfaces;
    using DradaLix.NetworkCommunication.Interfaces;
    using DradaLix.NetworkCommunication.Messages;
    using DradaLix.Shared.Enums;
    using DradaLix.Shared.Logger;
    using WebSocketSharp;

    /// <summary>
    /// A WebSocket connection that carries the JSON packets of every channel as text frames. The
    /// scheme follows the connection protocol: WebSocketSsl connects with wss (the server's
    /// certificate is checked), every other protocol with ws.
    /// </summary>
    public sealed class WebSocketTransport : ITransport
    {
        #region Constants

        /// <summary>
        /// The path the server's WebSocket service listens on.
        /// </summary>
        public const string ServicePath = "/";

        #endregion

        #region Fields

        private readonly object _sync = new object();

        private WebSocket _webSocket;

        private string _lastError;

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

        public bool IsConnected
        {
            get
            {
                var webSocket = _webSocket;
                return webSocket != null && webSocket.ReadyState == WebSocketState.Open;
            }
        }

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
            lock (_sync)
            {
                CloseSocket();

                var url = $"{GetScheme(Protocol)}://{host}:{port}{ServicePath}";
                var webSocket = new WebSocket(url);
                if (Protocol == ConnectionProtocol.WebSocketSsl)
                {
                    // websocket-sharp accepts any certificate and asks for SSL 3 unless told
                    // otherwise; None lets the system pick the TLS version.
                    webSocket.SslConfiguration.EnabledSslProtocols = SslProtocols.None;
                    webSocket.SslConfiguration.ServerCertificateValidationCallback =
                        (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
                }

                webSocket.OnMessage += (sender, e) => ProcessFrame(e);
                webSocket.OnError += (sender, e) => _lastError = e.Message;
                webSocket.OnClose += (sender, e) => ProcessClose(webSocket);

                _lastError = null;
                _webSocket = webSocket;
                webSocket.Connect();

                if (webSocket.ReadyState != WebSocketState.Open)
                {
                    _webSocket = null;
                    throw new IOException($"Cannot connect to {url}: {_lastError ?? "the connection was refused"}.");
                }
            }

            OnConnectionChangedSubject.OnNext(true);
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
            if (webSocket == null || webSocket.ReadyState != WebSocketState.Open)
            {
                throw new InvalidOperationException("The transport is not connected.");
            }

            webSocket.Send(Codec.Encode(channel, message));
        }

        public void Dispose()
        {
            Disconnect();
        }

        private void CloseSocket()
        {
            var webSocket = _webSocket;
            _webSocket = null;
            if (webSocket != null && webSocket.ReadyState == WebSocketState.Open)
            {
                // Closing waits for the server's answer, which a caller on the receiving thread
                // (a handler of a packet) would block; websocket-sharp's CloseAsync relies on
                // delegate BeginInvoke, which .NET does not support.
                Task.Run(() => webSocket.Close());
            }
        }

        /// <summary>
        /// A frame that does not decode is dropped and reported; the connection stays open.
        /// </summary>
        private void ProcessFrame(MessageEventArgs e)
        {
            if (!e.IsText)
            {
                return;
            }

            Packet packet;
            try
            {
                packet = Codec.Decode(e.Data);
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
        /// Reports the close of the connection that is current, or of the one Disconnect just
        /// closed; a socket that never opened reports nothing.
        /// </summary>
        private void ProcessClose(WebSocket webSocket)
        {
            if (_webSocket == null || _webSocket == webSocket)
            {
                OnConnectionChangedSubject.OnNext(false);
            }
        }

        #endregion
    }
}
