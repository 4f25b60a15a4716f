/*
 * Describes an order in the pending state, with its entry and pending share counts, prices and
 * routing details, and renders them as one log line. FuturesOrderStatusInfo maps it to a PENDING
 * status and copies PendShares into RemainShares.
 */
using System;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared.Attributes;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesPending : UserFuturesExecutionData
    {
        

        /// <summary>
        /// unique clients order id
        /// </summary>
        public string ClientOrderId { get; set; }

        public string Symbol { get; set; }
        public CryptoOrderSide Side { get; set; }
        public CryptoOrderType OrderType { get; set; }
        public CryptoTimeInForce TimeInForce { get; set; }
	    public decimal Price { get; set; }
        public decimal StopPrice { get; set; }
        public decimal EntryShares { get; set; }
        /// <summary>
        /// Shares still waiting, reported as the remaining amount once converted to a status. It is
        /// a non-nullable decimal, so an unset value reads as zero.
        /// </summary>
        public decimal PendShares { get; set; }

        public string Exchange { get; set; }
        public string Method { get; set; }

        public bool IsHidden { get; set; }

        public Guid TransactionNo { get; set; }

        /// <summary>
        /// Builds the text from several string.Format pieces joined with +, for example
        /// "FuturesPending:: ClientOrderId: A1, TicketNo: 7, UserName: ...". UserName, AccountName
        /// and Exchange are concatenated directly, so a null value prints as empty.
        /// </summary>
        public override string ToString()
        {
            return
                string.Format("{0}:: {1}: {2}, {3}: {4}, ",
                    "FuturesPending", "ClientOrderId", this.ClientOrderId, "TicketNo", this.TicketNo) +
                "UserName: " + this.UserName + ", AccountName: " + this.AccountName +
                ", Symbol: " + this.Symbol + ", " +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", this.Side, "OrderType",
                    this.OrderType, "TimeInForce", this.TimeInForce) +
                string.Format("{0}: {1}, {2}: {3}, ", "EntryShares", this.EntryShares, "PendShares",
                    this.PendShares) +
                string.Format("{0}: {1}, {2}: {3}, ", "Price", this.Price, "StopPrice", this.StopPrice) +
                "Exchange: " + this.Exchange + " " +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}", "Time", this.Time, "ServerTime",
                    this.ServerTime, "Method", this.Method) +
                string.Format("{0}: {1}, {2}: {3}", "IsHidden", this.IsHidden, "TransactionNo",
                    this.TransactionNo);
        }
    }
}
