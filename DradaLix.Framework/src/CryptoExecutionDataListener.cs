/*
 * Turns incoming execution-side messages (order lifecycle events, route and history responses,
 * order status, position and account updates, and account connection status) into typed Rx
 * streams. FillActionsMap gives the inherited TypeAndAction property a table that maps each
 * message type to a small action. That action casts the untyped message and pushes it into the
 * private Subject of that type. Each Subject is exposed only as a read-only IObservable, so
 * consumers subscribe per message type while publishing stays inside the class. The subjects are
 * plain Subject instances and keep no history, so a subscriber sees only messages pushed after it
 * subscribed.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework
{
    /// <summary>
    /// Sixteen message types are routed, each paired one-to-one across a map entry, a private
    /// subject and a public observable, so adding a message type means touching all three places.
    /// </summary>
    public sealed class CryptoExecutionDataListener : BaseDataListener
    {
        /// <summary>
        /// Builds a fresh dictionary and assigns it, so whatever TypeAndAction held before is
        /// replaced rather than extended. The lambdas read the subject properties only when they
        /// are invoked. Auto-property initializers run before any constructor body, including the
        /// base constructor, so the subjects already exist even if this override is called during
        /// base construction.
        /// </summary>
        protected override void FillActionsMap()
        {
            // Each lambda uses a direct cast, so a message of another type handed to an entry
            // throws InvalidCastException instead of being skipped. The collection initializer
            // calls Add per entry, so listing the same type twice throws ArgumentException when
            // the map is built. OnNext runs subscribers synchronously on the caller's thread, and
            // an exception thrown by a subscriber propagates back out of the action.
            base.TypeAndAction = new System.Collections.Generic.Dictionary<System.Type, Action<object>>
                                 {
                                     {
                                         typeof (SupportedCryptoRoutesResponse), (msg) =>
                                         OnSupportedCryptoRoutesResponseSubject.OnNext((SupportedCryptoRoutesResponse)msg)
                                     },
                                     {
                                         typeof (CryptoAlert), (msg) =>
                                         OnCryptoAlertSubject.OnNext((CryptoAlert)msg )
                                     },
                                     {
                                         typeof (CryptoCanceled), (msg) =>
                                         OnCryptoCanceledSubject.OnNext((CryptoCanceled)msg )
                                     },
                                     {
                                         typeof (CryptoCancelling), (msg) =>
                                         OnCryptoCancellingSubject.OnNext((CryptoCancelling)msg )
                                     },
                                     {
                                         typeof (CryptoCancelReject), (msg) =>
                                         OnCryptoCancelRejectSubject.OnNext((CryptoCancelReject)msg )
                                     },
                                     {
                                         typeof (CryptoOrderError), (msg) =>
                                         OnCryptoOrderErrorSubject.OnNext((CryptoOrderError)msg )
                                     },
                                     {
                                         typeof (CryptoPending), (msg) =>
                                         OnCryptoPendingSubject.OnNext((CryptoPending)msg )
                                     },
                                     {
                                         typeof (CryptoReject), (msg) =>
                                         OnCryptoRejectSubject.OnNext((CryptoReject)msg )
                                     },
                                     {
                                         typeof (CryptoSending), (msg) =>
                                         OnCryptoSendingSubject.OnNext((CryptoSending)msg )
                                     },
                                     {
                                         typeof (CryptoTrade), (msg) =>
                                         OnCryptoTradeSubject.OnNext((CryptoTrade)msg )
                                     },
                                     {
                                         typeof (CryptoExecutionHistoryResponse), (msg) =>
                                         OnCryptoExecutionHistoryResponseSubject.OnNext((CryptoExecutionHistoryResponse)msg )
                                     },
                                     {
                                         typeof (CryptoOrderStatusResponse), (msg) =>
                                         OnCryptoOrderStatusResponseSubject.OnNext((CryptoOrderStatusResponse)msg )
                                     },
                                     {
                                         typeof (CryptoPositionOpenUpdate), (msg) =>
                                         OnPositionOpenUpdateSubject.OnNext((CryptoPositionOpenUpdate)msg )
                                     },
                                     {
                                         typeof (CryptoPosition), (msg) =>
                                         OnPositionUpdateSubject.OnNext((CryptoPosition)msg )
                                     },
                                     {
                                         typeof (AccountCryptoOpenUpdate), (msg) =>
                                         OnAccountOpenUpdateSubject.OnNext((AccountCryptoOpenUpdate)msg )
                                     },
                                     {
                                         typeof (CryptoExecutorAccountConnectionStatus), (msg) =>
                                         OnCryptoExecutorAccountConnectionStatusSubject.OnNext((CryptoExecutorAccountConnectionStatus)msg )
                                     }
                                 };
        }

        /// <summary>
        /// These are private so only the map's actions can call OnNext, and a Subject with no
        /// subscribers simply drops the message. Nothing in this class calls OnCompleted or OnError
        /// on them, so subscribers get no completion signal from here.
        /// </summary>
        private Subject<CryptoAlert> OnCryptoAlertSubject { get; } = new Subject<CryptoAlert>();
        private Subject<CryptoCanceled> OnCryptoCanceledSubject { get; } = new Subject<CryptoCanceled>();
        private Subject<CryptoCancelling> OnCryptoCancellingSubject { get; } = new Subject<CryptoCancelling>();
        private Subject<CryptoCancelReject> OnCryptoCancelRejectSubject { get; } = new Subject<CryptoCancelReject>();
        private Subject<CryptoOrderError> OnCryptoOrderErrorSubject { get; } = new Subject<CryptoOrderError>();
        private Subject<CryptoPending> OnCryptoPendingSubject { get; } = new Subject<CryptoPending>();
        private Subject<CryptoReject> OnCryptoRejectSubject { get; } = new Subject<CryptoReject>();
        private Subject<CryptoSending> OnCryptoSendingSubject { get; } = new Subject<CryptoSending>();
        private Subject<CryptoTrade> OnCryptoTradeSubject { get; } = new Subject<CryptoTrade>();
        private Subject<SupportedCryptoRoutesResponse> OnSupportedCryptoRoutesResponseSubject { get; } = new Subject<SupportedCryptoRoutesResponse>();
        private Subject<CryptoExecutionHistoryResponse> OnCryptoExecutionHistoryResponseSubject { get; } = new Subject<CryptoExecutionHistoryResponse>();
        private Subject<CryptoOrderStatusResponse> OnCryptoOrderStatusResponseSubject { get; } = new Subject<CryptoOrderStatusResponse>();
        /// <summary>
        /// The position and account subjects drop the Crypto prefix of their message types:
        /// CryptoPositionOpenUpdate feeds OnPositionOpenUpdate, CryptoPosition feeds
        /// OnPositionUpdate, and AccountCryptoOpenUpdate feeds OnAccountOpenUpdate.
        /// </summary>
        private Subject<CryptoPositionOpenUpdate> OnPositionOpenUpdateSubject { get; } = new Subject<CryptoPositionOpenUpdate>();
        private Subject<CryptoPosition> OnPositionUpdateSubject { get; } = new Subject<CryptoPosition>();
        private Subject<AccountCryptoOpenUpdate> OnAccountOpenUpdateSubject { get; } = new Subject<AccountCryptoOpenUpdate>();
        private Subject<CryptoExecutorAccountConnectionStatus> OnCryptoExecutorAccountConnectionStatusSubject { get; } = new Subject<CryptoExecutorAccountConnectionStatus>();


        /// <summary>
        /// AsObservable wraps the subject so callers cannot cast back to Subject and inject or
        /// complete messages. These expression-bodied properties build a new wrapper on every read.
        /// All wrappers for one type share the same underlying subject, so any of them delivers the
        /// same messages.
        /// </summary>
        public IObservable<CryptoAlert> OnCryptoAlert => OnCryptoAlertSubject.AsObservable();
        public IObservable<CryptoCanceled> OnCryptoCanceled => OnCryptoCanceledSubject.AsObservable();
        public IObservable<CryptoCancelling> OnCryptoCancelling => OnCryptoCancellingSubject.AsObservable();
        public IObservable<CryptoCancelReject> OnCryptoCancelReject => OnCryptoCancelRejectSubject.AsObservable();
        public IObservable<CryptoOrderError> OnCryptoOrderError => OnCryptoOrderErrorSubject.AsObservable();
        public IObservable<CryptoPending> OnCryptoPending => OnCryptoPendingSubject.AsObservable();
        public IObservable<CryptoReject> OnCryptoReject => OnCryptoRejectSubject.AsObservable();
        public IObservable<CryptoSending> OnCryptoSending => OnCryptoSendingSubject.AsObservable();
        public IObservable<CryptoTrade> OnCryptoTrade => OnCryptoTradeSubject.AsObservable();
        public IObservable<SupportedCryptoRoutesResponse> OnSupportedCryptoRoutesResponse => OnSupportedCryptoRoutesResponseSubject.AsObservable();
        public IObservable<CryptoExecutionHistoryResponse> OnCryptoExecutionHistoryResponse => OnCryptoExecutionHistoryResponseSubject.AsObservable();
        public IObservable<CryptoOrderStatusResponse> OnCryptoOrderStatusResponse => OnCryptoOrderStatusResponseSubject.AsObservable();
        public IObservable<CryptoPositionOpenUpdate> OnPositionOpenUpdate => OnPositionOpenUpdateSubject.AsObservable();
        public IObservable<CryptoPosition> OnPositionUpdate => OnPositionUpdateSubject.AsObservable();
        public IObservable<AccountCryptoOpenUpdate> OnAccountOpenUpdate => OnAccountOpenUpdateSubject.AsObservable();
        public IObservable<CryptoExecutorAccountConnectionStatus> OnCryptoExecutorAccountConnectionStatus => OnCryptoExecutorAccountConnectionStatusSubject.AsObservable();
    }
}
