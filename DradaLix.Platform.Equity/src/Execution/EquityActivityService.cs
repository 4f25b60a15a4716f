using DynamicData;
using DradaLix.Framework.Data;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using ReactiveUI;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;

namespace DradaLix.Platform.Equity.Execution
{
    /// <summary>
    /// Equity <see cref="ActivityService{TExecutionData}"/> implementation.
    /// </summary>
    [Export(typeof(EquityActivityService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityActivityService : ActivityService<EquityExecutionData>, IEquityActivityService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public EquityActivityService()
            : base()
        {
            // Each message type maps to one handler. The cast inside each lambda relies on the
            // dictionary key being the exact runtime type, so a key and its cast must always name
            // the same class.
            TypesResolver.Add(typeof(NewEquityOrder), executionData => ProcessNewOrder((NewEquityOrder)executionData));
            TypesResolver.Add(typeof(CancelEquityOrder), executionData => ProcessNewCancelOrder((CancelEquityOrder)executionData));
            TypesResolver.Add(typeof(EquityOrderError), executionData => ProcessOrderError((EquityOrderError)executionData));
            TypesResolver.Add(typeof(EquitySending), executionData => ProcessSending((EquitySending)executionData));
            TypesResolver.Add(typeof(EquityPending), executionData => ProcessPending((EquityPending)executionData));
            TypesResolver.Add(typeof(EquityTrade), executionData => ProcessTrade((EquityTrade)executionData));
            TypesResolver.Add(typeof(EquityReject), executionData => ProcessReject((EquityReject)executionData));
            TypesResolver.Add(typeof(EquityCancelling), executionData => ProcessCancelling((EquityCancelling)executionData));
            TypesResolver.Add(typeof(EquityCancelReject), executionData => ProcessRejectCancel((EquityCancelReject)executionData));
            TypesResolver.Add(typeof(EquityCanceled), executionData => ProcessCancelled((EquityCanceled)executionData));
            TypesResolver.Add(typeof(EquityAlert), executionData => ProcessAlert((EquityAlert)executionData));
            TypesResolver.Add(typeof(EquityPosition), executionData => ProcessPosition((EquityPosition)executionData));
            TypesResolver.Add(typeof(EquityReplaceOrder), executionData => ProcessReplace((EquityReplaceOrder)executionData));
            TypesResolver.Add(typeof(EquityReplaceReject), executionData => ProcessReplaceReject((EquityReplaceReject)executionData));
            TypesResolver.Add(typeof(EquityReplacement), executionData => ProcessReplacement((EquityReplacement)executionData));
            // Registering a new equity message type needs a matching entry here. Without one, the
            // base service has no handler for that type.
            TypesResolver.Add(typeof(EquityReplaced), executionData => ProcessReplaced((EquityReplaced)executionData));
        }

        #region Process Execution Updates

        /// <summary>
        /// Process alert notification
        /// </summary>
        /// <param name="alert">The alert notification</param>
        public void ProcessAlert(EquityAlert alert)
        {
            // Index 0 keeps the log newest-first: each record goes in ahead of everything already
            // there, so the latest event sits at the top.
            records.Insert(0, alert.ToActivityRecordModel());
        }

        /// <summary>
        /// Process an new order
        /// </summary>
        /// <param name="newOrder">The new order</param>
        public void ProcessNewOrder(NewEquityOrder newOrder)
        {
            // The same newest-first insert as the other handlers. Appending instead would invert
            // the display order for this event type only.
            records.Insert(0, newOrder.ToActivityRecordModel());
        }

        /// <summary>
        /// Process an new cancel order
        /// </summary>
        /// <param name="newOrderCancel">The cancel order</param>
        public void ProcessNewCancelOrder(CancelEquityOrder newOrderCancel)
        {
            // A cancel request is logged as its own record, separate from the later cancelling,
            // cancelled or cancel-reject records for the same order.
            records.Insert(0, newOrderCancel.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order error notification
        /// </summary>
        /// <param name="orderError">The order notification</param>
        public void ProcessOrderError(EquityOrderError orderError)
        {
            records.Insert(0, orderError.ToActivityRecordModel());
        }
        /// <summary>
        /// Process setnding order notification
        /// </summary>
        /// <param name="sending">The sending notification</param>
        public void ProcessSending(EquitySending sending)
        {
            records.Insert(0, sending.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order rejection notification
        /// </summary>
        /// <param name="reject">The rejection notification</param>
        public void ProcessReject(EquityReject reject)
        {
            records.Insert(0, reject.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order pending notification
        /// </summary>
        /// <param name="pending">The pending notification</param>
        public void ProcessPending(EquityPending pending)
        {
            records.Insert(0, pending.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order cancelling notification
        /// </summary>
        /// <param name="cancelling">The cancelling notification</param>
        public void ProcessCancelling(EquityCancelling cancelling)
        {
            records.Insert(0, cancelling.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order cancel rejection notification
        /// </summary>
        /// <param name="rejectCancel">The cancel reject notification</param>
        public void ProcessRejectCancel(EquityCancelReject rejectCancel)
        {
            records.Insert(0, rejectCancel.ToActivityRecordModel());
        }
        /// <summary>
        /// Process order cancelled notification
        /// </summary>
        /// <param name="cancelled">The cancelled notification</param>
        public void ProcessCancelled(EquityCanceled cancelled)
        {
            records.Insert(0, cancelled.ToActivityRecordModel());
        }
        /// <summary>
        /// Process trade notification
        /// </summary>
        /// <param name="trade">The trade notification</param>
        public void ProcessTrade(EquityTrade trade)
        {
            // A fill is added as a new entry at the top. Earlier records for the same order are
            // left in place rather than updated.
            records.Insert(0, trade.ToActivityRecordModel());
        }
        /// <summary>
        /// Process position notification
        /// </summary>
        /// <param name="position">The position notification</param>
        public void ProcessPosition(EquityPosition position)
        {
            // A position event also gets a line in the activity log. The exposure table is kept
            // separately by EquityExposureService.
            records.Insert(0, position.ToActivityRecordModel());
        }
        /// <summary>
        /// Process replace order notification
        /// </summary>
        /// <param name="replace">The replace notification</param>
        public void ProcessReplace(EquityReplaceOrder replace)
        {
            // The replace request, replacing, replaced and reject events each add their own
            // record, so one replace can leave several rows.
            records.Insert(0, replace.ToActivityRecordModel());
        }
        /// <summary>
        /// Process replace order rejection notification
        /// </summary>
        /// <param name="replaceReject">The replace rejection notification</param>
        public void ProcessReplaceReject(EquityReplaceReject replaceReject)
        {
            records.Insert(0, replaceReject.ToActivityRecordModel());
        }
        /// <summary>
        /// Process replaced notification
        /// </summary>
        /// <param name="replaced">The replaced notification</param>
        public void ProcessReplaced(EquityReplaced replaced)
        {
            records.Insert(0, replaced.ToActivityRecordModel());
        }
        /// <summary>
        /// Process replaceing notification
        /// </summary>
        /// <param name="replacement">The replacing notification</param>
        public void ProcessReplacement(EquityReplacement replacement)
        {
            records.Insert(0, replacement.ToActivityRecordModel());
        }

        #endregion

        #region IEquityActivityService

        /// <summary>
        /// Explicit interface members pass the equity-typed history lists through to the base
        /// implementations. Callers holding IEquityActivityService reach the base logic this way.
        /// </summary>
        void IEquityActivityService.ProcessHistory(List<EquityExecutionData> executionHistory)
            => ProcessHistory(executionHistory);

        /// <summary>
        /// Linked-account history goes to the base handler, which is separate from the full-history
        /// load above.
        /// </summary>
        void IEquityActivityService.ProcessNewLinkedAccountsHistory(List<EquityExecutionData> executionHistory)
            => ProcessNewLinkedAccountsHistory(executionHistory);

        #endregion
    }
}
