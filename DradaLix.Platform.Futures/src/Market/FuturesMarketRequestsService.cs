/*
 * Turns subscribe and unsubscribe calls for a symbol into CryptoMarketDataRequest messages and
 * sends them through the session's futures market data client. Both paths drop the call when the
 * base class reports IsAvailable as false. Only subscribing also ignores the None data type.
 */
using System;
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Shared;
using DradaLix.Platform.Models;

namespace DradaLix.Platform.Futures.Market
{
    [Export(typeof(FuturesMarketRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesMarketRequestsService : MarketRequestsService<CryptoSubscriptionDataType>, IFuturesMarketRequestsService
    {
        [ImportingConstructor]
        public FuturesMarketRequestsService(SessionManager sessionManager) : base(sessionManager)
        {

        }

        public override void SubscribeOnSymbol(StockInfo stockInfo, CryptoSubscriptionDataType subscriptionDataType)
        {
            if (!IsAvailable || subscriptionDataType.Equals(CryptoSubscriptionDataType.None))
                return;

            CryptoMarketDataRequest createdMarketDataRequest = CreateMarketDataRequest(stockInfo, CryptoSubscriptionAction.Subscribe, subscriptionDataType);
            _sessionManager.Session.GetFuturesMarketDataClient().SendMarketDataRequest(createdMarketDataRequest);
        }

        public override void UnsubscribeFromSymbol(StockInfo stockInfo, CryptoSubscriptionDataType subscriptionDataType)
        {
            // Unlike SubscribeOnSymbol, a None data type is still sent here as an unsubscribe
            // request.
            if (!IsAvailable)
                return;

            CryptoMarketDataRequest createdMarketDataRequest = CreateMarketDataRequest(stockInfo, CryptoSubscriptionAction.Unsubscribe, subscriptionDataType);
            _sessionManager.Session.GetFuturesMarketDataClient().SendMarketDataRequest(createdMarketDataRequest);
        }

        /// <summary>
        /// Copies symbol and exchange straight from stockInfo, so an empty exchange goes out empty;
        /// the action alone decides subscribe or unsubscribe.
        /// </summary>
        private static CryptoMarketDataRequest CreateMarketDataRequest(StockInfo stockInfo, CryptoSubscriptionAction action, CryptoSubscriptionDataType subscriptionDataType)
        {
            return new CryptoMarketDataRequest
            {
                Symbol = stockInfo.Symbol,
                SubscriptionAction = action,
                DataType = subscriptionDataType,
                Exchange = stockInfo.Exchange
            };
        }
    }
}
