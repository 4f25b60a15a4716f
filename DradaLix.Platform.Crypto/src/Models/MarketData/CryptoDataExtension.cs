/*
 * Turns crypto market-data messages into display records. Order-book updates and book items become
 * order-book rows, and prints and best bid/offer quotes both become time-and-sales rows. A null
 * exchange or "ALL" is shown as "SMART".
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Enums;
using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Models.MarketData
{
    public static class CryptoDataExtension
    {
        /// <summary>
        /// MSize is the negated size, and Total is the notional value. Price 2.5 and Size 4 give
        /// MSize -4 and Total 10.
        /// </summary>
        public static CryptoOrderBookRecordModel ToCryptoOrderBookRecordModel(this CryptoOrderBookUpdate cryptoOrderBookUpdate)
        {
            return new CryptoOrderBookRecordModel()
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
        /// A book item carries no symbol or side, so the caller passes both in and they are copied
        /// onto the row.
        /// </summary>
        public static CryptoOrderBookRecordModel ToCryptoOrderBookRecordModel(this CryptoOrderBookItem cryptoOrderBookItem, string symbol, CryptoDataSide dataSide)
        {
            return new CryptoOrderBookRecordModel()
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
        /// The print's Side is cast straight to CryptoTnSType, so both enums must share their
        /// numeric values.
        /// </summary>
        public static CryptoTimeAndSaleRecordModel ToCryptoTimeAndSaleRecordModel(this CryptoPrint cryptoPrint)
        {
            return new CryptoTimeAndSaleRecordModel()
            {
                Symbol = cryptoPrint.Symbol,
                Time = cryptoPrint.Time,
                Price = cryptoPrint.Price,
                Shares = cryptoPrint.Size,
                Exchange = cryptoPrint.Exchange is null || cryptoPrint.Exchange == "ALL" ? "SMART" : cryptoPrint.Exchange,
                TnSType = (CryptoTnSType)cryptoPrint.Side
            };
        }

        /// <summary>
        /// Only BboBid maps to a bid row. Every other update reason is recorded as BboAsk.
        /// </summary>
        public static CryptoTimeAndSaleRecordModel ToCryptoTimeAndSaleRecordModel(this CryptoQuote quote)
        {
            return new CryptoTimeAndSaleRecordModel()
            {
                Symbol = quote.Symbol,
                Time = quote.Time,
                Price = quote.Price,
                Shares = quote.Size,
                Exchange = quote.Exchange is null || quote.Exchange == "ALL" ? "SMART" : quote.Exchange,
                TnSType = quote.UpdateReason == CryptoQuoteUpdateReason.BboBid ? CryptoTnSType.BboBid : CryptoTnSType.BboAsk
            };
        }
    }
}
