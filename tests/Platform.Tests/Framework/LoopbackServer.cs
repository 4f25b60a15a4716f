namespace Platform.Tests.Framework
{
    using System;
    using System.Collections.Concurrent;
    using System.Net;
    using System.Net.Sockets;
    using DradaLix.Framework;
    using DradaLix.Interfaces;
    using DradaLix.NetworkCommunication;
    using DradaLix.NetworkCommunication.Messages;
    using DradaLix.Utilities.PackageRegistration;
    using WebSocketSharp;
    using WebSocketSharp.Server;

    /// <summary>
    /// A WebSocket server on a free loopback port that decodes every packet it receives with the
    /// framework's codec and lets the test answer on any channel.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        #region Fields

        private readonly WebSocketServer _server;

        private Behavior _connection;

        #endregion

        #region Constructors

        public LoopbackServer(Action<LoopbackServer, Packet> onPacket = null)
        {
            OnPacket = onPacket;
            Port = GetFreePort();
            _server = new WebSocketServer(IPAddress.Loopback, Port, false);
            _server.AddWebSocketService<Behavior>("/", behavior => behavior.Owner = this);
            _server.Start();
        }

        #endregion

        #region Properties

        public static PacketCodec Codec { get; } = new PacketCodec(new PacketTypeRegistry(new[] { typeof(DradaLixSession).Assembly }));

        public int Port { get; }

        public BlockingCollection<Packet> Received { get; } = new BlockingCollection<Packet>();

        private Action<LoopbackServer, Packet> OnPacket { get; }

        #endregion

        #region Methods

        public void Send(byte channel, BaseMessage message)
        {
            System.IO.File.AppendAllText("/tmp/fw/diag.txt", DateTime.Now.ToString("HH:mm:ss.fff") + " server send " + message.GetType().Name + "\n");
            _connection.SendText(Codec.Encode(channel, message));
        }

        public void Dispose()
        {
            _server.Stop();
        }

        private static int GetFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        #endregion

        private sealed class Behavior : WebSocketBehavior
        {
            public LoopbackServer Owner { get; set; }

            public void SendText(string text)
            {
                Send(text);
            }

            protected override void OnClose(CloseEventArgs e)
            {
                System.IO.File.AppendAllText("/tmp/fw/diag.txt", DateTime.Now.ToString("HH:mm:ss.fff") + " server close " + e.Code + "\n");
            }

            protected override void OnError(WebSocketSharp.ErrorEventArgs e)
            {
                System.IO.File.AppendAllText("/tmp/fw/diag.txt", DateTime.Now.ToString("HH:mm:ss.fff") + " server error " + e.Message + e.Exception + "\n");
            }

            protected override void OnOpen()
            {
                System.IO.File.AppendAllText("/tmp/fw/diag.txt", DateTime.Now.ToString("HH:mm:ss.fff") + " server open\n");
                Owner._connection = this;
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                System.IO.File.AppendAllText("/tmp/fw/diag.txt", DateTime.Now.ToString("HH:mm:ss.fff") + " server got " + e.Data.Substring(0, 60) + "\n");
                var packet = Codec.Decode(e.Data);
                Owner.Received.Add(packet);
                Owner.OnPacket?.Invoke(Owner, packet);
            }
        }
    }
}
