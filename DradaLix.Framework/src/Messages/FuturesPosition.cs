/*
 * Adds a Close amount to the base futures position and formats the whole position as a single log
 * line.
 */
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesPosition : BaseFuturesPosition
    {
        public decimal Close { get; set; }

        /// <summary>
        /// Every field except Close comes from BaseFuturesPosition. Each format piece ends with ",
        /// " so the pieces join into one comma-separated line, such as "FuturesPosition:: TicketNo:
        /// 5, AccountName: ...".
        /// </summary>
        public override string ToString()
        {
            return
                string.Format("{0}:: {1}: {2}, {3}: {4}, {5}: {6}, ",
                    "FuturesPosition", "TicketNo", this.TicketNo, "AccountName", this.AccountName, "Symbol",
                    this.Symbol) +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "Side", this.Side, "Price",
                    this.Price, "Shares", this.Shares, "Commission", this.Commission) +
                string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Close", this.Close, "Open", this.Open,
                    "OpenPrint", this.OpenPrint) +
                string.Format("{0}: {1}, {2}: {3}, ", "LastPrintPrice", this.LastPrintPrice,
                    "LastQuotePrice", this.LastQuotePrice) +
                string.Format("{0}: {1}, {2}: {3}", "Time", this.Time, "ServerTime", this.ServerTime);
        }
    }
}
