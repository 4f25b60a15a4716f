// Stand-in for the trading server: the price source of one symbol. Quotes, prints, books, today
// info and historical bars all come from here, seeded by the symbol, so a symbol always tells the
// same story.

using System;
using System.Collections.Generic;

namespace TradingServer
{
    /// <summary>
    /// A per-symbol price generator. <see cref="PriceAt"/> is a deterministic curve of time (used
    /// for history and the starting price); <see cref="Next"/> walks the live last price from there
    /// with a random generator seeded by the symbol.
    /// </summary>
    public sealed class PriceGenerator
    {
        #region Fields

        private readonly Random _random;
        private readonly int _seed;
        private readonly decimal _basePrice;

        #endregion

        #region Constructors

        public PriceGenerator(string symbol, decimal basePrice, DateTime now)
        {
            Symbol = symbol;
            _seed = Seed(symbol);
            _random = new Random(_seed);
            _basePrice = basePrice > 0 ? basePrice : 10m + _seed % 490;
            Last = PriceAt(now);
            PreviousLast = Last;
            Open = PriceAt(now.Date);
            High = Math.Max(Open, Last);
            Low = Math.Min(Open, Last);
            Close = PriceAt(now.Date.AddHours(-3));
            LastSize = 100;
            Volume = 1000 + _seed % 100000;
        }

        #endregion

        #region Properties

        public string Symbol { get; }

        public decimal Last { get; private set; }

        /// <summary>The last price before the latest move.</summary>
        public decimal PreviousLast { get; private set; }

        public decimal LastSize { get; private set; }

        public decimal Open { get; }

        public decimal High { get; private set; }

        public decimal Low { get; private set; }

        /// <summary>The previous day's close (its price at 21:00 UTC, the New York close).</summary>
        public decimal Close { get; }

        public long Volume { get; private set; }

        public decimal Tick => _basePrice >= 1000m ? 0.5m : 0.01m;

        public decimal Bid => Last - Tick;

        public decimal Ask => Last + Tick;

        public decimal BidSize => 100 + (_seed + Volume) % 9 * 100;

        public decimal AskSize => 100 + (_seed + Volume * 7) % 9 * 100;

        #endregion

        #region Methods

        /// <summary>
        /// Moves the last price by up to three ticks and trades a print there.
        /// </summary>
        public void Next()
        {
            PreviousLast = Last;
            Last = Math.Max(Tick, Last + Tick * _random.Next(-3, 4));
            LastSize = 100 * _random.Next(1, 10);
            Volume += (long)LastSize;
            High = Math.Max(High, Last);
            Low = Math.Min(Low, Last);
        }

        /// <summary>
        /// The book around the last price: the given number of levels per side, one tick apart,
        /// each at one of the given venues.
        /// </summary>
        public List<(decimal Price, decimal Size, string Venue)> Side(bool bids, int levels, IList<string> venues)
        {
            var side = new List<(decimal Price, decimal Size, string Venue)>();
            for (var level = 0; level < levels; level++)
            {
                var price = bids ? Bid - Tick * level : Ask + Tick * level;
                side.Add((price, 100 * (1 + (_seed + level * 3 + Volume) % 9), venues[level % venues.Count]));
            }

            return side;
        }

        /// <summary>
        /// The curve the history is drawn from: two slow waves around the base price plus a small
        /// per-minute wiggle, all fixed by the symbol.
        /// </summary>
        public decimal PriceAt(DateTime time)
        {
            var minutes = (time - DateTime.UnixEpoch).TotalMinutes;
            var phase = _seed % 1000 / 1000.0 * Math.PI * 2;
            var wave = 0.06 * Math.Sin(minutes / (60 * 24 * 9) + phase) + 0.02 * Math.Sin(minutes / 390 + phase * 3);
            var wiggle = (Seed(Symbol + (long)minutes) % 200 - 100) / 100000.0;
            return Math.Round(_basePrice * (decimal)(1 + wave + wiggle), 2);
        }

        /// <summary>
        /// One bar of the curve: open and close at its ends, high and low over a few samples.
        /// </summary>
        public (decimal Open, decimal High, decimal Low, decimal Close, long Volume) Bar(DateTime start, TimeSpan length)
        {
            var open = PriceAt(start);
            var close = PriceAt(start + length);
            var high = Math.Max(open, close);
            var low = Math.Min(open, close);
            for (var sample = 1; sample < 4; sample++)
            {
                var price = PriceAt(start + length * sample / 4);
                high = Math.Max(high, price);
                low = Math.Min(low, price);
            }

            var volume = 100 * (1 + Seed(Symbol + start.Ticks) % 500) * Math.Max(1, (long)length.TotalMinutes);
            return (open, high, low, close, volume);
        }

        /// <summary>
        /// A stable, non-negative hash (FNV-1a), so the same symbol seeds the same prices in every run.
        /// </summary>
        private static int Seed(string text)
        {
            unchecked
            {
                var hash = 2166136261u;
                foreach (var character in text)
                {
                    hash = (hash ^ character) * 16777619u;
                }

                return (int)(hash & 0x7fffffff);
            }
        }

        #endregion
    }
}
