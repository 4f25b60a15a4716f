/*
 * Processes market data for one symbol. Prints and quotes update a Level 1 model, add
 * time-and-sale records and are republished on observables. Order-book snapshots and updates go to
 * the order-book cache. Initialize must run before any Process method because it creates
 * Level1Data. Property-change notifications for Level1Data are not raised per message: a 500 ms
 * timer on the UI scheduler raises them in batches, so data can change on the calling thread while
 * bindings refresh at most twice a second.
 */
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Crypto.Models.MarketData;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Shared;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Shared.Interfaces;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Market
{
    public class CryptoStockProcessor :
        StockProcessor<CryptoMarketDataSubscriptionManager<object>, CryptoSubscriptionDataType,
            CryptoOrderBookCache, CryptoTimeAndSaleCache>, IInitializable
    {
        private readonly Subject<CryptoPrint> _printSubject = new Subject<CryptoPrint>();
        private readonly Subject<CryptoQuote> _quoteSubject = new Subject<CryptoQuote>();
        private IDisposable _level1DataUpdater;

        public void Initialize()
        {
            // The symbol label is StockInfo's string form, so its format follows
            // StockInfo.ToString.
            Level1Data = new CryptoLevel1ExtendedModel { Symbol = StockInfo.ToString() };

            // Runs until Dispose. The null-conditional guards ticks that could arrive before
            // Level1Data is set.
            _level1DataUpdater = Observable
                .Interval(TimeSpan.FromMilliseconds(500))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => Level1Data?.RaisePropertiesChanged());
        }

        public IObservable<CryptoPrint> Print => _printSubject.AsObservable();

        public IObservable<CryptoQuote> QuoteObs => _quoteSubject.AsObservable();

        public CryptoLevel1ExtendedModel Level1Data { get; private set; }

        public override void Reset()
        {
            OrderBookCache.Reset();
            Level1Data.Reset();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The timer is stopped after base cleanup. Without this the interval would keep
            // raising notifications on the UI thread.
            _level1DataUpdater?.Dispose();
        }

        internal void ProcessCryptoPrint(CryptoPrint print)
        {
            // Print subscribers are notified before Level1Data is updated. ProcessCryptoQuote does
            // the reverse, so quote subscribers see the model already updated.
            _printSubject.OnNext(print);

            Level1Data.Update(print);

            CryptoTimeAndSaleRecordModel timeAndSaleRecordModel = print.ToCryptoTimeAndSaleRecordModel();
            // Each print also becomes a time-and-sale record. Quotes are added to the same cache.
            TimeAndSaleCache.AddTnsRecord(timeAndSaleRecordModel);
        }

        internal void ProcessCryptoQuote(CryptoQuote quote)
        {
            Level1Data.Update(quote);

            _quoteSubject.OnNext(quote);

            CryptoTimeAndSaleRecordModel timeAndSaleRecordModel = quote.ToCryptoTimeAndSaleRecordModel();
            TimeAndSaleCache.AddTnsRecord(timeAndSaleRecordModel);
        }

        internal void ProcessOrderBookCache(CryptoOrderBook cryptoOrderBook)
        {
            // A full book replaces the cache: it is reset first so levels from an earlier book do
            // not remain.
            OrderBookCache.Reset();
            OrderBookCache.ProcessCache(cryptoOrderBook);
        }

        internal void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate orderBookUpdate)
        {
            // Updates are converted to a record and applied on top of the existing cache. They
            // rely on a prior snapshot loaded by ProcessOrderBookCache.
            OrderBookCache.ProcessOrderBookUpdate(orderBookUpdate.ToCryptoOrderBookRecordModel());
        }
    }
}
