/*
 * Plain data holder for one symbol's board snapshot: best bid and ask, last trade, 24-hour change,
 * high, low and volume, and a timestamp. It has no behaviour of its own.
 */
namespace DradaLix.Platform.Futures.Models.MarketData.Level1
{
    public class FuturesBoardViewDataModel
    {
        public string exchange { get; set; }
        public string symbol { get; set; }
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
        /// <summary>
        /// Kept as a raw long; nothing here converts it to a DateTime.
        /// </summary>
        public long timestamp { get; set; }
    }
}
