/*
 * Turns symbol subscription changes and market time requests into messages sent through the
 * current session's equity market data client. Each public send first checks IsAvailable from the
 * base class and does nothing while it is false. MEF creates one shared instance and exports it
 * under both the interface and its own type.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Models;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Market
{
    [Export(typeof(IEquityMarketRequestsService))]
    [Export(typeof(EquityMarketRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityMarketRequestsService : MarketRequestsService<EquitySubscriptionDataType>, IEquityMarketRequestsService
    {
        [ImportingConstructor]
        public EquityMarketRequestsService(SessionManager sessionManager) : base(sessionManager)
        {
        }

        public void SendMarketTimeRequest()
        {
            // When the service is unavailable the time request is skipped silently, not queued.
            if (IsAvailable)
                _sessionManager.Session.GetEquityMarketDataClient().SendTimeRequest(new EquityTimeRequest());
        }

        public override void SubscribeOnSymbol(StockInfo stockInfo, EquitySubscriptionDataType subscriptionDataType)
        {
            // A None request is dropped because it asks for no data; UnsubscribeFromSymbol has no
            // such check and sends whatever flags it gets.
            if (!IsAvailable || subscriptionDataType == EquitySubscriptionDataType.None)
                return;

            var marketDataRequest = CreateMarketDataRequest(stockInfo, EquitySubscriptionAction.Subscribe, subscriptionDataType);
            _sessionManager.Session.GetEquityMarketDataClient().SendMarketDataRequest(marketDataRequest);
        }

        public override void UnsubscribeFromSymbol(StockInfo stockInfo, EquitySubscriptionDataType subscriptionDataType)
        {
            if (!IsAvailable)
                return;

            var marketDataRequest = CreateMarketDataRequest(stockInfo, EquitySubscriptionAction.Unsubscribe, subscriptionDataType);
            _sessionManager.Session.GetEquityMarketDataClient().SendMarketDataRequest(marketDataRequest);
        }

        /// <summary>
        /// Only the symbol is taken from StockInfo; the action and the flags pass through
        /// unchanged.
        /// </summary>
        private static EquityMarketDataRequest CreateMarketDataRequest(StockInfo stockInfo, EquitySubscriptionAction action, EquitySubscriptionDataType subscriptionDataType)
            => new EquityMarketDataRequest { Symbol = stockInfo.Symbol, SubscriptionAction = action, DataType = subscriptionDataType,};
    }
}
