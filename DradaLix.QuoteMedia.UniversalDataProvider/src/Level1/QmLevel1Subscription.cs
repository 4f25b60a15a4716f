using System;
using System.Threading.Tasks;
using DradaLix.Framework.Messages;
using QuoteMedia.Streamer.Client;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level1
{
    /// <summary>
    /// Owns the level 1 cache for one stream: subscribes symbols to quotes, trades and price data,
    /// and hands the stream's level 1 messages to the cache in arrival order.
    /// </summary>
    internal class QmLevel1Subscription : IDisposable
    {
        private static readonly MarketdataType[] Level1Types = { MarketdataType.Quote, MarketdataType.Trade, MarketdataType.PriceData };

        private MarketdataStream stream;

        private QmLevel1Cache Cache { get; } = new();

        public event EventHandler<EquityPrint> OnPrint
        {
            add => Cache.OnPrint += value;
            remove => Cache.OnPrint -= value;
        }

        public event EventHandler<EquityQuote> OnQuote
        {
            add => Cache.OnQuote += value;
            remove => Cache.OnQuote -= value;
        }

        public event EventHandler<EquityTodayInfo> OnTodayInfo
        {
            add => Cache.OnTodayInfo += value;
            remove => Cache.OnTodayInfo -= value;
        }

        #region Methods

        /// <summary>
        /// Must be called before SubscribeStock or UnsubscribeStock, which use the stream.
        /// </summary>
        public void Initialize(MarketdataStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// The cache takes the symbol before the stream does, so the first price data is kept.
        /// </summary>
        public async Task SubscribeStock(string symbol)
        {
            Cache.SubscribeStock(symbol);
            await stream.SubscribeAsync(
                new[] { symbol },
                Level1Types,
                new MarketdataStream.SubscriptionOptions
                {
                    Conflation = StreamConfig.Conflation.DEFAULT
                });
        }

        public async Task UnsubscribeStock(string symbol)
        {
            await stream.UnsubscribeAsync(
                new[] { symbol },
                Level1Types,
                new MarketdataStream.SubscriptionOptions
                {
                    Conflation = StreamConfig.Conflation.DEFAULT
                });
            Cache.UnsubscribeStock(symbol);
        }

        public void ProcessPriceData(PriceData priceData)
        {
            Cache.ProcessPriceData(priceData);
        }

        public void ProcessQuote(Quote quote)
        {
            Cache.ProcessQuote(quote);
        }

        public void ProcessTrade(Trade trade)
        {
            Cache.ProcessTrade(trade);
        }

        public void Stop()
        {
            Dispose();
        }

        /// <summary>
        /// Clears the cache only; the stream is not unsubscribed.
        /// </summary>
        public void Dispose()
        {
            Cache.UnsubscribeAll();
        }

        #endregion
    }
}
