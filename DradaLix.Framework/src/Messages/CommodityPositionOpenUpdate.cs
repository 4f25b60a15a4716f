/*
 * Exported packet for a position open update that adds a transaction Guid to the inherited open,
 * last price and reason fields.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class CommodityPositionOpenUpdate : BaseEquityPositionOpenUpdate
    {
        /// <summary>
        /// Gets or sets TransactionNo.
        /// </summary>
        public Guid TransactionNo { get; set; }

        /// <summary>
        /// Joins three string.Format pieces in order into one line of "Name: value" pairs. A null
        /// AccountName formats as empty text, and enums print by name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:: {1}: {2}, {3}: {4}, ", 
                                  "CommodityPositionOpenUpdate", "AccountName", AccountName, "TransactionNo", TransactionNo) +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ",
                   "OpenUpdateReason", OpenUpdateReason, "LastPrice", LastPrice, "Open", Open) +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
