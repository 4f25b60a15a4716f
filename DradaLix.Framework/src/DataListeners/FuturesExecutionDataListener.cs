/*
 * Routes incoming futures execution messages to typed observable streams. FillActionsMap fills the
 * inherited TypeAndAction dictionary with one entry per message type. Each entry casts the untyped
 * message and pushes it into a private Subject. The matching public property exposes that subject
 * through AsObservable, so subscribers can only read the stream and never push into it.
 * FuturesExecutionDataClient creates one instance of this listener as its Events property and
 * returns it from GetDataListeners.
 */
namespace DradaLix.Framework.DataListeners
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using DradaLix.Framework.Messages;

    /// <summary>
    /// <c>FuturesExecutionDataListener</c> extends <c>BaseDataListener</c>.
    /// Data Listener for futures order executions
    /// </summary>
    public sealed class FuturesExecutionDataListener : BaseDataListener
    {
        /// <summary>
        /// Subjects do not buffer or replay. A response pushed before anyone subscribes is lost,
        /// and a late subscriber only sees messages that arrive after it subscribes.
        /// </summary>
        private Subject<SupportedFuturesRoutesResponse> OnSupportedFuturesRoutesResponseSubject { get; } =
            new Subject<SupportedFuturesRoutesResponse>();

        /// <summary>
        /// Alert stream. Like every subject here, it calls its subscribers synchronously on the
        /// thread that invokes the mapped action.
        /// </summary>
        private Subject<FuturesAlert> OnFuturesAlertSubject { get; } = new Subject<FuturesAlert>();

        /// <summary>
        /// Canceled, cancelling and cancel-reject messages each get their own subject. Cancel
        /// outcomes therefore arrive on separate streams, and a caller that needs all of them must
        /// subscribe to each.
        /// </summary>
        private Subject<FuturesCanceled> OnFuturesCanceledSubject { get; } = new Subject<FuturesCanceled>();

        private Subject<FuturesCancelling> OnFuturesCancellingSubject { get; } = new Subject<FuturesCancelling>();

        private Subject<FuturesCancelReject> OnFuturesCancelRejectSubject { get; } =
            new Subject<FuturesCancelReject>();

        /// <summary>
        /// Order errors come on their own stream, apart from the rejection stream further down.
        /// </summary>
        private Subject<FuturesOrderError> OnFuturesOrderErrorSubject { get; } = new Subject<FuturesOrderError>();

        /// <summary>
        /// Pending and sending messages, like trades, each have a dedicated subject, so no single
        /// subscription sees all order states.
        /// </summary>
        private Subject<FuturesPending> OnFuturesPendingSubject { get; } = new Subject<FuturesPending>();

        /// <summary>
        /// Reject messages stay apart from FuturesCancelReject, which goes to its own subject
        /// above.
        /// </summary>
        private Subject<FuturesReject> OnFuturesRejectSubject { get; } = new Subject<FuturesReject>();

        private Subject<FuturesSending> OnFuturesSendingSubject { get; } = new Subject<FuturesSending>();

        /// <summary>
        /// Trade executions are pushed here unchanged; the listener does no aggregation or
        /// filtering.
        /// </summary>
        private Subject<FuturesTrade> OnFuturesTradeSubject { get; } = new Subject<FuturesTrade>();

        /// <summary>
        /// Carries FuturesExecutionHistoryResponse messages. Its name matches the request sent by
        /// FuturesExecutionDataClient.SendExecutionHistoryRequest.
        /// </summary>
        private Subject<FuturesExecutionHistoryResponse> OnFuturesExecutionHistoryResponseSubject { get; } =
            new Subject<FuturesExecutionHistoryResponse>();

        /// <summary>
        /// Carries FuturesOrderStatusResponse messages. Its name matches the request sent by
        /// FuturesExecutionDataClient.SendFuturesOrderStatusRequest.
        /// </summary>
        private Subject<FuturesOrderStatusResponse> OnFuturesOrderStatusResponseSubject { get; } =
            new Subject<FuturesOrderStatusResponse>();

        /// <summary>
        /// Open-position updates are kept separate from full FuturesPosition messages, which go to
        /// OnPositionUpdateSubject.
        /// </summary>
        private Subject<FuturesPositionOpenUpdate> OnPositionOpenUpdateSubject { get; } =
            new Subject<FuturesPositionOpenUpdate>();

        /// <summary>
        /// Carries FuturesPosition messages even though its name ends in Update. It backs the
        /// public OnPositionUpdate stream.
        /// </summary>
        private Subject<FuturesPosition> OnPositionUpdateSubject { get; } = new Subject<FuturesPosition>();

        /// <summary>
        /// Account-level open updates are kept apart from the per-position streams above.
        /// </summary>
        private Subject<AccountFuturesOpenUpdate> OnAccountOpenUpdateSubject { get; } =
            new Subject<AccountFuturesOpenUpdate>();

        /// <summary>
        /// Connection-status messages of the executor account, exposed through
        /// OnFuturesExecutorAccountConnectionStatus.
        /// </summary>
        private Subject<FuturesExecutorAccountConnectionStatus> OnFuturesExecutorAccountConnectionStatusSubject { get; } =
            new Subject<FuturesExecutorAccountConnectionStatus>();

        /// <inheritdoc />
        protected override void FillActionsMap()
        {
            // Replaces TypeAndAction with a new dictionary, one entry per subject above. The
            // collection initializer calls Add, so listing the same type twice would throw
            // ArgumentException when the map is filled. Each lambda casts the object to its key
            // type, so passing an object of another type throws InvalidCastException. To support a
            // new message type, add a subject, an entry here and a public observable together.
            this.TypeAndAction = new Dictionary<Type, Action<object>>
            {
                { typeof(SupportedFuturesRoutesResponse), msg => this.OnSupportedFuturesRoutesResponseSubject.OnNext((SupportedFuturesRoutesResponse)msg) },
                { typeof(FuturesAlert), msg => this.OnFuturesAlertSubject.OnNext((FuturesAlert)msg) },
                { typeof(FuturesCanceled), msg => this.OnFuturesCanceledSubject.OnNext((FuturesCanceled)msg) },
                { typeof(FuturesCancelling), msg => this.OnFuturesCancellingSubject.OnNext((FuturesCancelling)msg) },
                { typeof(FuturesCancelReject), msg => this.OnFuturesCancelRejectSubject.OnNext((FuturesCancelReject)msg) },
                { typeof(FuturesOrderError), msg => this.OnFuturesOrderErrorSubject.OnNext((FuturesOrderError)msg) },
                { typeof(FuturesPending), msg => this.OnFuturesPendingSubject.OnNext((FuturesPending)msg) },
                { typeof(FuturesReject), msg => this.OnFuturesRejectSubject.OnNext((FuturesReject)msg) },
                { typeof(FuturesSending), msg => this.OnFuturesSendingSubject.OnNext((FuturesSending)msg) },
                { typeof(FuturesTrade), msg => this.OnFuturesTradeSubject.OnNext((FuturesTrade)msg) },
                {
                    typeof(FuturesExecutionHistoryResponse),
                    msg => this.OnFuturesExecutionHistoryResponseSubject.OnNext((FuturesExecutionHistoryResponse)msg)
                },
                {
                    typeof(FuturesOrderStatusResponse),
                    msg => this.OnFuturesOrderStatusResponseSubject.OnNext((FuturesOrderStatusResponse)msg)
                },
                { typeof(FuturesPositionOpenUpdate), msg => this.OnPositionOpenUpdateSubject.OnNext((FuturesPositionOpenUpdate)msg) },
                { typeof(FuturesPosition), msg => this.OnPositionUpdateSubject.OnNext((FuturesPosition)msg) },
                { typeof(AccountFuturesOpenUpdate), msg => this.OnAccountOpenUpdateSubject.OnNext((AccountFuturesOpenUpdate)msg) },
                {
                    typeof(FuturesExecutorAccountConnectionStatus),
                    msg => this.OnFuturesExecutorAccountConnectionStatusSubject.OnNext((FuturesExecutorAccountConnectionStatus)msg)
                }
            };
        }

        /// <see cref="SupportedFuturesRoutesResponse" />
        public IObservable<SupportedFuturesRoutesResponse> OnSupportedFuturesRoutesResponse =>
            this.OnSupportedFuturesRoutesResponseSubject.AsObservable();

        /// <see cref="FuturesAlert" />
        public IObservable<FuturesAlert> OnFuturesAlert => this.OnFuturesAlertSubject.AsObservable();

        /// <see cref="FuturesCanceled" />
        public IObservable<FuturesCanceled> OnFuturesCanceled => this.OnFuturesCanceledSubject.AsObservable();

        /// <see cref="FuturesCancelling" />
        public IObservable<FuturesCancelling> OnFuturesCancelling => this.OnFuturesCancellingSubject.AsObservable();

        /// <see cref="FuturesCancelReject" />
        public IObservable<FuturesCancelReject> OnFuturesCancelReject => this.OnFuturesCancelRejectSubject.AsObservable();

        /// <see cref="FuturesOrderError" />
        public IObservable<FuturesOrderError> OnFuturesOrderError => this.OnFuturesOrderErrorSubject.AsObservable();

        /// <see cref="FuturesPending" />
        public IObservable<FuturesPending> OnFuturesPending => this.OnFuturesPendingSubject.AsObservable();

        /// <see cref="FuturesReject" />
        public IObservable<FuturesReject> OnFuturesReject => this.OnFuturesRejectSubject.AsObservable();

        /// <see cref="FuturesSending" />
        public IObservable<FuturesSending> OnFuturesSending => this.OnFuturesSendingSubject.AsObservable();

        /// <see cref="FuturesTrade" />
        public IObservable<FuturesTrade> OnFuturesTrade => this.OnFuturesTradeSubject.AsObservable();

        /// <see cref="FuturesExecutionHistoryResponse" />
        public IObservable<FuturesExecutionHistoryResponse> OnFuturesExecutionHistoryResponse =>
            this.OnFuturesExecutionHistoryResponseSubject.AsObservable();

        /// <see cref="FuturesOrderStatusResponse" />
        public IObservable<FuturesOrderStatusResponse> OnFuturesOrderStatusResponse =>
            this.OnFuturesOrderStatusResponseSubject.AsObservable();

        /// <see cref="FuturesPositionOpenUpdate" />
        public IObservable<FuturesPositionOpenUpdate> OnPositionOpenUpdate => this.OnPositionOpenUpdateSubject.AsObservable();

        /// <see cref="FuturesPosition" />
        public IObservable<FuturesPosition> OnPositionUpdate => this.OnPositionUpdateSubject.AsObservable();

        /// <see cref="AccountFuturesOpenUpdate" />
        public IObservable<AccountFuturesOpenUpdate> OnAccountOpenUpdate => this.OnAccountOpenUpdateSubject.AsObservable();

        /// <see cref="FuturesExecutorAccountConnectionStatus" />
        public IObservable<FuturesExecutorAccountConnectionStatus> OnFuturesExecutorAccountConnectionStatus =>
            this.OnFuturesExecutorAccountConnectionStatusSubject.AsObservable();
    }
}
