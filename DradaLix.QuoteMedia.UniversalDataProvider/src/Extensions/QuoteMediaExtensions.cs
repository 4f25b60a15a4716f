using System;
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Utils;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Extensions
{
    /// <summary>
    /// Turns the streamer's level 1 messages into the platform's market data. The streamer stamps
    /// its messages in UTC; the platform gets them in US Eastern time, as the chart bars.
    /// </summary>
    public static class QuoteMediaExtensions
    {
        #region Methods

        /// <summary>
        /// One side of the quote: BboBid takes the bid price, size and exchange, BboAsk the ask's.
        /// </summary>
        public static EquityQuote ToDradaLixQuote(this Quote quote, string symbol, EquityQuoteUpdateReason updateReason)
        {
            var isBid = updateReason == EquityQuoteUpdateReason.BboBid;
            return new EquityQuote
            {
                Symbol = symbol,
                Time = ToEasternTime(quote.Timestamp),
                UpdateReason = updateReason,
                Price = (isBid ? quote.BidPrice : quote.AskPrice) ?? 0,
                Shares = (isBid ? quote.BidSize : quote.AskSize) ?? 0,
                Exchange = isBid ? quote.BidExchange : quote.AskExchange
            };
        }

        public static EquityPrint ToDradaLixPrint(this Trade trade)
        {
            return new EquityPrint
            {
                Symbol = trade.Symbol,
                Time = ToEasternTime(trade.Timestamp),
                Price = trade.Price ?? 0,
                Shares = trade.Size ?? 0,
                Exchange = trade.Exchange
            };
        }

        /// <summary>
        /// The session's summary so far; a value the message leaves out keeps the one of the last
        /// summary. Close is the previous session's close, which the change is counted from.
        /// </summary>
        public static EquityTodayInfo ToDradaLixTodayInfo(this PriceData priceData, EquityTodayInfo last)
        {
            return new EquityTodayInfo
            {
                Symbol = priceData.Symbol,
                Time = ToEasternTime(priceData.Timestamp),
                Open = priceData.Open ?? last.Open,
                High = priceData.High ?? last.High,
                Low = priceData.Low ?? last.Low,
                Close = priceData.PreviousClose ?? last.Close,
                Volume = priceData.Volume ?? last.Volume
            };
        }

        /// <summary>
        /// A best bid or ask as a level of the book, with the quoting exchange as its market maker;
        /// trial accounts get no book, so their book is made of these.
        /// </summary>
        public static EquityLevelData ConvertQuoteToLevelData(this EquityQuote quote)
        {
            return new EquityLevelData
            {
                Symbol = quote.Symbol,
                Mmid = quote.Exchange,
                Price = quote.Price,
                Shares = quote.Shares,
                Time = quote.Time,
                LevelDataSide = quote.UpdateReason == EquityQuoteUpdateReason.BboAsk ? EquityLevelDataSide.Ask : EquityLevelDataSide.Bid
            };
        }

        /// <summary>
        /// Same symbol, side, exchange, price and size; the time is not compared.
        /// </summary>
        public static bool IsEqualTo(this EquityQuote quote, EquityQuote other)
        {
            return quote.Symbol == other.Symbol
                   && quote.UpdateReason == other.UpdateReason
                   && quote.Exchange == other.Exchange
                   && quote.Price.Equal(other.Price)
                   && quote.Shares == other.Shares;
        }

        private static DateTime ToEasternTime(DateTime utc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), UniversalMarketDataProvider.TimeZoneInfo);
        }

        #endregion
    }
}
