namespace DradaLix.Shared
{
    /// <summary>
    /// Which equity execution history is requested.
    /// </summary>
    public enum EquityExecutionHistoryRequestType
    {
        ManuallyOrders
    }
}
