/*
 * Keeps PlatformTime in step with the market clock held by TimeManager. The constructor starts two
 * timers: every second it copies the market time into PlatformTime, and every 30 minutes it sends
 * a time request if the request service is available. Responses arrive through MarketDataEngine
 * and are handed to TimeManager.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models;
using DradaLix.Platform.Services;

namespace DradaLix.Platform.Equity.Market
{
    [Export(typeof(MarketTimeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class MarketTimeService
    {
        private readonly IEquityMarketRequestsService _marketRequestsService;
        private IDisposable _subscriptions;

        public PlatformTime PlatformTime { get; }

        [ImportingConstructor]
        public MarketTimeService(IEquityMarketRequestsService marketRequestsService)
        {
            _marketRequestsService = marketRequestsService;
            PlatformTime = new PlatformTime();
            SubscribeForServerEvents();
        }

        public void ProcessTimeResponse(EquityTimeResponse timeResponse)
        {
            TimeManager.ProcessTimeResponse(timeResponse);
        }

        private void SendMarketTimeRequest()
        {
            // The 30-minute timer keeps running while the service is unavailable, and missed ticks
            // are not retried.
            if (!_marketRequestsService.IsAvailable)
                return;

            _marketRequestsService.SendMarketTimeRequest();
        }

        private void SubscribeForServerEvents()
        {
            _subscriptions = new CompositeDisposable(
                Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ => PlatformTime.CurrentMarketTime = TimeManager.MarketTime),
                Observable.Interval(TimeSpan.FromMinutes(30)).Subscribe(_ => SendMarketTimeRequest())
                );
        }
    }
}
