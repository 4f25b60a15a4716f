/*
 * Reports a rejected order: how many of the entry shares were rejected, why, and the numbers that
 * identify it. FuturesOrderStatusInfo turns it into a REJECTED status and derives the remaining
 * shares as EntryShares minus RejectShares, so 100 entered with 40 rejected leaves 60.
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
    public sealed class FuturesReject : UserFuturesExecutionData
    {
        /// <summary>
        /// unique clients order id
        /// </summary>
        public string ClientOrderId { get; set; }

        /// <summary>
        /// A plain long here, which the status info copies into its nullable RejectNo.
        /// </summary>
        public long RejectNo { get; set; }
        public Guid TransactionNo { get; set; }
        public string Symbol { get; set; }
        public CryptoOrderSide Side { get; set; }
        public CryptoOrderType OrderType { get; set; }
        public CryptoTimeInForce TimeInForce { get; set; }

        public decimal Price { get; set; }
        public decimal StopPrice { get; set; }
        public decimal EntryShares { get; set; }
        public decimal RejectShares { get; set; }

        public string Exchange { get; set; }
        public string Method { get; set; }

        /// <summary>
        /// Free-text reason, copied unchanged into the status info's RejectReason.
        /// </summary>
        public string RejectReason { get; set; }

        /// <summary>
        /// The class is sealed, so this is the final text. It lists identifiers first, then order
        /// terms, share counts, prices, routing and reason, and ends with the two timestamps.
        /// </summary>
        public override string ToString()
        {
            return
                "FuturesReject:: " +
                "ClientOrderId: " + this.ClientOrderId + ", " +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "RejectNo", this.RejectNo, "TicketNo",
                    this.TicketNo, "TransactionNo", this.TransactionNo) +
                "UserName: " + this.UserName + ", AccountName: " + this.AccountName +
                ", Symbol: " + this.Symbol + ", " +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", this.Side, "OrderType",
                    this.OrderType, "TimeInForce", this.TimeInForce) +
                string.Format("{0}: {1}, {2}: {3}, ", "EntryShares", this.EntryShares, "RejectShares",
                    this.RejectShares) +
                string.Format("{0}: {1}, {2}: {3}, ", "Price", this.Price, "StopPrice", this.StopPrice) +
                "Exchange: " + this.Exchange + ", Method: " + this.Method + ", RejectReason: " +
                this.RejectReason + ", " +
                string.Format("{0}: {1}, {2}: {3}", "Time", this.Time, "ServerTime", this.ServerTime);
        }
    }
}
