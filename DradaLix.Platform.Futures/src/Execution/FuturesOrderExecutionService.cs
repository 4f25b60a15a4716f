/*
 * Turns order-entry models into futures order, cancel and replace requests and sends them through
 * the session's futures execution client. Each request is first published on an observable stream.
 * It is then checked for server availability and, for new orders, for valid fields; a failure is
 * reported on the error stream and nothing is sent. A replace is a cancel followed by a new order:
 * the entry waits in WaitingReplaceOrders until the internal Process methods see the cancel's
 * outcome, and then it is either sent or dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Extensions;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Execution
{
    /// <summary>
    /// One shared instance is exported through MEF, so every importer uses the same streams and the
    /// same list of waiting replaces.
    /// </summary>
    [Export(typeof(FuturesOrderExecutionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesOrderExecutionService : OrderExecutionService<FuturesAccountService,
        FuturesOrderEntryModel>
    {
        /// <summary>
        /// Carries errors from both the server-status check and field validation; an order that
        /// produced one is not sent.
        /// </summary>
        private Subject<FuturesOrderError> NewOrderErrorSubject { get; } =
            new Subject<FuturesOrderError>();

        private Subject<NewFuturesOrder> NewOrderSubject { get; } = new Subject<NewFuturesOrder>();

        private Subject<CancelFuturesOrder> NewCancelOrderSubject { get; } =
            new Subject<CancelFuturesOrder>();


        [ImportingConstructor]
        public FuturesOrderExecutionService(SessionManager sessionManager,
            FuturesAccountService cryptoAccountService)
            : base(sessionManager, cryptoAccountService)
        {
        }

        /// <summary>
        /// AsObservable hides the subject, so subscribers can receive values but cannot call OnNext
        /// on the stream.
        /// </summary>
        public IObservable<FuturesOrderError> OnOrderError => NewOrderErrorSubject.AsObservable();
        public IObservable<NewFuturesOrder> OnNewOrder => NewOrderSubject.AsObservable();

        public IObservable<CancelFuturesOrder> OnCancelOrder =>
            NewCancelOrderSubject.AsObservable();


        /// <summary>
        /// The order is published on OnNewOrder before any check, so observers see every attempt,
        /// including ones rejected a moment later on OnOrderError.
        /// </summary>
        public override void SendOrder(FuturesOrderEntryModel orderEntry)
        {
            var futuresOrder = CreateNewOrder(AccountService.CurrentUser.UserName,
                orderEntry.AccountName,
                orderEntry.Symbol, orderEntry.OrderSide, orderEntry.Exchange, orderEntry.OrderType,
                orderEntry.Tif,
                orderEntry.Price, orderEntry.StopPrice, orderEntry.Shares,
                orderEntry.IsHidden);

            NewOrderSubject.OnNext(futuresOrder);

            // Server status is checked before the fields, so while the server is unavailable only
            // the server error is reported, even for an invalid order.
            if (!ValidateServerStatus(futuresOrder)) return;
            if (!ValidateOrder(futuresOrder)) return;

            // Resolves to the private overload that takes the built NewFuturesOrder and hands it
            // to the execution client.
            SendOrder(futuresOrder);
        }

        /// <summary>
        /// The cancel is published on OnCancelOrder before the availability check; cancels get no
        /// field validation.
        /// </summary>
        public override void SendCancelOrder(long ticketNo, string clientOrderId, string accountName,
            string stockName = "")
        {
            var cancelOrder = CreateCancelOrder(ticketNo, clientOrderId, accountName);

            NewCancelOrderSubject.OnNext(cancelOrder);

            if (!ValidateServerStatus(cancelOrder)) return;

            SendCancelOrder(cancelOrder);
        }

        /// <summary>
        /// Replace is cancel-then-send: the new entry waits under the old ticket number and client
        /// order id, and it is sent only when ProcessFuturesCanceled sees that ticket cancelled.
        /// </summary>
        public override void SendReplaceOrder(FuturesOrderEntryModel orderEntry, long ticketNo,
            string clientOrderId)
        {
            // Added before the cancel goes out, so the entry already exists whenever the cancel
            // confirmation is processed.
            WaitingReplaceOrders.Add(new ReplaceOrderInfo
            {
                ClientOrderId = clientOrderId,
                TicketNo = ticketNo,
                OrderEntry = orderEntry
            });

            SendCancelOrder(ticketNo, clientOrderId, orderEntry.AccountName, orderEntry.Symbol);
        }


        /// <summary>
        /// Matches on ticket number and removes only the first waiting entry for it. The entry is
        /// resubmitted through the public SendOrder, so it gets a fresh client order id and the
        /// full validation.
        /// </summary>
        internal void ProcessFuturesCanceled(FuturesCanceled canceled)
        {
            var waitingReplaceOrder =
                WaitingReplaceOrders.FirstOrDefault(
                    waitingReplaceOrder => waitingReplaceOrder.TicketNo == canceled.TicketNo);
            if (waitingReplaceOrder == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);

            SendOrder(waitingReplaceOrder.OrderEntry);
        }

        /// <summary>
        /// A rejected cancel leaves the original order live, so the waiting replacement is dropped
        /// without being sent.
        /// </summary>
        internal void ProcessFuturesCancelReject(FuturesCancelReject cancelReject)
        {
            var waitingReplaceOrder =
                WaitingReplaceOrders.FirstOrDefault(
                    waitingReplaceOrder =>
                        waitingReplaceOrder.TicketNo == cancelReject.TicketNo);
            if (waitingReplaceOrder == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        /// <summary>
        /// Unlike the cancel paths, this matches on ClientOrderId, the id of the order being
        /// replaced as stored by SendReplaceOrder. The cancel request's own id is never matched
        /// here, because CreateCancelOrder generates a new one.
        /// </summary>
        internal void ProcessFuturesOrderError(FuturesOrderError orderError)
        {
            var waitingReplaceOrder =
                WaitingReplaceOrders.FirstOrDefault(
                    waitingReplaceOrder =>
                        waitingReplaceOrder.ClientOrderId == orderError.ClientOrderId);
            if (waitingReplaceOrder == null) return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        /// <summary>
        /// IsAvailable is checked again here; if it turned false after validation, the order is
        /// dropped without an error event.
        /// </summary>
        private void SendOrder(NewFuturesOrder newOrder)
        {
            if (!IsAvailable) return;
            SessionManager.Session.GetFuturesExecutionDataClient().PlaceFuturesOrder(newOrder);
        }

        private void SendCancelOrder(CancelFuturesOrder cancelOrder)
        {
            if (!IsAvailable) return;
            SessionManager.Session.GetFuturesExecutionDataClient()
                .CancelFuturesOrder(cancelOrder);
        }


        /// <summary>
        /// Prices that the order type does not use are zeroed. Example: a Limit at 10.5 with stop 9
        /// leaves Price 10.5 and StopPrice 0, and a Stop with the same inputs leaves Price 0 and
        /// StopPrice 9. StopLimit and other types keep both.
        /// </summary>
        private static NewFuturesOrder CreateNewOrder(string userName, string accountName, string symbol,
            CryptoOrderSide side,
            string exchange, CryptoOrderType orderType,
            CryptoTimeInForce tif, decimal price, decimal stopPrice,
            decimal size, bool isHidden)
        {
            if (orderType == CryptoOrderType.Market || orderType == CryptoOrderType.Stop)
                price = default;
            if (orderType == CryptoOrderType.Market || orderType == CryptoOrderType.Limit)
                stopPrice = default;
            // The exchange string fills both Method and Exchange; ValidateOrder checks Method as
            // the destination.
            var futuresNewOrder = new NewFuturesOrder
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
                Time = TimeManager.MarketTime
            };

            return futuresNewOrder;
        }

        /// <summary>
        /// The cancel gets its own new client order id; the order being cancelled is identified by
        /// TicketNo and OriginalClientOrderId.
        /// </summary>
        private static CancelFuturesOrder CreateCancelOrder(long ticketNo, string clientOrderId,
            string accountName)
        {
            var futuresCancelOrder = new CancelFuturesOrder
            {
                AccountName = accountName,
                ClientOrderId = IdGenerator.GenerateGuid(),
                OriginalClientOrderId = clientOrderId,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime,
                TicketNo = ticketNo
            };

            return futuresCancelOrder;
        }

        /// <summary>
        /// New orders and cancels share this check through their common base type; it reports one
        /// error and returns false when the server is unavailable.
        /// </summary>
        private bool ValidateServerStatus(BaseFuturesOrder order)
        {
            if (IsAvailable) return true;

            NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Execution server problem."));

            return false;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so at most one error is reported. A
        /// Market order needs only a destination, an account and Shares above zero. Example: a
        /// StopLimit with Price 0 and StopPrice 0 reports only Invalid Limit Price.
        /// </summary>
        private bool ValidateOrder(NewFuturesOrder order)
        {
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

            if (order.Shares <= 0)
            {
                NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Shares Count."));

                return false;
            }

            if (order.OrderType == CryptoOrderType.Limit || order.OrderType == CryptoOrderType.StopLimit)
                if (order.OrderType != CryptoOrderType.TrailingStop && order.Price <= 0)
                {
                    NewOrderErrorSubject.OnNext(
                        order.CreateCryptoOrderError("Invalid Limit Price."));

                    return false;
                }

            // Stop and StopLimit need a positive stop price; Market and Limit skip this check, and
            // CreateNewOrder has already zeroed their stop price.
            if (order.OrderType == CryptoOrderType.StopLimit || order.OrderType == CryptoOrderType.Stop)
                if (order.StopPrice <= 0)
                {
                    NewOrderErrorSubject.OnNext(order.CreateCryptoOrderError("Invalid Stop Price."));

                    return false;
                }

            return true;
        }
    }
}
