/*
 * Turns order-entry models into new, cancel and replace requests for the crypto execution client,
 * and publishes each request and each local refusal on observable streams. A new order or cancel
 * is built with a fresh ClientOrderId and announced on OnNewOrder or OnCancelOrder. It is then
 * checked for server availability and, for new orders, for valid fields before it reaches the
 * session's execution client; a refusal goes out on OnOrderError instead. Replaces share
 * WaitingReplaceOrders with the three internal Process methods: the entry is parked while its
 * cancel is in flight, and the cancel outcome decides whether it is resent or dropped.
 */
using DynamicData;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Execution
{
    /// <summary>
    /// The shared creation policy gives every importer the same instance, so the subjects and
    /// WaitingReplaceOrders are common to all callers.
    /// </summary>
    [Export(typeof(CryptoOrderExecutionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoOrderExecutionService : OrderExecutionService<CryptoAccountService, CryptoOrderEntryModel>
    {
        #region Properties
        /// <summary>
        /// Refusals found locally, such as an unavailable server or bad fields, are pushed here.
        /// The subjects stay private and are exposed through AsObservable, so subscribers can read
        /// but not push.
        /// </summary>
        private Subject<CryptoOrderError> NewOrderErrorSubject { get; } = new Subject<CryptoOrderError>();

        private Subject<NewCryptoOrder> NewOrderSubject { get; } = new Subject<NewCryptoOrder>();

        private Subject<CancelCryptoOrder> NewCancelOrderSubject { get; } = new Subject<CancelCryptoOrder>();

        public IObservable<CryptoOrderError> OnOrderError => NewOrderErrorSubject.AsObservable();

        public IObservable<NewCryptoOrder> OnNewOrder => NewOrderSubject.AsObservable();

        public IObservable<CancelCryptoOrder> OnCancelOrder => NewCancelOrderSubject.AsObservable();
        #endregion

        #region Constructors
        [ImportingConstructor]
        public CryptoOrderExecutionService(SessionManager sessionManager, CryptoAccountService cryptoAccountService)
            : base(sessionManager, cryptoAccountService)
        {
        }
        #endregion


        public override void SendOrder(CryptoOrderEntryModel orderEntry)
        {
            var newOrder = CreateNewOrder(AccountService.CurrentUser.UserName, orderEntry.AccountName, orderEntry.Symbol, orderEntry.OrderSide, orderEntry.Exchange, orderEntry.OrderType, orderEntry.Tif, orderEntry.Price, orderEntry.StopPrice, orderEntry.Shares, orderEntry.IsHidden);
            // The order is published before any check, so OnNewOrder subscribers see every
            // attempt. An attempt refused just below also appears on OnOrderError.
            NewOrderSubject.OnNext(newOrder);

            // Server status is checked before the fields, so an unavailable server yields only
            // that one error.
            if (!ValidateServerStatus(newOrder)) return;

            if (!ValidateOrder(newOrder)) return;

            SendOrder(newOrder);
        }

        public override void SendCancelOrder(long ticketNo, string clientOrderId, string accountName, string stockName = "")
        {
            var cancelCryptoOrder = CreateCancelOrder(ticketNo, clientOrderId, accountName);
            // As with new orders, the cancel is announced before the availability check.
            NewCancelOrderSubject.OnNext(cancelCryptoOrder);

            if (!ValidateServerStatus(cancelCryptoOrder)) return;

            SendCancelOrder(cancelCryptoOrder);
        }

        /// <summary>
        /// A replace is a cancel followed by a fresh order. The entry is checked first (a refusal is
        /// reported on OnOrderError and nothing is canceled), then parked here and resent only when
        /// the matching cancel confirmation arrives.
        /// </summary>
        public override void SendReplaceOrder(CryptoOrderEntryModel orderEntry, long ticketNo, string clientOrderId)
        {
            // The order built here only serves validation and is then discarded. The order
            // actually sent is created again from the entry once the cancel is confirmed, so it
            // carries a different ClientOrderId.
            if (!ValidateOrder(CreateNewOrder(AccountService.CurrentUser.UserName, orderEntry.AccountName, orderEntry.Symbol, orderEntry.OrderSide, orderEntry.Exchange, orderEntry.OrderType, orderEntry.Tif, orderEntry.Price, orderEntry.StopPrice, orderEntry.Shares, orderEntry.IsHidden))) return;

            WaitingReplaceOrders.Add(new ReplaceOrderInfo
            {
                ClientOrderId = clientOrderId,
                TicketNo      = ticketNo,
                OrderEntry    = orderEntry
            });
            // The entry is parked before the cancel is sent, so ProcessCryptoCanceled can find it
            // by ticket number when the confirmation arrives.
            SendCancelOrder(ticketNo, clientOrderId, orderEntry.AccountName, orderEntry.Symbol);
        }

        internal void ProcessCryptoCanceled(CryptoCanceled canceled)
        {
            // Only the first parked entry with this ticket is taken. It is removed before
            // resending, so a repeated confirmation does not resend the same entry.
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(replaceOrder => replaceOrder.TicketNo == canceled.TicketNo);
            if (waitingReplaceOrder == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);

            // Resending goes through the public SendOrder, so the replacement is published,
            // checked for server status and validated again like any new order.
            SendOrder(waitingReplaceOrder.OrderEntry);
        }

        internal void ProcessCryptoCancelReject(CryptoCancelReject cancelReject)
        {
            // A rejected cancel leaves the original order live, so the parked replacement is
            // dropped unsent.
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(replaceOrder => replaceOrder.TicketNo == cancelReject.TicketNo);
            if (waitingReplaceOrder  == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        internal void ProcessCryptoOrderError(CryptoOrderError orderError)
        {
            // Errors are matched by ClientOrderId rather than ticket number, and a match discards
            // the parked replacement.
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(replaceOrder => replaceOrder.ClientOrderId == orderError.ClientOrderId);
            if (waitingReplaceOrder  == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }


        #region Send Methods
        private void SendOrder(NewCryptoOrder newOrder)
        {
            // Returns without reporting anything when unavailable; the public callers have already
            // reported that case through ValidateServerStatus.
            if (!IsAvailable) return;

            SessionManager.Session.GetCryptoExecutionDataClient().PlaceCryptoOrder(newOrder);
        }

        private void SendCancelOrder(CancelCryptoOrder cancelOrder)
        {
            if (!IsAvailable) return;

            SessionManager.Session.GetCryptoExecutionDataClient().CancelCryptoOrder(cancelOrder);
        }
        #endregion


        #region Create Methods
        private static NewCryptoOrder CreateNewOrder(string userName, string accountName, string symbol, CryptoOrderSide side, string exchange, CryptoOrderType orderType, CryptoTimeInForce tif, decimal price, decimal stopPrice, decimal size, bool isHidden)
        {
            // Prices that do not apply to the order type are forced to zero. A Stop order with
            // price 100 and stop 95 is sent with price 0 and stop 95, a Limit order keeps its
            // price and gets stop 0, a Market order gets both set to 0, and StopLimit keeps both.
            if (orderType == CryptoOrderType.Market || orderType == CryptoOrderType.Stop)
                price = decimal.Zero;

            if (orderType == CryptoOrderType.Market || orderType == CryptoOrderType.Limit)
                stopPrice = decimal.Zero;

            // The exchange fills both Method and Exchange, so the Method check in ValidateOrder
            // refuses an empty exchange.
            var newOrder = new NewCryptoOrder
            {
                ClientOrderId = IdGenerator.GenerateGuid(),
                AccountName = accountName,
                UserName = userName,
                Symbol = symbol,
                Side = side,
                Method = exchange,
                OrderType = orderType,
                TimeInForce = tif,
                Price = price,
                Shares = size,
                StopPrice = stopPrice,
                IsHidden = isHidden,
                Exchange = exchange,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime,
            };
            return newOrder;
        }

        private static CancelCryptoOrder CreateCancelOrder(long ticketNo, string clientOrderId, string accountName)
        {
            var cancel = new CancelCryptoOrder
            {
                AccountName = accountName,
                ClientOrderId = IdGenerator.GenerateGuid(),
                OriginalClientOrderId = clientOrderId,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime,
                TicketNo = ticketNo
            };
            return cancel;
        }
        #endregion


        #region Validation Methods
        private bool ValidateServerStatus(BaseCryptoOrder order)
        {
            if (IsAvailable) return true;

            NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Execution server problem."));
            return false;
        }

        private bool ValidateOrder(NewCryptoOrder order)
        {
            // Checks stop at the first failure, so each order reports at most one error. Prices
            // are checked only for the types that use them, e.g. a Limit order priced 0 fails with
            // Invalid Limit Price, while a Market order with price 0 passes.
            if (string.IsNullOrWhiteSpace(order.Method))
            {
                NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Destination."));
                return false;
            }
            if (string.IsNullOrWhiteSpace(order.AccountName))
            {
                NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Account Name."));
                return false;
            }
            if (order.Shares <= decimal.Zero)
            {
                NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Shares Count."));
                return false;
            }
            if (order.OrderType == CryptoOrderType.Limit ||
                order.OrderType == CryptoOrderType.StopLimit)
            {
                if (order.OrderType != CryptoOrderType.Market && order.Price <= decimal.Zero)
                {
                    NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Limit Price."));
                    return false;
                }
            }
            if (order.OrderType == CryptoOrderType.StopLimit ||
                order.OrderType == CryptoOrderType.Stop)
            {
                if (order.StopPrice <= decimal.Zero)
                {
                    NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Stop Price."));
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
