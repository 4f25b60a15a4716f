// Stand-in for the trading server: the historical channels (4 equity, 7 crypto, 22 futures) —
// bars over the requested range and time frame from the symbol's price generator.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace TradingServer
{
    internal sealed class HistoricalDesk
    {
        #region Constants

        /// <summary>Bars in one answer at most; a longer range keeps its latest bars.</summary>
        private const int MaxBars = 5000;

        private static readonly Dictionary<string, int> NumberWords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "One", 1 }, { "Two", 2 }, { "Three", 3 }, { "Four", 4 }, { "Five", 5 }, { "Six", 6 }, { "Ten", 10 },
            { "Twelve", 12 }, { "Fifteen", 15 }, { "Twenty", 20 }, { "Thirty", 30 }, { "Sixty", 60 },
        };

        #endregion

        #region Fields

        private readonly TradingServerCore _core;

        #endregion

        #region Constructors

        public HistoricalDesk(TradingServerCore core)
        {
            _core = core;
        }

        #endregion

        #region Registration

        public void Register(IDictionary<Type, Action<ClientSession, byte, BaseMessage>> handlers)
        {
            handlers[typeof(EquityHistoricalDataRequest)] = (client, channel, message) => SendEquityBars(client, (EquityHistoricalDataRequest)message);
            handlers[typeof(CryptoHistoricalDataRequest)] = (client, channel, message) => SendCryptoBars(client, channel, (CryptoHistoricalDataRequest)message);
        }

        #endregion

        #region Requests

        private void SendEquityBars(ClientSession client, EquityHistoricalDataRequest request)
        {
            var prices = _core.Prices(Market.Equity, request.Symbol);
            var response = (BaseMessage)Packets.Create(typeof(EquityHistoricalDataResponse), new Dictionary<string, object> { { "RequestId", request.RequestId } });
            var length = request.RequestType.ToString() switch
            {
                "Daily" => TimeSpan.FromDays(1),
                "Weekly" => TimeSpan.FromDays(7),
                "Monthly" => TimeSpan.FromDays(30),
                _ => Frame(request.RequestTypeParam.ToString()),
            };
            var from = request.BeginFilterTime.TimeOfDay;
            var to = request.EndFilterTime.TimeOfDay;
            var bars = prices == null ? null : Bars(prices, request.BeginDateTime, request.EndDateTime, length)
                .Where(bar => length >= TimeSpan.FromDays(1) || from >= to || bar.Time.TimeOfDay >= from && bar.Time.TimeOfDay < to)
                .Select(bar => new EquityBar
                {
                    Time = bar.Time, Open = (float)bar.Open, High = (float)bar.High, Low = (float)bar.Low, Close = (float)bar.Close, Volume = bar.Volume,
                })
                .ToList();
            Packets.Fill(response, new Dictionary<string, object>
            {
                { "BarList", bars ?? new List<EquityBar>() },
                { "ResponseCode", bars == null ? "Error" : "Success" },
                { "Message", bars == null ? Unknown(request.Symbol) : string.Empty },
            });
            client.Send(Market.Equity.HistoricalChannel, response);
        }

        private void SendCryptoBars(ClientSession client, byte channel, CryptoHistoricalDataRequest request)
        {
            var market = Market.All.First(each => each.HistoricalChannel == channel);
            var prices = _core.Prices(market, request.Symbol);
            var bars = prices == null ? null : Bars(prices, request.BeginDateTime, request.EndDateTime, Frame(request.RequestType.ToString()))
                .Select(bar => Packets.Create(typeof(CryptoBar), new Dictionary<string, object>
                {
                    { "Time", bar.Time }, { "Mts", bar.Time }, { "Open", bar.Open }, { "High", bar.High },
                    { "Low", bar.Low }, { "Close", bar.Close }, { "Volume", bar.Volume },
                }))
                .ToList();
            var response = (BaseMessage)Packets.Create(typeof(CryptoHistoricalDataResponse), new Dictionary<string, object>
            {
                { "RequestId", request.RequestId },
                { "BarList", bars ?? new List<object>() },
                { "ResponseCode", bars == null ? Failure(typeof(CryptoHistoricalResponseCode)) : "Success" },
                { "Message", bars == null ? Unknown(request.Symbol) : string.Empty },
            });
            client.Send(channel, response);
        }

        #endregion

        #region Bars

        /// <summary>
        /// The bars of the given length covering [begin, end) (end defaults to now), aligned on the
        /// length, the latest <see cref="MaxBars"/> of them.
        /// </summary>
        private static IEnumerable<(DateTime Time, decimal Open, decimal High, decimal Low, decimal Close, long Volume)> Bars(
            PriceGenerator prices, DateTime begin, DateTime end, TimeSpan length)
        {
            end = end == default || end > DateTime.Now ? DateTime.Now : end;
            var first = new DateTime(Math.Max(begin.Ticks, end.Ticks - length.Ticks * MaxBars) / length.Ticks * length.Ticks, end.Kind);
            for (var start = first; start < end; start += length)
            {
                var bar = prices.Bar(start, length);
                yield return (start, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
            }
        }

        /// <summary>
        /// The bar length a time-frame name stands for (OneMin, FiveMinutes, OneHour, M15, D1, Daily
        /// ...); one minute when the name tells none.
        /// </summary>
        public static TimeSpan Frame(string name)
        {
            var text = name ?? string.Empty;
            var digits = Regex.Match(text, @"\d+");
            var word = NumberWords.Keys.Where(key => text.StartsWith(key, StringComparison.OrdinalIgnoreCase)).OrderByDescending(key => key.Length).FirstOrDefault();
            var count = Math.Max(1, digits.Success ? int.Parse(digits.Value) : word != null ? NumberWords[word] : 1);
            var unit = Regex.Replace(word == null ? text : text.Substring(word.Length), @"[\d_]+", string.Empty).ToLowerInvariant();
            return unit.StartsWith("mo") ? TimeSpan.FromDays(30 * count)
                : unit.StartsWith("w") ? TimeSpan.FromDays(7 * count)
                : unit.StartsWith("d") ? TimeSpan.FromDays(count)
                : unit.StartsWith("h") ? TimeSpan.FromHours(count)
                : unit.StartsWith("s") ? TimeSpan.FromSeconds(count)
                : TimeSpan.FromMinutes(count);
        }

        private static string Unknown(string symbol)
        {
            return string.IsNullOrWhiteSpace(symbol) ? "Empty symbol." : $"Unknown symbol {symbol}.";
        }

        /// <summary>The first member of a response-code enum that is not Success.</summary>
        private static object Failure(Type codes)
        {
            return Enum.GetValues(codes).Cast<object>().FirstOrDefault(value => value.ToString() != "Success");
        }

        #endregion
    }
}
