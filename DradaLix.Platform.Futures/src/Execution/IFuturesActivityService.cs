/*
 * Declares a service that turns each kind of futures order message into activity records exposed
 * as an observable list. The messages run from new orders through sending, pending, cancels,
 * rejects and errors to trades and positions, plus alerts.
 */
using System.Collections.Generic;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Execution {
    public interface IFuturesActivityService {
        void ProcessAlert(FuturesAlert alert);
        void ProcessNewOrder(NewFuturesOrder newOrder);
        void ProcessNewCancelOrder(CancelFuturesOrder newOrderCancel);
        void ProcessOrderError(FuturesOrderError orderError);
        void ProcessSending(FuturesSending sending);
        void ProcessReject(FuturesReject reject);
        void ProcessPending(FuturesPending pending);
        void ProcessCancelling(FuturesCancelling cancelling);
        void ProcessRejectCancel(FuturesCancelReject rejectCancel);
        void ProcessCancelled(FuturesCanceled cancelled);
        void ProcessTrade(FuturesTrade trade);
        void ProcessPosition(FuturesPosition position);
        IObservableList<ActivityRecordModel> Records { get; }
        void ProcessHistory(List<FuturesExecutionData> executionHistory);
        /// <summary>
        /// Linked-account changes are handled apart from ProcessHistory: one call takes the names
        /// of removed accounts, another takes the history for newly linked ones.
        /// </summary>
        void ProcessRemovedLinkedAccounts(List<string> oldAccounts);
        void ProcessNewLinkedAccountsHistory(List<FuturesExecutionData> executionHistory);
    }
}
