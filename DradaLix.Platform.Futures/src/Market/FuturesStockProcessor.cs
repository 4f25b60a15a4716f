/*
 * Holds the live state of one futures symbol: a level-one model, the order-book cache and the
 * time-and-sale cache, all fed by the stock manager's Process calls. Prints and quotes are also
 * republished through the Print and QuoteObs streams and recorded as time-and-sale rows.
 * Initialize must run before any Process or Reset call, since those use Level1Data without a null
 * check.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Futures.Models.MarketData;
using DradaLix.Platform.Futures.Models.MarketData.Level1;
using DradaLix.Platform.Futures.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Futures.Utility;
using DradaLix.Platform.Shared.Interfaces;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Futures.Market
{
    public class FuturesStockProcessor : StockProcessor<FuturesMarketDataSubscriptionManager<object>, CryptoSubscriptionDataType, FuturesOrderBookCache, FuturesTimeAndSaleCache>, IInitializable
    {
        private readonly Subject<CryptoPrint> _printSubject = new Subject<CryptoPrint>();
        private readonly Subject<CryptoQuote> _quoteSubject = new Subject<CryptoQuote>();

        private IDisposable _level1DataUpdater;

        public void Initialize()
        {
            Level1Data = new FuturesLevel1ExtendedModel { Symbol = StockInfo.ToString() };

            // Model changes are not announced per update: RaisePropertiesChanged is called on the
            // model on a fixed 500 ms tick, observed on the main-thread scheduler.
            _level1DataUpdater = Observable.Interval(TimeSpan.FromMilliseconds(500))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x => Level1Data?.RaisePropertiesChanged());
        }

        public IObservable<CryptoPrint> Print => _printSubject.AsObservable();

        public IObservable<CryptoQuote> QuoteObs => _quoteSubject.AsObservable();

        public FuturesLevel1ExtendedModel Level1Data { get; private set; }

        public override void Reset()
        {
            // Clears the order book and the level-one model; the time-and-sale cache keeps its
            // records.
            OrderBookCache.Reset();
            Level1Data.Reset();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Stops the half-second timer; it is null when Initialize was never called.
            _level1DataUpdater?.Dispose();
        }

        internal void ProcessCryptoPrint(CryptoPrint print)
        {
            // Print subscribers run before Level1Data takes this print, whereas for quotes the
            // model is updated first.
            _printSubject.OnNext(print);
            Level1Data.Update(print);
            FuturesTimeAndSaleRecordModel tnsRecord = print.ToCryptoTimeAndSaleRecordModel();
            TimeAndSaleCache.AddTnsRecord(tnsRecord);
        }

        internal void ProcessCryptoQuote(CryptoQuote quote)
        {
            Level1Data.Update(quote);
            _quoteSubject.OnNext(quote);
            FuturesTimeAndSaleRecordModel tnsRecord = quote.ToCryptoTimeAndSaleRecordModel();
            TimeAndSaleCache.AddTnsRecord(tnsRecord);
        }

        internal void ProcessOrderBookCache(CryptoOrderBook cryptoOrderBook)
        {
            // A full snapshot replaces the book: the reset drops any previous levels before the
            // snapshot loads, and the updates below are then applied on top of it.
            OrderBookCache.Reset();
            OrderBookCache.ProcessCache(cryptoOrderBook);
        }

        internal void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate orderBookUpdate)
        {
            OrderBookCache.ProcessOrderBookUpdate(orderBookUpdate.ToFuturesOrderBookRecordModel());
        }
    }
}
