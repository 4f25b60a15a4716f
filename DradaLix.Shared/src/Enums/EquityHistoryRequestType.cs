namespace DradaLix.Shared
{
    /// <summary>
    /// Bar period of an equity historical data request.
    /// </summary>
    public enum EquityHistoryRequestType
    {
        Intraday,
        Daily,
        Weekly,
        Monthly
    }
}
