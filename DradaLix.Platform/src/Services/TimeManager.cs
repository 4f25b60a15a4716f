using System;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Services
{
    /// <summary>
    /// Server and market clocks. Each time response fixes how far each clock is from the local one;
    /// between responses both run on with the local clock. Before the first response both read the
    /// local time.
    /// </summary>
    public static class TimeManager
    {
        #region Fields

        private static readonly object Sync = new object();

        private static TimeSpan _serverTimeOffset;

        private static TimeSpan _marketTimeOffset;

        #endregion

        #region Properties

        public static DateTime ServerTime
        {
            get
            {
                lock (Sync)
                {
                    return DateTime.Now + _serverTimeOffset;
                }
            }
        }

        public static DateTime MarketTime
        {
            get
            {
                lock (Sync)
                {
                    return DateTime.Now + _marketTimeOffset;
                }
            }
        }

        #endregion

        #region Methods

        public static void ProcessTimeResponse(EquityTimeResponse timeResponse)
        {
            var now = DateTime.Now;
            lock (Sync)
            {
                _serverTimeOffset = timeResponse.ServerTime - now;
                _marketTimeOffset = timeResponse.MarketTime - now;
            }
        }

        #endregion
    }
}
