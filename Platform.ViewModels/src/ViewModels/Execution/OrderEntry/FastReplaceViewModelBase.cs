/*
 * Holds one fast replace pop-up per market type. Show must run before ReplaceOrder: it keeps the
 * working order's ticket number and client order id and builds a fresh entry from that order.
 * ReplaceOrder then sends the entry with those two ids through the sendReplaceOrder delegate and
 * closes. Errors arriving on orderErrors are turned into notifications only while that send runs.
 */
using System;
using System.Windows.Input;

using DradaLix.Platform.Models;
using DradaLix.Platform.Models.ExecutionData;

using Platform.Shared.Services;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using LocalizationResources = Platform.Localization.Properties.Resources;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry
{
    /// <summary>
    /// The fast replace pop-up of one market: Show opens it over a working order with that order's
    /// entry and route (copyRoute); its OK replaces the order through the market's order execution
    /// service (sendReplaceOrder), whose refusal (orderErrors) is shown.
    /// </summary>
    public abstract class FastReplaceViewModelBase<TEntry, TPendingOrder, TPrice, TShares, TTif, TType, TSide> : ReactiveObject
        where TEntry : OrderEntryModel<TPrice, TShares, TTif, TType, TSide>, new()
        where TPendingOrder : PendingOrderRecord<TPrice, TShares, TSide, TType, TTif>
        where TPrice : struct
        where TShares : struct
    {
        #region Fields

        /// <summary>
        /// Fills the market's own route field, Exchange or Destination, from the working order.
        /// </summary>
        private readonly Action<TEntry, TPendingOrder> _copyRoute;

        /// <summary>
        /// Receives the edited entry, the ticket number and the client order id of the order being
        /// replaced.
        /// </summary>
        private readonly Action<TEntry, long, string> _sendReplaceOrder;

        private readonly IObservable<string> _orderErrors;

        /// <summary>
        /// Set by Show; before the first Show, zero and null are what ReplaceOrder would send.
        /// </summary>
        private long _ticketNo;

        private string _clientOrderId;

        #endregion

        #region Constructors

        protected FastReplaceViewModelBase(TEntry entry, Action<TEntry, TPendingOrder> copyRoute, Action<TEntry, long, string> sendReplaceOrder,
                                           IObservable<string> orderErrors, INotificationService notificationService)
        {
            _copyRoute = copyRoute;
            _sendReplaceOrder = sendReplaceOrder;
            _orderErrors = orderErrors;
            NotificationService = notificationService;
            // The entry passed in serves until Show replaces it.
            Entry = entry;
            ReplaceCommand = ReactiveCommand.Create(ReplaceOrder);
        }

        #endregion

        #region Events

        public event Action OnShow;

        public event Action OnClose;

        #endregion

        #region Properties

        private INotificationService NotificationService { get; }

        [Reactive]
        public TEntry Entry { get; private set; }

        public ICommand ReplaceCommand { get; }

        #endregion

        #region Methods

        public void Show(TPendingOrder pendingOrder)
        {
            _ticketNo = pendingOrder.TicketNo;
            _clientOrderId = pendingOrder.ClientOrderId;
            // Every Show builds a new entry, so edits from an earlier pop-up never carry over;
            // shares start from RemainShares rather than the order's original size.
            Entry = new TEntry
            {
                AccountName = pendingOrder.AccountName,
                Symbol = pendingOrder.Symbol,
                OrderSide = pendingOrder.Side,
                OrderType = pendingOrder.Type,
                Tif = pendingOrder.TimeInForce,
                Shares = pendingOrder.RemainShares,
                Price = pendingOrder.EntryPrice,
                StopPrice = pendingOrder.StopPrice,
                IsHidden = pendingOrder.IsHidden
            };
            // The route is copied after the common fields because its field differs per market.
            _copyRoute(Entry, pendingOrder);

            OnShow?.Invoke();
        }

        /// <summary>
        /// The service checks the entry before the working order is touched; its refusal is shown.
        /// </summary>
        public void ReplaceOrder()
        {
            // The subscription lives only for the send call: an error raised during the call
            // becomes a notification, one arriving afterward does not, and any error on the stream
            // in that window is shown, whatever order it concerns.
            using (_orderErrors.Subscribe(message => NotificationService.ShowNotification(new Notification(LocalizationResources.MessageCaptionError, message))))
            {
                _sendReplaceOrder(Entry, _ticketNo, _clientOrderId);
            }

            // The pop-up closes whether or not an error was shown.
            OnClose?.Invoke();
        }

        #endregion
    }
}
