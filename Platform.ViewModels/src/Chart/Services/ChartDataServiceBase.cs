using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using DradaLix.Chart.Models;
using DradaLix.Platform;
using DradaLix.Platform.Common.Interfaces;
using DradaLix.Platform.Models;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Shared;

using DynamicData;

using Platform.ViewModels.Chart.Enums;

namespace Platform.ViewModels.Chart.Services
{
    /// <summary>
    /// What the equity and crypto chart data services share: a request for the bars of the last
    /// <see cref="HistoryBarsCount"/> periods up to now, then the live bar built from the prints
    /// that come after the bars arrived; the market's working orders and positions.
    /// </summary>
    /// <typeparam name="TRequest">The market's historical data request.</typeparam>
    /// <typeparam name="TResponse">The market's historical data response.</typeparam>
    /// <typeparam name="TPendingRecord">The market's working order record.</typeparam>
    /// <typeparam name="TPositionRecord">The market's position record.</typeparam>
    public abstract class ChartDataServiceBase<TRequest, TResponse, TPendingRecord, TPositionRecord> : IHistoricalDataSubscriber<TResponse>, IDisposable
        where TPendingRecord : PendingOrderRecord
        where TPositionRecord : PositionRecordModel
    {
        #region Constants

        private const int HistoryBarsCount = 1000;

        #endregion

        #region Fields

        private readonly object _sync = new object();

        private readonly Subject<IReadOnlyList<Bar>> _barsLoaded = new Subject<IReadOnlyList<Bar>>();

        private readonly Subject<Bar> _barUpdated = new Subject<Bar>();

        private StockInfo _stock;

        private DatePeriodEnum _period;

        private Bar _lastBar;

        private bool _isLoaded;

        private IDisposable _printsSubscription;

        #endregion

        #region Constructors

        /// <param name="subscribePrints">Follows the prints of the stock for the subscriber.</param>
        protected ChartDataServiceBase(HistoricalStockManagerBase<TRequest, TResponse> historicalStockManager,
                                       Func<object, StockInfo, IObservable<(DateTime Time, double Price, double Size)>> subscribePrints,
                                       Action<object, StockInfo> unsubscribePrints,
                                       IObservableCache<TPendingRecord, long> pendingOrders,
                                       IObservableCache<TPositionRecord, string> positions,
                                       Func<TPendingRecord, double> orderPrice,
                                       Func<TPositionRecord, double> positionPrice)
        {
            HistoricalStockManager = historicalStockManager;
            SubscribePrints = subscribePrints;
            UnsubscribePrints = unsubscribePrints;
            PendingOrders = pendingOrders.Connect().Transform(record => (PendingOrderRecord)record);
            Positions = positions.Connect().Transform(record => (PositionRecordModel)record);
            OrderPrice = orderPrice;
            PositionPrice = positionPrice;

            Id = IdGenerator.GenerateInt();
            HistoricalStockManager.AddToSubscribers(this);
        }

        #endregion

        #region Properties

        public IObservable<IReadOnlyList<Bar>> BarsLoaded => _barsLoaded.AsObservable();

        public IObservable<Bar> BarUpdated => _barUpdated.AsObservable();

        /// <summary>
        /// The request id of this chart's historical requests.
        /// </summary>
        public long Id { get; }

        public IObservable<IChangeSet<PendingOrderRecord, long>> PendingOrders { get; }

        public IObservable<IChangeSet<PositionRecordModel, string>> Positions { get; }

        private HistoricalStockManagerBase<TRequest, TResponse> HistoricalStockManager { get; }

        private Func<object, StockInfo, IObservable<(DateTime Time, double Price, double Size)>> SubscribePrints { get; }

        private Action<object, StockInfo> UnsubscribePrints { get; }

        private Func<TPendingRecord, double> OrderPrice { get; }

        private Func<TPositionRecord, double> PositionPrice { get; }

        #endregion

        #region Methods

        public void Load(StockInfo stock, DatePeriodEnum period)
        {
            lock (_sync)
            {
                LeaveStock();

                _stock = stock;
                _period = period;
                _lastBar = null;
                _isLoaded = false;
                _printsSubscription = SubscribePrints(this, stock).Subscribe(print => OnPrint(print.Time, print.Price, print.Size));
            }

            var end = DateTime.Now;
            HistoricalStockManager.SendHistoricalDataRequest(CreateHistoryRequest(stock, period, end - TimeSpan.FromTicks(GetLength(period).Ticks * HistoryBarsCount), end), false);
        }

        public double GetPrice(PendingOrderRecord order)
        {
            return OrderPrice((TPendingRecord)order);
        }

        public double GetPrice(PositionRecordModel position)
        {
            return PositionPrice((TPositionRecord)position);
        }

        public abstract void HistoricalDataResponse(TResponse response);

        public void Dispose()
        {
            lock (_sync)
            {
                LeaveStock();
            }

            HistoricalStockManager.RemoveFromSubscribers(this);
        }

        /// <summary>
        /// The start of the bar a time falls in: whole periods of the day for intraday frames,
        /// the day, the week from Monday, the month.
        /// </summary>
        protected static DateTime GetBarTime(DateTime time, DatePeriodEnum period)
        {
            switch (period)
            {
                case DatePeriodEnum.OneDay:
                    return time.Date;
                case DatePeriodEnum.OneWeek:
                    return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
                case DatePeriodEnum.OneMonth:
                    return new DateTime(time.Year, time.Month, 1, 0, 0, 0, time.Kind);
                default:
                    var length = GetLength(period).Ticks;
                    return new DateTime(time.Ticks / length * length, time.Kind);
            }
        }

        /// <summary>
        /// The length of one bar (a month counts 30 days).
        /// </summary>
        protected static TimeSpan GetLength(DatePeriodEnum period)
        {
            switch (period)
            {
                case DatePeriodEnum.TwoMinutes:
                    return TimeSpan.FromMinutes(2);
                case DatePeriodEnum.FiveMinutes:
                    return TimeSpan.FromMinutes(5);
                case DatePeriodEnum.FifteenMinutes:
                    return TimeSpan.FromMinutes(15);
                case DatePeriodEnum.ThirtyMinutes:
                    return TimeSpan.FromMinutes(30);
                case DatePeriodEnum.OneHour:
                    return TimeSpan.FromHours(1);
                case DatePeriodEnum.OneDay:
                    return TimeSpan.FromDays(1);
                case DatePeriodEnum.OneWeek:
                    return TimeSpan.FromDays(7);
                case DatePeriodEnum.OneMonth:
                    return TimeSpan.FromDays(30);
                default:
                    return TimeSpan.FromMinutes(1);
            }
        }

        /// <summary>
        /// Takes the bars the server sent for the last request; the prints after them build on
        /// its last bar.
        /// </summary>
        protected void OnHistory(IEnumerable<Bar> bars)
        {
            lock (_sync)
            {
                var loaded = bars.OrderBy(bar => bar.Time).ToList();
                _lastBar = loaded.LastOrDefault();
                _isLoaded = true;
                _barsLoaded.OnNext(loaded);
            }
        }

        /// <summary>
        /// The request of this chart (<see cref="Id"/>) for the bars of the stock in the time frame.
        /// </summary>
        protected abstract TRequest CreateHistoryRequest(StockInfo stock, DatePeriodEnum period, DateTime begin, DateTime end);

        /// <summary>
        /// A print in the last bar's period updates it; a print of a later period opens a new bar.
        /// Prints before the bars arrived, and late prints of an earlier period, are left out.
        /// </summary>
        private void OnPrint(DateTime time, double price, double size)
        {
            lock (_sync)
            {
                if (!_isLoaded)
                {
                    return;
                }

                var barTime = GetBarTime(time, _period);
                Bar bar;
                if (_lastBar != null && _lastBar.Time == barTime)
                {
                    bar = new Bar(barTime, _lastBar.Open, Math.Max(_lastBar.High, price), Math.Min(_lastBar.Low, price), price, _lastBar.Volume + size);
                }
                else if (_lastBar == null || _lastBar.Time < barTime)
                {
                    bar = new Bar(barTime, price, price, price, price, size);
                }
                else
                {
                    return;
                }

                _lastBar = bar;
                _barUpdated.OnNext(bar);
            }
        }

        private void LeaveStock()
        {
            if (_stock == null)
            {
                return;
            }

            _printsSubscription?.Dispose();
            UnsubscribePrints(this, _stock);
            _stock = null;
        }

        #endregion
    }
}
