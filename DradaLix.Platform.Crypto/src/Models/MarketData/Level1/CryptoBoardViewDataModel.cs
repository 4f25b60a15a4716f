/*
 * Plain data holder for one symbol's ticker on one exchange, with top-of-book, last trade and
 * 24-hour statistics.
 */
namespace DradaLix.Platform.Crypto.Models.MarketData.Level1
{
    public class CryptoBoardViewDataModel
    {
        public string exchange { get; set; }

        public string symbol { get; set; }

        /// <summary>
        /// The best_* fields hold the top bid and ask price with their sizes, and last_* holds the
        /// latest trade.
        /// </summary>
        public decimal best_bid_price { get; set; }

        public decimal best_bid_size { get; set; }

        public decimal best_ask_price { get; set; }

        public decimal best_ask_size { get; set; }

        public decimal last_price { get; set; }

        public decimal last_size { get; set; }

        public decimal change_price_24h { get; set; }

        public decimal percent_change_price_24h { get; set; }

        public decimal high_price_24h { get; set; }
        public decimal low_price_24h { get; set; }
        public decimal volume_24h { get; set; }
        public long timestamp { get; set; }
    }
}
