namespace DradaLix.Shared
{
    /// <summary>
    /// Which futures execution history is requested.
    /// </summary>
    public enum FuturesExecutionHistoryRequestType
    {
        FuturesExecutionHistoryRequestTypeSnapshot
    }
}
