using DradaLix.Platform.Base.Market;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Market
{
    /// <summary>
    /// Subscribes crypto symbols on the crypto market data server.
    /// </summary>
    public interface ICryptoMarketRequestsService : IMarketRequestsService<CryptoSubscriptionDataType>
    {
    }
}
