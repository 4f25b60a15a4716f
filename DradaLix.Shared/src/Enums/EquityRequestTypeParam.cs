namespace DradaLix.Shared
{
    /// <summary>
    /// Intraday bar size of an equity historical data request.
    /// </summary>
    public enum EquityRequestTypeParam
    {
        OneMin,
        TwoMin,
        FiveMin,
        FifteenMin,
        ThirtyMin,
        SixtyMin
    }
}
