namespace DradaLix.Shared
{
    /// <summary>
    /// Why an open equity position or account value was recomputed.
    /// </summary>
    public enum EquityOpenUpdateReason
    {
        TradeUpdate,
        LastPrice
    }
}
