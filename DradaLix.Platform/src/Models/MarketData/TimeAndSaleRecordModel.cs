namespace DradaLix.Platform.Models.MarketData
{
    /// <summary>
    /// Price and share types are left to subclasses, and both must be value types, so neither can
    /// be null; an unset record holds their defaults.
    /// </summary>
    public abstract class TimeAndSaleRecordModel<TPrice, TShares> where TPrice : struct where TShares : struct
    {
        /// <summary>
        /// Symbol
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Time
        /// </summary>
        public System.DateTime Time { get; set; }

        /// <summary>
        /// Price
        /// </summary>
        public TPrice Price { get; set; }

        /// <summary>
        /// Exchange
        /// </summary>
        public string Exchange { get; set; }

        /// <summary>
        /// Shares
        /// </summary>
        public TShares Shares { get; set; }
    }
}
