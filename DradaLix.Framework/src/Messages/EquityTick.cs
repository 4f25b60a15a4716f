/*
 * Holds two plain market-data records: EquityBar for one bar's time, high, low, open, close and
 * volume, and EquityTick for one time, price and size. Each ToString prints a labelled one-line
 * summary prefixed "BAR =>" or "TICK =>".
 */
#region

using System;

#endregion

namespace DradaLix.Framework.Messages
{
    public sealed class EquityBar
    {
        public DateTime Time { get; set; }

        public float High { get; set; }

        public float Low { get; set; }

        public float Open { get; set; }

        public float Close { get; set; }

        public long Volume { get; set; }

        public override string ToString()
        {
            return string.Format("BAR => Time:{0} High:{1} Low:{2} Open:{3} Close:{4} Volume:{5}", Time, High, Low,
                Open, Close, Volume);
        }
    }

    public sealed class EquityTick
    {
        public DateTime Time { get; set; }

        public float Price { get; set; }

        public long Size { get; set; }

        public override string ToString()
        {
            return string.Format("TICK => Time:{0} LastPrice:{1} LastSize:{2}", Time, Price, Size);
        }
    }
}
