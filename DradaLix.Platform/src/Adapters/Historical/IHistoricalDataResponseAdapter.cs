namespace DradaLix.Platform.Adapters.Historical
{
    /// <summary>
    /// One market's historical response seen through the id of the request it answers.
    /// </summary>
    public interface IHistoricalDataResponseAdapter<out TResponse>
    {
        long RequestId { get; }

        TResponse Target { get; }
    }
}
