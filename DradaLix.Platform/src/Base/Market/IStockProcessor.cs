using System;
using DradaLix.Platform.Models;

namespace DradaLix.Platform.Base.Market
{
    /// <summary>
    /// What a stock manager needs of its stock processors, whatever their caches: the stock, its
    /// subscribers, and the requests their subscriptions call for.
    /// </summary>
    public interface IStockProcessor<TSubscriptionDataType> : IDisposable
    {
        StockInfo StockInfo { get; set; }

        bool HasSubscribers { get; }

        /// <summary>
        /// Raised with the data types the server must start sending.
        /// </summary>
        event EventHandler<TSubscriptionDataType> OnMustSubscribe;

        /// <summary>
        /// Raised with the data types the server may stop sending.
        /// </summary>
        event EventHandler<TSubscriptionDataType> OnMustUnsubscribe;

        bool Subscribe(object dataSubscriber, TSubscriptionDataType dataType);

        void Unsubscribe(object dataSubscriber, TSubscriptionDataType dataType);

        /// <summary>
        /// Asks again for what the subscribers want, after the server lost it.
        /// </summary>
        void Resubscribe();

        void Reset();
    }
}
