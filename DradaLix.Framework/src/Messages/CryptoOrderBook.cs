/*
 * Carries a snapshot of a symbol's order book as bid and ask arrays, and defines comparers for
 * sorting those entries. The ask comparer puts lower prices first and the bid comparer puts higher
 * prices first. Both put larger sizes first when prices are equal. The With variants also order by
 * exchange name when price and size tie. Each read of a static property returns a new comparer.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoOrderBook : CryptoMarketData
    {
        #region Constructors

        /// <summary>
        /// Passes the market data type to the base and sets the destination to Inline. The other
        /// constructors chain to this one, so every instance gets both.
        /// </summary>
        public CryptoOrderBook() : base(CryptoMarketDataType.OrderBook)
        {
            // implicit initialization
            DataDestination = CryptoDataDestination.Inline;
        }

        public CryptoOrderBook(string symbol) : this()
        {
            Symbol = symbol;
        }

        public CryptoOrderBook(
            string symbol,
            CryptoOrderBookItem[] bidBox,
            CryptoOrderBookItem[] askBox)
            : this(symbol)
        {
            // The arrays are stored by reference, so later changes to them show through this
            // message.
            BidBox = bidBox;
            AskBox = askBox;
        }

        #endregion

        #region Public Properties

        public CryptoDataDestination DataDestination { get; set; }

        public CryptoOrderBookItem[] BidBox { get; set; }

        public CryptoOrderBookItem[] AskBox { get; set; }

        #endregion
    }

    public class CryptoOrderBookAskComparer : Comparer<CryptoOrderBookItem>
    {
        private CryptoOrderBookAskComparer(bool useExchangeComparison)
        {
            UseExchangeComparison = useExchangeComparison;
        }
        private bool UseExchangeComparison { get; }
        public static CryptoOrderBookAskComparer WithExchangeComparer => new CryptoOrderBookAskComparer(true);
        public static CryptoOrderBookAskComparer WithoutExchangeComparer => new CryptoOrderBookAskComparer(false);
        /// <summary>
        /// Throws on a null item instead of ordering it, so an array that contains null cannot be
        /// sorted with this comparer.
        /// </summary>
        public override int Compare(CryptoOrderBookItem item1, CryptoOrderBookItem item2)
        {
            if (item1 == null)
                throw new ArgumentNullException(nameof(item1));
            if (item2 == null)
                throw new ArgumentNullException(nameof(item2));

            // Ascending price, so an ask at 101 sorts before one at 102.
            var result = item1.Price.CompareTo(item2.Price);

            if (result == 0)
                result = item2.Size.CompareTo(item1.Size);

            // Without exchange comparison, entries that are equal in price and size compare as 0
            // even when they come from different exchanges.
            if (!UseExchangeComparison)
                return result;

            if (result != 0)
                return result;
            // Ordinal comparison of exchange names gives a culture-independent tie break, and a
            // null name sorts before any non-null name.
            return string.Compare(item1.Exchange, item2.Exchange, StringComparison.Ordinal);
        }
    }

    public class CryptoOrderBookBidComparer : Comparer<CryptoOrderBookItem>
    {
        private CryptoOrderBookBidComparer(bool useExchangeComparison)
        {
            UseExchangeComparison = useExchangeComparison;
        }

        private bool UseExchangeComparison { get; }

        public static CryptoOrderBookBidComparer WithExchangeComparer => new CryptoOrderBookBidComparer(true);
        public static CryptoOrderBookBidComparer WithoutExchangeComparer => new CryptoOrderBookBidComparer(false);

        public override int Compare(CryptoOrderBookItem item1, CryptoOrderBookItem item2)
        {
            if (item1 == null)
                throw new ArgumentNullException(nameof(item1));
            if (item2 == null)
                throw new ArgumentNullException(nameof(item2));

            // The arguments are swapped so that higher bids come first: 102 sorts before 101.
            var result = item2.Price.CompareTo(item1.Price);

            if (result == 0)
                result = item2.Size.CompareTo(item1.Size);

            if (!UseExchangeComparison)
                return result;

            if (result != 0)
                return result;
            return string.Compare(item1.Exchange, item2.Exchange, StringComparison.Ordinal);
        }
    }
}
