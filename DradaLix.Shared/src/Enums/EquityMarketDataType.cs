namespace DradaLix.Shared
{
    /// <summary>
    /// Kind of an equity market data message.
    /// </summary>
    public enum EquityMarketDataType
    {
        Level1,
        Print,
        Quote,
        TodaySummary,
        TopOfBook
    }
}
