/*
 * Routes a market data provider's feed and a session's equity data client into one engine. Prints,
 * quotes, day info, level-2 caches and level-2 updates from the provider pass through Rx
 * subscriptions to the stock manager. Provider connection states go through base handling, and
 * load completion resubscribes stocks. Session states update the requests service and ask for
 * market time, whose reply goes to the time service. Pending limit orders are laid over level-2
 * data as user-created rows, except for BSTrader users. SubscribeToEvents attaches a
 * pending-service handler that Destroy must later detach.
 */
namespace DradaLix.Platform.Equity.QuoteMedia
{
    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Framework;
    using DradaLix.Framework.Messages;
    using DradaLix.Platform.Equity.Management;
    using DradaLix.Platform.Models;
    using DradaLix.Platform.Services;
    using DradaLix.Shared;
    using DradaLix.Platform.Equity.Market;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using DradaLix.Platform.Equity.Models.MarketData.Level2;
    using DradaLix.QuoteMedia.UniversalDataProvider;
    using System;

    /// <summary>
    /// NonShared makes MEF build a separate engine for each import, so each consumer gets its own
    /// subscriptions and its own pending-service handler.
    /// </summary>
    [Export(typeof(CompositeMarketDataEngine))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class CompositeMarketDataEngine : BaseTradingDataEngine<EquityMarketDataClient, EquityMarketDataListener>
    {
        private readonly AccountService _accountService;

        private readonly IEquityMarketRequestsService _marketRequestsService;

        private readonly EquityMarketStockManager _marketStockManager;

        private readonly MarketTimeService _marketTimeService;

        private readonly EquityPendingService _pendingService;

        private readonly B2CQuoteMediaDataProvider _quoteMediaDataProvider;

        /// <summary>
        /// The base receives the session's equity market data client and that client's Events as
        /// its listener; the other services are kept only for forwarding.
        /// </summary>
        [ImportingConstructor]
        public CompositeMarketDataEngine(SessionManager sessionManager, AccountService accountService,
            IEquityMarketRequestsService marketRequestsService, EquityMarketStockManager marketStockManager,
            MarketTimeService marketTimeService, EquityPendingService pendingService, B2CQuoteMediaDataProvider quoteMediaDataProvider)
            : base(sessionManager.Session.GetEquityMarketDataClient(),
                sessionManager.Session.GetEquityMarketDataClient().Events)
        {
            _accountService = accountService;
            _marketRequestsService = marketRequestsService;
            _marketStockManager = marketStockManager;
            _marketTimeService = marketTimeService;
            _pendingService = pendingService;
            _quoteMediaDataProvider = quoteMediaDataProvider;
        }

        public override string EngineName
        {
            get
            {
                return nameof(CompositeMarketDataEngine);
            }
        }

        public override bool IsConnected
        {
            get
            {
                // The engine counts as connected only when the provider is ready and the base
                // connection is up; if either is down, this returns false.
                return _quoteMediaDataProvider.IsReady && base.IsConnected;
            }
        }

        public override void Destroy()
        {
            // The pending handler is attached with += outside the disposable that
            // SubscribeToEvents returns, so it must be removed here; otherwise the pending service
            // keeps a reference to this engine and keeps calling it after destruction.
            _pendingService.OnPending -= ProcessPendingLevelDataUpdate;

            base.Destroy();
        }

        protected override IDisposable SubscribeToEvents()
        {
            _pendingService.OnPending += ProcessPendingLevelDataUpdate;

            // FromEventPattern attaches each provider handler on subscribe and detaches it on
            // dispose, so disposing this composite unhooks every provider event along with the
            // time-response subscription.
            return new CompositeDisposable
                {
                    Observable.FromEventPattern<ServerState>(h => _quoteMediaDataProvider.OnConnectionState += h,
                        h => _quoteMediaDataProvider.OnConnectionState -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessQuoteMediaServeStateChanged),
                    Observable.FromEventPattern<EquityPrint>(h => _quoteMediaDataProvider.OnPrint += h,
                        h => _quoteMediaDataProvider.OnPrint -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessPrint),
                    Observable.FromEventPattern<EquityQuote>(h => _quoteMediaDataProvider.OnQuote += h,
                        h => _quoteMediaDataProvider.OnQuote -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessQuote),
                    Observable.FromEventPattern<EquityTodayInfo>(h => _quoteMediaDataProvider.OnTodayInfo += h,
                        h => _quoteMediaDataProvider.OnTodayInfo -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessTodayInfo),
                    Observable.FromEventPattern<EquityFullOrderBookCache>(h => _quoteMediaDataProvider.OnLevel2Cache += h,
                        h => _quoteMediaDataProvider.OnLevel2Cache -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessOrderBookCache),
                    Observable.FromEventPattern<EquityLevelData>(h => _quoteMediaDataProvider.OnLevel2 += h,
                        h => _quoteMediaDataProvider.OnLevel2 -= h).Select(x => x.EventArgs)
                        .Subscribe(ProcessLevelDataUpdate),
                    DataListener.OnTimeResponse.Subscribe(ProcessTimeResponse)
                };
        }

        /// <summary>
        /// This handler serves provider states only: it calls the base implementation directly and
        /// skips the override below, so provider states never reach the requests service and never
        /// trigger a time request.
        /// </summary>
        private void ProcessQuoteMediaServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);

            if (serverState != ServerState.LoadComplete)
                return;

            Console.WriteLine("Calling for resubscribe");
            // Resubscription happens only on LoadComplete; every other provider state stops after
            // the base handling.
            _marketStockManager.ResubscribeStocks();
        }

        /// <summary>
        /// This override handles session-side states: after base handling the requests service
        /// always sees the new state, and only LoadComplete sends a market time request, whose
        /// reply arrives through ProcessTimeResponse.
        /// </summary>
        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);

            _marketRequestsService.ProcessMarketConnectionStatus(serverState);

            if (serverState != ServerState.LoadComplete)
                return;

            _marketRequestsService.SendMarketTimeRequest();
        }

        private void ProcessPrint(EquityPrint print)
        {
            _marketStockManager.ProcessPrint(print);
        }

        private void ProcessQuote(EquityQuote quote)
        {
            _marketStockManager.ProcessQuote(quote);
        }

        private void ProcessTodayInfo(EquityTodayInfo todayInfo)
        {
            _marketStockManager.ProcessTodayInfo(todayInfo);
        }

        private void ProcessOrderBookCache(EquityFullOrderBookCache fullOrderBookCache)
        {
            _marketStockManager.ProcessOrderBookCache(fullOrderBookCache);

            // BSTrader users get the book without their pending orders laid over it;
            // ProcessPendingLevelDataUpdate applies the same rule to live pending updates.
            if (_accountService.CurrentUser.AdminType == AdminType.BSTrader)
                return;


            // After the cache is passed on, each pending Limit order on the cache's symbol becomes
            // a user-created level-2 row with entry price, route as Mmid and remaining shares. Buy
            // maps to Bid and any other side to Ask. For example, two pending limit buys on that
            // symbol give two Bid rows, sent one by one.
            _pendingService.Records.Items.Where(x => x.Symbol == fullOrderBookCache.Symbol && (x.Type == EquityOrderType.Limit)).Select(data => new Level2RecordModel
            {
                Price = data.EntryPrice,
                Mmid = data.Route,
                Symbol = fullOrderBookCache.Symbol,
                Level2Side = data.Side == EquityOrderSide.Buy
                    ? EquityLevelDataSide.Bid
                    : EquityLevelDataSide.Ask,
                PendingSide = data.Side,
                ClientOrderId = data.ClientOrderId,
                AccountName = data.AccountName,
                Shares = data.RemainShares,
                TicketNo = data.TicketNo,
                IsCreatedByUser = true
            }).ToList().ForEach(x => _marketStockManager.ProcessPendingLevelDataUpdate(x));

        }

        private void ProcessLevelDataUpdate(EquityLevelData levelData)
        {
            _marketStockManager.ProcessLevelDataUpdate(levelData);
        }

        /// <summary>
        /// The pending service raises this for single order changes, and the handler forwards the
        /// already built record unchanged.
        /// </summary>
        private void ProcessPendingLevelDataUpdate(object sender, Level2RecordModel levelData)
        {
            if (_accountService.CurrentUser.AdminType == AdminType.BSTrader)
                return;

            _marketStockManager.ProcessPendingLevelDataUpdate(levelData);
        }

        private void ProcessTimeResponse(EquityTimeResponse timeResponse)
        {
            _marketTimeService.ProcessTimeResponse(timeResponse);
        }
    }
}
