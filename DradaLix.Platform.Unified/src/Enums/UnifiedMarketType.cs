/*
 * Names two market kinds as an enum: stocks and cryptocurrencies.
 */
namespace DradaLix.Platform.Unified.Enums
{
    public enum UnifiedMarketType
    {
        /// <summary>
        /// Stocks has value 0, so an unassigned field reads as Stocks.
        /// </summary>
        Stocks,
        Cryptocurrencies
    }
}
