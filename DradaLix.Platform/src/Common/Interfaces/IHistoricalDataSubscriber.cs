namespace DradaLix.Platform.Common.Interfaces
{
    /// <summary>
    /// Receives the historical data it asked for; its Id is the RequestId of its requests.
    /// </summary>
    public interface IHistoricalDataSubscriber<in TResponse>
    {
        long Id { get; }

        void HistoricalDataResponse(TResponse response);
    }
}
