/*
 * Base for services that send per-symbol market data subscribe and unsubscribe requests. It keeps
 * the last server state it was given and derives availability from it. Derived classes implement
 * the two symbol calls, and callers push state changes through ProcessMarketConnectionStatus.
 */
namespace DradaLix.Platform.Base.Market
{
    using DradaLix.Platform.Models;
    using DradaLix.Shared;

    public abstract class MarketRequestsService<TSubscriptionDataType> : IMarketRequestsService<TSubscriptionDataType>
    {
        protected readonly SessionManager _sessionManager;

    
        /// <summary>
        /// Kept only for derived classes; the base itself never reads it.
        /// </summary>
        protected MarketRequestsService(SessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Sync (when the engines resubscribe and ask the time), Connected and ConnectedAndReceiving
        /// count as available. The status changes only through ProcessMarketConnectionStatus.
        /// </summary>
        public bool IsAvailable => MarketServerStatus == ServerState.Sync || MarketServerStatus == ServerState.Connected || MarketServerStatus == ServerState.ConnectedAndReceiving;

        public abstract void SubscribeOnSymbol(StockInfo stockInfo, TSubscriptionDataType subscriptionDataType);

        public abstract void UnsubscribeFromSymbol(StockInfo stockInfo, TSubscriptionDataType subscriptionDataType);

        /// <summary>
        /// Stores the state exactly as given, with no check and no event, so IsAvailable reflects
        /// only the most recent call.
        /// </summary>
        public void ProcessMarketConnectionStatus(ServerState serverState)
        {
            MarketServerStatus = serverState;
        }

        protected ServerState MarketServerStatus { get; set; }
    }
}
