/*
 * Holds the live state of one stock: Level 1 figures, time-and-sale records, the order book and a
 * stream of prints. Initialize must run before any Process call, because it creates Level1Data and
 * the update cache those methods use. Prints and quotes update Level 1 and the shared update
 * cache, then each becomes two kinds of time-and-sale record. Order book snapshots replace the
 * book, and level updates amend it.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Shared.Interfaces;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Equity.Market
{
    public class EquityStockProcessor : StockProcessor<EquityMarketDataSubscriptionManager<object>, EquitySubscriptionDataType, OrderBookCache, TimeAndSaleCache>, IInitializable
    {
        /// <summary>
        /// Level 1 change notifications are raised every 500 ms, so each stock refreshes the UI at
        /// most twice a second however fast data arrives.
        /// </summary>
        private const int StockUpdateTick = 500; //ms

        private readonly Subject<EquityPrint> _printSubject = new Subject<EquityPrint>();
        private TimeAndSaleUpdateCache _tnsUpdateCache;

        private IDisposable _level1DataUpdater;
        public Level1ExtendedModel Level1Data { get; private set; }

        public void Initialize()
        {
            Level1Data = new Level1ExtendedModel {Symbol = StockInfo.ToString()};
            _tnsUpdateCache = new TimeAndSaleUpdateCache();

            // Raises Level1Data's property changes on the main thread on every tick, whether or
            // not new data arrived. Dispose stops this timer.
            _level1DataUpdater = Observable.Interval(TimeSpan.FromMilliseconds(StockUpdateTick))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => { Level1Data?.RaisePropertiesChanged(); });
        }

        public IObservable<EquityPrint> Print => _printSubject.AsObservable();

        public override void Dispose()
        {
            base.Dispose();
            _level1DataUpdater?.Dispose();
        }

        public void PauseSubscription()
        {
            _subscriptionManager.PauseSubscription();
        }

        public void ResumeSubscription()
        {
            _subscriptionManager.ResumeSubscription();
        }

        /// <summary>
        /// Resets only the order book and the Level 1 data; time-and-sale records and the update
        /// cache are kept.
        /// </summary>
        public override void Reset()
        {
            OrderBookCache.Reset();
            Level1Data.Reset();
        }

        internal void ProcessPrint(EquityPrint print)
        {
            // Print observers see the raw print before Level 1 and the time-and-sale caches are
            // updated.
            _printSubject.OnNext(print);
            Level1Data.Update(print);

            var tnsRecord = TimeAndSaleCreationExtension.CreateBaseTnsRecord(print, _tnsUpdateCache);
            var baseGenericTnsRecord = TimeAndSaleCreationExtension.ToTnsRecordModel(tnsRecord, _tnsUpdateCache);
            var tnsPlusRecord = TimeAndSaleCreationExtension.ToTnsPlusRecordModel(tnsRecord);

            TimeAndSaleCache.AddTnsRecord(baseGenericTnsRecord);
            TimeAndSaleCache.AddTnsPlusRecord(tnsPlusRecord);
        }

        internal void ProcessQuote(EquityQuote quote)
        {
            // The update cache is refreshed before the records are built, so both records see this
            // quote's values.
            _tnsUpdateCache.Update(quote);
            Level1Data.Update(quote);

            var record = TimeAndSaleCreationExtension.CreateTnsRecordModel(quote, _tnsUpdateCache);
            var tnsPlusRecord = TimeAndSaleCreationExtension.CreateTnsPlusRecordModel(quote, _tnsUpdateCache);

            TimeAndSaleCache.AddTnsRecord(record);
            TimeAndSaleCache.AddTnsPlusRecord(tnsPlusRecord);
        }

        internal void ProcessTodayInfo(EquityTodayInfo todayInfo)
        {
            _tnsUpdateCache.Update(todayInfo);
            Level1Data.Update(todayInfo);
        }

        internal void ProcessFullOrderBookCache(EquityFullOrderBookCache fullOrderBookCache)
        {
            // Reset runs first so that the snapshot replaces the book instead of merging into it.
            OrderBookCache.Reset();
            OrderBookCache.ProcessCache(fullOrderBookCache);
        }

        internal void ProcessLevelData(EquityLevelData levelData)
        {
            // Feed updates are converted to Level2RecordModel so that they share one update path
            // with pending-order records.
            OrderBookCache.ProcessOrderBookUpdate(levelData.ToLevel2RecordModel());
        }

        internal void ProcessPendingLevelData(Level2RecordModel levelData)
        {
            OrderBookCache.ProcessOrderBookUpdate(levelData);
        }
    }
}
