// Stand-in for the trading server: its network side. A WebSocket server on loopback that speaks
// the DradaLix transport (one socket per session, every channel on it, JSON packets of the
// framework's PacketCodec), plain ws:// or, when the client opens with TLS, wss://.

using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.NetworkCommunication;
using DradaLix.Utilities.PackageRegistration;

namespace TradingServer
{
    /// <summary>
    /// The trading server stand-in, startable in-process: <c>new TradingServerHost(usersFile, 0)</c>
    /// listens on a free loopback port (see <see cref="Port"/>) until disposed.
    /// </summary>
    public sealed class TradingServerHost : IDisposable
    {
        #region Constants

        private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        /// <summary>The first byte of a TLS handshake record.</summary>
        private const byte TlsHandshake = 0x16;

        #endregion

        #region Fields

        private readonly TcpListener _listener;
        private readonly TradingServerCore _core;
        private readonly PacketCodec _codec = new PacketCodec(new PacketTypeRegistry(new[] { typeof(DradaLixSession).Assembly }));
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private static readonly Lazy<X509Certificate2> SharedCertificate = new Lazy<X509Certificate2>(LoadOrCreateCertificate);

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the users file and starts listening on 127.0.0.1 at the port (0 for a free one).
        /// Prices move every <paramref name="tickMilliseconds"/>.
        /// </summary>
        public TradingServerHost(string usersFile, int port, int tickMilliseconds = 1000)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            var endPoint = (IPEndPoint)_listener.LocalEndpoint;
            Port = endPoint.Port;
            _core = new TradingServerCore(ServerFile.Load(usersFile), endPoint.Address.ToString(), Port, TimeSpan.FromMilliseconds(tickMilliseconds));
            _ = AcceptLoop();
        }

        #endregion

        #region Properties

        public int Port { get; }

        /// <summary>Where the certificate of wss:// connections is kept (the .crt beside it is the one to trust).</summary>
        /// <summary>
        /// Gets the certificate the stand-in answers TLS with (made on first use).
        /// </summary>
        public static X509Certificate2 Certificate => SharedCertificate.Value;

        public static string CertificatePath => Path.Combine(AppContext.BaseDirectory, "TradingServer.pfx");

        #endregion

        #region Connections

        private async Task AcceptLoop()
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient tcp;
                try
                {
                    tcp = await _listener.AcceptTcpClientAsync(_stop.Token);
                }
                catch (Exception) when (_stop.IsCancellationRequested)
                {
                    return;
                }

                _ = Serve(tcp);
            }
        }

        /// <summary>
        /// One connection: the WebSocket handshake, then packets in (login on channel 0, requests on
        /// the clients' channels) and out (through a queue, in the order the server made them).
        /// </summary>
        private async Task Serve(TcpClient tcp)
        {
            using (tcp)
            {
                var outgoing = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });
                var client = new ClientSession(
                    (channel, message) => outgoing.Writer.TryWrite(_codec.Encode(channel, message)),
                    (channel, state) => outgoing.Writer.TryWrite(_codec.Encode(channel, new ServerStateNotification { State = state })));
                try
                {
                    var stream = await OpenStream(tcp);
                    using var socket = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.FromSeconds(30) });
                    _core.Connect(client);
                    var writer = Write(socket, outgoing.Reader);
                    await Read(socket, client);
                    outgoing.Writer.TryComplete();
                    await writer;
                }
                catch (Exception exception) when (exception is IOException || exception is WebSocketException
                                                  || exception is OperationCanceledException || exception is AuthenticationException)
                {
                    // The client went away; nothing to answer.
                }
                finally
                {
                    outgoing.Writer.TryComplete();
                    _core.Disconnect(client);
                }
            }
        }

        /// <summary>
        /// The connection's stream after the HTTP upgrade, wrapped in TLS when the client opened with
        /// a TLS handshake.
        /// </summary>
        private async Task<Stream> OpenStream(TcpClient tcp)
        {
            Stream stream = tcp.GetStream();
            var first = new byte[1];
            if (await tcp.Client.ReceiveAsync(first, SocketFlags.Peek, _stop.Token) == 1 && first[0] == TlsHandshake)
            {
                var ssl = new SslStream(stream);
                await ssl.AuthenticateAsServerAsync(Certificate);
                stream = ssl;
            }

            var request = new StringBuilder();
            var buffer = new byte[1];
            while (!request.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
            {
                if (await stream.ReadAsync(buffer, _stop.Token) == 0)
                {
                    throw new IOException("The client closed before the handshake.");
                }

                request.Append((char)buffer[0]);
            }

            var key = Regex.Match(request.ToString(), @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
            var accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + WebSocketGuid)));
            var response = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
                           + $"Sec-WebSocket-Accept: {accept}\r\n\r\n";
            await stream.WriteAsync(Encoding.ASCII.GetBytes(response), _stop.Token);
            return stream;
        }

        private async Task Read(WebSocket socket, ClientSession client)
        {
            var buffer = new byte[64 * 1024];
            var text = new MemoryStream();
            while (socket.State == WebSocketState.Open)
            {
                var result = await socket.ReceiveAsync(buffer, _stop.Token);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    return;
                }

                text.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage)
                {
                    continue;
                }

                try
                {
                    var packet = _codec.Decode(Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length));
                    if (packet.Message is AuthenticationRequest login)
                    {
                        _core.Login(client, login.UserName, login.Password);
                    }
                    else
                    {
                        _core.Receive(client, packet.Channel, packet.Message);
                    }
                }
                catch (Exception exception)
                {
                    // A packet the stand-in cannot read or answer is reported and dropped; the
                    // connection stays open.
                    Console.Error.WriteLine($"Trading server stand-in: {exception}");
                }

                text.SetLength(0);
            }
        }

        private async Task Write(WebSocket socket, ChannelReader<string> outgoing)
        {
            await foreach (var text in outgoing.ReadAllAsync())
            {
                if (socket.State != WebSocketState.Open)
                {
                    return;
                }

                await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, _stop.Token);
            }
        }

        #endregion

        #region Certificate

        /// <summary>
        /// The certificate for localhost and 127.0.0.1 (a subject of its own, so that no other trusted
        /// localhost root, nor one made before, hides it when the chain is built), made on first use and kept beside the
        /// program (TradingServer.pfx, and TradingServer.crt in PEM to add to the trusted roots).
        /// </summary>
        private static X509Certificate2 LoadOrCreateCertificate()
        {
            if (File.Exists(CertificatePath))
            {
                return X509CertificateLoader.LoadPkcs12FromFile(CertificatePath, null);
            }

            using var key = RSA.Create(2048);
            var request = new CertificateRequest($"CN=localhost, O=Trading server stand-in, OU={Guid.NewGuid():N}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            using var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5));
            var pfx = created.Export(X509ContentType.Pfx);
            File.WriteAllBytes(CertificatePath, pfx);
            File.WriteAllText(Path.ChangeExtension(CertificatePath, ".crt"), created.ExportCertificatePem());
            return X509CertificateLoader.LoadPkcs12(pfx, null);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Stop();
            _core.Dispose();
        }

        #endregion
    }
}
