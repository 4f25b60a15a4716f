using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Crypto.Historical
{
    /// <summary>
    /// Sends crypto historical data requests to the crypto historical server.
    /// </summary>
    public interface ICryptoHistoricalRequestsService : IHistoricalRequestsService<CryptoHistoricalDataRequest>
    {
    }
}
