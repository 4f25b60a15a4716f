/*
 * Routes incoming equity market data messages by their runtime type to one Rx subject per message
 * kind, and exposes each subject as a read-only observable. FillActionsMap builds a dictionary
 * from message type to an action that casts the object and calls OnNext on the matching subject,
 * then hands that dictionary to the inherited TypeAndAction. Ten message types are mapped, each to
 * its own subject. The same subject backs both a map entry and one public On... property, so a
 * message pushed through the map reaches every current subscriber of that property.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework
{
    public sealed class EquityMarketDataListener : BaseDataListener
    {
        protected override void FillActionsMap()
        {
            // Keys are exact types, and each action casts without checking, so invoking an entry
            // with an object of another type throws InvalidCastException. Adding a second entry
            // with a key already present makes the collection initializer throw ArgumentException.
            var map = new Dictionary<Type, Action<object>>
            {
                {typeof(EquityLevelData), (msg) =>
                {
                        OnLevelDataUpdateSubject.OnNext((EquityLevelData)msg);
                }},

                {typeof(EquityFullOrderBookCache), (msg) =>
                {
                        OnFullOrderBookCacheSubject.OnNext((EquityFullOrderBookCache)msg);
                }},

                {typeof(EquityLevel1OrderBookCache), (msg) =>
                {
                        OnLevel1OrderBookCacheSubject.OnNext((EquityLevel1OrderBookCache)msg);
                }},

                {typeof(EquityTopOfBookCache), (msg) =>
                {
                        OnTopOfBookCacheSubject.OnNext((EquityTopOfBookCache)msg);
                }},

                {typeof(EquityPrint), (msg) =>
                {
                        OnPrintSubject.OnNext((EquityPrint)msg);
                }},

                {typeof(EquityQuote), (msg) =>
                {
                        OnQuoteSubject.OnNext((EquityQuote)msg);
                }},

                {typeof(EquityTodayInfo), (msg) =>
                {
                        OnTodayInfoSubject.OnNext((EquityTodayInfo)msg);
                }},

                {typeof(EquityMarketTime), (msg) =>
                {
                        OnMarketTimeSubject.OnNext((EquityMarketTime)msg);
                }},

                {typeof(EquityMarketDataRequestReject), (msg) =>
                {
                        OnMarketDataRequestRejectSubject.OnNext((EquityMarketDataRequestReject)msg);
                }},

                {typeof(EquityTimeResponse), (msg) =>
                {
                    OnTimeResponseSubject.OnNext((EquityTimeResponse)msg);
                }}
            };

            // The new map replaces whatever TypeAndAction held before. Adding a message kind needs
            // three things: an entry here, a subject below and a public property.
            TypeAndAction = map;
        }

        /// <summary>
        /// AsObservable hides the subject, so subscribers cannot call OnNext or OnCompleted on it.
        /// Each read returns a new wrapper over the same subject.
        /// </summary>
        public IObservable<EquityPrint> OnPrint
        {
            get { return OnPrintSubject.AsObservable(); }
        }

        public IObservable<EquityQuote> OnQuote
        {
            get { return OnQuoteSubject.AsObservable(); }
        }

        public IObservable<EquityLevelData> OnLevelDataUpdate
        {
            get { return OnLevelDataUpdateSubject.AsObservable(); }
        }

        public IObservable<EquityFullOrderBookCache> OnFullOrderBookCache
        {
            get { return OnFullOrderBookCacheSubject.AsObservable(); }
        }

        public IObservable<EquityLevel1OrderBookCache> OnLevel1OrderBookCache
        {
            get { return OnLevel1OrderBookCacheSubject.AsObservable(); }
        }

        public IObservable<EquityTopOfBookCache> OnTopOfBookCache
        {
            get { return OnTopOfBookCacheSubject.AsObservable(); }
        }

        public IObservable<EquityTodayInfo> OnTodayInfo
        {
            get { return OnTodayInfoSubject.AsObservable(); }
        }

        public IObservable<EquityMarketTime> OnMarketTime
        {
            get { return OnMarketTimeSubject.AsObservable(); }
        }

        public IObservable<EquityMarketDataRequestReject> OnMarketDataRequestReject
        {
            get { return OnMarketDataRequestRejectSubject.AsObservable(); }
        }

        public IObservable<EquityTimeResponse> OnTimeResponse
        {
            get { return OnTimeResponseSubject.AsObservable(); }
        }

        /// <summary>
        /// These are plain Subjects: a subscriber sees only messages pushed after it subscribes,
        /// and nothing is replayed. Their initializers run before any base constructor, so the
        /// subjects already exist whenever FillActionsMap runs.
        /// </summary>
        private Subject<EquityPrint> OnPrintSubject { get; } = new Subject<EquityPrint>();

        private Subject<EquityQuote> OnQuoteSubject { get; } = new Subject<EquityQuote>();

        private Subject<EquityLevelData> OnLevelDataUpdateSubject { get; } = new Subject<EquityLevelData>();

        private Subject<EquityFullOrderBookCache> OnFullOrderBookCacheSubject { get; } = new Subject<EquityFullOrderBookCache>();

        private Subject<EquityLevel1OrderBookCache> OnLevel1OrderBookCacheSubject { get; } = new Subject<EquityLevel1OrderBookCache>();

        private Subject<EquityTopOfBookCache> OnTopOfBookCacheSubject { get; } = new Subject<EquityTopOfBookCache>();

        private Subject<EquityTodayInfo> OnTodayInfoSubject { get; } = new Subject<EquityTodayInfo>();

        private Subject<EquityMarketTime> OnMarketTimeSubject { get; } = new Subject<EquityMarketTime>();

        private Subject<EquityMarketDataRequestReject> OnMarketDataRequestRejectSubject { get; } = new Subject<EquityMarketDataRequestReject>();

        private Subject<EquityTimeResponse> OnTimeResponseSubject { get; } = new Subject<EquityTimeResponse>();
    }
}
