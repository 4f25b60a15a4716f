/*
 * Keeps one row per crypto order and follows it through its lifecycle. Each Update overload
 * handles one message kind: it sets LastUpdateTime from the message time, sets Status, and usually
 * sets a CancelStatus text. The statuses line up as NewCryptoOrder Queued, sending PendingNew,
 * pending New, trade PartialFilled or Filled, reject Rejected, error Warning, and on the cancel
 * path PendingCancel, Cancelling, then Canceled or CancelRejected. No method checks the current
 * Status, so whichever update is applied last decides the shown state. Clone is a member-wise
 * copy.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoOrderRecordModel : OrderRecordModel<decimal, decimal, CryptoOrderSide, CryptoOrderType, CryptoTimeInForce>, ICloneable
    {
        //------------------------------------------------------------------------------
        public CryptoOrderRecordModel()
        {
        }

        //------------------------------------------------------------------------------
        public CryptoOrderRecordModel(long ticketNo, DateTime time)
            : base(ticketNo, time)
        {
        }

        //------------------------------------------------------------------------------
        public CryptoOrderRecordModel(string orderId, DateTime time)
            : base(orderId, time)
        {
        }

        /// <summary>
        /// Gets or sets the Exchange Name
        /// </summary>
        [Reactive]
        public string Exchange { get; set; }

        //------------------------------------------------------------------------------
        public void Update(NewCryptoOrder newOrder)
        {
            // GenerateTime is taken from the order time only here. Every other update moves
            // LastUpdateTime alone.
            LastUpdateTime = newOrder.Time;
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
            Status = OrderStatus.Queued;
            IsHidden = newOrder.IsHidden;
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoOrderError item)
        {
            // An error changes only the time and the two status fields, so order details stay as
            // they were.
            LastUpdateTime = item.Time;
            Status = OrderStatus.Warning;
            CancelStatus = "Error";
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoSending sending)
        {
            LastUpdateTime = sending.Time;
            // This class sets TicketNo only here. The sending message repeats the order details,
            // so the row is complete even if no NewCryptoOrder was applied.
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
            Status = OrderStatus.PendingNew;
            IsHidden = sending.IsHidden;
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoPending pending)
        {
            LastUpdateTime = pending.Time;
            Status = OrderStatus.New;
            CancelStatus = "Can be Canceled";
            RemainShares = pending.PendShares;
            // Filled shares are derived from the message: EntryShares 10 with PendShares 4 gives 6
            // filled and 4 remaining. The record's own EntryShares is not changed.
            FilledShares = pending.EntryShares - pending.PendShares;
        }

        public void Update(CryptoTrade trade)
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
            // The derived FilledShares is compared with the record's EntryShares, which this
            // method does not set. With EntryShares 10 and 3 remaining, 7 are filled and the order
            // is PartialFilled. With 0 remaining it is Filled.
            Status = FilledShares < EntryShares
                ? OrderStatus.PartialFilled
                : OrderStatus.Filled;
            // Only an exact match of filled and entry shares gives "Filled by Market".
            CancelStatus = FilledShares == EntryShares
                ? "Filled by Market"
                : "Can be Canceled";
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoReject reject)
        {
            LastUpdateTime = reject.Time;
            Status = OrderStatus.Rejected;
            CancelStatus = "Rejected";
        }

        //------------------------------------------------------------------------------
        public void Update(CancelCryptoOrder cancelOrder)
        {
            LastUpdateTime = cancelOrder.Time;
            Status = OrderStatus.PendingCancel;
            CancelStatus = "NewCancelOrder";
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoCancelling cancelling)
        {
            LastUpdateTime = cancelling.Time;
            // ClientOrderId is taken from the cancelling message and not from the earlier order
            // messages.
            ClientOrderId = cancelling.ClientOrderId;
            Status = OrderStatus.Cancelling;
            CancelStatus = "Cancelling";
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoCanceled canceled)
        {
            LastUpdateTime = canceled.Time;
            Status = OrderStatus.Canceled;
            CancelStatus = "Canceled";
            // A cancel keeps the filled part: EntryShares 10 with 4 remaining records 6 filled.
            RemainShares = canceled.RemainShares;
            FilledShares = canceled.EntryShares - canceled.RemainShares;
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoCancelReject cancelReject)
        {
            LastUpdateTime = cancelReject.Time;
            Status = OrderStatus.CancelRejected;
            CancelStatus = "RejectCancel";
        }

        //------------------------------------------------------------------------------
        public object Clone()
        {
            // A shallow copy, so any reference-typed members are shared with the original.
            return MemberwiseClone();
        }
    }
}
