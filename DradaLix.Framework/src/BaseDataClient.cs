using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Framework
{
    /// <summary>
    /// A client of one channel: sends its requests on the channel and hands the messages that
    /// arrive on it to its listeners.
    /// </summary>
    public abstract class BaseDataClient
    {
        #region Constructors

        protected BaseDataClient(DeviceType deviceType, ITransportFactory transportFactory)
        {
            DeviceType = deviceType;
            TransportFactory = transportFactory;
        }

        #endregion

        #region Properties

        public abstract byte Channel { get; }

        public DeviceType DeviceType { get; }

        protected ITransportFactory TransportFactory { get; }

        /// <summary>
        /// The user the session signs in; null before the first TryConnect.
        /// </summary>
        public UserCredentials CurrentUserCredentials { get; internal set; }

        private Subject<ServerState> OnServerStateChangedSubject { get; } = new Subject<ServerState>();

        public IObservable<ServerState> OnServerStateChanged => OnServerStateChangedSubject.AsObservable();

        private Subject<AuthenticationSuccessResponse> OnAuthenticationSuccessResponseSubject { get; } = new Subject<AuthenticationSuccessResponse>();

        public IObservable<AuthenticationSuccessResponse> OnAuthenticationSuccessResponse => OnAuthenticationSuccessResponseSubject.AsObservable();

        private Subject<AuthenticationFailedResponse> OnAuthenticationFailedResponseSubject { get; } = new Subject<AuthenticationFailedResponse>();

        public IObservable<AuthenticationFailedResponse> OnAuthenticationFailedResponse => OnAuthenticationFailedResponseSubject.AsObservable();

        #endregion

        #region Methods

        public abstract IEnumerable<BaseDataListener> GetDataListeners();

        /// <summary>
        /// Sends on this client's channel; throws InvalidOperationException when there is no
        /// transport or it is not connected.
        /// </summary>
        protected void ClientSend(BaseMessage message)
        {
            var transport = TransportFactory?.CurrentTransport;
            if (transport == null || !transport.IsConnected)
            {
                throw new InvalidOperationException($"Channel {Channel} is not connected.");
            }

            transport.Send(Channel, message);
        }

        /// <summary>
        /// Sign-in replies and server states go to this client's own streams; every other message
        /// goes to each listener, which acts only on the runtime types it maps.
        /// </summary>
        internal void ProcessMessage(BaseMessage message)
        {
            switch (message)
            {
                case AuthenticationSuccessResponse success:
                    OnAuthenticationSuccessResponseSubject.OnNext(success);
                    return;
                case AuthenticationFailedResponse failure:
                    OnAuthenticationFailedResponseSubject.OnNext(failure);
                    return;
                case ServerStateNotification state:
                    ChangeServerState(state.State);
                    return;
            }

            foreach (var listener in GetDataListeners())
            {
                listener.ProcessMessage(message);
            }
        }

        internal void ChangeServerState(ServerState serverState)
        {
            OnServerStateChangedSubject.OnNext(serverState);
        }

        #endregion
    }
}
