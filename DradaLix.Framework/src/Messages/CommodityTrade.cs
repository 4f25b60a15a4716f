using System;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// A commodity transfer between two accounts, executed as a trade.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class CommodityTrade : BaseEquityTrade
    {
        #region Properties

        public long ReferenceTicketNo { get; set; }

        public string ReferenceAccountName { get; set; }

        public Guid TransactionNo { get; set; }

        #endregion
    }
}
