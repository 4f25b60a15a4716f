using System;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// One candle of a crypto historical data response.
    /// </summary>
    public sealed class CryptoBar
    {
        #region Properties

        public DateTime Mts { get; set; }

        public decimal Open { get; set; }

        public decimal Close { get; set; }

        public decimal High { get; set; }

        public decimal Low { get; set; }

        public decimal Volume { get; set; }

        #endregion
    }
}
