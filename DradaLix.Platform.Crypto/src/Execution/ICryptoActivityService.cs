/*
 * Sets out how a crypto activity feed takes each kind of order message, from sending and pending
 * through cancels, rejects and trades, plus positions and alerts. The results come out through one
 * observable list, Records.
 */
using System.Collections.Generic;

using DynamicData;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Crypto.Execution
{
    public interface ICryptoActivityService
    {

        void ProcessAlert(CryptoAlert alert);

        void ProcessNewOrder(NewCryptoOrder newOrder);

        void ProcessNewCancelOrder(CancelCryptoOrder newOrderCancel);

        void ProcessOrderError(CryptoOrderError orderError);

        void ProcessSending(CryptoSending sending);

        void ProcessReject(CryptoReject reject);

        void ProcessPending(CryptoPending pending);

        void ProcessCancelling(CryptoCancelling cancelling);

        void ProcessRejectCancel(CryptoCancelReject rejectCancel);

        void ProcessCancelled(CryptoCanceled cancelled);

        void ProcessTrade(CryptoTrade trade);

        void ProcessPosition(CryptoPosition position);

        /// <summary>
        /// Read-only view; callers watch it and cannot change it.
        /// </summary>
        IObservableList<ActivityRecordModel> Records { get; }

        /// <summary>
        /// Takes a whole history batch at once instead of single messages.
        /// </summary>
        void ProcessHistory(List<CryptoExecutionData> executionHistory);

        void ProcessRemovedLinkedAccounts(List<string> oldAccounts);

        /// <summary>
        /// Takes history for accounts just linked, and pairs with ProcessRemovedLinkedAccounts for
        /// accounts that are no longer linked.
        /// </summary>
        void ProcessNewLinkedAccountsHistory(List<CryptoExecutionData> executionHistory);


    }
}
