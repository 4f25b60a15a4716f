/*
 * A reactive model of one coin's market data, filled from JSON by Json.NET, where each [Reactive]
 * property raises a change notification when set through ReactiveUI.Fody weaving. Update copies
 * the market figures from a newer instance onto this one, so an object already bound to the UI
 * refreshes in place instead of being swapped out.
 */
using Newtonsoft.Json;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Models
{
    public class CryptoCoin : ReactiveObject
    {
        public CryptoCoin()
        {
        }

        /// <summary>
        /// Sets only the symbol and the favorite flag; the market figures keep their defaults until
        /// the object is deserialized or receives an Update.
        /// </summary>
        public CryptoCoin(bool isFavorite, string symbol)
        {
            Symbol = symbol;
            IsFavorite = isFavorite;
        }

        [Reactive]
        [JsonProperty("id")]
        public string Id { get; set; }

        [Reactive]
        [JsonProperty("name")]
        public string Name { get; set; }

        [Reactive]
        [JsonProperty("symbol")]
        public string Symbol { get; set; }

        /// <summary>
        /// With DefaultValueHandling.Ignore, a rank of 0 is left out when this object is
        /// serialized, and so is any other figure below that still holds its default of 0 or null.
        /// </summary>
        [Reactive]
        [JsonProperty("rank", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int Rank { get; set; }

        [Reactive]
        [JsonProperty("price_usd", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double PriceUSD { get; set; }

        [Reactive]
        [JsonProperty("price_btc", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double PriceBTC { get; set; }

        /// <summary>
        /// The JSON name begins with a digit and cannot be a C# identifier, so the attribute maps
        /// it. Being nullable, a missing or null volume stays null instead of turning into 0.
        /// </summary>
        [Reactive]
        [JsonProperty("24h_volume_usd", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? VolumeUSD24h { get; set; }

        [Reactive]
        [JsonProperty("market_cap_usd", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? MarketCapUSD { get; set; }

        [Reactive]
        [JsonProperty("available_supply", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? AvailableSupply { get; set; }

        [Reactive]
        [JsonProperty("total_supply", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? TotalSupply { get; set; }

        [Reactive]
        [JsonProperty("max_supply", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? MaxSupply { get; set; }

        [Reactive]
        [JsonProperty("percent_change_1h", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? PercentChange1h { get; set; }

        [Reactive]
        [JsonProperty("percent_change_24h", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? PercentChange24h { get; set; }

        [Reactive]
        [JsonProperty("percent_change_7d", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? PercentChange7d { get; set; }

        [Reactive]
        [JsonProperty("last_updated", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public double? LastUpdated { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it is written under its own name. Update never copies it, so a
        /// coin keeps its favorite mark across refreshes.
        /// </summary>
        [Reactive]
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Copies every market figure but leaves Id, Name, Symbol and IsFavorite alone. A null
        /// figure in the source overwrites a value already held here, and each assignment raises
        /// its own notification. A null argument throws on the first read.
        /// </summary>
        public void Update(CryptoCoin cryptoCoin) {

            Rank = cryptoCoin.Rank;
            PriceUSD = cryptoCoin.PriceUSD;
            PriceBTC = cryptoCoin.PriceBTC;
            VolumeUSD24h = cryptoCoin.VolumeUSD24h;
            MarketCapUSD = cryptoCoin.MarketCapUSD;
            AvailableSupply = cryptoCoin.AvailableSupply;
            TotalSupply = cryptoCoin.TotalSupply;
            MaxSupply = cryptoCoin.MaxSupply;

            PercentChange1h = cryptoCoin.PercentChange1h;
            PercentChange24h = cryptoCoin.PercentChange24h;
            PercentChange7d = cryptoCoin.PercentChange7d;
            LastUpdated = cryptoCoin.LastUpdated;
        }
    }
}
