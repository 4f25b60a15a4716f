/*
 * Carries a subscription action for one kind of market data on a symbol and exchange.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoMarketDataRequest : BaseMessage
    {
        #region Public Properties

        public CryptoSubscriptionAction SubscriptionAction { get; set; }

        public CryptoSubscriptionDataType DataType { get; set; }

        public string Symbol { get; set; }

        public string Exchange { get; set; }

        #endregion
    }
}
