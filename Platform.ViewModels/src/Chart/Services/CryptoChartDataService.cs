/*
 * Feeds a crypto chart. The base class gets the historical manager for bars, a live stream of
 * prints reduced to (time, price, size), a matching unsubscribe, and the pending-order and
 * position record sources with selectors for their prices. The base builds each request through
 * CreateHistoryRequest and hands the answer to HistoricalDataResponse, which turns it into bars
 * and passes them to OnHistory. Decimal prices and sizes are converted to double throughout, so
 * decimal precision beyond what a double holds is rounded.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;

using DradaLix.Chart.Models;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Historical;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.ViewModels.Chart.Enums;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The data of a crypto chart: bars from CryptoHistoricalStockManager, prints from
    /// CryptoMarketStockManager, working orders and positions from the crypto execution services.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoChartDataService : ChartDataServiceBase<CryptoHistoricalDataRequest, CryptoHistoricalDataResponse, CryptoPendingOrderRecord, CryptoPositionRecordModel>, IChartDataService
    {
        #region Constructors

        /// <summary>
        /// Subscribe and unsubscribe both pass AllData, so they stay paired. The order selector
        /// reads the entry price and the position selector reads the position price, both widened
        /// from decimal to double.
        /// </summary>
        [ImportingConstructor]
        public CryptoChartDataService(CryptoHistoricalStockManager historicalStockManager,
                                      CryptoMarketStockManager marketStockManager,
                                      CryptoPendingService pendingService,
                                      CryptoPositionService positionService)
            : base(historicalStockManager,
                   (subscriber, stock) => marketStockManager.Subscribe(subscriber, stock, CryptoOrderBookViewModel.AllData)
                                                            .Print
                                                            .Select(print => (print.Time, (double)print.Price, (double)print.Size)),
                   (subscriber, stock) => marketStockManager.Unsubscribe(subscriber, stock, CryptoOrderBookViewModel.AllData),
                   pendingService.Records,
                   positionService.Records,
                   order => (double)order.EntryPrice,
                   position => (double)position.Price)
        {
        }

        #endregion

        #region Properties

        public static TradingType TradingType => TradingType.Crypto;

        #endregion

        #region Methods

        public override void HistoricalDataResponse(CryptoHistoricalDataResponse response)
        {
            // A failed response or a null bar list yields an empty sequence rather than skipping
            // the call, so OnHistory runs either way. The Select is lazy and is only evaluated
            // when OnHistory enumerates it, with Mts taken as the bar time.
            var bars = response.ResponseCode == CryptoHistoricalResponseCode.Success && response.BarList != null
                           ? response.BarList.Select(bar => new Bar(bar.Mts, (double)bar.Open, (double)bar.High, (double)bar.Low, (double)bar.Close, (double)bar.Volume))
                           : Enumerable.Empty<Bar>();

            OnHistory(bars);
        }

        /// <summary>
        /// The candle time frame is the CryptoCandleTimeFrame of the period's name.
        /// </summary>
        protected override CryptoHistoricalDataRequest CreateHistoryRequest(StockInfo stock, DatePeriodEnum period, DateTime begin, DateTime end)
        {
            // The parse result is ignored. A period with no same-named time frame leaves timeFrame
            // at its default value, and the request is still sent with it. For example,
            // FiveMinutes maps only if CryptoCandleTimeFrame has a member spelled exactly
            // FiveMinutes, since the match is case-sensitive.
            Enum.TryParse(period.ToString(), out CryptoCandleTimeFrame timeFrame);

            // The base class's Id, cast to int, becomes the request id.
            return new CryptoHistoricalDataRequest((int)Id)
            {
                Symbol = stock.Symbol,
                Exchange = stock.Exchange,
                BeginDateTime = begin,
                EndDateTime = end,
                RequestType = timeFrame
            };
        }

        #endregion
    }
}
