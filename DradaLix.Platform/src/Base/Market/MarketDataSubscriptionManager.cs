/*
 * Tracks which subscriber wants which kind of market data, and raises events when a feed
 * subscription must be opened or closed. Derived classes implement Subscribe, Unsubscribe and
 * GetCurrentSubscriptionType against the shared Subscribers map, and call the protected raisers to
 * notify listeners.
 */
using System;
using System.Collections.Concurrent;

namespace DradaLix.Platform.Base.Market
{
    public abstract class MarketDataSubscriptionManager<T, TSubscriptionDataType> where T : class
    {
        public event EventHandler<TSubscriptionDataType> OnMustSubscribe;
        public event EventHandler<TSubscriptionDataType> OnMustUnsubscribe;

        public abstract bool Subscribe(T dataSubscriber, TSubscriptionDataType dataType);

        public abstract void Unsubscribe(T dataSubscriber, TSubscriptionDataType dataType);

        public abstract TSubscriptionDataType GetCurrentSubscriptionType();


        /// <summary>
        /// Raises OnMustSubscribe without touching Subscribers, so listeners get the subscribe
        /// request again while the map stays unchanged.
        /// </summary>
        public void Resubscribe(TSubscriptionDataType dataType)
        {
            DoOnMustSubscribe(dataType);
        }

        /// <summary>
        /// Empties the map but raises no OnMustUnsubscribe, so any feed subscription opened by
        /// listeners is left as it was.
        /// </summary>
        public void RemoveAllSubscribers()
        {
            Subscribers.Clear();
        }

        public bool HasSubscribers => Subscribers.Count > 0;

        protected void DoOnMustUnsubscribe(TSubscriptionDataType dataType)
        {
            OnMustUnsubscribe?.Invoke(this, dataType);
        }

        protected void DoOnMustSubscribe(TSubscriptionDataType dataType)
        {
            OnMustSubscribe?.Invoke(this, dataType);
        }

        /// <summary>
        /// Keyed by subscriber, so each subscriber maps to at most one data type at a time; a later
        /// entry for the same subscriber would replace its type.
        /// </summary>
        protected ConcurrentDictionary<T, TSubscriptionDataType> Subscribers { get; } = new ConcurrentDictionary<T, TSubscriptionDataType>();
    }
}
