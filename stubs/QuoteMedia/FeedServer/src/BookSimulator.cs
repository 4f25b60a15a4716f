// Part of the stand-in for the QuoteMedia feed's servers: a level 2 book for one symbol on one
// stream, moved one change at a time around the symbol's current price.
using System;
using System.Collections.Generic;
using System.Linq;
using QuoteMedia.Streamer.Message.Marketdata;

namespace QuoteMedia.Feed
{
    /// <summary>
    /// The messages it gives are sent before the next change, so they are handed out as kept.
    /// </summary>
    internal sealed class BookSimulator
    {
        #region Fields

        private static readonly string[] MarketMakers = { "ARCA", "NSDQ", "EDGX", "BATS", "IEXG", "CDRG" };

        private readonly string _symbol;
        private readonly Random _random;
        private readonly Dictionary<string, BookOrder> _orders = new Dictionary<string, BookOrder>();
        private int _lastReference;

        #endregion

        internal BookSimulator(string symbol)
        {
            _symbol = symbol;
            _random = new Random(symbol.ToUpperInvariant().Aggregate(17, (h, c) => h * 31 + c));
        }

        #region Methods

        /// <summary>
        /// A purge, then five orders on each side and a quote from every market maker.
        /// </summary>
        internal IEnumerable<MarketdataMessage> Snapshot(double price)
        {
            _orders.Clear();
            yield return new PurgeBook { Symbol = _symbol };
            for (var i = 0; i < 10; i++)
            {
                yield return AddOrder(price, i % 2 == 0 ? OrderSide.Buy : OrderSide.Sell);
            }

            foreach (var marketMaker in MarketMakers)
            {
                yield return MakerQuote(price, marketMaker);
            }
        }

        /// <summary>
        /// One book change (add, resize, cancel or delete an order) and one market maker quote.
        /// </summary>
        internal IEnumerable<MarketdataMessage> Step(double price)
        {
            var action = _orders.Count < 6 ? 0 : _random.Next(4);
            var order = _orders.Count == 0 ? null : _orders.Values.ElementAt(_random.Next(_orders.Count));
            switch (action)
            {
                case 0:
                    yield return AddOrder(price, _random.Next(2) == 0 ? OrderSide.Buy : OrderSide.Sell);
                    break;
                case 1:
                    order.Size = 100 * _random.Next(1, 20);
                    order.OrderChangeType = ChangeType.Updated;
                    yield return order;
                    break;
                case 2:
                    _orders.Remove(order.OrderReference);
                    order.OrderChangeType = ChangeType.Canceled;
                    yield return order;
                    break;
                default:
                    _orders.Remove(order.OrderReference);
                    yield return new BookDelete { Symbol = _symbol, OrderReference = order.OrderReference };
                    break;
            }

            yield return MakerQuote(price, MarketMakers[_random.Next(MarketMakers.Length)]);
        }

        private BookOrder AddOrder(double price, OrderSide side)
        {
            var offset = 0.01 * _random.Next(1, 11);
            var order = new BookOrder
            {
                Symbol = _symbol,
                OrderReference = $"{_symbol}-{++_lastReference}",
                MarketMakerId = MarketMakers[_random.Next(MarketMakers.Length)],
                Price = Math.Round(side == OrderSide.Buy ? price - offset : price + offset, 2),
                Size = 100 * _random.Next(1, 20),
                OrderSide = side,
                OrderChangeType = ChangeType.Added
            };
            _orders[order.OrderReference] = order;
            return order;
        }

        private MMQuote MakerQuote(double price, string marketMaker)
        {
            var spread = 0.01 * _random.Next(1, 6);
            return new MMQuote
            {
                Symbol = _symbol,
                MarketMakerId = marketMaker,
                BidPrice = Math.Round(price - spread, 2),
                AskPrice = Math.Round(price + spread, 2),
                BidSize = _random.Next(1, 10),
                AskSize = _random.Next(1, 10),
                SharesPerSizeUnit = 100
            };
        }

        #endregion
    }
}
