/*
 * Tracks one equity order through its lifecycle by applying each execution message through an
 * Update overload. Every overload stamps LastUpdateTime and sets Status plus a CancelStatus text.
 * The new-order, sending and trade messages also copy order details. The pending, trade, canceled
 * and replaced messages recompute filled shares as the message's entry shares minus its remaining
 * shares, and the other overloads leave share counts untouched. The trade overload compares
 * against the EntryShares stored by an earlier new-order or sending message.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;
using System;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityOrderRecordModel : OrderRecordModel<double, int, EquityOrderSide, EquityOrderType, EquityTimeInForce>, ICloneable
    {
        public EquityOrderRecordModel()
        {
        }

        /// <summary>
        /// Both overloads hand the identifier and time to the base class: one keys the record by a
        /// numeric ticket, the other by a string order id.
        /// </summary>
        public EquityOrderRecordModel(long ticketNo, DateTime time) : base(ticketNo, time)
        {
        }
        public EquityOrderRecordModel(string orderId, DateTime time) : base(orderId, time)
        {
        }

        #region Properties

        /// <summary>
        /// The private setter means only the Update overloads here change Route.
        /// </summary>
        [Reactive]
        public string Route { get; private set; }

        #endregion

        /// <summary>
        /// Only this overload sets GenerateTime, fixing the creation time at the new-order message,
        /// and the status starts at New.
        /// </summary>
        public void Update(NewEquityOrder newOrder)
        {
            LastUpdateTime = newOrder.Time;
            GenerateTime = newOrder.Time;
            AccountName = newOrder.AccountName;
            Symbol = newOrder.Symbol;
            Route = newOrder.Route;
            EntryPrice = newOrder.Price;
            StopPrice = newOrder.StopPrice;
            EntryShares = newOrder.Shares;
            Side = newOrder.Side;
            Type = newOrder.OrderType;
            TimeInForce = newOrder.TimeInForce;
            Status = OrderStatus.New;
            CancelStatus = "New Order";
            IsHidden = newOrder.IsHidden;
        }

        public void Update(EquityOrderError item)
        {
            LastUpdateTime = item.Time;
            Status = OrderStatus.Error;
            CancelStatus = "Error";
        }

        /// <summary>
        /// The sending message supplies the TicketNo and overwrites the order details with what was
        /// sent.
        /// </summary>
        public void Update(EquitySending sending)
        {
            LastUpdateTime = sending.Time;
            TicketNo = sending.TicketNo;
            AccountName = sending.AccountName;
            Symbol = sending.Symbol;
            Route = sending.Route;
            EntryPrice = sending.Price;
            StopPrice = sending.StopPrice;
            EntryShares = sending.Shares;
            Side = sending.Side;
            Type = sending.OrderType;
            TimeInForce = sending.TimeInForce;
            Status = OrderStatus.Sending;
            CancelStatus = "Accepted";
            IsHidden = sending.IsHidden;
        }

        public void Update(EquityPending pending)
        {
            LastUpdateTime = pending.Time;
            Status = OrderStatus.Pending;
            CancelStatus = "Can be Canceled";
            RemainShares = pending.PendShares;
            // For example, EntryShares 500 with PendShares 200 gives FilledShares 300.
            FilledShares = pending.EntryShares - pending.PendShares;
        }

        public void Update(EquityTrade trade)
        {
            TicketNo = trade.TicketNo;
            LastUpdateTime = trade.Time;
            AccountName = trade.AccountName;
            Symbol = trade.Symbol;
            Route = trade.Route;
            RemainShares = trade.RemainShares;
            FilledShares = trade.EntryShares - trade.RemainShares;

            Side = trade.Side;
            Type = trade.OrderType;
            TimeInForce = trade.TimeInForce;
            // This compares the recomputed FilledShares with the stored EntryShares, which a trade
            // does not overwrite. With 500 stored and RemainShares 200, FilledShares is 300,
            // giving Rested and "Can be Canceled". With RemainShares 0, FilledShares is 500,
            // giving Filled and "Filled by Market".
            Status = FilledShares < EntryShares ? OrderStatus.Rested : OrderStatus.Filled;
            CancelStatus = FilledShares == EntryShares ? "Filled by Market" : "Can be Canceled";
        }

        public void Update(EquityReject reject)
        {
            LastUpdateTime = reject.Time;
            Status = OrderStatus.Rejected;
            CancelStatus = "Rejected";
        }

        /// <summary>
        /// Client cancel and replace requests only mark the record as requested. The cancelling,
        /// canceled, replaced and reject messages then move it on.
        /// </summary>
        public void Update(CancelEquityOrder cancelOrder)
        {
            LastUpdateTime = cancelOrder.Time;
            Status = OrderStatus.ClientCxlRequest;
            CancelStatus = "NewCancelOrder";
        }

        public void Update(DradaLix.Framework.Messages.ExecutionData.EquityReplaceOrder replaceOrder)
        {
            LastUpdateTime = replaceOrder.Time;
            Status = OrderStatus.ClientReplaceRequest;
            CancelStatus = "Replace";
        }

        public void Update(EquityCancelling cancelling)
        {
            LastUpdateTime = cancelling.Time;
            Status = OrderStatus.Cxling;
            CancelStatus = "Cancelling";
        }

        public void Update(DradaLix.Framework.Messages.ExecutionData.EquityReplacement replacement)
        {
            LastUpdateTime = replacement.Time;
            Status = OrderStatus.CxlReplace;
            CancelStatus = "Replacement";
        }

        public void Update(EquityCanceled canceled)
        {
            LastUpdateTime = canceled.Time;
            Status = OrderStatus.Cxled;
            CancelStatus = "Canceled";
            RemainShares = canceled.RemainShares;
            FilledShares = canceled.EntryShares - canceled.RemainShares;
        }

        public void Update(DradaLix.Framework.Messages.ExecutionData.EquityReplaced replaced)
        {
            LastUpdateTime = replaced.Time;
            Status = OrderStatus.Replaced;
            CancelStatus = "Replaced";
            RemainShares = replaced.RemainShares;
            FilledShares = replaced.EntryShares - replaced.RemainShares;
        }

        public void Update(EquityCancelReject cancelReject)
        {
            LastUpdateTime = cancelReject.Time;
            Status = OrderStatus.FailCxled;
            CancelStatus = "RejectCancel";
        }

        public void Update(DradaLix.Framework.Messages.ExecutionData.EquityReplaceReject cancelReject)
        {
            LastUpdateTime = cancelReject.Time;
            Status = OrderStatus.FailReplace;
            CancelStatus = "RejectReplace";
        }

        public object Clone()
        {
            // Returns a shallow copy as object, so reference-type members are shared with the
            // copy.
            return MemberwiseClone();
        }
    }
}
