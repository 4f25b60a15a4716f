/*
 * Turns crypto execution messages into activity records, newest first. The constructor fills
 * TypesResolver with one entry per message type, and each entry casts the incoming
 * CryptoExecutionData to its concrete type and calls the matching Process method. Every Process
 * method converts its message with ToCryptoActivityRecordModel and inserts the result at index 0
 * of the inherited records collection, so later messages sit ahead of earlier ones. History lists
 * given through ICryptoActivityService are passed straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Extensions;

namespace DradaLix.Platform.Crypto.Execution
{
    /// <summary>
    /// MEF's Shared creation policy gives one instance per container, so every importer works with
    /// the same records collection.
    /// </summary>
    [Export(typeof(CryptoActivityService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoActivityService : Base.Execution.ActivityService<CryptoExecutionData>, ICryptoActivityService
    {
        #region Ctor

        /// <summary>
        /// MEF calls this parameterless constructor to create the shared instance, so the resolver
        /// table is filled before any message can be handled.
        /// </summary>
        [ImportingConstructor]
        public CryptoActivityService()
        {
            // Each lambda uses a hard cast, so each key and its cast must name the same type; data
            // stored under a key but of another type would throw InvalidCastException.
            TypesResolver = new Dictionary<Type, Action<CryptoExecutionData>>
                            {
                                { typeof (NewCryptoOrder), executionData => ProcessNewOrder((NewCryptoOrder)executionData) },
                                { typeof (CancelCryptoOrder), executionData => ProcessNewCancelOrder((CancelCryptoOrder)executionData) },
                                { typeof (CryptoOrderError), executionData => ProcessOrderError((CryptoOrderError)executionData) },
                                { typeof (CryptoSending), executionData => ProcessSending((CryptoSending)executionData) },
                                { typeof (CryptoPending), executionData => ProcessPending((CryptoPending)executionData) },
                                { typeof (CryptoTrade), executionData => ProcessTrade((CryptoTrade)executionData) },
                                { typeof (CryptoReject), executionData => ProcessReject((CryptoReject)executionData) },
                                { typeof (CryptoCancelling), executionData => ProcessCancelling((CryptoCancelling)executionData) },
                                { typeof (CryptoCancelReject), executionData => ProcessRejectCancel((CryptoCancelReject)executionData) },
                                { typeof (CryptoCanceled), executionData => ProcessCancelled((CryptoCanceled)executionData) },
                                { typeof (CryptoAlert), executionData => ProcessAlert((CryptoAlert)executionData) },
                                { typeof (CryptoPosition), executionData => ProcessPosition((CryptoPosition)executionData) }
                            };
        }

        #endregion

        #region Public methods

        public void ProcessAlert(CryptoAlert alert)
        {
            // Inserting at index 0 instead of appending keeps the list newest first: if an order
            // arrives and then its trade, the trade ends up at index 0 and the order at index 1.
            records.Insert(0, alert.ToCryptoActivityRecordModel());
        }

        public void ProcessNewOrder(NewCryptoOrder newOrder)
        {
            records.Insert(0, newOrder.ToCryptoActivityRecordModel());
        }

        public void ProcessNewCancelOrder(CancelCryptoOrder newOrderCancel)
        {
            records.Insert(0, newOrderCancel.ToCryptoActivityRecordModel());
        }

        public void ProcessOrderError(CryptoOrderError orderError)
        {
            records.Insert(0, orderError.ToCryptoActivityRecordModel());
        }

        public void ProcessSending(CryptoSending sending)
        {
            records.Insert(0, sending.ToCryptoActivityRecordModel());
        }

        public void ProcessReject(CryptoReject reject)
        {
            records.Insert(0, reject.ToCryptoActivityRecordModel());
        }

        public void ProcessPending(CryptoPending pending)
        {
            records.Insert(0, pending.ToCryptoActivityRecordModel());
        }

        public void ProcessCancelling(CryptoCancelling cancelling)
        {
            records.Insert(0, cancelling.ToCryptoActivityRecordModel());
        }

        public void ProcessRejectCancel(CryptoCancelReject rejectCancel)
        {
            records.Insert(0, rejectCancel.ToCryptoActivityRecordModel());
        }

        public void ProcessCancelled(CryptoCanceled cancelled)
        {
            records.Insert(0, cancelled.ToCryptoActivityRecordModel());
        }

        public void ProcessTrade(CryptoTrade trade)
        {
            records.Insert(0, trade.ToCryptoActivityRecordModel());
        }

        public void ProcessPosition(CryptoPosition position)
        {
            // Positions are recorded the same way as order events, as one more record at the head
            // of the list.
            records.Insert(0, position.ToCryptoActivityRecordModel());
        }

        void ICryptoActivityService.ProcessHistory(List<CryptoExecutionData> executionHistory)
        {
            // Explicit interface implementation that passes the history list unchanged to the base
            // class handling.
            base.ProcessHistory(executionHistory);
        }

        void ICryptoActivityService.ProcessNewLinkedAccountsHistory(List<CryptoExecutionData> executionHistory)
        {
            // Passes the list for newly linked accounts unchanged to the base class, like
            // ProcessHistory above.
            base.ProcessNewLinkedAccountsHistory(executionHistory);
        }

        #endregion
    }
}
