/*
 * Publishes crypto market data (full order books, book updates, prints, quotes and market data
 * request rejects) as typed Rx streams. FillActionsMap gives the inherited TypeAndAction a map
 * from each of the five message types to an action, which casts the message and calls OnNext on
 * the matching private Subject. Each subject is exposed as a read-only observable. Subjects do not
 * replay, so a subscriber that attaches after an order book was pushed sees only messages that
 * come later.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework
{
    public sealed class CryptoMarketDataListener : BaseDataListener
    {
        protected override void FillActionsMap()
        {
            // Assigning replaces any earlier map, and a duplicate type key would make the
            // initializer throw. An exception thrown by a subscriber inside OnNext comes back out
            // through the action that pushed the message.
            base.TypeAndAction = new System.Collections.Generic.Dictionary<System.Type, Action<object>>
                                 {
                                     {
                                         typeof (CryptoOrderBook), (msg) =>
                                         OnOrderBookSubject.OnNext((CryptoOrderBook)msg )
                                     },
                                     {
                                         typeof (CryptoOrderBookUpdate), (msg) =>
                                         OnOrderBookUpdateSubject.OnNext((CryptoOrderBookUpdate)msg )
                                     },
                                     {
                                         typeof (CryptoPrint), (msg) =>
                                         OnPrintSubject.OnNext((CryptoPrint)msg )
                                     },
                                     {
                                         typeof (CryptoQuote), (msg) =>
                                         OnQuoteSubject.OnNext((CryptoQuote)msg )
                                     },
                                     {
                                         typeof (CryptoMarketDataRequestReject), (msg) =>
                                         OnCryptoMarketDataRequestRejectSubject.OnNext((CryptoMarketDataRequestReject)msg )
                                     }
                                 };
        }

        private Subject<CryptoOrderBook> OnOrderBookSubject { get; } = new Subject<CryptoOrderBook>();
        private Subject<CryptoOrderBookUpdate> OnOrderBookUpdateSubject { get; } = new Subject<CryptoOrderBookUpdate>();
        private Subject<CryptoPrint> OnPrintSubject { get; } = new Subject<CryptoPrint>();
        private Subject<CryptoQuote> OnQuoteSubject { get; } = new Subject<CryptoQuote>();
        private Subject<CryptoMarketDataRequestReject> OnCryptoMarketDataRequestRejectSubject { get; } = new Subject<CryptoMarketDataRequestReject>();

        /// <summary>
        /// Each read returns a new AsObservable wrapper over the same subject, so consumers cannot
        /// reach OnNext. Subscribing through two reads gives two independent subscriptions that
        /// both receive every message.
        /// </summary>
        public IObservable<CryptoOrderBook> OnOrderBook => OnOrderBookSubject.AsObservable();
        public IObservable<CryptoOrderBookUpdate> OnOrderBookUpdate => OnOrderBookUpdateSubject.AsObservable();
        public IObservable<CryptoPrint> OnPrint => OnPrintSubject.AsObservable();
        public IObservable<CryptoQuote> OnQuote => OnQuoteSubject.AsObservable();
        public IObservable<CryptoMarketDataRequestReject> OnCryptoMarketDataRequestReject => OnCryptoMarketDataRequestRejectSubject.AsObservable();
    }
}
