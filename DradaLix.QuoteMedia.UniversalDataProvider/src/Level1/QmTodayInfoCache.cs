using System;
using System.Collections.Concurrent;
using DradaLix.Framework.Messages;
using DradaLix.QuoteMedia.UniversalDataProvider.Extensions;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level1
{
    /// <summary>
    /// Keeps the last session summary of each subscribed symbol, so that a price data message that
    /// carries only some values still gives a whole summary. Messages for other symbols are dropped.
    /// </summary>
    internal class QmTodayInfoCache
    {
        private ConcurrentDictionary<string, EquityTodayInfo> TodayInfos { get; } = new();

        public event EventHandler<EquityTodayInfo> OnTodayInfo;

        #region Methods

        public void SubscribeStock(string symbol)
        {
            TodayInfos[symbol] = new EquityTodayInfo { Symbol = symbol };
        }

        public void UnsubscribeStock(string symbol)
        {
            TodayInfos.TryRemove(symbol, out _);
        }

        public void UnsubscribeAll()
        {
            TodayInfos.Clear();
        }

        public void ProcessOhlcUpdate(PriceData priceData)
        {
            if (!TodayInfos.TryGetValue(priceData.Symbol, out var last))
                return;

            var todayInfo = priceData.ToDradaLixTodayInfo(last);
            TodayInfos[priceData.Symbol] = todayInfo;
            OnTodayInfo?.Invoke(this, todayInfo);
        }

        #endregion
    }
}
