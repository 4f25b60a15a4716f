/*
 * Subscription message for one symbol that carries a subscription action and a data type. It
 * declares no constructor, so all three values are set through properties after construction.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class EquityMarketDataRequest : BaseMessage
    {
        public EquitySubscriptionAction SubscriptionAction { get; set; }

        public EquitySubscriptionDataType DataType { get; set; }
        
        public string Symbol { get; set; }

    }
}
