/*
 * Turns five observable streams of the trading notification manager into pop-up notifications,
 * some with a sound. The class is a shared single instance. It subscribes to all streams in its
 * constructor and keeps them in one CompositeDisposable until Dispose. Each handler builds a
 * caption and text and passes them to Show, which shows the notification and plays the sound when
 * one is given.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;

using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Services;
using DradaLix.Platform.Models;

using Platform.Localization.Properties;
using Platform.Shared.Services;

namespace Platform.ViewModels.ViewModels.Utility.Notifications
{
    /// <summary>
    /// Shows the trading events of TradingNotificationManager to the user, from when it is made
    /// until it is disposed: order and market data rejects (with the error sound), position
    /// changes (with the position sound), the server's system messages and the results of
    /// management requests.
    /// </summary>
    [Export(typeof(TradingNotificationsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradingNotificationsViewModel : IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds all five stream subscriptions; disposing it stops every notification at once.
        /// </summary>
        private readonly CompositeDisposable _subscriptions;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public TradingNotificationsViewModel(TradingNotificationManager tradingNotificationManager,
            INotificationService notificationService, ISoundNotificationService soundNotificationService)
        {
            NotificationService = notificationService;
            SoundNotificationService = soundNotificationService;

            // Rejects show "SYMBOL: reason" with the error sound, and a new position shows
            // "SYMBOL: Side Shares", e.g. "ABC: Buy 100", with the position sound. System
            // notifications use a fixed caption, and management responses use the tuple's Item1 as
            // caption and Item2 as text, both silent. No ObserveOn is applied, so handlers run on
            // the thread each stream emits on.
            _subscriptions = new CompositeDisposable
            {
                tradingNotificationManager.OrderReject.Subscribe(reject =>
                    Show(Resources.MessageCaptionError, $"{reject.Symbol}: {reject.RejectReason}", SoundNotificationType.Error)),
                tradingNotificationManager.MarketDataRequestReject.Subscribe(reject =>
                    Show(Resources.MessageCaptionError, $"{reject.Symbol}: {reject.Text}", SoundNotificationType.Error)),
                tradingNotificationManager.NewPosition.Subscribe(position =>
                    Show(Resources.Positions, $"{position.Symbol}: {position.Side} {position.Shares}", SoundNotificationType.Position)),
                tradingNotificationManager.SystemNotification.Subscribe(notification =>
                    Show("System notification", notification.Text, null)),
                tradingNotificationManager.ManagementRequestResponse.Subscribe(response =>
                    Show(response.Item1, response.Item2, null))
            };
        }

        #endregion

        #region Properties

        private INotificationService NotificationService { get; }

        private ISoundNotificationService SoundNotificationService { get; }

        #endregion

        #region Methods

        public void Dispose()
        {
            // After this no further trading events are shown.
            _subscriptions.Dispose();
        }

        private void Show(string caption, string text, SoundNotificationType? sound)
        {
            // Neither the notification nor the sound task is awaited; Show returns without waiting
            // for them.
            NotificationService.ShowNotificationAsync(new Notification(caption, text));

            // A null sound means the notification is shown with no sound.
            if (sound.HasValue)
            {
                SoundNotificationService.PlaySoundAsync(sound.Value);
            }
        }

        #endregion
    }
}
