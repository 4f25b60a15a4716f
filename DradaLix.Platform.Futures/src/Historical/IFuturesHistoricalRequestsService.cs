using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Futures.Historical
{
    /// <summary>
    /// Sends futures historical data requests; they are crypto historical requests, as the futures
    /// historical client takes.
    /// </summary>
    public interface IFuturesHistoricalRequestsService : IHistoricalRequestsService<CryptoHistoricalDataRequest>
    {
    }
}
