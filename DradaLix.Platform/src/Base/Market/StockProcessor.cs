/*
 * Base for the per-stock market data holder of a market. It owns a subscription manager, an order
 * book cache and a time-and-sale cache, each made through its parameterless constructor.
 * Subscribe, Unsubscribe and the OnMustSubscribe and OnMustUnsubscribe events forward straight to
 * the manager, so handlers attached here are stored on the manager. Subclasses supply Reset, and
 * Dispose drops every subscriber before disposing both caches.
 */
using System;
using DradaLix.Platform.Models;

namespace DradaLix.Platform.Base.Market
{
    /// <summary>
    /// The market data of one stock: its subscribers and its order book and time-and-sales caches.
    /// </summary>
    public abstract class StockProcessor<TSubscriptionManager, TSubscriptionDataType, TOrderBookCache, TTimeAndSaleCache> : IStockProcessor<TSubscriptionDataType>
        where TSubscriptionManager : MarketDataSubscriptionManager<object, TSubscriptionDataType>, new()
        where TOrderBookCache : IDisposable, new()
        where TTimeAndSaleCache : IDisposable, new()
    {
        #region Fields

        protected readonly TSubscriptionManager _subscriptionManager = new TSubscriptionManager();

        #endregion

        #region Properties

        /// <summary>
        /// StockInfo is settable and starts null; nothing in this class sets it.
        /// </summary>
        public StockInfo StockInfo { get; set; }

        public TOrderBookCache OrderBookCache { get; } = new TOrderBookCache();

        public TTimeAndSaleCache TimeAndSaleCache { get; } = new TTimeAndSaleCache();

        public bool HasSubscribers => _subscriptionManager.HasSubscribers;

        #endregion

        #region Events

        public event EventHandler<TSubscriptionDataType> OnMustSubscribe
        {
            add => _subscriptionManager.OnMustSubscribe += value;
            remove => _subscriptionManager.OnMustSubscribe -= value;
        }

        public event EventHandler<TSubscriptionDataType> OnMustUnsubscribe
        {
            add => _subscriptionManager.OnMustUnsubscribe += value;
            remove => _subscriptionManager.OnMustUnsubscribe -= value;
        }

        #endregion

        #region Methods

        public bool Subscribe(object dataSubscriber, TSubscriptionDataType dataType)
        {
            return _subscriptionManager.Subscribe(dataSubscriber, dataType);
        }

        public void Unsubscribe(object dataSubscriber, TSubscriptionDataType dataType)
        {
            _subscriptionManager.Unsubscribe(dataSubscriber, dataType);
        }

        public void Resubscribe()
        {
            // Resubscribing is skipped when no one is subscribed; otherwise the manager
            // resubscribes with the subscription type it currently reports.
            if (HasSubscribers)
            {
                _subscriptionManager.Resubscribe(_subscriptionManager.GetCurrentSubscriptionType());
            }
        }

        /// <summary>
        /// Clears the stock's data, keeping its subscribers.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Overrides should call base.Dispose; otherwise the subscribers stay registered and the
        /// caches are not disposed.
        /// </summary>
        public virtual void Dispose()
        {
            _subscriptionManager.RemoveAllSubscribers();
            OrderBookCache.Dispose();
            TimeAndSaleCache.Dispose();
        }

        #endregion
    }
}
