/*
 * Carries one new futures order as the server passes it on, as a packet exported for composition.
 * It has the same properties as CryptoSending but derives from UserFuturesExecutionData; prices
 * and Shares are decimal, and strings stay null until set.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The server took a new futures order and is sending it on.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class FuturesSending : UserFuturesExecutionData
    {
        #region Properties

        public string ClientOrderId { get; set; }

        public string Symbol { get; set; }

        public CryptoOrderSide Side { get; set; }

        public CryptoOrderType OrderType { get; set; }

        public CryptoTimeInForce TimeInForce { get; set; }

        public decimal Price { get; set; }

        public decimal StopPrice { get; set; }

        public decimal Shares { get; set; }

        public string Exchange { get; set; }

        public string Method { get; set; }

        public bool IsHidden { get; set; }

        #endregion
    }
}
