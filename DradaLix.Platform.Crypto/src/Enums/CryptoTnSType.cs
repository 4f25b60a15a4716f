/*
 * Marks time-and-sales entries with letter codes for trade side and bit flags for quote and trade
 * feeds.
 */
namespace DradaLix.Platform.Crypto.Enums
{
    public enum CryptoTnSType : byte
    {
        None         = 0,
        Buy          = (byte)'B',
        Sell         = (byte)'S',
        SSell        = (byte)'T',
        BboBid       = 4,
        BboAsk       = 8,
        /// <summary>
        /// Combines the bid and ask bits, giving 12, so All comes to 28.
        /// </summary>
        Quote        = BboBid | BboAsk,
        Trades       = 16,
        All          = Quote | Trades
    }
}
