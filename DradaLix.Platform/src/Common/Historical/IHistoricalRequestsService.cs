using DradaLix.Shared;

namespace DradaLix.Platform.Common.Historical
{
    /// <summary>
    /// Sends historical data requests of one market while its historical server is available.
    /// </summary>
    public interface IHistoricalRequestsService<in TRequest>
    {
        bool IsAvailable { get; }

        void SendRequest(TRequest request);

        void ProcessHistoricalConnectionState(ServerState serverState);
    }
}
