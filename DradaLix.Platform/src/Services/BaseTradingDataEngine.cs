using System;
using System.Reactive.Disposables;
using DradaLix.Framework;
using DradaLix.Platform.Shared.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Platform.Services
{
    /// <summary>
    /// Joins one channel's client and listener to the services that keep its data. Initialize
    /// subscribes to the listener's streams, then to the channel's server state; it must run before
    /// the session connects, since the client repeats no earlier state. Destroy ends both.
    /// </summary>
    public abstract class BaseTradingDataEngine<TDataClient, TDataListener> : IInitializable
        where TDataClient : BaseDataClient
        where TDataListener : BaseDataListener
    {
        #region Fields

        private readonly object _sync = new object();

        private IDisposable _subscriptions;

        #endregion

        #region Constructors

        protected BaseTradingDataEngine(TDataClient dataClient, TDataListener dataListener)
        {
            DataClient = dataClient;
            DataListener = dataListener;
        }

        #endregion

        #region Properties

        public abstract string EngineName { get; }

        /// <summary>
        /// True while the channel is in a connected state.
        /// </summary>
        public virtual bool IsConnected => CurrentServerState.IsConnectedState();

        protected ServerState CurrentServerState { get; private set; }

        protected TDataClient DataClient { get; }

        protected TDataListener DataListener { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the engine; later calls do nothing until Destroy.
        /// </summary>
        public void Initialize()
        {
            lock (_sync)
            {
                if (_subscriptions != null)
                {
                    return;
                }

                var events = SubscribeToEvents();
                _subscriptions = new CompositeDisposable(events, DataClient.OnServerStateChanged.Subscribe(ProcessServeStateChanged));
            }
        }

        public virtual void Destroy()
        {
            lock (_sync)
            {
                _subscriptions?.Dispose();
                _subscriptions = null;
            }
        }

        protected abstract IDisposable SubscribeToEvents();

        protected virtual void ProcessServeStateChanged(ServerState serverState)
        {
            CurrentServerState = serverState;
        }

        #endregion
    }
}
