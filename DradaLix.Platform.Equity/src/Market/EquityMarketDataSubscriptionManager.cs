/*
 * Tracks a set of subscription flags for each subscriber object and decides when the feed must
 * actually be asked to subscribe or unsubscribe. Subscribe merges the requested flags into the
 * subscriber's entry. Unsubscribe clears flags, drops entries that reach zero and releases every
 * type that no remaining entry holds. Pause and Resume replay the union of all entries without
 * changing the map.
 */
using System.Linq;
using DradaLix.Platform.Base.Market;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Market
{
    public sealed class EquityMarketDataSubscriptionManager<T> : MarketDataSubscriptionManager<T, EquitySubscriptionDataType> where T : class
    {
        public override bool Subscribe(T dataSubscriber, EquitySubscriptionDataType dataType)
        {
            // HasFlag needs every bit of dataType, so if one subscriber already holds flags X|Y, a
            // request for X makes no feed call. With an empty map Any is false, so even a None
            // request calls DoOnMustSubscribe.
            var mustSubscribe = !Subscribers.Any(t => t.Value.HasFlag(dataType));
            var isNewSubscriber = !Subscribers.ContainsKey(dataSubscriber);
            Subscribers.AddOrUpdate(dataSubscriber, dataType, (subscriber, type) => type | dataType);

            if (mustSubscribe)
            {
                DoOnMustSubscribe(dataType);
            }

            return isNewSubscriber;
        }

        public void PauseSubscription()
        {
            var currentSubscriptionType = GetCurrentSubscriptionType();
            DoOnMustUnsubscribe(currentSubscriptionType);
        }

        public void ResumeSubscription()
        {
            var currentSubscriptionType = GetCurrentSubscriptionType();
            DoOnMustSubscribe(currentSubscriptionType);
        }

        public override void Unsubscribe(T dataSubscriber, EquitySubscriptionDataType dataType)
        {
            // An unknown subscriber is added here with 0 and then removed just below, so the map
            // ends unchanged.
            var currentType = Subscribers.AddOrUpdate(dataSubscriber, 0, (subscriber, type) => type & ~dataType);

            if (currentType == 0)
            {
                Subscribers.TryRemove(dataSubscriber, out currentType);
            }

            var subscriptionTypeToUnsubscribe = Subscribers.Values.Aggregate(EquitySubscriptionDataType.None, (current, value) => current | value);
            // This unsubscribes every type in All that no one holds, not only the bits just
            // cleared. For example, if the remaining union equals All, nothing is sent.
            var subscriptionTypeToDelete = ~subscriptionTypeToUnsubscribe & EquitySubscriptionDataType.All;
            if (subscriptionTypeToDelete != 0)
                DoOnMustUnsubscribe(subscriptionTypeToDelete);
        }

        public void RemoveSubscriber(T dataSubscriber)
        {
            // Clearing every bit always drives the entry to zero, so the subscriber is removed.
            Unsubscribe(dataSubscriber, EquitySubscriptionDataType.All);
        }

        public override EquitySubscriptionDataType GetCurrentSubscriptionType()
        {
            return Subscribers.Aggregate(EquitySubscriptionDataType.None,
                (current, pair) => current | pair.Value);
        }
    }
}
