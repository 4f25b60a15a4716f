/*
 * Carries a request to replace an existing equity order: the new size, the new price, limit and
 * stop values, and the side, type, time in force and routing. ReplaceTicketNo,
 * OriginalClientOrderId and TransactionNo tie the request to an order and transaction.
 * ClientOrderId, TicketNo, user, account and time values come from the base class. When
 * EquityOrderStatusInfo builds a ReplaceMandated snapshot from it, only ClientOrderId,
 * ReplaceTicketNo and OriginalClientOrderId are taken, so the New values and TransactionNo do not
 * reach that snapshot.
 */
using System;
using System.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages.ExecutionData
{
    [Export, DradaLixPacket]
    public sealed class EquityReplaceOrder : BaseEquityOrder
    {
        public long ReplaceTicketNo { get; set; }
        public string OriginalClientOrderId { get; set; }
        public Guid TransactionNo { get; set; }
        public string Symbol { get; set; }
        public EquityOrderSide Side { get; set; }
        public EquityOrderType OrderType { get; set; }
        public EquityTimeInForce TimeInForce { get; set; }
        public int NewSize { get; set; }
        public decimal NewPrice { get; set; }
        public decimal NewLmtPrice { get; set; }
        public decimal NewStpPrice { get; set; }
        public string Route { get; set; }
        public string Method { get; set; }
        public DateTime TransactTime { get; set; }

        /// <summary>
        /// Builds a single log line. Null strings print as empty in both the concatenated and the
        /// interpolated parts, and decimal and DateTime values use the current culture's
        /// formatting.
        /// </summary>
        public override string ToString()
        {
            return "EquityReplaceOrder:: ClientOrderId: " + this.ClientOrderId + ",OriginalClientOrderId: " + this.OriginalClientOrderId + ", " +
                $"{nameof(ReplaceTicketNo)}: {ReplaceTicketNo}, " +
                $"{nameof(TicketNo)}: {TicketNo}, " +
                $"{nameof(TransactionNo)}:{TransactionNo}, " +
                "Symbol: " + this.Symbol + ", UserName: "
                + this.UserName + ", AccountName: " + this.AccountName + ", " +
                $"{nameof(ServerTime)}: {ServerTime}, " +
                $"{nameof(Side)}: {Side}, " +
                $"{nameof(OrderType)}: {OrderType}, " +
                $"{nameof(TimeInForce)}: {TimeInForce}, " +
                $"{nameof(NewSize)}: {NewSize}, " +
                $"{nameof(NewPrice)}: {NewPrice}, " +
                $"{nameof(NewLmtPrice)}: {NewLmtPrice}, " +
                $"{nameof(NewStpPrice)}: {NewStpPrice}, " +
                $"{nameof(TimeInForce)} :  {TimeInForce}, " +
                "Route: " + this.Route + ", Method: " + this.Method + ", " +
                $"{nameof(Time)}: {Time}, " +
                $"{nameof(TransactTime)}: {TransactTime}";
        }
    }
}
