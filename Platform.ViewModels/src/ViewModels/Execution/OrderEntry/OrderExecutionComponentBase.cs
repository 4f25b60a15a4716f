using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

using DynamicData;

using DradaLix.Platform.Models;

using Platform.Shared.Services;

using ReactiveUI;

using LocalizationResources = Platform.Localization.Properties.Resources;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry
{
    /// <summary>
    /// The order entry of a widget in one market: its Buy and Sell send the entry's order through
    /// the market's order execution service (sendOrder; its new orders' ids come on newOrderIds).
    /// An order the service refuses (orderErrors) is shown with the service's message.
    /// </summary>
    public abstract class OrderExecutionComponentBase<TEntry, TSide> : ReactiveObject, IDisposable
    {
        #region Fields

        private readonly HashSet<string> _sentOrderIds = new HashSet<string>();

        private readonly ReadOnlyObservableCollection<string> _accounts;

        private readonly ReadOnlyObservableCollection<string> _routes;

        private readonly Action<TEntry> _sendOrder;

        private readonly IObservable<string> _newOrderIds;

        #endregion

        #region Constructors

        protected OrderExecutionComponentBase(TEntry entry, Func<TEntry, TSide, TEntry> copyEntry, TSide buySide, TSide sellSide, Action<TEntry> sendOrder,
                                              IObservable<string> newOrderIds, IObservable<(string ClientOrderId, string Message)> orderErrors,
                                              IObservable<IChangeSet<string, string>> accounts, IObservableList<string> routes, INotificationService notificationService)
        {
            _sendOrder = sendOrder;
            _newOrderIds = newOrderIds;
            Entry = entry;

            BuyCommand = ReactiveCommand.Create(() => SendOrder(copyEntry(Entry, buySide)));
            SellCommand = ReactiveCommand.Create(() => SendOrder(copyEntry(Entry, sellSide)));

            Subscriptions = new CompositeDisposable
            {
                accounts.ObserveOn(RxApp.MainThreadScheduler)
                        .Bind(out _accounts)
                        .Subscribe(),
                routes.Connect()
                      .ObserveOn(RxApp.MainThreadScheduler)
                      .Bind(out _routes)
                      .Subscribe(_ => OnRoutesChanged()),
                orderErrors.Where(error => _sentOrderIds.Contains(error.ClientOrderId))
                           .Subscribe(error => notificationService.ShowNotification(new Notification(LocalizationResources.MessageCaptionError, error.Message)))
            };
        }

        #endregion

        #region Properties

        protected CompositeDisposable Subscriptions { get; }

        public TEntry Entry { get; }

        /// <summary>
        /// The linked accounts the order can be sent for.
        /// </summary>
        public ReadOnlyObservableCollection<string> Accounts => _accounts;

        /// <summary>
        /// The routes (exchanges, destinations) of the current account.
        /// </summary>
        public ReadOnlyObservableCollection<string> Routes => _routes;

        public ICommand BuyCommand { get; }

        public ICommand SellCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Sends an order made from an entry; the service's refusal of it is shown to the user.
        /// </summary>
        public void SendOrder(TEntry orderEntry)
        {
            using (_newOrderIds.Subscribe(clientOrderId => _sentOrderIds.Add(clientOrderId)))
            {
                _sendOrder(orderEntry);
            }
        }

        public void Dispose()
        {
            Subscriptions.Dispose();
        }

        protected virtual void OnRoutesChanged()
        {
        }

        #endregion
    }
}
