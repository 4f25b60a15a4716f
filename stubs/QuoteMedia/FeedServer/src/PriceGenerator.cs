// Part of the stand-in for the QuoteMedia feed's servers: the made-up prices behind its chart data
// and its stream. Each symbol's path is a fixed function of time seeded by the symbol, so history
// and live data agree and every run gives the same bars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QuoteMedia.Feed
{
    internal sealed class Bar
    {
        public DateTime StartUtc { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public long Volume { get; set; }
    }

    internal sealed class PriceGenerator
    {
        #region Fields

        private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly TimeSpan SessionOpen = new TimeSpan(9, 30, 0);
        private static readonly TimeSpan SessionClose = new TimeSpan(16, 0, 0);

        private readonly ulong _seed;
        private readonly double _basePrice;
        private readonly double[] _phases;

        #endregion

        internal PriceGenerator(string symbol)
        {
            _seed = 14695981039346656037UL;
            foreach (var b in Encoding.UTF8.GetBytes(symbol.ToUpperInvariant()))
            {
                _seed = (_seed ^ b) * 1099511628211UL;
            }

            _basePrice = 10 + _seed % 49000 / 100.0;
            _phases = Enumerable.Range(1, 3).Select(i => Noise(-i) * Math.PI).ToArray();
        }

        #region Properties

        internal static TimeZoneInfo Eastern { get; } = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");

        #endregion

        #region Methods

        /// <summary>
        /// Price at any moment, to the cent: the minute path with a small per-second wiggle.
        /// </summary>
        internal double PriceAt(DateTime utc)
        {
            var seconds = (long)(utc - Epoch).TotalSeconds;
            var minute = Math.DivRem(seconds, 60, out var second);
            var price = MinutePrice(minute) + (MinutePrice(minute + 1) - MinutePrice(minute)) * second / 60.0;
            return Math.Round(price * (1 + 0.0005 * Noise(seconds ^ 0x5A5A5A5AL)), 2);
        }

        /// <summary>
        /// Bars of the given length through each weekday's session (09:30-16:00 New York) from
        /// startDate to endDate inclusive, none starting after now; the last bar of a session is
        /// cut at the close.
        /// </summary>
        internal List<Bar> IntradayBars(DateTime startDate, DateTime endDate, int minutes, DateTime nowUtc)
        {
            var bars = new List<Bar>();
            foreach (var (open, close) in Sessions(startDate, endDate, nowUtc))
            {
                for (var start = open; start < close && start <= nowUtc; start = start.AddMinutes(minutes))
                {
                    var end = Min(Min(start.AddMinutes(minutes), close), nowUtc);
                    bars.Add(MakeBar(start, end));
                }
            }

            return bars;
        }

        /// <summary>
        /// One bar per session for "day", or the sessions of each week or month joined for "week" and
        /// "month", stamped at the first session's close (16:00 New York, in UTC).
        /// </summary>
        internal List<Bar> EodBars(DateTime startDate, DateTime endDate, string frequency, DateTime nowUtc)
        {
            var days = Sessions(startDate, endDate, nowUtc)
                .Select(s => (Close: s.Close, Bar: MakeBar(s.Open, Min(s.Close, nowUtc))))
                .ToList();

            Func<DateTime, DateTime> period = frequency switch
            {
                "week" => d => d.AddDays(-(((int)d.DayOfWeek + 6) % 7)),
                "month" => d => new DateTime(d.Year, d.Month, 1),
                _ => d => d
            };

            return days
                .GroupBy(d => period(TimeZoneInfo.ConvertTimeFromUtc(d.Close, Eastern).Date))
                .Select(g => new Bar
                {
                    StartUtc = g.First().Close,
                    Open = g.First().Bar.Open,
                    High = g.Max(d => d.Bar.High),
                    Low = g.Min(d => d.Bar.Low),
                    Close = g.Last().Bar.Close,
                    Volume = g.Sum(d => d.Bar.Volume)
                })
                .ToList();
        }

        /// <summary>
        /// Today's session so far (from 09:30 New York to now); before the open it is the current
        /// price alone, with no volume.
        /// </summary>
        internal Bar SessionSoFar(DateTime nowUtc)
        {
            var today = TimeZoneInfo.ConvertTimeFromUtc(nowUtc, Eastern).Date;
            var open = TimeZoneInfo.ConvertTimeToUtc(today + SessionOpen, Eastern);
            var last = PriceAt(nowUtc);
            if (nowUtc <= open)
            {
                return new Bar { StartUtc = nowUtc, Open = last, High = last, Low = last, Close = last };
            }

            var bar = MakeBar(open, nowUtc);
            bar.High = Math.Max(bar.High, last);
            bar.Low = Math.Min(bar.Low, last);
            bar.Close = last;
            return bar;
        }

        /// <summary>
        /// The close of the last session before today's (New York), as the daily bars give it.
        /// </summary>
        internal double PreviousClose(DateTime nowUtc)
        {
            var today = TimeZoneInfo.ConvertTimeFromUtc(nowUtc, Eastern).Date;
            var previous = Sessions(today.AddDays(-7), today.AddDays(-1), nowUtc).Last();
            return MakeBar(previous.Open, previous.Close).Close;
        }

        private IEnumerable<(DateTime Open, DateTime Close)> Sessions(DateTime startDate, DateTime endDate, DateTime nowUtc)
        {
            for (var day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    continue;
                }

                var local = DateTime.SpecifyKind(day, DateTimeKind.Unspecified);
                var open = TimeZoneInfo.ConvertTimeToUtc(local + SessionOpen, Eastern);
                if (open > nowUtc)
                {
                    yield break;
                }

                yield return (open, TimeZoneInfo.ConvertTimeToUtc(local + SessionClose, Eastern));
            }
        }

        private Bar MakeBar(DateTime startUtc, DateTime endUtc)
        {
            var first = (long)(startUtc - Epoch).TotalMinutes;
            var last = Math.Max(first + 1, (long)(endUtc - Epoch).TotalMinutes);
            var prices = new List<double>();
            long volume = 0;
            for (var minute = first; minute <= last; minute++)
            {
                prices.Add(MinutePrice(minute));
                if (minute < last)
                {
                    volume += 100 + (long)((Noise(minute ^ 0x3C3C3CL) + 1) * 2400);
                }
            }

            return new Bar
            {
                StartUtc = startUtc,
                Open = Math.Round(prices[0], 2),
                High = Math.Round(prices.Max(), 2),
                Low = Math.Round(prices.Min(), 2),
                Close = Math.Round(prices[prices.Count - 1], 2),
                Volume = volume
            };
        }

        /// <summary>
        /// Slow, middle and daily waves with the symbol's phases, plus per-minute noise.
        /// </summary>
        private double MinutePrice(long minute)
        {
            var wave = 0.25 * Math.Sin(2 * Math.PI * minute / (60 * 24 * 180) + _phases[0])
                       + 0.08 * Math.Sin(2 * Math.PI * minute / (60 * 24 * 20) + _phases[1])
                       + 0.02 * Math.Sin(2 * Math.PI * minute / 390 + _phases[2])
                       + 0.004 * Noise(minute);
            return _basePrice * Math.Exp(wave);
        }

        /// <summary>
        /// A value in [-1, 1) fixed by the symbol and the key (SplitMix64).
        /// </summary>
        private double Noise(long key)
        {
            var z = _seed ^ (ulong)key * 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            return (z >> 11) / (double)(1UL << 52) - 1;
        }

        private static DateTime Min(DateTime a, DateTime b)
        {
            return a < b ? a : b;
        }

        #endregion
    }
}
