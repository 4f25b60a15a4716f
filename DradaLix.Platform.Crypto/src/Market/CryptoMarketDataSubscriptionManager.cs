/*
 * Tracks each subscriber's crypto market-data flags in the base class's Subscribers dictionary. It
 * calls DoOnMustSubscribe when a type first gains a subscriber and DoOnMustUnsubscribe with the
 * types that no subscriber holds anymore.
 */
using DradaLix.Platform.Base.Market;
using DradaLix.Shared;
using System.Linq;

namespace DradaLix.Platform.Crypto.Market
{
    public sealed class CryptoMarketDataSubscriptionManager<T> : MarketDataSubscriptionManager<T, CryptoSubscriptionDataType>
        where T : class
    {
        public override bool Subscribe(T dataSubscriber, CryptoSubscriptionDataType dataType)
        {
            // Computed before the add. It is true when no subscriber holds every bit of dataType,
            // because HasFlag needs all bits set.
            bool previousTypeIsEmpty = !Subscribers.Any(t => t.Value.HasFlag(dataType));

            // ConcurrentDictionary - thread safe
            bool isFirst = !Subscribers.ContainsKey(dataSubscriber);
            // A new subscriber stores dataType. An existing one ORs it into its current flags, so
            // adding a type twice changes nothing.
            Subscribers.AddOrUpdate(dataSubscriber, dataType, (subscriber, type) => type | dataType);

            if (previousTypeIsEmpty) DoOnMustSubscribe(dataType);
            // The return value reports whether the subscriber was new, not whether a server
            // subscription was requested.
            return isFirst;
        }

        public override void Unsubscribe(T dataSubscriber, CryptoSubscriptionDataType dataType)
        {
            // ConcurrentDictionary - thread safe
            var type = Subscribers.AddOrUpdate(
                dataSubscriber,
                0,
                (subscriber, oldType) => oldType & ~dataType);

            // Clearing the last flag removes the subscriber. An unknown subscriber is briefly
            // added with 0 by AddOrUpdate and is removed here.
            if (type == 0)
            {
                Subscribers.TryRemove(dataSubscriber, out type);
            }

            CryptoSubscriptionDataType currentType = Subscribers.Values.Aggregate(
                (CryptoSubscriptionDataType)0,
                (current, value) => current | value);

            // Masks the complement to the low four bits. For example, if subscribers together hold
            // 0b0011, the value becomes 0b1100. This includes bits nobody had subscribed to before
            // this call.
            CryptoSubscriptionDataType needToUnsubscribeType = (CryptoSubscriptionDataType)(15 & (byte)~currentType);

            if (needToUnsubscribeType != 0)
            {
                DoOnMustUnsubscribe(needToUnsubscribeType);
            }
        }

        public override CryptoSubscriptionDataType GetCurrentSubscriptionType()
        {
            // OR of every subscriber's flags, or 0 when there are none.
            return Subscribers.Aggregate(
               (CryptoSubscriptionDataType)0,
               (current, pair) => current | pair.Value);
        }
    }
}
