using System;
using System.Collections.Generic;

using DradaLix.Chart.Models;
using DradaLix.Platform.Models;
using DradaLix.Platform.Models.ExecutionData;

using DynamicData;

using Platform.Shared.Enums;
using Platform.ViewModels.Chart.Enums;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// The data of one chart in one market: the bars of its symbol and time frame from the
    /// historical data, the live bar from the symbol's prints, and the account's working orders
    /// and positions to mark on the chart.
    /// </summary>
    public interface IChartDataService : IDisposable
    {
        static abstract TradingType TradingType { get; }

        /// <summary>
        /// The bars of each loaded symbol and time frame, oldest first (none when the server had
        /// no data).
        /// </summary>
        IObservable<IReadOnlyList<Bar>> BarsLoaded { get; }

        /// <summary>
        /// The last bar after a print: the same bar updated, or a new bar when a new period began.
        /// </summary>
        IObservable<Bar> BarUpdated { get; }

        IObservable<IChangeSet<PendingOrderRecord, long>> PendingOrders { get; }

        IObservable<IChangeSet<PositionRecordModel, string>> Positions { get; }

        /// <summary>
        /// Asks for the bars of the stock in the time frame and follows its prints, leaving the
        /// previous stock.
        /// </summary>
        void Load(StockInfo stock, DatePeriodEnum period);

        /// <summary>
        /// The price a working order is marked at on the chart: its entry price.
        /// </summary>
        double GetPrice(PendingOrderRecord order);

        /// <summary>
        /// The price a position is marked at on the chart: its average price.
        /// </summary>
        double GetPrice(PositionRecordModel position);
    }
}
