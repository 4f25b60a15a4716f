/*
 * Fans incoming server messages out to one typed Rx stream per message kind, covering equity
 * orders, commodity trades and positions, deliveries, locates, account status and several request
 * responses. FillActionsMap builds a map from each message Type to a handler that casts the object
 * and pushes it into the matching private Subject. Subscribers see that Subject only through a
 * read-only IObservable property. The map, the Subjects and the properties all refer to the same
 * Subject instances, so a message pushed through the map reaches whoever subscribed to the
 * matching property. Routing through these handlers becomes possible only once FillActionsMap has
 * stored its map in TypeAndAction.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using DradaLix.Framework.Messages;
using System.Composition;
using DradaLix.Framework.Messages.ExecutionData;

namespace DradaLix.Framework.DataListeners
{
    /// <summary>
    /// Exported under the IServerListener contract so a System.Composition container can discover
    /// and create it. The class is sealed, so no subclass can extend its message map; a new message
    /// kind means adding a Subject, a property and a map entry here.
    /// </summary>
    [Export(typeof(IServerListener))]
    public sealed class EquityExecutionDataListener : BaseDataListener
    {
        #region Stream Subjects
        /// <summary>
        /// Each Subject is created once with the instance and never replaced, so every subscription
        /// and every map handler point at the same object for the listener's lifetime. Subject
        /// keeps no history: a subscriber receives only messages pushed after it subscribes, and
        /// nothing is buffered while there are no subscribers.
        /// </summary>
        private Subject<CommodityPositionOpenUpdate> OnCommodityPositionOpenUpdateSubject { get; } = new Subject<CommodityPositionOpenUpdate>();
        private Subject<EquityPositionOpenUpdate> OnPositionOpenUpdateSubject { get; } = new Subject<EquityPositionOpenUpdate>();
        private Subject<SupportedRoutesResponse> OnSupportedRoutesResponseSubject { get; } = new Subject<SupportedRoutesResponse>();
        private Subject<PositionInsertResponse> OnPositionInsertResponseSubject { get; } = new Subject<PositionInsertResponse>();

        /// <summary>
        /// All 28 Subjects line up one to one with the entries in FillActionsMap. Because the
        /// Subjects are private, one without a map entry would never emit anything.
        /// </summary>
        private Subject<CommodityPosition> OnCommodityPositionSubject { get; } = new Subject<CommodityPosition>();
        private Subject<CommodityTrade> OnCommodityTradeSubject { get; } = new Subject<CommodityTrade>();
        private Subject<EquityDeliverySending> OnDeliverySendingSubject { get; } = new Subject<EquityDeliverySending>();
        private Subject<EquityDeliveryReject> OnDeliveryRejectSubject { get; } = new Subject<EquityDeliveryReject>();
        private Subject<EquityDeliveryConfirmation> OnDeliveryConfirmationSubject { get; } = new Subject<EquityDeliveryConfirmation>();
        /// <summary>
        /// Receives EquityPosition messages but is surfaced as OnPositionUpdate, so trace position
        /// updates by that property name rather than by the message type.
        /// </summary>
        private Subject<EquityPosition> OnPositionUpdateSubject { get; } = new Subject<EquityPosition>();
        private Subject<EquityPending> OnPendingSubject { get; } = new Subject<EquityPending>();
        private Subject<EquitySending> OnSendingSubject { get; } = new Subject<EquitySending>();
        private Subject<EquityTrade> OnTradeSubject { get; } = new Subject<EquityTrade>();
        private Subject<EquityCancelling> OnCancellingSubject { get; } = new Subject<EquityCancelling>();
        private Subject<EquityCanceled> OnCanceledSubject { get; } = new Subject<EquityCanceled>();
        private Subject<EquityReplacement> OnReplacementSubject { get; } = new Subject<EquityReplacement>();
        private Subject<EquityReplaced> OnReplacedSubject { get; } = new Subject<EquityReplaced>();
        private Subject<EquityReject> OnRejectSubject { get; } = new Subject<EquityReject>();
        private Subject<EquityCancelReject> OnCancelRejectSubject { get; } = new Subject<EquityCancelReject>();
        private Subject<EquityReplaceReject> OnReplaceRejectSubject { get; } = new Subject<EquityReplaceReject>();
        private Subject<EquityOrderError> OnOrderErrorSubject { get; } = new Subject<EquityOrderError>();
        private Subject<EquityAlert> OnAlertSubject { get; } = new Subject<EquityAlert>();
        private Subject<EquityExecutionHistoryResponse> OnExecutionHistoryResponseSubject { get; } = new Subject<EquityExecutionHistoryResponse>();
        private Subject<EquityOrderStatusResponse> OnOrderStatusResponseSubject { get; } = new Subject<EquityOrderStatusResponse>();
        private Subject<LocateOrder> OnLocateOrderSubject { get; } = new Subject<LocateOrder>();
        private Subject<LocateOrderError> OnLocateOrderErrorSubject { get; } = new Subject<LocateOrderError>();
        private Subject<EquityAccountOpenUpdate> OnAccountOpenUpdateSubject { get; } = new Subject<EquityAccountOpenUpdate>();
        private Subject<ExecutorAccountConnectionStatus> OnExecutorAccountConnectionStatusSubject { get; } = new Subject<ExecutorAccountConnectionStatus>();
        #endregion

        #region IObservable definitions
        /// <summary>
        /// AsObservable wraps the Subject so callers can subscribe but cannot cast the result back
        /// to a Subject and push or complete messages themselves. Each get creates a new wrapper,
        /// yet every wrapper forwards to the one Subject, so subscriptions made through separate
        /// gets still share the same stream.
        /// </summary>
        public IObservable<CommodityPositionOpenUpdate> OnCommodityPositionOpenUpdate
        {
            get { return OnCommodityPositionOpenUpdateSubject.AsObservable(); }
        }
        public IObservable<EquityPositionOpenUpdate> OnPositionOpenUpdate
        {
            get { return OnPositionOpenUpdateSubject.AsObservable(); }
        }

        public IObservable<CommodityPosition> OnCommodityPosition
        {
            get { return OnCommodityPositionSubject.AsObservable(); }
        }
        public IObservable<CommodityTrade> OnCommodityTrade
        {
            get { return OnCommodityTradeSubject.AsObservable(); }
        }
        public IObservable<EquityDeliverySending> OnDeliverySending
        {
            get { return OnDeliverySendingSubject.AsObservable(); }
        }
        public IObservable<EquityDeliveryReject> OnDeliveryReject
        {
            get { return OnDeliveryRejectSubject.AsObservable(); }
        }
        public IObservable<EquityDeliveryConfirmation> OnDeliveryConfirmation
        {
            get { return OnDeliveryConfirmationSubject.AsObservable(); }
        }
        public IObservable<EquityPosition> OnPositionUpdate
        {
            get { return OnPositionUpdateSubject.AsObservable(); }
        }
        public IObservable<EquityPending> OnPending
        {
            get { return OnPendingSubject.AsObservable(); }
        }
        public IObservable<EquitySending> OnSending
        {
            get { return OnSendingSubject.AsObservable(); }
        }
        public IObservable<EquityTrade> OnTrade
        {
            get { return OnTradeSubject.AsObservable(); }
        }
        public IObservable<EquityCancelling> OnCancelling
        {
            get { return OnCancellingSubject.AsObservable(); }
        }
        public IObservable<EquityCanceled> OnCanceled
        {
            get { return OnCanceledSubject.AsObservable(); }
        }
        public IObservable<EquityReplacement> OnReplacement
        {
            get { return OnReplacementSubject.AsObservable(); }
        }
        public IObservable<EquityReplaced> OnReplaced
        {
            get { return OnReplacedSubject.AsObservable(); }
        }
        public IObservable<EquityReject> OnReject
        {
            get { return OnRejectSubject.AsObservable(); }
        }
        public IObservable<EquityCancelReject> OnCancelReject
        {
            get { return OnCancelRejectSubject.AsObservable(); }
        }
        public IObservable<EquityReplaceReject> OnReplaceReject
        {
            get { return OnReplaceRejectSubject.AsObservable(); }
        }
        public IObservable<EquityOrderError> OnOrderError
        {
            get { return OnOrderErrorSubject.AsObservable(); }
        }
        public IObservable<EquityAlert> OnAlert
        {
            get { return OnAlertSubject.AsObservable(); }
        }
        public IObservable<EquityExecutionHistoryResponse> OnExecutionHistoryResponse
        {
            get { return OnExecutionHistoryResponseSubject.AsObservable(); }
        }

        public IObservable<EquityOrderStatusResponse> OnOrderStatusResponse
        {
            get { return OnOrderStatusResponseSubject.AsObservable(); }
        }
        public IObservable<LocateOrder> OnLocateOrder
        {
            get { return OnLocateOrderSubject.AsObservable(); }
        }
        public IObservable<LocateOrderError> OnLocateOrderError
        {
            get { return OnLocateOrderErrorSubject.AsObservable(); }
        }
        public IObservable<EquityAccountOpenUpdate> OnAccountOpenUpdate
        {
            get { return OnAccountOpenUpdateSubject.AsObservable(); }
        }

        /// <summary>
        /// Like every property here, this stream is hot: a subscriber that attaches late does not
        /// receive a connection status pushed before it subscribed.
        /// </summary>
        public IObservable<ExecutorAccountConnectionStatus> OnExecutorAccountConnectionStatus
        {
            get { return OnExecutorAccountConnectionStatusSubject.AsObservable(); }
        }
        public IObservable<SupportedRoutesResponse> OnSupportedRoutesResponse
        {
            get { return OnSupportedRoutesResponseSubject.AsObservable(); }
        }
        public IObservable<PositionInsertResponse> OnPositionInsertResponse
        {
            get { return OnPositionInsertResponseSubject.AsObservable(); }
        }


        #endregion
        #region Map filler for message types and handlers

        /// <summary>
        /// Builds the complete Type-to-handler map and publishes it through TypeAndAction. Each
        /// handler takes the message as object, converts it with as, and calls OnNext on the
        /// matching Subject.
        /// </summary>
        protected override void FillActionsMap()
        {
            // A duplicate key in this collection initializer makes Dictionary.Add throw
            // ArgumentException when the method runs, so each message Type may appear only once.
            // The as conversion never throws. An actual EquityTrade passes through the EquityTrade
            // handler as the same reference, but a CommodityTrade object handed to that handler
            // becomes null, and OnTrade subscribers receive null. OnNext runs each subscriber
            // synchronously on the caller's thread, so a slow subscriber delays the caller and an
            // exception thrown by a subscriber propagates out of the handler.
            var action = new Dictionary<Type, Action<object>>()
            {
                {typeof(SupportedRoutesResponse), msg=> OnSupportedRoutesResponseSubject.OnNext(msg as SupportedRoutesResponse)},
                {typeof(CommodityPosition),msg=> OnCommodityPositionSubject.OnNext(msg as CommodityPosition)},
                {typeof(CommodityTrade),msg=> OnCommodityTradeSubject.OnNext(msg as CommodityTrade) },
                {typeof(EquityDeliverySending),msg=> OnDeliverySendingSubject.OnNext(msg as EquityDeliverySending) },
                {typeof(EquityDeliveryReject),msg=> OnDeliveryRejectSubject.OnNext(msg as EquityDeliveryReject) },
                {typeof(EquityDeliveryConfirmation),msg=> OnDeliveryConfirmationSubject.OnNext(msg as EquityDeliveryConfirmation) },
                {typeof(EquityPosition),msg=> OnPositionUpdateSubject.OnNext(msg as EquityPosition) },
                {typeof(EquityPending),msg=> OnPendingSubject.OnNext(msg as EquityPending) },
                {typeof(EquitySending),msg=> OnSendingSubject.OnNext(msg as EquitySending) },
                {typeof(EquityTrade),msg=> OnTradeSubject.OnNext(msg as EquityTrade) },
                {typeof(EquityCancelling),msg=> OnCancellingSubject.OnNext(msg as EquityCancelling) },
                {typeof(EquityCanceled),msg=> OnCanceledSubject.OnNext(msg as EquityCanceled) },
                {typeof(EquityReplacement),msg=> OnReplacementSubject.OnNext(msg as EquityReplacement) },
                {typeof(EquityReplaced),msg=> OnReplacedSubject.OnNext(msg as EquityReplaced) },
                {typeof(EquityReject),msg=> OnRejectSubject.OnNext(msg as EquityReject) },
                {typeof(EquityCancelReject),msg=> OnCancelRejectSubject.OnNext(msg as EquityCancelReject) },
                {typeof(EquityReplaceReject),msg=> OnReplaceRejectSubject.OnNext(msg as EquityReplaceReject) },
                {typeof(EquityOrderError),msg=> OnOrderErrorSubject.OnNext(msg as EquityOrderError) },
                {typeof(EquityAlert),msg=> OnAlertSubject.OnNext(msg as EquityAlert) },
                {typeof(EquityExecutionHistoryResponse),msg=> OnExecutionHistoryResponseSubject.OnNext(msg as EquityExecutionHistoryResponse) },
                {typeof(EquityPositionOpenUpdate),msg=> OnPositionOpenUpdateSubject.OnNext(msg as EquityPositionOpenUpdate) },
                {typeof(CommodityPositionOpenUpdate),msg=> OnCommodityPositionOpenUpdateSubject.OnNext(msg as CommodityPositionOpenUpdate) },
                {typeof(EquityOrderStatusResponse),msg=> OnOrderStatusResponseSubject.OnNext(msg as EquityOrderStatusResponse) },
                {typeof(LocateOrder),msg=> OnLocateOrderSubject.OnNext(msg as LocateOrder) },
                {typeof(LocateOrderError),msg=> OnLocateOrderErrorSubject.OnNext(msg as LocateOrderError) },
                {typeof(EquityAccountOpenUpdate),msg=> OnAccountOpenUpdateSubject.OnNext(msg as EquityAccountOpenUpdate) },
                {typeof(ExecutorAccountConnectionStatus),msg=> OnExecutorAccountConnectionStatusSubject.OnNext(msg as ExecutorAccountConnectionStatus) },
                {typeof(PositionInsertResponse),msg=> OnPositionInsertResponseSubject.OnNext(msg as PositionInsertResponse) },

            };
            // Assigned only after every entry is in the dictionary, so TypeAndAction never holds a
            // half-built map from this method. Calling FillActionsMap again replaces the whole map
            // with a fresh one that points at the same Subjects.
            TypeAndAction = action;
        }

        #endregion
    }
}
