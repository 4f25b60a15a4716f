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
    using DradaLix.Platform.Equity.Execution;
    using DradaLix.Platform.Equity.Historical;
    using DradaLix.Platform.Equity.Market;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Models;
    using DradaLix.Platform.Models.ExecutionData;
    using DradaLix.Shared;

    using DynamicData;

    using Platform.Shared.Enums;
    using Platform.ViewModels.Chart.Enums;

    /// <summary>
    /// The data of an equity chart: bars from EquityHistoricalStockManager, prints from
    /// EquityMarketStockManager, working orders and positions from the execution services.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityChartDataService : ChartDataServiceBase, IChartDataService, IHistoricalDataSubscriber<EquityHistoricalDataResponse>
    {
        #region Constructors

        [ImportingConstructor]
        public EquityChartDataService(EquityHistoricalStockManager historicalStockManager,
                                      EquityMarketStockManager marketStockManager,
                                      EquityPendingService pendingService,
                                      EquityPositionService positionService)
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

        public static TradingType TradingType => TradingType.Equity;

        /// <summary>
        /// The request id of this chart's historical requests.
        /// </summary>
        public long Id { get; }

        public IObservable<IChangeSet<PendingOrderRecord, long>> PendingOrders =>
            PendingService.Records.Connect().Transform(record => (PendingOrderRecord)record);

        public IObservable<IChangeSet<PositionRecordModel, string>> Positions =>
            PositionService.Records.Connect().Transform(record => (PositionRecordModel)record);

        private EquityHistoricalStockManager HistoricalStockManager { get; }

        private EquityMarketStockManager MarketStockManager { get; }

        private EquityPendingService PendingService { get; }

        private EquityPositionService PositionService { get; }

        #endregion

        #region Methods

        public double GetPrice(PendingOrderRecord order)
        {
            return ((EquityPendingOrderRecord)order).EntryPrice;
        }

        public double GetPrice(PositionRecordModel position)
        {
            return ((EquityPositionRecordModel)position).Price;
        }

        public void HistoricalDataResponse(EquityHistoricalDataResponse response)
        {
            var bars = response.ResponseCode == EquityHistoricalResponseCode.Success && response.BarList != null
                           ? response.BarList.Select(bar => new Bar(bar.Time, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume))
                           : Enumerable.Empty<Bar>();

            OnHistory(bars);
        }

        public override void Dispose()
        {
            base.Dispose();
            HistoricalStockManager.RemoveFromSubscribers(this);
        }

        /// <summary>
        /// Minutes and the hour are intraday requests with their bar length; days, weeks and
        /// months have request types of their own.
        /// </summary>
        protected override void SendHistoryRequest(StockInfo stock, DatePeriodEnum period, DateTime begin, DateTime end)
        {
            var request = new EquityHistoricalDataRequest
            {
                RequestId = (int)Id,
                Symbol = stock.Symbol,
                BeginDateTime = begin,
                EndDateTime = end,
                RequestType = EquityHistoryRequestType.Intraday
            };

            switch (period)
            {
                case DatePeriodEnum.TwoMinutes:
                    request.RequestTypeParam = EquityRequestTypeParam.TwoMin;
                    break;
                case DatePeriodEnum.FiveMinutes:
                    request.RequestTypeParam = EquityRequestTypeParam.FiveMin;
                    break;
                case DatePeriodEnum.FifteenMinutes:
                    request.RequestTypeParam = EquityRequestTypeParam.FifteenMin;
                    break;
                case DatePeriodEnum.ThirtyMinutes:
                    request.RequestTypeParam = EquityRequestTypeParam.ThirtyMin;
                    break;
                case DatePeriodEnum.OneHour:
                    request.RequestTypeParam = EquityRequestTypeParam.SixtyMin;
                    break;
                case DatePeriodEnum.OneDay:
                    request.RequestType = EquityHistoryRequestType.Daily;
                    break;
                case DatePeriodEnum.OneWeek:
                    request.RequestType = EquityHistoryRequestType.Weekly;
                    break;
                case DatePeriodEnum.OneMonth:
                    request.RequestType = EquityHistoryRequestType.Monthly;
                    break;
                default:
                    request.RequestTypeParam = EquityRequestTypeParam.OneMin;
                    break;
            }

            HistoricalStockManager.SendHistoricalDataRequest(request, false);
        }

        protected override IObservable<(DateTime Time, double Price, double Size)> SubscribePrints(StockInfo stock)
        {
            return MarketStockManager.Subscribe(this, stock, EquitySubscriptionDataType.Print)
                                     .Print
                                     .Select(print => (print.Time, print.Price, (double)print.Shares));
        }

        protected override void UnsubscribePrints(StockInfo stock)
        {
            MarketStockManager.Unsubscribe(this, stock, EquitySubscriptionDataType.Print);
        }

        #endregion
    }
}
