namespace Platform.ViewModels.Chart.Services
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Linq;

    using DradaLix.Chart.Models;
    using DradaLix.Framework.Messages;
    using DradaLix.Platform;
    using DradaLix.Platform.Common.Interfaces;
    using DradaLix.Platform.Crypto.Execution;
    using DradaLix.Platform.Crypto.Historical;
    using DradaLix.Platform.Crypto.Market;
    using DradaLix.Platform.Crypto.Models.ExecutionData;
    using DradaLix.Platform.Models;
    using DradaLix.Platform.Models.ExecutionData;
    using DradaLix.Shared;

    using DynamicData;

    using Platform.Shared.Enums;
    using Platform.ViewModels.Chart.Enums;
    using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

    /// <summary>
    /// The data of a crypto chart: bars from CryptoHistoricalStockManager, prints from
    /// CryptoMarketStockManager, working orders and positions from the crypto execution services.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoChartDataService : ChartDataServiceBase, IChartDataService, IHistoricalDataSubscriber<CryptoHistoricalDataResponse>
    {
        #region Constructors

        [ImportingConstructor]
        public CryptoChartDataService(CryptoHistoricalStockManager historicalStockManager,
                                      CryptoMarketStockManager marketStockManager,
                                      CryptoPendingService pendingService,
                                      CryptoPositionService positionService)
        {
            HistoricalStockManager = historicalStockManager;
            MarketStockManager = marketStockManager;
            PendingService = pendingService;
            PositionService = positionService;

            Id = IdGenerator.GenerateInt();
            HistoricalStockManager.AddToSubscribers(this);
        }

        #endregion

        #region Properties

        public static TradingType TradingType => TradingType.Crypto;

        /// <summary>
        /// The request id of this chart's historical requests.
        /// </summary>
        public long Id { get; }

        public IObservable<IChangeSet<PendingOrderRecord, long>> PendingOrders =>
            PendingService.Records.Connect().Transform(record => (PendingOrderRecord)record);

        public IObservable<IChangeSet<PositionRecordModel, string>> Positions =>
            PositionService.Records.Connect().Transform(record => (PositionRecordModel)record);

        private CryptoHistoricalStockManager HistoricalStockManager { get; }

        private CryptoMarketStockManager MarketStockManager { get; }

        private CryptoPendingService PendingService { get; }

        private CryptoPositionService PositionService { get; }

        #endregion

        #region Methods

        public double GetPrice(PendingOrderRecord order)
        {
            return (double)((CryptoPendingOrderRecord)order).EntryPrice;
        }

        public double GetPrice(PositionRecordModel position)
        {
            return (double)((CryptoPositionRecordModel)position).Price;
        }

        public void HistoricalDataResponse(CryptoHistoricalDataResponse response)
        {
            var bars = response.ResponseCode == CryptoHistoricalResponseCode.Success && response.BarList != null
                           ? response.BarList.Select(bar => new Bar(bar.Mts, (double)bar.Open, (double)bar.High, (double)bar.Low, (double)bar.Close, (double)bar.Volume))
                           : Enumerable.Empty<Bar>();

            OnHistory(bars);
        }

        public override void Dispose()
        {
            base.Dispose();
            HistoricalStockManager.RemoveFromSubscribers(this);
        }

        /// <summary>
        /// The candle time frame is the CryptoCandleTimeFrame of the period's name.
        /// </summary>
        protected override void SendHistoryRequest(StockInfo stock, DatePeriodEnum period, DateTime begin, DateTime end)
        {
            Enum.TryParse(period.ToString(), out CryptoCandleTimeFrame timeFrame);

            HistoricalStockManager.SendHistoricalDataRequest(new CryptoHistoricalDataRequest((int)Id)
            {
                Symbol = stock.Symbol,
                Exchange = stock.Exchange,
                BeginDateTime = begin,
                EndDateTime = end,
                RequestType = timeFrame
            }, false);
        }

        protected override IObservable<(DateTime Time, double Price, double Size)> SubscribePrints(StockInfo stock)
        {
            return MarketStockManager.Subscribe(this, stock, CryptoOrderBookViewModel.AllData)
                                     .Print
                                     .Select(print => (print.Time, (double)print.Price, (double)print.Size));
        }

        protected override void UnsubscribePrints(StockInfo stock)
        {
            MarketStockManager.Unsubscribe(this, stock, CryptoOrderBookViewModel.AllData);
        }

        #endregion
    }
}
