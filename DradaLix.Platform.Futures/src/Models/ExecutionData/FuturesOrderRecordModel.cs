/*
 * Tracks one futures order through its life as a reactive record, with one Update overload per
 * order message type. New-order and sending messages fill in the order's details. Pending, trade
 * and cancel messages mainly move Status and CancelStatus and recompute filled and remaining
 * shares. Each overload first stamps LastUpdateTime from the message time. The overloads do not
 * check the order in which messages arrive, so the last one applied decides the status.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;
using System;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesOrderRecordModel : OrderRecordModel<decimal, decimal, CryptoOrderSide, CryptoOrderType, CryptoTimeInForce>, ICloneable
    {
        public FuturesOrderRecordModel()
        {
        }

        /// <summary>
        /// These constructors pass either a ticket number or an order id, with a time, to the base
        /// record.
        /// </summary>
        public FuturesOrderRecordModel(long ticketNo, DateTime time) : base(ticketNo, time)
        {
        }

        public FuturesOrderRecordModel(string orderId, DateTime time) : base(orderId, time)
        {
        }

        [Reactive] public string Exchange { get; set; }

        public void Update(NewFuturesOrder newOrder)
        {
            LastUpdateTime = newOrder.Time;
            // Only a new order sets GenerateTime; later messages change only LastUpdateTime.
            GenerateTime = newOrder.Time;
            AccountName = newOrder.AccountName;
            Symbol = newOrder.Symbol;
            Exchange = newOrder.Exchange;
            EntryPrice = newOrder.Price;
            StopPrice = newOrder.StopPrice;
            EntryShares = newOrder.Shares;
            Side = newOrder.Side;
            Type = newOrder.OrderType;
            TimeInForce = newOrder.TimeInForce;
            Status = OrderStatus.NewOrder;
            IsHidden = newOrder.IsHidden;
        }

        public void Update(FuturesOrderError item)
        {
            LastUpdateTime = item.Time;
            Status = OrderStatus.Error;
            CancelStatus = "Error";
        }

        public void Update(FuturesSending sending)
        {
            LastUpdateTime = sending.Time;
            // Of the overloads here, only the sending message sets TicketNo.
            TicketNo = sending.TicketNo;
            AccountName = sending.AccountName;
            Symbol = sending.Symbol;
            Exchange = sending.Exchange;
            EntryPrice = sending.Price;
            StopPrice = sending.StopPrice;
            EntryShares = sending.Shares;
            Side = sending.Side;
            Type = sending.OrderType;
            TimeInForce = sending.TimeInForce;
            Status = OrderStatus.Sending;
            IsHidden = sending.IsHidden;
        }

        public void Update(FuturesPending pending)
        {
            LastUpdateTime = pending.Time;
            Status = OrderStatus.Pending;
            CancelStatus = "Can be Canceled";
            RemainShares = pending.PendShares;
            // Example: 10 entry shares with 3 still pending give 7 filled.
            FilledShares = pending.EntryShares - pending.PendShares;
        }

        public void Update(FuturesTrade trade)
        {
            LastUpdateTime = trade.Time;
            AccountName = trade.AccountName;
            Symbol = trade.Symbol;
            Exchange = trade.Exchange;
            RemainShares = trade.RemainShares;
            FilledShares = trade.EntryShares - trade.RemainShares;
            Side = trade.Side;
            Type = trade.OrderType;
            TimeInForce = trade.TimeInForce;
            // Status compares with the record's own EntryShares, set earlier by the new-order or
            // sending message, not with the trade's. Example: EntryShares 10, trade EntryShares 10
            // and RemainShares 4 give FilledShares 6, PartiallyFilled and "Can be Canceled".
            // RemainShares 0 gives Filled and "Filled by Market".
            Status = FilledShares < EntryShares ? OrderStatus.PartiallyFilled : OrderStatus.Filled;
            CancelStatus = FilledShares == EntryShares ? "Filled by Market" : "Can be Canceled";
        }

        public void Update(FuturesReject reject)
        {
            LastUpdateTime = reject.Time;
            Status = OrderStatus.Rejected;
            CancelStatus = "Rejected";
        }

        public void Update(CancelFuturesOrder cancelOrder)
        {
            LastUpdateTime = cancelOrder.Time;
            Status = OrderStatus.NewCancelOrder;
            CancelStatus = "NewCancelOrder";
        }

        public void Update(FuturesCancelling cancelling)
        {
            LastUpdateTime = cancelling.Time;
            // Of the overloads here, only the cancelling message sets ClientOrderId.
            ClientOrderId = cancelling.ClientOrderId;
            Status = OrderStatus.Cancelling;
            CancelStatus = "Cancelling";
        }

        public void Update(FuturesCanceled canceled)
        {
            LastUpdateTime = canceled.Time;
            Status = OrderStatus.Cancelled;
            CancelStatus = "Canceled";
            RemainShares = canceled.RemainShares;
            FilledShares = canceled.EntryShares - canceled.RemainShares;
        }

        public void Update(FuturesCancelReject cancelReject)
        {
            LastUpdateTime = cancelReject.Time;
            Status = OrderStatus.CancelRejected;
            CancelStatus = "RejectCancel";
        }

        public object Clone()
        {
            // Returns a shallow copy typed as object.
            return MemberwiseClone();
        }

    }
}
