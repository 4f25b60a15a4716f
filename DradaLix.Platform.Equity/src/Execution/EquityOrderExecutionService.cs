/*
 * Turns equity order-entry data into new, cancel and replace messages, publishes each on an
 * observable stream, checks it, and passes it to the current session's equity execution client.
 * Each public send builds a message with a fresh client order id and the server and market times,
 * then publishes it before any check. Sending stops with an error on OnOrderError if the server is
 * unavailable or a new order fails validation. An internal replace works as cancel-then-new: the
 * entry waits in the inherited WaitingReplaceOrders list and is sent as a new order when
 * ProcessCanceled sees its ticket. The replace, reject and error callbacks only drop the waiting
 * entry.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Execution
{
    /// <summary>
    /// Exported as a shared part, so each importer in the container gets the same instance, with
    /// the same subjects and the same waiting replace list.
    /// </summary>
    [Export(typeof(EquityOrderExecutionService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EquityOrderExecutionService
            : OrderExecutionService<AccountService, EquityOrderEntryModel>
    {
        /// <summary>
        /// The subjects stay private; the public properties below wrap them with AsObservable, so
        /// subscribers can listen but cannot push values into the streams.
        /// </summary>
        private Subject<EquityOrderError> NewOrderErrorSubject { get; } = new Subject<EquityOrderError>();
        private Subject<NewEquityOrder> NewOrderSubject { get; } = new Subject<NewEquityOrder>();
        private Subject<CancelEquityOrder> NewCancelOrderSubject { get; } = new Subject<CancelEquityOrder>();
        private Subject<EquityReplaceOrder> NewReplaceOrderSubject { get; } = new Subject<EquityReplaceOrder>();

        [ImportingConstructor]
        public EquityOrderExecutionService(SessionManager sessionManager, AccountService accountService)
                : base(sessionManager, accountService)
        {
        }

        #region Events
        public IObservable<EquityOrderError> OnOrderError => NewOrderErrorSubject.AsObservable();
        public IObservable<NewEquityOrder> OnNewOrder => NewOrderSubject.AsObservable();
        public IObservable<CancelEquityOrder> OnCancelOrder => NewCancelOrderSubject.AsObservable();
        public IObservable<EquityReplaceOrder> OnReplaceOrder => NewReplaceOrderSubject.AsObservable();
        #endregion

        #region New Order Methods
        /// <summary>
        /// The server check comes before validation. With the server down, only "Execution server
        /// problem." is reported, even for an entry that would also fail validation.
        /// </summary>
        public override void SendOrder(EquityOrderEntryModel orderEntry)
        {
            var newOrder = CreateNewOrder(AccountService.CurrentUser.UserName,
                    orderEntry.AccountName, orderEntry.Symbol, orderEntry.OrderSide, orderEntry.Destination,
                    orderEntry.OrderType, orderEntry.Tif, orderEntry.Price, orderEntry.StopPrice, orderEntry.Shares,
                    orderEntry.IsHidden);

            // Published before any check, so OnNewOrder subscribers see every attempt, including
            // ones refused just below.
            NewOrderSubject.OnNext(newOrder);

            if (!ValidateServerStatus(newOrder))
                return;

            if (!ValidateOrder(newOrder))
                return;

            // The NewEquityOrder argument selects the private overload, which checks IsAvailable
            // again right before calling the client.
            SendOrder(newOrder);
        }

        /// <summary>
        /// Cancels get no field validation; only server availability can stop them after they are
        /// published on OnCancelOrder.
        /// </summary>
        public override void SendCancelOrder(long ticketNo, string clientOrderId, string accountName, string stockName)
        {
            var cancelOrder = CreateCancelOrder(ticketNo, clientOrderId, accountName, stockName);

            NewCancelOrderSubject.OnNext(cancelOrder);

            if (!ValidateServerStatus(cancelOrder))
                return;

            SendCancelOrder(cancelOrder);
        }

        /// <summary>
        /// The entry is checked as a new order first; a refusal is reported on OnOrderError and
        /// nothing is sent.
        /// </summary>
        public override void SendReplaceOrder(EquityOrderEntryModel orderEntry, long ticketNo, string clientOrderId)
        {
            // This order is built only to run the checks. Its id and times are thrown away, and it
            // is not published on OnNewOrder. Price zeroing here affects only the check; the
            // replace below sends orderEntry.Price as given and carries no stop price or hidden
            // flag.
            if (!ValidateOrder(CreateNewOrder(AccountService.CurrentUser.UserName, orderEntry.AccountName, orderEntry.Symbol, orderEntry.OrderSide, orderEntry.Destination,
                    orderEntry.OrderType, orderEntry.Tif, orderEntry.Price, orderEntry.StopPrice, orderEntry.Shares, orderEntry.IsHidden)))
                return;

            SendReplaceOrder(ticketNo, clientOrderId, orderEntry.AccountName, orderEntry.Symbol, orderEntry.Price,
                    orderEntry.Shares, orderEntry.OrderType, orderEntry.OrderSide, orderEntry.Destination, orderEntry.Tif);
        }

        public void SendInternalReplaceOrder(EquityOrderEntryModel orderEntry, long ticketNo, string clientOrderId)
        {
            // The entry is queued before the cancel is sent, so that ProcessCanceled can find it
            // when the cancel confirmation arrives; if the cancel is dropped because the server is
            // unavailable, the entry is removed again.
            var replaceOrderInfo = new ReplaceOrderInfo()
            {
                ClientOrderId = clientOrderId,
                TicketNo = ticketNo,
                OrderEntry = orderEntry
            };
            WaitingReplaceOrders.Add(replaceOrderInfo);

            // These four arguments select the public overload, which publishes on OnCancelOrder
            // and reports a server error before the private send.
            SendCancelOrder(ticketNo, clientOrderId, orderEntry.AccountName, orderEntry.Symbol);

            if (!IsAvailable)
                WaitingReplaceOrders.Remove(replaceOrderInfo);
        }

        /// <summary>
        /// Takes raw fields and does no field validation; only the server status check can stop the
        /// replace after it is published on OnReplaceOrder.
        /// </summary>
        public void SendReplaceOrder(long ticketNo, string clientOrderId, string accountName, string stockName, double price, int size,
                EquityOrderType orderType, EquityOrderSide side, string route, EquityTimeInForce tif)
        {
            var replaceOrder = CreateReplaceOrder(ticketNo, clientOrderId, accountName, stockName, price, size, orderType, side, route, tif);

            NewReplaceOrderSubject.OnNext(replaceOrder);

            if (!ValidateServerStatus(replaceOrder))
                return;

            SendReplaceOrder(replaceOrder);
        }
        #endregion

        /// <summary>
        /// Takes the first waiting entry with the confirmed ticket number and removes it before
        /// resending. A second confirmation for the same ticket then finds nothing. The entry goes
        /// through the full public SendOrder path, so it gets a new client order id and may still
        /// be refused there, after the entry is gone.
        /// </summary>
        internal void ProcessCanceled(EquityCanceled canceled)
        {
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(waitingReplaceOrder => waitingReplaceOrder.TicketNo == canceled.TicketNo);

            if (waitingReplaceOrder == null)
                return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);

            SendOrder(waitingReplaceOrder.OrderEntry);
        }

        /// <summary>
        /// A replace confirmation only clears a waiting entry with that ticket; nothing is sent.
        /// </summary>
        internal void ProcessReplaced(EquityReplaced replaced)
        {
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(waitingReplaceOrder => waitingReplaceOrder.TicketNo == replaced.TicketNo);

            if (waitingReplaceOrder == null)
                return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        /// <summary>
        /// A refused cancel means the cancel-then-new sequence cannot finish, so the waiting entry
        /// is dropped without sending the new order.
        /// </summary>
        internal void ProcessCancelReject(EquityCancelReject cancelReject)
        {
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(waitingReplaceOrder => waitingReplaceOrder.TicketNo == cancelReject.TicketNo);

            if (waitingReplaceOrder == null)
                return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        /// <summary>
        /// Same as a cancel reject: the matching entry is removed and nothing else happens.
        /// </summary>
        internal void ProcessReplaceReject(EquityReplaceReject replaceReject)
        {
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(waitingReplaceOrder => waitingReplaceOrder.TicketNo == replaceReject.TicketNo);

            if (waitingReplaceOrder == null)
                return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }

        /// <summary>
        /// Unlike the other callbacks, this one matches on the client order id instead of the
        /// ticket number.
        /// </summary>
        internal void ProcessOrderError(EquityOrderError orderError)
        {
            var waitingReplaceOrder = WaitingReplaceOrders.FirstOrDefault(waitingReplaceOrder => waitingReplaceOrder.ClientOrderId == orderError.ClientOrderId);

            if (waitingReplaceOrder == null)
                return;

            WaitingReplaceOrders.Remove(waitingReplaceOrder);
        }


        #region Server Calls
        /// <summary>
        /// The execution client is looked up on the session current at call time, not kept by the
        /// service.
        /// </summary>
        private void SendOrder(NewEquityOrder newOrder)
        {
            if (!IsAvailable)
                return;

            SessionManager.Session.GetEquityExecutionDataClient().PlaceOrder(newOrder);
        }

        private void SendCancelOrder(CancelEquityOrder cancelOrder)
        {
            if (!IsAvailable)
                return;

            SessionManager.Session.GetEquityExecutionDataClient().CancelOrder(cancelOrder);
        }

        private void SendReplaceOrder(EquityReplaceOrder replaceOrder)
        {
            if (!IsAvailable)
                return;

            SessionManager.Session.GetEquityExecutionDataClient().PlaceReplaceOrder(replaceOrder);
        }
        #endregion

        #region Order Creation Methods
        /// <summary>
        /// Prices that do not fit the type are zeroed. For example, a Market entry with price 10.5
        /// and stop 9 gets 0 and 0. Stop keeps only the stop price, Limit keeps only the price, and
        /// StopLimit or any other type keeps both as given. The exchange string fills both Method
        /// and Route.
        /// </summary>
        private static NewEquityOrder CreateNewOrder(string userName, string accountName, string symbol, EquityOrderSide side,
                string exchange, EquityOrderType orderType, EquityTimeInForce tif, double price, double stopPrice, int size, bool isHidden)
        {
            if (orderType == EquityOrderType.Market || orderType == EquityOrderType.Stop)
                price = 0;

            if (orderType == EquityOrderType.Market || orderType == EquityOrderType.Limit)
                stopPrice = 0;

            return new NewEquityOrder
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
                Route = exchange,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime
            };
        }

        /// <summary>
        /// The replace gets its own new client order id, and the id of the order being replaced
        /// goes in OriginalClientOrderId. Convert.ToDecimal throws OverflowException for NaN,
        /// infinity or a double beyond the decimal range.
        /// </summary>
        private static EquityReplaceOrder CreateReplaceOrder(long ticketNo, string clientOrderId, string accountName, string stockName,
                double price, int size, EquityOrderType orderType, EquityOrderSide side, string route, EquityTimeInForce tif)
        {
            return new EquityReplaceOrder
            {
                AccountName = accountName,
                ClientOrderId = IdGenerator.GenerateGuid(),
                OriginalClientOrderId = clientOrderId,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime,
                TicketNo = ticketNo,
                Symbol = stockName,
                NewPrice = Convert.ToDecimal(price),
                NewSize = size,
                OrderType = orderType,
                Side = side,
                Route = route,
                Method = route,
                TimeInForce = tif,
            };
        }

        /// <summary>
        /// Like the replace, the cancel has a new client order id and points at the order it
        /// cancels through OriginalClientOrderId and TicketNo.
        /// </summary>
        private static CancelEquityOrder CreateCancelOrder(long ticketNo, string clientOrderId, string accountName, string stockName)
        {
            return new CancelEquityOrder
            {
                AccountName = accountName,
                ClientOrderId = IdGenerator.GenerateGuid(),
                OriginalClientOrderId = clientOrderId,
                ServerTime = TimeManager.ServerTime,
                Time = TimeManager.MarketTime,
                TicketNo = ticketNo,
                Symbol = stockName
            };
        }
        #endregion

        #region Validate Methods
        /// <summary>
        /// Takes the common BaseEquityOrder, so new, cancel and replace messages share one server
        /// check; the error is built from the refused order itself.
        /// </summary>
        private bool ValidateServerStatus(BaseEquityOrder order)
        {
            if (IsAvailable)
                return true;

            NewOrderErrorSubject.OnNext(order.CreateOrderError("Execution server problem."));

            return false;
        }

        /// <summary>
        /// Checks run in a fixed order, and only the first failure is reported. An order with an
        /// empty destination and zero shares yields only "Invalid Destination." Market orders need
        /// just destination, account and a positive share count.
        /// </summary>
        private bool ValidateOrder(NewEquityOrder order)
        {
            if (string.IsNullOrWhiteSpace(order.Method))
            {
                NewOrderErrorSubject.OnNext(order.CreateOrderError("Invalid Destination."));
                return false;
            }

            if (string.IsNullOrWhiteSpace(order.AccountName))
            {
                NewOrderErrorSubject.OnNext(order.CreateOrderError("Invalid Account Name."));

                return false;
            }

            if (order.Shares <= 0)
            {
                NewOrderErrorSubject.OnNext(order.CreateOrderError("Invalid Shares Count."));

                return false;
            }

            // Applies to Limit and StopLimit, so a zero or negative price on either is refused.
            if ((order.OrderType == EquityOrderType.Limit || order.OrderType == EquityOrderType.StopLimit) && order.OrderType != EquityOrderType.MidpointPeg && order.Price <= 0)
            {
                NewOrderErrorSubject.OnNext(order.CreateOrderError("Invalid Limit Price."));

                return false;
            }

            // A StopLimit with price 5 and stop 0 passes the price check above and fails here with
            // "Invalid Stop Price."
            if ((order.OrderType == EquityOrderType.StopLimit || order.OrderType == EquityOrderType.Stop) && order.StopPrice <= 0)
            {
                NewOrderErrorSubject.OnNext(order.CreateOrderError("Invalid Stop Price."));

                return false;
            }

            return true;
        }
        #endregion
    }
}
