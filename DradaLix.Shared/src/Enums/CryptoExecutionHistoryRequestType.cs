namespace DradaLix.Shared
{
    /// <summary>
    /// Which crypto execution history is requested.
    /// </summary>
    public enum CryptoExecutionHistoryRequestType
    {
        OpenTradesAndPending
    }
}
