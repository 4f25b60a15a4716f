/*
 * Keeps, for each subscriber, the union of crypto data-type flags it wants, and tells the base
 * class when the subscription must grow or shrink.
 */
using System.Linq;
using DradaLix.Platform.Base.Market;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Market
{
    public sealed class FuturesMarketDataSubscriptionManager<T> : MarketDataSubscriptionManager<T, CryptoSubscriptionDataType> where T : class
    {
        public override bool Subscribe(T dataSubscriber, CryptoSubscriptionDataType dataType)
        {
            // True when no current subscriber holds all bits of dataType; both checks read the
            // dictionary before the merge below, so the new subscriber never counts itself.
            bool hadSubscribers = !Subscribers.Any(t => t.Value.HasFlag(dataType));
            bool isFirstSubscription = !Subscribers.ContainsKey(dataSubscriber);
            // An existing subscriber's flags are OR-ed with the new type rather than replaced.
            base.Subscribers.AddOrUpdate(dataSubscriber, dataType, (subscriber, type) => type | dataType);

            if (hadSubscribers)
            {
                base.DoOnMustSubscribe(dataType);
            }

            return isFirstSubscription;
        }

        public override void Unsubscribe(T dataSubscriber, CryptoSubscriptionDataType dataType)
        {
            // An unknown subscriber is inserted with None and then removed at once by the check
            // below.
            CryptoSubscriptionDataType remainingType = base.Subscribers.AddOrUpdate(dataSubscriber, CryptoSubscriptionDataType.None, (subscriber, type) => type & ~dataType);
            if (remainingType == CryptoSubscriptionDataType.None)
            {
                base.Subscribers.TryRemove(dataSubscriber, out remainingType);
            }
            CryptoSubscriptionDataType allCurrentSubscribers = base.Subscribers.Values.Aggregate(CryptoSubscriptionDataType.None, (current, value) => current | value);
            // Complement of what the remaining subscribers still hold, masked with 15 to the low
            // four bits: if they hold 1 (0001), this is 14 (1110), whatever type was just dropped.
            CryptoSubscriptionDataType dataTypeToUnsubscribe = (CryptoSubscriptionDataType)(15 & (byte)~allCurrentSubscribers);
            if (dataTypeToUnsubscribe != CryptoSubscriptionDataType.None)
            {
                base.DoOnMustUnsubscribe(dataTypeToUnsubscribe);
            }
        }

        public override CryptoSubscriptionDataType GetCurrentSubscriptionType()
        {
            return Subscribers.Aggregate(CryptoSubscriptionDataType.None, (current, pair) => current | pair.Value);
        } 
    }
}
