using DradaLix.Platform.Models;
using DradaLix.Shared;

namespace DradaLix.Platform.Base.Market
{
    /// <summary>
    /// Subscribes and unsubscribes symbols on one market's data server while it is available.
    /// </summary>
    public interface IMarketRequestsService<in TSubscriptionDataType>
    {
        bool IsAvailable { get; }

        void SubscribeOnSymbol(StockInfo stockInfo, TSubscriptionDataType subscriptionDataType);

        void UnsubscribeFromSymbol(StockInfo stockInfo, TSubscriptionDataType subscriptionDataType);

        void ProcessMarketConnectionStatus(ServerState serverState);
    }
}
