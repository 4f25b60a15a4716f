/*
 * Turns symbol subscribe and unsubscribe calls into CryptoMarketDataRequest messages and sends
 * them through the current session's crypto market-data client. Both directions do nothing when
 * the base class's IsAvailable is false. Otherwise the request carries the symbol, exchange,
 * action and data-type flags taken straight from the arguments.
 */
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Models;
using DradaLix.Shared;
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Crypto.Market
{
    [Export(typeof(CryptoMarketRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoMarketRequestsService : MarketRequestsService<CryptoSubscriptionDataType>, ICryptoMarketRequestsService
    {
        [ImportingConstructor]
        public CryptoMarketRequestsService(SessionManager sessionManager)
            : base(sessionManager)
        {
        }

        public override void SubscribeOnSymbol(StockInfo stockInfo, CryptoSubscriptionDataType subscriptionDataType)
        {
            // A zero type means nothing to subscribe, so no request is built. Unsubscribe has no
            // such check and sends a zero-type request.
            if (!IsAvailable || subscriptionDataType == 0)
            {
                return;
            }

            var marketDataRequest = CreateMarketDataRequest(stockInfo, CryptoSubscriptionAction.Subscribe, subscriptionDataType);

            // The client is looked up on each call, so the request goes to whichever session is
            // current.
            _sessionManager.Session.GetCryptoMarketDataClient().SendMarketDataRequest(marketDataRequest);
        }

        public override void UnsubscribeFromSymbol(StockInfo stockInfo, CryptoSubscriptionDataType subscriptionDataType)
        {
            if (!IsAvailable)
            {
                return;
            }

            var marketDataRequest = CreateMarketDataRequest(stockInfo, CryptoSubscriptionAction.Unsubscribe, subscriptionDataType);

            _sessionManager.Session.GetCryptoMarketDataClient().SendMarketDataRequest(marketDataRequest);
        }

        /// <summary>
        /// StockInfo supplies the symbol and exchange. An empty exchange is sent as-is.
        /// </summary>
        private static CryptoMarketDataRequest CreateMarketDataRequest(StockInfo stockInfo, CryptoSubscriptionAction action, CryptoSubscriptionDataType subscriptionDataType)
        {
            var result = new CryptoMarketDataRequest
            {
                Symbol = stockInfo.Symbol,
                SubscriptionAction = action,
                DataType = subscriptionDataType,
                Exchange = stockInfo.Exchange
            };
            return result;
        }
    }
}
