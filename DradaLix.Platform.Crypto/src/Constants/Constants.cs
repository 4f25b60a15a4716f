/*
 * Holds the default crypto exchange and symbol, and the fixed texts of crypto order error
 * messages.
 */
namespace DradaLix.Platform.Crypto.Constants
{
    public static class CryptoConstants
    {
        public const string DefaultCryptoExchange = "SMART";
        public const string DefaultCryptoSymbol = "BTC-USD";        
    }

    /// <summary>
    /// Each constant is a full message ending in a period, so callers can show it without adding
    /// text.
    /// </summary>
    public static class CryptoOrderErrorMessages
    {
        public const string InvalidDestination = "Invalid Destination.";
        public const string InvalidAccountName = "Invalid Account Name.";
        public const string InvalidSharesCount = "Invalid Shares Count.";
        public const string InvalidLimitPrice = "Invalid Limit Price.";
        public const string InvalidStopPrice = "Invalid Stop Price.";
    }

}
