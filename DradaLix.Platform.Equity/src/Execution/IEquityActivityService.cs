/*
 * Declares the service that turns equity execution messages into activity records. It has one
 * Process method per message kind, from new orders through sending, pending, cancels, replaces,
 * trades and positions. It also takes bulk history loads and linked-account changes, and exposes
 * its results as an observable list that subscribers can watch.
 */
using System.Collections.Generic;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Equity.Execution
{
    public interface IEquityActivityService
    {
        void ProcessAlert(EquityAlert alert);
        void ProcessNewOrder(NewEquityOrder newOrder);
        void ProcessNewCancelOrder(CancelEquityOrder newOrderCancel);
        void ProcessOrderError(EquityOrderError orderError);
        void ProcessSending(EquitySending sending);
        void ProcessReject(EquityReject reject);
        void ProcessPending(EquityPending pending);
        void ProcessCancelling(EquityCancelling cancelling);
        void ProcessRejectCancel(EquityCancelReject rejectCancel);
        void ProcessCancelled(EquityCanceled cancelled);
        void ProcessTrade(EquityTrade trade);
        void ProcessPosition(EquityPosition position);

        void ProcessReplace(EquityReplaceOrder replace);
        void ProcessReplaceReject(EquityReplaceReject replaceReject);
        void ProcessReplaced(EquityReplaced replaced);
        void ProcessReplacement(EquityReplacement replacement);

        /// <summary>
        /// Observable list of activity rows; the interface does not say which Process calls add or
        /// change rows.
        /// </summary>
        DynamicData.IObservableList<ActivityRecordModel> Records { get; }
        void ProcessHistory(System.Collections.Generic.List<DradaLix.Framework.Messages.EquityExecutionData> executionHistory);
        /// <summary>
        /// Linked-account changes come as two calls: this one with the accounts removed, and the
        /// next with history for accounts newly added.
        /// </summary>
        void ProcessRemovedLinkedAccounts(List<string> oldAccounts);
        void ProcessNewLinkedAccountsHistory(List<EquityExecutionData> executionHistory);
    }
}
