/*
 * Keeps the collection of crypto order records current from execution messages, whether they
 * arrive one at a time through the Process methods or in bulk through ProcessOrdersHistory.
 * GetOrCreateOrder matches each message to a record: new orders, order errors and sendings by
 * ClientOrderId, and every other message by TicketNo. When it reports an existing record, the
 * message is applied to that record in place. Otherwise the record it hands back is added, to
 * records for live messages or to the supplied updater for history. Only new-order messages are
 * applied to the record in both branches before it is added.
 */
using System.ComponentModel.Composition;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;

namespace DradaLix.Platform.Crypto.Execution
{
    /// <summary>
    /// The shared creation policy makes this a single instance, so every importer reads and feeds
    /// the same record set.
    /// </summary>
    [Export(typeof(CryptoOrdersService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoOrdersService : OrdersService<CryptoOrderRecordModel, CryptoExecutionHistory>
    {
        #region Process Orders
        public void ProcessNewOrder(NewCryptoOrder newOrder)
        {
            // A true result means the record already exists and only needs the new data. A new
            // record is filled from the order before it is added, so it enters the set with its
            // fields set.
            if (GetOrCreateOrder(newOrder.ClientOrderId, newOrder.Time, out var orderRecord))
            {
                orderRecord.Update(newOrder);
                return;
            }

            orderRecord.Update(newOrder);
            records.AddOrUpdate(orderRecord);
        }

        public void ProcessOrderError(CryptoOrderError orderError)
        {
            // Unlike in ProcessNewOrder, a record created here is added without this error being
            // applied to it.
            if (GetOrCreateOrder(orderError.ClientOrderId, orderError.Time, out var orderRecord))
            {
                orderRecord.Update(orderError);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessSending(CryptoSending sending)
        {
            if (GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var orderRecord))
            {
                orderRecord.Update(sending);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessReject(CryptoReject reject)
        {
            // Rejects and every message below are looked up by ticket number rather than by
            // ClientOrderId.
            if (GetOrCreateOrder(reject.TicketNo, reject.Time, out var orderRecord))
            {
                orderRecord.Update(reject);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessPending(CryptoPending pending)
        {
            if (GetOrCreateOrder(pending.TicketNo, pending.Time, out var orderRecord))
            {
                orderRecord.Update(pending);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessTrade(CryptoTrade trade)
        {
            if (GetOrCreateOrder(trade.TicketNo, trade.Time, out var orderRecord))
            {
                orderRecord.Update(trade);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessNewCancelOrder(CancelCryptoOrder newOrderCancel)
        {
            // A cancel request carries the ticket of the order it targets, so its state lands on
            // that order's record rather than on a record of its own.
            if (GetOrCreateOrder(newOrderCancel.TicketNo, newOrderCancel.Time, out var orderRecord))
            {
                orderRecord.Update(newOrderCancel);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessCancelling(CryptoCancelling cancelling)
        {
            if (GetOrCreateOrder(cancelling.TicketNo, cancelling.Time, out var orderRecord))
            {
                orderRecord.Update(cancelling);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessRejectCancel(CryptoCancelReject rejectCancel)
        {
            if (GetOrCreateOrder(rejectCancel.TicketNo, rejectCancel.Time, out var orderRecord))
            {
                orderRecord.Update(rejectCancel);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }

        public void ProcessCancelled(CryptoCanceled canceled)
        {
            // This only updates the record and does not touch replaces parked in
            // CryptoOrderExecutionService.
            if (GetOrCreateOrder(canceled.TicketNo, canceled.Time, out var orderRecord))
            {
                orderRecord.Update(canceled);
                return;
            }

            records.AddOrUpdate(orderRecord);
        }
        #endregion

        #region Orders History
        /// <summary>
        /// History changes go into the supplied updater instead of records. The groups are
        /// processed in a fixed sequence, each one completely before the next: new orders first,
        /// then errors and sendings, then the ticket-keyed messages. Within a group the messages
        /// keep their own order.
        /// </summary>
        protected override void ProcessOrdersHistory(ISourceUpdater<CryptoOrderRecordModel, long> orderRecordsUpdate, CryptoExecutionHistory executionHistory)
        {
            foreach (var newOrder in executionHistory.Orders)
            {
                // As in ProcessNewOrder, a history order fills the record in both branches.
                if (GetOrCreateOrder(newOrder.ClientOrderId, newOrder.Time, out var orderRecord))
                    orderRecord.Update(newOrder);
                else
                {
                    orderRecord.Update(newOrder);
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
                }
            }
            foreach (var orderError in executionHistory.OrderErrors)
            {
                // In this and the remaining groups, a newly created record is added without the
                // message being applied to it.
                if (GetOrCreateOrder(orderError.ClientOrderId, orderError.Time, out var orderRecord))
                    orderRecord.Update(orderError);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var sending in executionHistory.Sendings)
            {
                if (GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var orderRecord))
                    orderRecord.Update(sending);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var pending in executionHistory.Pendings)
            {
                if (GetOrCreateOrder(pending.TicketNo, pending.Time, out var orderRecord))
                    orderRecord.Update(pending);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var trade in executionHistory.Trades)
            {
                if (GetOrCreateOrder(trade.TicketNo, trade.Time, out var orderRecord))
                    orderRecord.Update(trade);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var reject in executionHistory.Rejects)
            {
                if (GetOrCreateOrder(reject.TicketNo, reject.Time, out var orderRecord))
                    orderRecord.Update(reject);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var cancelOrder in executionHistory.CancelOrders)
            {
                if (GetOrCreateOrder(cancelOrder.TicketNo, cancelOrder.Time, out var orderRecord))
                    orderRecord.Update(cancelOrder);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var cancelReject in executionHistory.CancelRejects)
            {
                if (GetOrCreateOrder(cancelReject.TicketNo, cancelReject.Time, out var orderRecord))
                    orderRecord.Update(cancelReject);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var cancelling in executionHistory.Cancellings)
            {
                if (GetOrCreateOrder(cancelling.TicketNo, cancelling.Time, out var orderRecord))
                    orderRecord.Update(cancelling);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
            foreach (var canceled in executionHistory.Canceleds)
            {
                if (GetOrCreateOrder(canceled.TicketNo, canceled.Time, out var orderRecord))
                    orderRecord.Update(canceled);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
            }
        }
        #endregion

        private void RefreshRecord(CryptoOrderRecordModel orderRecord)
        {
            // The refresh key is the hash of the ClientOrderId text followed by the ticket number,
            // widened from int to long. For example, id "A" with ticket 5 hashes the string "A5".
            // Refresh signals that key to subscribers again without replacing the item.
            records.Edit(innerList => innerList.Refresh((orderRecord.ClientOrderId + orderRecord.TicketNo).GetHashCode()));
        }
    }
}
