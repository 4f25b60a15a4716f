// Stand-in for the trading server: the market data channels (2 equity, 6 crypto, 21 futures) —
// per-symbol subscriptions and the quotes, prints, books, level data, today info and time they
// bring, all from the symbol's price generator.

using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace TradingServer
{
    internal sealed class MarketDataDesk
    {
        #region Constants

        private const int BookLevels = 5;

        private static readonly string[] EquityVenues = { "NSDQ", "ARCA", "EDGX", "BATS", "NYSE" };

        #endregion

        #region Fields

        private readonly TradingServerCore _core;

        #endregion

        #region Constructors

        public MarketDataDesk(TradingServerCore core)
        {
            _core = core;
        }

        #endregion

        #region Registration

        public void Register(IDictionary<Type, Action<ClientSession, byte, BaseMessage>> handlers)
        {
            handlers[typeof(EquityMarketDataRequest)] = (client, channel, message) => SubscribeEquity(client, (EquityMarketDataRequest)message);
            handlers[typeof(EquityTimeRequest)] = (client, channel, message) => SendTime(client, (EquityTimeRequest)message);
            handlers[typeof(CryptoMarketDataRequest)] = (client, channel, message) => SubscribeCrypto(client, channel, (CryptoMarketDataRequest)message);
        }

        #endregion

        #region Requests

        /// <summary>
        /// Subscribes or unsubscribes an equity symbol; a subscription gets the symbol's snapshot
        /// at once, an empty or unknown symbol a reject.
        /// </summary>
        private void SubscribeEquity(ClientSession client, EquityMarketDataRequest request)
        {
            var market = Market.Equity;
            var prices = _core.Prices(market, request.Symbol);
            if (prices == null)
            {
                client.Send(market.MarketChannel, new EquityMarketDataRequestReject(request.Symbol, default,
                    string.IsNullOrWhiteSpace(request.Symbol) ? "Empty symbol." : $"Unknown symbol {request.Symbol}."));
                return;
            }

            if (Update(client, market.MarketChannel, request.Symbol, request.SubscriptionAction.ToString(), Convert.ToInt64(request.DataType)))
            {
                foreach (var message in EquitySnapshot(request.Symbol, prices))
                {
                    client.Send(market.MarketChannel, message);
                }
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes a crypto or futures symbol (crypto message classes on both
        /// channels), answering with the book, the quotes and the last print.
        /// </summary>
        private void SubscribeCrypto(ClientSession client, byte channel, CryptoMarketDataRequest request)
        {
            var market = Market.All.First(each => each.MarketChannel == channel);
            var prices = _core.Prices(market, request.Symbol);
            if (prices == null)
            {
                client.Send(channel, new CryptoMarketDataRequestReject(request.Symbol,
                    string.IsNullOrWhiteSpace(request.Symbol) ? "Empty symbol." : $"Unknown symbol {request.Symbol}."));
                return;
            }

            if (Update(client, channel, request.Symbol, request.SubscriptionAction.ToString(), Convert.ToInt64(request.DataType)))
            {
                client.Exchanges[(channel, request.Symbol)] = request.Exchange;
                foreach (var message in CryptoSnapshot(request.Symbol, request.Exchange, prices))
                {
                    client.Send(channel, message);
                }
            }
        }

        /// <summary>
        /// Adds or removes the data types of a symbol's subscription; true for a subscribe.
        /// Unsubscribing no type (or every type it had) ends the subscription.
        /// </summary>
        private static bool Update(ClientSession client, byte channel, string symbol, string action, long dataType)
        {
            var key = (channel, symbol);
            client.Subscriptions.TryGetValue(key, out var current);
            if (!string.Equals(action, "Unsubscribe", StringComparison.OrdinalIgnoreCase))
            {
                client.Subscriptions[key] = current | dataType;
                return true;
            }

            var remaining = dataType == 0 ? 0 : current & ~dataType;
            if (remaining == 0)
            {
                client.Subscriptions.Remove(key);
                client.Exchanges.Remove(key);
            }
            else
            {
                client.Subscriptions[key] = remaining;
            }

            return false;
        }

        private void SendTime(ClientSession client, EquityTimeRequest request)
        {
            var now = DateTime.UtcNow;
            client.Send(Market.Equity.MarketChannel, new EquityTimeResponse(request.RequestId)
            {
                UtcTime = now,
                ServerTime = now.ToLocalTime(),
                MarketTime = MarketTime(now),
            });
        }

        #endregion

        #region Publishing

        /// <summary>
        /// Sends the symbol's new prices to every client subscribed to it on the market's channel.
        /// </summary>
        public void Publish(Market market, string symbol, PriceGenerator prices)
        {
            foreach (var client in _core.LoggedIn)
            {
                foreach (var key in client.Subscriptions.Keys.Where(key => key.Channel == market.MarketChannel
                                                                          && string.Equals(key.Symbol, symbol, StringComparison.OrdinalIgnoreCase)))
                {
                    var messages = market == Market.Equity
                        ? EquityUpdate(key.Symbol, prices)
                        : CryptoUpdate(key.Symbol, client.Exchanges.TryGetValue(key, out var exchange) ? exchange : null, prices);
                    foreach (var message in messages)
                    {
                        client.Send(key.Channel, message);
                    }
                }
            }
        }

        /// <summary>
        /// The market clock, pushed to every client with equity market data.
        /// </summary>
        public void PublishMarketTime()
        {
            var time = new EquityMarketTime { Time = MarketTime(DateTime.UtcNow) };
            foreach (var client in _core.LoggedIn.Where(client => client.Channels.Contains(Market.Equity.MarketChannel)))
            {
                client.Send(Market.Equity.MarketChannel, time);
            }
        }

        /// <summary>
        /// New York time, where the equity market keeps its hours.
        /// </summary>
        private static DateTime MarketTime(DateTime utc)
        {
            try
            {
                return TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.FindSystemTimeZoneById("America/New_York"));
            }
            catch (TimeZoneNotFoundException)
            {
                return utc.AddHours(-5);
            }
        }

        #endregion

        #region Equity messages

        private static IEnumerable<BaseMessage> EquitySnapshot(string symbol, PriceGenerator prices)
        {
            var now = DateTime.Now;
            yield return new EquityTodayInfo
            {
                Symbol = symbol, Time = now, Open = (double)prices.Open, High = (double)prices.High,
                Low = (double)prices.Low, Close = (double)prices.Close, Volume = prices.Volume,
            };
            yield return (BaseMessage)Packets.Create(typeof(EquityFullOrderBookCache), new Dictionary<string, object>
            {
                { "Symbol", symbol }, { "Time", now },
                { "BidBox", Levels(symbol, prices, true, BookLevels) },
                { "AskBox", Levels(symbol, prices, false, BookLevels) },
            });
            foreach (var message in EquityUpdate(symbol, prices))
            {
                yield return message;
            }
        }

        /// <summary>
        /// The last print, both sides of the quote, the top level of each side and the day's
        /// figures.
        /// </summary>
        private static IEnumerable<BaseMessage> EquityUpdate(string symbol, PriceGenerator prices)
        {
            var now = DateTime.Now;
            yield return new EquityPrint { Symbol = symbol, Time = now, Price = (double)prices.Last, Shares = (int)prices.LastSize, Exchange = EquityVenues[0] };
            yield return Quote(symbol, now, "BboBid", prices.Bid, prices.BidSize);
            yield return Quote(symbol, now, "BboAsk", prices.Ask, prices.AskSize);
            foreach (var level in Levels(symbol, prices, true, 1).Concat(Levels(symbol, prices, false, 1)))
            {
                yield return level;
            }

            yield return new EquityTodayInfo
            {
                Symbol = symbol, Time = now, Open = (double)prices.Open, High = (double)prices.High,
                Low = (double)prices.Low, Close = (double)prices.Close, Volume = prices.Volume,
            };
        }

        private static EquityQuote Quote(string symbol, DateTime time, string reason, decimal price, decimal shares)
        {
            return (EquityQuote)Packets.Create(typeof(EquityQuote), new Dictionary<string, object>
            {
                { "Symbol", symbol }, { "Time", time }, { "Exchange", EquityVenues[0] },
                { "UpdateReason", reason }, { "Price", price }, { "Shares", shares },
            });
        }

        private static List<EquityLevelData> Levels(string symbol, PriceGenerator prices, bool bids, int levels)
        {
            return prices.Side(bids, levels, EquityVenues).Select(level => (EquityLevelData)Packets.Create(typeof(EquityLevelData), new Dictionary<string, object>
            {
                { "Symbol", symbol }, { "Time", DateTime.Now }, { "Price", level.Price }, { "Shares", level.Size },
                { "Mmid", level.Venue }, { "LevelDataSide", bids ? EquityLevelDataSide.Bid : EquityLevelDataSide.Ask },
            })).ToList();
        }

        #endregion

        #region Crypto and futures messages

        private static IEnumerable<BaseMessage> CryptoSnapshot(string symbol, string exchange, PriceGenerator prices)
        {
            var venues = new[] { exchange ?? string.Empty };
            CryptoOrderBookItem[] Box(bool bids) => prices.Side(bids, BookLevels, venues)
                .Select(level => new CryptoOrderBookItem { Price = level.Price, Size = level.Size, Exchange = level.Venue }).ToArray();
            yield return new CryptoOrderBook(symbol, Box(true), Box(false)) { Exchange = exchange };
            foreach (var message in CryptoUpdate(symbol, exchange, prices))
            {
                yield return message;
            }
        }

        /// <summary>
        /// The last print, both sides of the quote and the top level of each side of the book; the
        /// levels the move passed (between the previous and the new top) leave the book with size 0.
        /// </summary>
        private static IEnumerable<BaseMessage> CryptoUpdate(string symbol, string exchange, PriceGenerator prices)
        {
            var now = DateTime.Now;
            yield return new CryptoPrint { Symbol = symbol, Exchange = exchange, Price = prices.Last, Size = prices.LastSize, Side = CryptoDataSide.Bid, Time = now };
            yield return new CryptoQuote { Symbol = symbol, Exchange = exchange, Price = prices.Bid, Size = prices.BidSize, UpdateReason = CryptoQuoteUpdateReason.BboBid, Time = now };
            yield return new CryptoQuote { Symbol = symbol, Exchange = exchange, Price = prices.Ask, Size = prices.AskSize, UpdateReason = CryptoQuoteUpdateReason.BboAsk, Time = now };
            for (var price = prices.Bid + prices.Tick; price <= prices.PreviousLast - prices.Tick; price += prices.Tick)
            {
                yield return new CryptoOrderBookUpdate { Symbol = symbol, Exchange = exchange, Price = price, Size = 0, Side = CryptoDataSide.Bid };
            }

            for (var price = prices.Ask - prices.Tick; price >= prices.PreviousLast + prices.Tick; price -= prices.Tick)
            {
                yield return new CryptoOrderBookUpdate { Symbol = symbol, Exchange = exchange, Price = price, Size = 0, Side = CryptoDataSide.Ask };
            }

            yield return new CryptoOrderBookUpdate { Symbol = symbol, Exchange = exchange, Price = prices.Bid, Size = prices.BidSize, Side = CryptoDataSide.Bid };
            yield return new CryptoOrderBookUpdate { Symbol = symbol, Exchange = exchange, Price = prices.Ask, Size = prices.AskSize, Side = CryptoDataSide.Ask };
        }

        #endregion
    }
}
