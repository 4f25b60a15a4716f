/*
 * Records one execution of an order, adding the client order id, match number, profit and loss,
 * transaction number, liquidity flag and commission to the base trade fields.
 * FuturesOrderStatusInfo maps it to an EXECUTED status, copies MatchNo and Pnl, and uses the base
 * trade's EntryPrice as its Price.
 */
using System;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesTrade : BaseFuturesTrade
    {
        /// <summary>
        /// unique clients order id
        /// </summary>
        public string ClientOrderId { get; set; }

        public long MatchNo { get; set; }
        public decimal Pnl { get; set; }
        public Guid TransactionNo { get; set; }
        public string LiqFlag { get; set; }
        public decimal Commission { get; set; }
        
        /// <summary>
        /// Share counts and prices come from BaseFuturesTrade, and Commission is formatted
        /// alongside them. Method and LiqFlag are appended as raw strings, so a null prints as
        /// empty.
        /// </summary>
        public override string ToString()
        {
            return
                string.Format("{0}:: {1}: {2}, {3}: {4}, {5}: {6}, ",
                    "FuturesTrade", "ClientOrderId", this.ClientOrderId, "TicketNo", this.TicketNo,
                    "MatchNo", this.MatchNo) +
                "UserName: " + this.UserName + ", AccountName: " + this.AccountName +
                ", Symbol: " + this.Symbol + ", " +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", this.Side, "OrderType",
                    this.OrderType, "TimeInForce", this.TimeInForce) +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "EntryShares", this.EntryShares,
                    "ExecShares", this.ExecShares, "RemainShares", this.RemainShares) +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5},", "EntryPrice", this.EntryPrice, "ExecPrice",
                    this.ExecPrice, "Commission", this.Commission) +
                "Exchange: " + this.Exchange + ", Method: " + this.Method + ", LiqFlag: " + this.LiqFlag +
                string.Format("{0}: {1}, {2}: {3}", "Time", this.Time, "ServerTime", this.ServerTime);
        }
    }
}
