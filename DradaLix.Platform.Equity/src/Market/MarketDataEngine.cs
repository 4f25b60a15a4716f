/*
 * Connects the equity market data client's listener to the stock manager, the request service and
 * the time service. Each feed event is forwarded to EquityMarketStockManager or MarketTimeService.
 * Pending orders from EquityPendingService are laid over the order book as user-created level 2
 * rows unless the current user is read-only. Every server state change is passed to the request
 * service, and on Sync the stocks are resubscribed and a market time request is sent.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Market
{
    [Export(typeof(MarketDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class MarketDataEngine : BaseTradingDataEngine<EquityMarketDataClient, EquityMarketDataListener>
    {
        private readonly AccountService _accountService;

        private readonly IEquityMarketRequestsService _marketRequestsService;

        private readonly EquityMarketStockManager _marketStockManager;
        private readonly MarketTimeService _marketTimeService;
        private readonly EquityPendingService _pendingService;

        [ImportingConstructor]
        public MarketDataEngine(SessionManager sessionManager, AccountService accountService,
            IEquityMarketRequestsService marketRequestsService, EquityMarketStockManager marketStockManager,
            MarketTimeService marketTimeService, EquityPendingService pendingService)
            : base(sessionManager.Session.GetEquityMarketDataClient(), sessionManager.Session.GetEquityMarketDataClient().Events)
        {
            _accountService = accountService;
            _marketRequestsService = marketRequestsService;
            _marketStockManager = marketStockManager;
            _marketTimeService = marketTimeService;
            _pendingService = pendingService;
        }

        public override String EngineName => "MarketDataEngine";

        protected override IDisposable SubscribeToEvents()
        {
            // The pending handler is attached as a plain event outside the returned
            // CompositeDisposable, so disposing that object leaves the handler attached.
            _pendingService.OnPending += ProcessPendingLevelDataUpdate;
            return new CompositeDisposable(
                DataListener.OnPrint.Subscribe(ProcessPrint),
                DataListener.OnQuote.Subscribe(ProcessQuote),
                DataListener.OnTodayInfo.Subscribe(ProcessTodayInfo),
                DataListener.OnFullOrderBookCache.Subscribe(ProcessOrderBookCache),
                DataListener.OnLevelDataUpdate.Subscribe(ProcessLevelDataUpdate),
                DataListener.OnTimeResponse.Subscribe(ProcessTimeResponse)
            );
        }

        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);

            _marketRequestsService.ProcessMarketConnectionStatus(serverState);

            // Resubscribing and the time request happen only once the state reaches Sync; other
            // states are just passed on above.
            if (serverState != ServerState.Sync) return;

            _marketStockManager.ResubscribeStocks();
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
            // The snapshot must be applied first, because the processor resets the book before
            // loading it and that reset would wipe any pending rows added earlier.
            _marketStockManager.ProcessOrderBookCache(fullOrderBookCache);
            if(_accountService.CurrentUser.AdminType == AdminType.ReadOnly) return;
            // Only limit orders for this symbol become rows. For example, a buy limit at 10.00
            // with 300 shares left becomes a Bid row at 10.00 for 300 shares, with its route as
            // Mmid. Any side other than Buy maps to Ask.
            var pendingOrders = _pendingService.Records.Items.Where(x => x.Symbol == fullOrderBookCache.Symbol && x.Type == EquityOrderType.Limit);
            var convertedData = pendingOrders.Select(data => new Level2RecordModel()
            {
                Price = data.EntryPrice,
                Mmid = data.Route,
                Symbol = fullOrderBookCache.Symbol,
                Level2Side = data.Side == EquityOrderSide.Buy ? EquityLevelDataSide.Bid : EquityLevelDataSide.Ask,
                PendingSide = data.Side,
                ClientOrderId = data.ClientOrderId,
                AccountName = data.AccountName,
                Shares = data.RemainShares,
                TicketNo = data.TicketNo,
                IsCreatedByUser = true,
            });
           
            // The query is lazy and reads the pending records only here. Each row passes through
            // the same read-only check as live pending events.
            foreach (var pendingLevel in convertedData)
            {
                ProcessPendingLevelDataUpdate(this, pendingLevel);
            }
        }

        private void ProcessLevelDataUpdate(EquityLevelData levelData)
        {
            _marketStockManager.ProcessLevelDataUpdate(levelData);
        }

        private void ProcessPendingLevelDataUpdate(object sender, Level2RecordModel levelData)
        {
            // Read-only users get no pending rows in the book, whether the rows come from the
            // event or from a snapshot overlay.
            if (_accountService.CurrentUser.AdminType == AdminType.ReadOnly) return;

            _marketStockManager.ProcessPendingLevelDataUpdate(levelData);
        }


        private void ProcessTimeResponse(EquityTimeResponse timeResponse)
        {
            _marketTimeService.ProcessTimeResponse(timeResponse);
        }
    }
}
