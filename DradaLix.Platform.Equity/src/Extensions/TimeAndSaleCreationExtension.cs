/*
 * Turns equity market-data events into time-and-sale rows. A trade print becomes a Trade record,
 * whose extended type is classified against the cached best bid and ask and the cached high and
 * low. A quote becomes a BboBid or BboAsk record carrying the current bid and ask, and the plus
 * variant also fills sizes. The shared TimeAndSaleUpdateCache supplies these prices and sizes and
 * holds NewHigh and NewLow flags that classification clears, so processing order decides which
 * print is marked as the high or low.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Enums;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Shared;
using DradaLix.Platform.Extensions;
using DradaLix.Shared.Utils;

namespace DradaLix.Platform.Equity.Extensions
{
    public static class TimeAndSaleCreationExtension
    {
        /// <summary>
        /// Overwrites Bid and Ask on the passed record itself with the cached prices before
        /// cloning, so the caller's record changes as well as the returned copy.
        /// </summary>
        public static EquityTimeAndSaleRecordModel ToTnsRecordModel(this EquityTimeAndSaleRecordModel tnsRecord, TimeAndSaleUpdateCache tnsUpdateCache)
        {
            tnsRecord.UpdateTnsRecordPrices(tnsUpdateCache.BboBidPrice, tnsUpdateCache.BboAskPrice);
            return tnsRecord.CloneAndCast<EquityTimeAndSaleRecordModel>();
        }

        /// <summary>
        /// Clones without updating prices, so the record keeps whatever Bid and Ask it already
        /// holds.
        /// </summary>
        public static EquityTimeAndSaleRecordModel ToTnsPlusRecordModel(this EquityTimeAndSaleRecordModel tnsRecord)
        {
            return tnsRecord.CloneAndCast<EquityTimeAndSaleRecordModel>();
        }

        /// <summary>
        /// Price is rounded to four decimals before classification, so a print at 10.123456 is
        /// compared as 10.1235. Classification throws ArgumentOutOfRangeException when the price
        /// fits no range.
        /// </summary>
        public static EquityTimeAndSaleRecordModel CreateBaseTnsRecord(this EquityPrint print,
                                                                       TimeAndSaleUpdateCache tnsUpdateCache)
        {
            var tnsRecord = new EquityTimeAndSaleRecordModel
            {
                Price = Math.Round(print.Price, 4),
                Symbol = print.Symbol,
                Shares = print.Shares,
                Exchange = print.Exchange,
                Time = print.Time,
                RecordType = TimeAndSaleRecordType.Trade
            };

            tnsRecord.UpdateTnsExtendedRecordType(tnsUpdateCache);
            return tnsRecord;
        }

        /// <summary>
        /// Starts from the quote base record, then copies exchange and size and sets Price to the
        /// rounded quote price, none of which the base record fills.
        /// </summary>
        public static EquityTimeAndSaleRecordModel CreateTnsRecordModel(this EquityQuote quote, TimeAndSaleUpdateCache tnsUpdateCache)
        {
            var tnsRecord = CreateBaseTnsRecord(quote, tnsUpdateCache);
            tnsRecord.Exchange = quote.Exchange;
            tnsRecord.Shares = quote.Shares;
            tnsRecord.Price = Math.Round(quote.Price, 4);

            return tnsRecord;
        }

        /// <summary>
        /// The side named by UpdateReason takes its size from the quote, and the other side takes
        /// its size from the cache. TnsPlusSize puts ask first, so AskSize 300 and BidSize 200 give
        /// "300x200".
        /// </summary>
        public static EquityTimeAndSaleRecordModel CreateTnsPlusRecordModel(this EquityQuote quote, TimeAndSaleUpdateCache tnsUpdateCache)
        {
            var tnsRecord = CreateBaseTnsRecord(quote, tnsUpdateCache);

            if (quote.UpdateReason == EquityQuoteUpdateReason.BboAsk)
            {
                tnsRecord.AskSize = quote.Shares;
                tnsRecord.BidSize = tnsUpdateCache.BboBidSize;
            }
            else
            {
                tnsRecord.BidSize = quote.Shares;
                tnsRecord.AskSize = tnsUpdateCache.BboAskSize;
            }

            tnsRecord.TnsPlusSize = tnsRecord.AskSize + "x" + tnsRecord.BidSize;

            return tnsRecord;
        }

        /// <summary>
        /// Starts with both cached prices and then replaces only the updated side with the rounded
        /// quote price. Any update reason other than BboAsk is treated as a bid update.
        /// </summary>
        private static EquityTimeAndSaleRecordModel CreateBaseTnsRecord(this EquityQuote quote, TimeAndSaleUpdateCache tnsUpdateCache)
        {
            var tnsRecord = new EquityTimeAndSaleRecordModel
            {
                Symbol = quote.Symbol,
                Time = quote.Time,
                Ask = tnsUpdateCache.BboAskPrice,
                Bid = tnsUpdateCache.BboBidPrice,
            };

            if (quote.UpdateReason == EquityQuoteUpdateReason.BboAsk)
            {
                tnsRecord.Ask = Math.Round(quote.Price, 4);
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.BboAsk;
                tnsRecord.RecordType = TimeAndSaleRecordType.BboAsk;

            }
            else
            {
                tnsRecord.Bid = Math.Round(quote.Price, 4);
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.BboBid;
                tnsRecord.RecordType = TimeAndSaleRecordType.BboBid;
            }

            return tnsRecord;
        }

        /// <summary>
        /// The checks run in a fixed order: a new high or low wins over any bid/ask position, and
        /// each clears its cache flag, so later prints at that price fall through to the bid/ask
        /// tests. With bid 10.00, ask 10.05 and no pending high or low, 10.02 is TrdInside, 10.00
        /// is TrdAtBid, 10.05 is TrdAtAsk, 10.07 is TrdAboveAsk and 9.98 is TrdBelowBid.
        /// </summary>
        private static void UpdateTnsExtendedRecordType(this EquityTimeAndSaleRecordModel tnsRecord, TimeAndSaleUpdateCache tnsUpdateCache)
        {
            var price = tnsRecord.Price;
            var bidPrice = tnsUpdateCache.BboBidPrice;
            var askPrice = tnsUpdateCache.BboAskPrice;
            var high = tnsUpdateCache.High;
            var low = tnsUpdateCache.Low;

            if (price.Equal(high) && tnsUpdateCache.NewHigh)
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdHigh;
                tnsUpdateCache.NewHigh = false;
            }
            else if (price.Equal(low) && tnsUpdateCache.NewLow)
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdLow;
                tnsUpdateCache.NewLow = false;
            }
            else if (price.Greater(bidPrice) && price.Less(askPrice))
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdInside;
            }
            else if (Math.Abs(price - bidPrice).Equal(0))
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdAtBid;
            }
            else if (Math.Abs(price - askPrice).Equal(0))
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdAtAsk;
            }
            else if (price.Greater(askPrice))
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdAboveAsk;
            }
            else if (price.Less(bidPrice))
            {
                tnsRecord.ExtendedType = TimeAndSaleExtendedRecordType.TrdBelowBid;
            }
            else
            {
                // Reached only when every comparison above fails; the exception leaves
                // CreateBaseTnsRecord, so no record is produced for that print.
                throw new ArgumentOutOfRangeException("Price", "Unknown price range for print.");
            }
        }

        /// <summary>
        /// Used only by ToTnsRecordModel; it stores the cached prices without rounding.
        /// </summary>
        private static void UpdateTnsRecordPrices(this EquityTimeAndSaleRecordModel tnsRecord, double currentBidPrice, double currentAskPrice)
        {
            tnsRecord.Bid = currentBidPrice;
            tnsRecord.Ask = currentAskPrice;
        }
    }
}
