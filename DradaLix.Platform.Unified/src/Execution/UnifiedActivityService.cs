/*
 * Keeps a single activity feed of order and execution records for both equity and crypto messages,
 * with the newest record first. The constructor builds TypesResolver, a table from each concrete
 * message type to a handler. The history methods walk incoming lists, look up each item's runtime
 * type in that table, and call the matching Process overload. Each Process overload turns its
 * message into a record and inserts it at the front of the shared records list. A full history
 * reload first drops records of one market type and then replays that market's history, while
 * linked-account history is added to what is there and the whole list is then re-sorted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Unified.Execution
{
    /// <summary>
    /// With CreationPolicy.Shared, MEF creates one instance of this part per container and serves
    /// it for all three exported contracts, so equity consumers and crypto consumers write to and
    /// read the same records list.
    /// </summary>
    [Export(typeof(IEquityActivityService))]
    [Export(typeof(ICryptoActivityService))]
    [Export(typeof(UnifiedActivityService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class UnifiedActivityService : ActivityService<BaseMessage>, IEquityActivityService, ICryptoActivityService
    {
        /// <summary>
        /// The constructor only fills TypesResolver; every later dispatch from the history methods
        /// depends on this table.
        /// </summary>
        [ImportingConstructor]
        public UnifiedActivityService()
        {
            // Keys are exact runtime types, matched through GetType(), so a subclass of a mapped
            // type finds no entry. When a handler is reached that way, the cast in its lambda
            // always matches the key type. Overload resolution on the cast's static type picks the
            // equity or crypto Process method. The crypto block has no replace-related entries.
            TypesResolver = new Dictionary<Type, Action<BaseMessage>>
            {
                //Equity
                {typeof(NewEquityOrder), executionData => ProcessNewOrder((NewEquityOrder)executionData)},
                {typeof(CancelEquityOrder), executionData => ProcessNewCancelOrder((CancelEquityOrder)executionData)},
                {typeof(EquityOrderError), executionData => ProcessOrderError((EquityOrderError)executionData)},
                {typeof(EquitySending), executionData => ProcessSending((EquitySending)executionData)},
                {typeof(EquityPending), executionData => ProcessPending((EquityPending)executionData)},
                {typeof(EquityTrade), executionData => ProcessTrade((EquityTrade)executionData)},
                {typeof(EquityReject), executionData => ProcessReject((EquityReject)executionData)},
                {typeof(EquityCancelling), executionData => ProcessCancelling((EquityCancelling)executionData)},
                {typeof(EquityCancelReject), executionData => ProcessRejectCancel((EquityCancelReject)executionData)},
                {typeof(EquityCanceled), executionData => ProcessCancelled((EquityCanceled)executionData)},
                {typeof(EquityAlert), executionData => ProcessAlert((EquityAlert)executionData)},
                {typeof(EquityPosition), executionData => ProcessPosition((EquityPosition)executionData)},
                {typeof(Framework.Messages.ExecutionData.EquityReplaceOrder), executionData => ProcessReplace((Framework.Messages.ExecutionData.EquityReplaceOrder)executionData)},
                {typeof(Framework.Messages.ExecutionData.EquityReplaceReject), executionData => ProcessReplaceReject((Framework.Messages.ExecutionData.EquityReplaceReject)executionData)},
                {typeof(Framework.Messages.ExecutionData.EquityReplacement), executionData => ProcessReplacement((Framework.Messages.ExecutionData.EquityReplacement)executionData)},
                {typeof(Framework.Messages.ExecutionData.EquityReplaced), executionData => ProcessReplaced((Framework.Messages.ExecutionData.EquityReplaced)executionData)},

                // Crypto
                {typeof(NewCryptoOrder), executionData => ProcessNewOrder((NewCryptoOrder)executionData)},
                {typeof(CancelCryptoOrder), executionData => ProcessNewCancelOrder((CancelCryptoOrder)executionData)},
                {typeof(CryptoOrderError), executionData => ProcessOrderError((CryptoOrderError)executionData)},
                {typeof(CryptoSending), executionData => ProcessSending((CryptoSending)executionData)},
                {typeof(CryptoPending), executionData => ProcessPending((CryptoPending)executionData)},
                {typeof(CryptoTrade), executionData => ProcessTrade((CryptoTrade)executionData)},
                {typeof(CryptoReject), executionData => ProcessReject((CryptoReject)executionData)},
                {typeof(CryptoCancelling), executionData => ProcessCancelling((CryptoCancelling)executionData)},
                {typeof(CryptoCancelReject), executionData => ProcessRejectCancel((CryptoCancelReject)executionData)},
                {typeof(CryptoCanceled), executionData => ProcessCancelled((CryptoCanceled)executionData)},
                {typeof(CryptoAlert), executionData => ProcessAlert((CryptoAlert)executionData)},
                {typeof(CryptoPosition), executionData => ProcessPosition((CryptoPosition)executionData)},
            };
        }

        #region Equity Methods
        /// <summary>
        /// Every Process method converts its message and inserts the record at index 0, so the list
        /// runs newest first. For example, processing A and then B leaves [B, A, ...existing].
        /// </summary>
        public void ProcessAlert(EquityAlert alert)
        {
            records.Insert(0, alert.ToActivityRecordModel());
        }

        public void ProcessNewOrder(NewEquityOrder newOrder)
        {
            records.Insert(0, newOrder.ToActivityRecordModel());
        }

        public void ProcessNewCancelOrder(CancelEquityOrder newOrderCancel)
        {
            records.Insert(0, newOrderCancel.ToActivityRecordModel());
        }

        public void ProcessOrderError(EquityOrderError orderError)
        {
            records.Insert(0, orderError.ToActivityRecordModel());
        }

        public void ProcessSending(EquitySending sending)
        {
            records.Insert(0, sending.ToActivityRecordModel());
        }

        public void ProcessReject(EquityReject reject)
        {
            records.Insert(0, reject.ToActivityRecordModel());
        }

        public void ProcessPending(EquityPending pending)
        {
            records.Insert(0, pending.ToActivityRecordModel());
        }

        public void ProcessCancelling(EquityCancelling cancelling)
        {
            records.Insert(0, cancelling.ToActivityRecordModel());
        }

        public void ProcessRejectCancel(EquityCancelReject rejectCancel)
        {
            records.Insert(0, rejectCancel.ToActivityRecordModel());
        }

        public void ProcessCancelled(EquityCanceled cancelled)
        {
            records.Insert(0, cancelled.ToActivityRecordModel());
        }

        public void ProcessTrade(EquityTrade trade)
        {
            records.Insert(0, trade.ToActivityRecordModel());
        }

        public void ProcessPosition(EquityPosition position)
        {
            records.Insert(0, position.ToActivityRecordModel());
        }

        public void ProcessReplace(Framework.Messages.ExecutionData.EquityReplaceOrder replace)
        {
            records.Insert(0, replace.ToActivityRecordModel());
        }

        public void ProcessReplaceReject(Framework.Messages.ExecutionData.EquityReplaceReject replaceReject)
        {
            records.Insert(0, replaceReject.ToActivityRecordModel());
        }

        public void ProcessReplaced(Framework.Messages.ExecutionData.EquityReplaced replaced)
        {
            records.Insert(0, replaced.ToActivityRecordModel());
        }

        public void ProcessReplacement(Framework.Messages.ExecutionData.EquityReplacement replacement)
        {
            records.Insert(0, replacement.ToActivityRecordModel());
        }
        #endregion
        #region Crypto Methods
        /// <summary>
        /// The crypto overloads mirror the equity ones but convert with ToCryptoActivityRecordModel
        /// instead of ToActivityRecordModel.
        /// </summary>
        public void ProcessAlert(CryptoAlert alert)
        {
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
            records.Insert(0, position.ToCryptoActivityRecordModel());
        }

        #endregion

        #region Interface Members
        /// <summary>
        /// Replaces the equity part of the feed and leaves records of other market types alone.
        /// Removal happens in one Edit batch, but each replayed insert is a separate change. There
        /// is no sort afterwards: because each insert goes to index 0, a history of [A, B, C] ends
        /// up as C, B, A ahead of the kept records.
        /// </summary>
        public void ProcessHistory(List<EquityExecutionData> executionHistory)
        {
            records.Edit(innerList =>
            {
                // Equals is called on each record's MarketType, so a record whose MarketType is
                // null throws here. Only records whose value is exactly "Stocks" are removed.
                innerList.RemoveMany(innerList.Where(record => record.MarketType.Equals("Stocks")));
            });

            foreach (EquityExecutionData equityExecutionData in executionHistory)
            {
                var executionType = equityExecutionData.GetType();
                // Types with no TypesResolver entry are skipped silently, so unmapped messages in
                // a history list are dropped rather than failing the reload.
                if (TypesResolver.ContainsKey(executionType))
                    TypesResolver[executionType](equityExecutionData);
            }
        }

        /// <summary>
        /// Unlike ProcessHistory, this removes nothing, so the new records are merged into the
        /// existing feed. It also indexes TypesResolver without checking, so an unmapped runtime
        /// type throws KeyNotFoundException partway through the list, after earlier items were
        /// already inserted.
        /// </summary>
        public void ProcessNewLinkedAccountsHistory(List<EquityExecutionData> executionHistory)
        {
            foreach (EquityExecutionData equityExecutionData in executionHistory)
            {
                var executionType = equityExecutionData.GetType();
                TypesResolver[executionType](equityExecutionData);
            }

            // A single sort runs after all inserts. Front-inserting alone would place the whole
            // new batch ahead of older records regardless of their timestamps or other sort keys.
            records.Edit(innerList =>
            {
                // records.Items is read inside the edit before anything changes, so this copy
                // holds the same items as innerList. Clearing and re-adding inside one Edit
                // publishes the reorder to subscribers as one batch.
                var recordsSorted = records.Items.ToList();
                // List<T>.Sort is not stable, so records that ActivityItemComparer treats as equal
                // may change relative order on each call.
                recordsSorted.Sort(ActivityRecordsSortExtension.ActivityItemComparer);

                innerList.Clear();
                innerList.AddRange(recordsSorted);

            });
        }

        /// <summary>
        /// This is the crypto counterpart of the equity reload. It drops only records whose
        /// MarketType is exactly "Cryptocurrencies", then replays the list front-first with no
        /// sort, skipping unmapped types.
        /// </summary>
        public void ProcessHistory(List<CryptoExecutionData> executionHistory)
        {
            records.Edit(innerList =>
            {
                // As on the equity side, a record with a null MarketType makes this Equals call
                // throw.
                innerList.RemoveMany(innerList.Where(record => record.MarketType.Equals("Cryptocurrencies")));
            });

            foreach (CryptoExecutionData cryptoExecutionData in executionHistory)
            {
                var executionType = cryptoExecutionData.GetType();
                if (TypesResolver.ContainsKey(executionType))
                    TypesResolver[executionType](cryptoExecutionData);
            }
        }

        /// <summary>
        /// This is the crypto counterpart of the linked-account merge. Nothing is removed, unmapped
        /// types throw KeyNotFoundException, and the whole feed, equity records included, is
        /// re-sorted once after all inserts.
        /// </summary>
        public void ProcessNewLinkedAccountsHistory(List<CryptoExecutionData> executionHistory)
        {
            foreach (CryptoExecutionData cryptoExecutionData in executionHistory)
            {
                var executionType = cryptoExecutionData.GetType();
                TypesResolver[executionType](cryptoExecutionData);
            }

            records.Edit(innerList =>
            {
                // As on the equity side, the copy is taken before any change in this edit, so
                // sorting it and swapping the contents leaves the same items in comparer order.
                var recordsSorted = records.Items.ToList();
                recordsSorted.Sort(ActivityRecordsSortExtension.ActivityItemComparer);

                innerList.Clear();
                innerList.AddRange(recordsSorted);

            });
        }
        #endregion
    }
}
