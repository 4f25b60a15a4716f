using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DradaLix.Platform;
using DradaLix.Shared;

using Platform.ViewModels.ViewModels.Utility.Notifications;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Utility.StatusBar
{
    /// <summary>
    /// Made with the shell, which imports it, and kept while the shell is open; so it also holds
    /// the trading notifications, which show from then on.
    /// </summary>
    [Export(typeof(IStatusBarViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StatusBarViewModel : ReactiveObject, IStatusBarViewModel, IDisposable
    {
        #region Fields

        private readonly IDisposable _subscription;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the session's state every second, as the view reads the server clock.
        /// </summary>
        [ImportingConstructor]
        public StatusBarViewModel(SessionManager sessionManager, TradingNotificationsViewModel tradingNotifications)
        {
            TradingNotifications = tradingNotifications;
            ConnectionState = GetConnectionState(sessionManager);

            _subscription = Observable.Interval(TimeSpan.FromSeconds(1))
                                      .Select(_ => GetConnectionState(sessionManager))
                                      .ObserveOn(RxApp.MainThreadScheduler)
                                      .Subscribe(state => ConnectionState = state);
        }

        #endregion

        #region Properties

        [Reactive]
        public ServerState ConnectionState { get; private set; }

        private TradingNotificationsViewModel TradingNotifications { get; }

        #endregion

        #region Methods

        public void Dispose()
        {
            _subscription.Dispose();
            TradingNotifications.Dispose();
        }

        private static ServerState GetConnectionState(SessionManager sessionManager)
        {
            return sessionManager.Session.IsConnected ? ServerState.Connected : ServerState.Disconnected;
        }

        #endregion
    }
}
