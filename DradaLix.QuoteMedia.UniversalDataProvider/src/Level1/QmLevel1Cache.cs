/*
 * Turns streamed level-1 messages into framework quote and print events. Each quote message is
 * split into a bid quote and an ask quote, and each side is raised through OnQuote only when it
 * differs from the last one raised for that side. Each trade is converted and raised through
 * OnPrint. Price data and symbol subscriptions are handed to a today-info cache, and the
 * OnTodayInfo event forwards add and remove to that cache.
 */
using System;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Utils;
using DradaLix.QuoteMedia.UniversalDataProvider.Extensions;
using DradaLix.Shared;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level1
{
    internal class QmLevel1Cache
    {
        /// <summary>
        /// True when the process command line contains the ValidTicksOnly switch anywhere; it is
        /// read once, when the type is first used.
        /// </summary>
        private static readonly bool ValidTicksOnly = Environment.CommandLine.Contains("--ValidTicksOnly");
        private QmTodayInfoCache TodayInfoCache { get; } = new();
        /// <summary>
        /// Last bid raised; this one slot is shared by every symbol that passes through the
        /// instance.
        /// </summary>
        private EquityQuote? LastBidQuote { get; set; }
        private EquityQuote? LastAskQuote { get; set; }
        private EquityPrint? LastPrint { get; set; }

        public event EventHandler<EquityQuote> OnQuote;
        public event EventHandler<EquityPrint> OnPrint;

        public event EventHandler<EquityTodayInfo> OnTodayInfo
        {
            add => TodayInfoCache.OnTodayInfo += value;
            remove => TodayInfoCache.OnTodayInfo -= value;
        }
        
        public void UnsubscribeAll()
        {
            TodayInfoCache.UnsubscribeAll();
        }

        public void SubscribeStock(string symbol)
        {
            TodayInfoCache.SubscribeStock(symbol);
        }

        public void UnsubscribeStock(string symbol)
        {
            TodayInfoCache.UnsubscribeStock(symbol);
        }

        public void ProcessQuote(Quote quote)
        {
            var bidQuote = quote.ToDradaLixQuote(quote.Symbol, EquityQuoteUpdateReason.BboBid);
            // A null slot means nothing has been raised yet, so the first bid always goes out;
            // after that, an identical bid is dropped.
            if (LastBidQuote is null || !bidQuote.IsEqualTo(LastBidQuote))
            {
                LastBidQuote = bidQuote;
                DoOnQuote(bidQuote);
            }
            
            var askQuote = quote.ToDradaLixQuote(quote.Symbol, EquityQuoteUpdateReason.BboAsk);
            if(LastAskQuote is not null && askQuote.IsEqualTo(LastAskQuote))
                return;
            LastAskQuote = askQuote;
            DoOnQuote(askQuote);
        }

        public void ProcessPriceData(PriceData pd)
        {
            TodayInfoCache.ProcessOhlcUpdate(pd);
        }
        
        public void ProcessTrade(Trade trade)
        {
            var print = trade.ToDradaLixPrint();
            LastPrint = print;
            DoOnPrint(print);
        }
        
        private void DoOnQuote(EquityQuote quote)
        {
            OnQuote?.Invoke(this, quote);
        }
        
        private void DoOnPrint(EquityPrint print)
        {
            OnPrint?.Invoke(this, print);
        }

    }
}
