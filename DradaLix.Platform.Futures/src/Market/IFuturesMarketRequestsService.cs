using DradaLix.Platform.Base.Market;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Market
{
    /// <summary>
    /// Subscribes futures symbols on the futures market data server; subscriptions use the crypto
    /// data types, as the futures market data client does.
    /// </summary>
    public interface IFuturesMarketRequestsService : IMarketRequestsService<CryptoSubscriptionDataType>
    {
    }
}
