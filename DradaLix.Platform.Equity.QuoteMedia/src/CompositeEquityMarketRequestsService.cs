/*
 * Splits market data subscriptions between the DradaLix request service and the shared QuoteMedia
 * provider. DradaLix is always subscribed for prints only, whatever type was asked for, while the
 * requested type goes to QuoteMedia. Availability, connection status and market time requests go
 * to DradaLix alone.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Models;
using DradaLix.Shared;
using System;
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(IEquityMarketRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CompositeEquityMarketRequestsService : IEquityMarketRequestsService
    {
        private readonly EquityMarketRequestsService _dradaLixRequestService;
        private readonly B2CQuoteMediaDataProvider   _quoteMediaDataProvider;

        [ImportingConstructor]
        public CompositeEquityMarketRequestsService(EquityMarketRequestsService dradaLixRequestService, B2CQuoteMediaDataProvider quoteMediaDataProvider)
        {
            _dradaLixRequestService = dradaLixRequestService;
            _quoteMediaDataProvider = quoteMediaDataProvider;
        }

        /// <summary>
        /// Ignores QuoteMedia readiness; QuoteMedia calls made while it is not ready are dropped by
        /// the provider.
        /// </summary>
        public bool IsAvailable => _dradaLixRequestService.IsAvailable;

        public void SubscribeOnSymbol(StockInfo stockInfo, EquitySubscriptionDataType subscriptionDataType)
        {
            Console.WriteLine($"Subscribe: {stockInfo}, {subscriptionDataType}");
            // Runs on every subscribe call, so each call also sends a Print subscription to
            // DradaLix for the symbol.
            _dradaLixRequestService.SubscribeOnSymbol(stockInfo, EquitySubscriptionDataType.Print);
            _quoteMediaDataProvider.SubscribeStock(stockInfo.Symbol, subscriptionDataType);
        }

        public void UnsubscribeFromSymbol(StockInfo stockInfo, EquitySubscriptionDataType subscriptionDataType)
        {
            // Since DradaLix is subscribed here only for Print, it is released only on a full
            // unsubscribe; partial unsubscribes go to QuoteMedia alone.
            if (subscriptionDataType == EquitySubscriptionDataType.All)
            {
                _dradaLixRequestService.UnsubscribeFromSymbol(stockInfo, subscriptionDataType);
            }

            _quoteMediaDataProvider.UnsubscribeStock(stockInfo.Symbol, subscriptionDataType);
        }

        public void ProcessMarketConnectionStatus(ServerState serverState)
        {
            _dradaLixRequestService.ProcessMarketConnectionStatus(serverState);
        }

        public void SendMarketTimeRequest()
        {
            _dradaLixRequestService.SendMarketTimeRequest();
        }
    }
}
