using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Shared.Enums;
using DradaLix.NetworkCommunication;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Session;
using DradaLix.Shared;
using DradaLix.Shared.Enums;
using DradaLix.Shared.Logger;
using DradaLix.Utilities.PackageRegistration;

namespace DradaLix.Framework
{
    /// <summary>
    /// The user's session with the trading server: one connection that carries every channel, one
    /// data client per channel. TryConnect opens the connection to the given host and port and
    /// signs the user in on the session channel (0); every packet received afterwards goes to the
    /// client of its channel.
    /// </summary>
    public class DradaLixSession
    {
        #region Constants

        /// <summary>
        /// The channel of the sign-in; no data client uses it.
        /// </summary>
        public const byte SessionChannel = 0;

        #endregion

        #region Fields

        private readonly object _sync = new object();

        private Dictionary<Type, BaseDataClient> _clients;

        private PacketRouter _router;

        private ITransport _transport;

        private IDisposable _transportSubscriptions;

        #endregion

        #region Constructors

        public DradaLixSession(
            DeviceType deviceType,
            ConnectionProtocol connectionProtocol,
            PacketSerializationOption packetSerializationOption)
        {
            DeviceType = deviceType;
            ConnectionProtocol = connectionProtocol;
            PacketSerializationOption = packetSerializationOption;
        }

        #endregion

        #region Properties

        public DeviceType DeviceType { get; }

        public ConnectionProtocol ConnectionProtocol { get; }

        public PacketSerializationOption PacketSerializationOption { get; }

        public FrameworkInitializationStrategy InitializationStrategy { get; private set; }

        /// <summary>
        /// The factory of the session's transport; null before Initialize.
        /// </summary>
        public ITransportFactory TransportFactory { get; private set; }

        /// <summary>
        /// True from the server's sign-in success until the connection closes, the sign-in fails
        /// or Disconnect is called.
        /// </summary>
        public bool IsConnected { get; private set; }

        private Subject<Exception> OnExceptionSubject { get; } = new Subject<Exception>();

        public IObservable<Exception> OnException => OnExceptionSubject.AsObservable();

        private Subject<AuthenticationSuccessResponse> OnAuthenticationSuccessResponseSubject { get; } = new Subject<AuthenticationSuccessResponse>();

        public IObservable<AuthenticationSuccessResponse> OnAuthenticationSuccessResponse => OnAuthenticationSuccessResponseSubject.AsObservable();

        private Subject<AuthenticationFailedResponse> OnAuthenticationFailedResponseSubject { get; } = new Subject<AuthenticationFailedResponse>();

        public IObservable<AuthenticationFailedResponse> OnAuthenticationFailedResponse => OnAuthenticationFailedResponseSubject.AsObservable();

        private Subject<RequestResult> OnRequestResultSubject { get; } = new Subject<RequestResult>();

        public IObservable<RequestResult> OnRequestResult => OnRequestResultSubject.AsObservable();

        private Subject<SystemNotification> OnSystemNotificationSubject { get; } = new Subject<SystemNotification>();

        public IObservable<SystemNotification> OnSystemNotification => OnSystemNotificationSubject.AsObservable();

        #endregion

        #region Methods

        /// <summary>
        /// Composes the data clients and the packet classes of this framework and of the given
        /// assemblies (null for none), and makes the transport factory.
        /// </summary>
        public void Initialize(FrameworkInitializationStrategy initializationStrategy, IEnumerable<Assembly> assemblies, bool isFramework)
        {
            InitializationStrategy = initializationStrategy;

            var allAssemblies = new[] { typeof(DradaLixSession).Assembly }
                .Concat(assemblies ?? Enumerable.Empty<Assembly>())
                .Distinct()
                .ToList();

            var codec = new PacketCodec(new PacketTypeRegistry(allAssemblies));
            TransportFactory = new WebSocketTransportFactory(ConnectionProtocol, PacketSerializationOption, codec);

            _clients = allAssemblies
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => !type.IsAbstract
                               && typeof(BaseDataClient).IsAssignableFrom(type)
                               && type.GetCustomAttributes<ExportAttribute>(false).Any())
                .ToDictionary(type => type, type => (BaseDataClient)Activator.CreateInstance(type, DeviceType, TransportFactory));
            _router = new PacketRouter(_clients.Values);
        }

        /// <summary>
        /// The session's client of this type; the same instance on every call.
        /// </summary>
        public T GetClient<T>() where T : BaseDataClient
        {
            if (_clients == null)
            {
                throw new InvalidOperationException("The session is not initialized.");
            }

            return _clients.TryGetValue(typeof(T), out var client) ? (T)client : null;
        }

        public ManagementDataClient GetManagementDataClient()
        {
            return GetClient<ManagementDataClient>();
        }

        /// <summary>
        /// Connects to domain:port and sends the sign-in. The outcome arrives later through
        /// OnAuthenticationSuccessResponse or OnAuthenticationFailedResponse; a connection that
        /// cannot be opened is reported through OnException.
        /// </summary>
        public void TryConnect(string name, string password, string domain, int port)
        {
            try
            {
                lock (_sync)
                {
                    CloseTransport();

                    var credentials = new UserCredentials(name, password);
                    foreach (var client in _clients.Values)
                    {
                        client.CurrentUserCredentials = credentials;
                        client.ChangeServerState(ServerState.Connecting);
                    }

                    var transport = TransportFactory.CreateTransport();
                    _transport = transport;
                    _transportSubscriptions = new CompositeDisposable
                    {
                        transport.OnPacketReceived.Subscribe(ProcessPacketReportingFailure),
                        transport.OnError.Subscribe(OnExceptionSubject.OnNext),
                        transport.OnConnectionChanged.Where(isOpen => !isOpen).Subscribe(_ => ProcessConnectionClosed(transport))
                    };

                    transport.Connect(domain, port);
                    transport.Send(SessionChannel, new AuthenticationRequest
                    {
                        UserName = name,
                        Password = password,
                        DeviceType = DeviceType
                    });
                }
            }
            catch (Exception exception)
            {
                Disconnect();
                OnExceptionSubject.OnNext(exception);
            }
        }

        public void Disconnect()
        {
            lock (_sync)
            {
                var wasOpen = _transport != null;
                CloseTransport();
                IsConnected = false;

                if (wasOpen && _clients != null)
                {
                    foreach (var client in _clients.Values)
                    {
                        client.ChangeServerState(ServerState.Disconnected);
                    }
                }
            }
        }

        private void CloseTransport()
        {
            _transportSubscriptions?.Dispose();
            _transportSubscriptions = null;
            _transport?.Dispose();
            _transport = null;
        }

        /// <summary>
        /// A sign-in reply sets IsConnected before anyone hears of it, whichever channel it came
        /// on; request results and notifications are session-wide; the rest goes to the client of
        /// the packet's channel.
        /// </summary>
        private void ProcessPacket(Packet packet)
        {
            switch (packet.Message)
            {
                case AuthenticationSuccessResponse success:
                    IsConnected = true;
                    if (packet.Channel == SessionChannel)
                    {
                        OnAuthenticationSuccessResponseSubject.OnNext(success);
                        return;
                    }

                    break;
                case AuthenticationFailedResponse failure:
                    IsConnected = false;
                    if (packet.Channel == SessionChannel)
                    {
                        OnAuthenticationFailedResponseSubject.OnNext(failure);
                        return;
                    }

                    break;
                case RequestResult requestResult:
                    OnRequestResultSubject.OnNext(requestResult);
                    return;
                case SystemNotification systemNotification:
                    OnSystemNotificationSubject.OnNext(systemNotification);
                    return;
            }

            _router.Route(packet);
        }

        /// <summary>
        /// A failing handler is logged and reported on OnException, and this subscription stays:
        /// Rx drops a subscription whose handler throws, which would stop every later packet.
        /// </summary>
        private void ProcessPacketReportingFailure(Packet packet)
        {
            try
            {
                ProcessPacket(packet);
            }
            catch (Exception exception)
            {
                Log.Error("A packet's handler failed", exception);
                OnExceptionSubject.OnNext(exception);
            }
        }

        private void ProcessConnectionClosed(ITransport transport)
        {
            lock (_sync)
            {
                if (_transport != transport)
                {
                    return;
                }
            }

            Disconnect();
        }

        #endregion
    }
}
