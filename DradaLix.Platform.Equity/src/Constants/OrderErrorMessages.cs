/*
 * Fixed error texts for equity orders that fail a check on destination, account, share count,
 * limit price or stop price.
 */
namespace DradaLix.Platform.Equity.Constants
{
    public static class OrderErrorMessages
    {
        public const string InvalidDestination = "Invalid Destination.";
        public const string InvalidAccountName = "Invalid Account Name.";
        public const string InvalidSharesCount = "Invalid Shares Count.";
        public const string InvalidLimitPrice = "Invalid Limit Price.";
        public const string InvalidStopPrice = "Invalid Stop Price.";
    }
}
