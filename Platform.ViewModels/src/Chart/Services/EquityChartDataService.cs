/*
 * Feeds an equity chart. The base class gets the historical manager for bars, live prints reduced
 * to (time, price, shares) with only the share count widened to double, a matching unsubscribe,
 * and the pending-order and position sources with selectors for their prices. CreateHistoryRequest
 * turns a chart period into a request type and bar length. HistoricalDataResponse turns the answer
 * into bars and hands them to OnHistory.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;

using DradaLix.Chart.Models;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.ViewModels.Chart.Enums;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The data of an equity chart: bars from EquityHistoricalStockManager, prints from
    /// EquityMarketStockManager, working orders and positions from the execution services.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityChartDataService : ChartDataServiceBase<EquityHistoricalDataRequest, EquityHistoricalDataResponse, EquityPendingOrderRecord, EquityPositionRecordModel>, IChartDataService
    {
        #region Constructors

        /// <summary>
        /// Subscribe and unsubscribe both pass Print, so they stay paired. Order and position
        /// prices are already doubles and are read directly.
        /// </summary>
        [ImportingConstructor]
        public EquityChartDataService(EquityHistoricalStockManager historicalStockManager,
                                      EquityMarketStockManager marketStockManager,
                                      EquityPendingService pendingService,
                                      EquityPositionService positionService)
            : base(historicalStockManager,
                   (subscriber, stock) => marketStockManager.Subscribe(subscriber, stock, EquitySubscriptionDataType.Print)
                                                            .Print
                                                            .Select(print => (print.Time, print.Price, (double)print.Shares)),
                   (subscriber, stock) => marketStockManager.Unsubscribe(subscriber, stock, EquitySubscriptionDataType.Print),
                   pendingService.Records,
                   positionService.Records,
                   order => order.EntryPrice,
                   position => position.Price)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so the market can be read without an instance.
        /// </summary>
        public static TradingType TradingType => TradingType.Equity;

        #endregion

        #region Methods

        public override void HistoricalDataResponse(EquityHistoricalDataResponse response)
        {
            // A failed response or a null bar list gives an empty sequence, so OnHistory runs
            // either way. The projection is lazy and runs only when OnHistory enumerates it.
            var bars = response.ResponseCode == EquityHistoricalResponseCode.Success && response.BarList != null
                           ? response.BarList.Select(bar => new Bar(bar.Time, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume))
                           : Enumerable.Empty<Bar>();

            OnHistory(bars);
        }

        /// <summary>
        /// Minutes and the hour are intraday requests with their bar length; days, weeks and
        /// months have request types of their own.
        /// </summary>
        protected override EquityHistoricalDataRequest CreateHistoryRequest(StockInfo stock, DatePeriodEnum period, DateTime begin, DateTime end)
        {
            // Intraday is the starting type, and the base class's Id, cast to int, is the request
            // id. The switch below either adds a bar length or replaces the type.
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
                // Each intraday case sets only the bar length and keeps the Intraday type. For
                // example, OneHour gives Intraday with SixtyMin.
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
                // From here on the type itself changes, and RequestTypeParam keeps whatever value
                // the new request started with.
                case DatePeriodEnum.OneDay:
                    request.RequestType = EquityHistoryRequestType.Daily;
                    break;
                case DatePeriodEnum.OneWeek:
                    request.RequestType = EquityHistoryRequestType.Weekly;
                    break;
                case DatePeriodEnum.OneMonth:
                    request.RequestType = EquityHistoryRequestType.Monthly;
                    break;
                // Every period not listed above falls back to one-minute intraday bars.
                default:
                    request.RequestTypeParam = EquityRequestTypeParam.OneMin;
                    break;
            }

            return request;
        }

        #endregion
    }
}
