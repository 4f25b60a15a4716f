/*
 * Extension methods that convert crypto market-data messages into futures display rows. Order-book
 * updates and book items become order-book rows. Prints and quotes become time-and-sales rows. An
 * exchange that is missing or "ALL" is written as "SMART".
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Enums;
using DradaLix.Platform.Futures.Models.MarketData.OrderBook;
using DradaLix.Platform.Futures.Models.MarketData.TimeAndSale;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Models.MarketData
{
    public static class FuturesDataExtension
    {
        /// <summary>
        /// MSize holds the negated size, and Total is notional value; for example, price 2.5 and
        /// size 4 give MSize -4 and Total 10.
        /// </summary>
        public static FuturesOrderBookRecordModel ToFuturesOrderBookRecordModel(this CryptoOrderBookUpdate cryptoOrderBookUpdate)
        {
            return new FuturesOrderBookRecordModel
            {
                Side = cryptoOrderBookUpdate.Side,
                Price = cryptoOrderBookUpdate.Price,
                Symbol = cryptoOrderBookUpdate.Symbol,
                Size = cryptoOrderBookUpdate.Size,
                MSize = -cryptoOrderBookUpdate.Size,

                Total = cryptoOrderBookUpdate.Price * cryptoOrderBookUpdate.Size,
                Exchange = cryptoOrderBookUpdate.Exchange
            };

        }

        /// <summary>
        /// A book item has no symbol or side of its own, so the caller supplies both; the
        /// arithmetic matches the update overload.
        /// </summary>
        public static FuturesOrderBookRecordModel ToFuturesOrderBookRecordModel(this CryptoOrderBookItem cryptoOrderBookItem, string symbol, CryptoDataSide dataSide)
        {
            return new FuturesOrderBookRecordModel
            {
                Price = cryptoOrderBookItem.Price,
                Size = cryptoOrderBookItem.Size,
                MSize = -cryptoOrderBookItem.Size,

                Total = cryptoOrderBookItem.Price * cryptoOrderBookItem.Size,
                Exchange = cryptoOrderBookItem.Exchange,
                Side = dataSide,
                Symbol = symbol
            };

        }

        /// <summary>
        /// The exchange is "SMART" for null, empty or "ALL", and is otherwise kept as it is.
        /// TnSType is a plain numeric cast of the print's side, so the two enums must keep matching
        /// underlying values.
        /// </summary>
        public static FuturesTimeAndSaleRecordModel ToCryptoTimeAndSaleRecordModel(this CryptoPrint cryptoPrint)
        {
            return new FuturesTimeAndSaleRecordModel
            {
                Symbol = cryptoPrint.Symbol,
                Time = cryptoPrint.Time,
                Price = cryptoPrint.Price,
                Shares = cryptoPrint.Size,
                Exchange = string.IsNullOrEmpty(cryptoPrint.Exchange) || cryptoPrint.Exchange == "ALL" ? "SMART" : cryptoPrint.Exchange,
                TnSType = (FuturesTnSType)cryptoPrint.Side
            };

        }

        /// <summary>
        /// Only BboBid maps to BboBid; every other update reason is recorded as BboAsk.
        /// </summary>
        public static FuturesTimeAndSaleRecordModel ToCryptoTimeAndSaleRecordModel(this CryptoQuote quote)
        {
            return new FuturesTimeAndSaleRecordModel
            {
                Symbol = quote.Symbol,
                Time = quote.Time,
                Price = quote.Price,
                Shares = quote.Size,
                Exchange = string.IsNullOrEmpty(quote.Exchange) || quote.Exchange == "ALL" ? "SMART" : quote.Exchange,
                TnSType = quote.UpdateReason == CryptoQuoteUpdateReason.BboBid ? FuturesTnSType.BboBid : FuturesTnSType.BboAsk
            };

        }
    }
}
