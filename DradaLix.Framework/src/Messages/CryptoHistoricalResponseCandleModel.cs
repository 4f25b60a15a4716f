using System;
using Newtonsoft.Json;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Each JsonProperty attribute maps a property to the JSON field of the same name.
    /// </summary>
    public class CryptoHistoricalResponseCandleModel
    {
        /// <summary>
        /// Zaman [Format: "2020-06-17T21:15:00Z"]
        /// </summary>
        [JsonProperty]
        public DateTime Mts { get; set; }

        /// <summary>
        /// Açılış [Format: "211.50"]
        /// </summary>
        [JsonProperty]
        public decimal Open { get; set; }

        /// <summary>
        /// Kapanış [Format: "211.50"]
        /// </summary>
        [JsonProperty]
        public decimal Close { get; set; }

        /// <summary>
        /// En yüksek [Format: "211.50"]
        /// </summary>
        [JsonProperty]
        public decimal High { get; set; }

        /// <summary>
        /// En düşük [Format: "211.50"]
        /// </summary>
        [JsonProperty]
        public decimal Low { get; set; }

        /// <summary>
        /// Hacim [Format: "32317.1182854412430000"]
        /// </summary>
        [JsonProperty]
        public decimal Volume { get; set; }

        /// <summary>
        /// Values are printed in the order time, open, close, high, low, volume, which is not the
        /// usual OHLC order.
        /// </summary>
        public override string ToString()
        {
            return $"{Mts} {Open} {Close} {High} {Low} {Volume}";
        }
    }
}
