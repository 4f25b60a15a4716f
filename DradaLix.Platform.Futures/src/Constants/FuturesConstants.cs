/*
 * Fixed strings for futures: a default exchange and symbol, and the message texts that report an
 * order field with an invalid value.
 */
namespace DradaLix.Platform.Futures.Constants {
    public static class FuturesConstants {
        public const string DefaultFuturesExchange = "SMART";
        public const string DefaultFuturesSymbol = "BTC-USD";
    }

    public static class FuturesOrderErrorMessages {
        public const string InvalidDestination = "Invalid Destination.";
        public const string InvalidAccountName = "Invalid Account Name.";
        public const string InvalidSharesCount = "Invalid Shares Count.";
        public const string InvalidLimitPrice = "Invalid Limit Price.";
        public const string InvalidStopPrice = "Invalid Stop Price.";
    }
}
