/*
 * Keeps the table of futures order records current by folding each execution event into the record
 * for its order. Every Process method asks the base class's GetOrCreateOrder for a record by
 * client order id or by ticket number. When it returns true, the record is updated from the event;
 * otherwise the returned record is added to the cache. Live events add new records to records,
 * while ProcessOrdersHistory replays a stored history through an updater handed in by the base
 * class.
 */
using System.ComponentModel.Composition;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;

namespace DradaLix.Platform.Futures.Execution
{
    /// <summary>
    /// Shared MEF export, so every importer sees the same record cache.
    /// </summary>
    [Export(typeof(FuturesOrdersService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesOrdersService : OrdersService<FuturesOrderRecordModel, FuturesExecutionHistory>
    {
        /// <summary>
        /// When GetOrCreateOrder returns false, the event is not passed to Update here; only a
        /// non-null Exchange is copied onto the new record before it is added.
        /// </summary>
        public void ProcessNewOrder(NewFuturesOrder newOrder)
        {
            if (GetOrCreateOrder(newOrder.ClientOrderId, newOrder.Time, out var orderRecord))
                orderRecord.Update(newOrder);
            else
            {
                if (newOrder.Exchange != default)
                    orderRecord.Exchange = newOrder.Exchange;

                records.AddOrUpdate(orderRecord);
            }
        }

        /// <summary>
        /// Errors, new orders and sendings are looked up by client order id; the remaining events
        /// are looked up by TicketNo.
        /// </summary>
        public void ProcessOrderError(FuturesOrderError orderError)
        {
            if (GetOrCreateOrder(orderError.ClientOrderId, orderError.Time,
                out var orderRecord))
                orderRecord.Update(orderError);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessSending(FuturesSending sending)
        {
            if (GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var orderRecord))
                orderRecord.Update(sending);
            else
                records.AddOrUpdate(orderRecord);
        }

        /// <summary>
        /// Rejects and all later events use the TicketNo overload of GetOrCreateOrder.
        /// </summary>
        public void ProcessReject(FuturesReject reject)
        {
            if (GetOrCreateOrder(reject.TicketNo, reject.Time, out var orderRecord))
                orderRecord.Update(reject);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessPending(FuturesPending pending)
        {
            if (GetOrCreateOrder(pending.TicketNo, pending.Time, out var orderRecord))
                orderRecord.Update(pending);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessTrade(FuturesTrade trade)
        {
            if (GetOrCreateOrder(trade.TicketNo, trade.Time, out var orderRecord))
                orderRecord.Update(trade);
            else
                records.AddOrUpdate(orderRecord);
        }

        /// <summary>
        /// A cancel request is looked up by the ticket of the order being cancelled, so it lands on
        /// that order's record and not on a record for the cancel's own client order id.
        /// </summary>
        public void ProcessNewCancelOrder(CancelFuturesOrder newOrderCancel)
        {
            if (GetOrCreateOrder(newOrderCancel.TicketNo, newOrderCancel.Time,
                out var orderRecord))
                orderRecord.Update(newOrderCancel);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessCancelling(FuturesCancelling cancelling)
        {
            if (GetOrCreateOrder(cancelling.TicketNo, cancelling.Time, out var orderRecord))
                orderRecord.Update(cancelling);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessRejectCancel(FuturesCancelReject rejectCancel)
        {
            if (GetOrCreateOrder(rejectCancel.TicketNo, rejectCancel.Time,
                out var orderRecord))
                orderRecord.Update(rejectCancel);
            else
                records.AddOrUpdate(orderRecord);
        }

        public void ProcessCancelled(FuturesCanceled canceled)
        {
            if (GetOrCreateOrder(canceled.TicketNo, canceled.Time, out var orderRecord))
                orderRecord.Update(canceled);
            else
                records.AddOrUpdate(orderRecord);
        }

        /// <summary>
        /// Replays history one event kind at a time in a fixed order: orders, errors, sendings,
        /// pendings, trades, rejects, cancel requests, cancel rejects, cancellings, cancellations.
        /// Update calls on a record therefore follow this order of kinds rather than event time,
        /// and reordering the loops changes which event creates a record. New records are added
        /// through the passed-in updater rather than through records.
        /// </summary>
        protected override void ProcessOrdersHistory(
            ISourceUpdater<FuturesOrderRecordModel, long> orderRecordsUpdate,
            FuturesExecutionHistory executionHistory)
        {
            foreach (var order in executionHistory.Orders)
                if (GetOrCreateOrder(order.ClientOrderId, order.Time,
                    out var orderRecord))
                    orderRecord.Update(order);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var orderError in executionHistory.OrderErrors)
                if (GetOrCreateOrder(orderError.ClientOrderId, orderError.Time,
                    out var orderRecord))
                    orderRecord.Update(orderError);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var sending in executionHistory.Sendings)
                if (GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var orderRecord))
                    orderRecord.Update(sending);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var pending in executionHistory.Pendings)
                if (GetOrCreateOrder(pending.TicketNo, pending.Time, out var orderRecord))
                    orderRecord.Update(pending);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var trade in executionHistory.Trades)
                if (GetOrCreateOrder(trade.TicketNo, trade.Time, out var orderRecord))
                    orderRecord.Update(trade);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var reject in executionHistory.Rejects)
                if (GetOrCreateOrder(reject.TicketNo, reject.Time, out var orderRecord))
                    orderRecord.Update(reject);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var cancelOrder in executionHistory.CancelOrders)
                if (GetOrCreateOrder(cancelOrder.TicketNo, cancelOrder.Time, out var orderRecord))
                    orderRecord.Update(cancelOrder);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var cancelReject in executionHistory.CancelRejects)
                if (GetOrCreateOrder(cancelReject.TicketNo, cancelReject.Time, out var orderRecord))
                    orderRecord.Update(cancelReject);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var cancelling in executionHistory.Cancellings)
                if (GetOrCreateOrder(cancelling.TicketNo, cancelling.Time, out var orderRecord))
                    orderRecord.Update(cancelling);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);

            foreach (var canceled in executionHistory.Canceleds)
                if (GetOrCreateOrder(canceled.TicketNo, canceled.Time, out var orderRecord))
                    orderRecord.Update(canceled);
                else
                    orderRecordsUpdate.AddOrUpdate(orderRecord);
        }

        /// <summary>
        /// Marks the record as changed for observers of the cache without replacing it. The key is
        /// the hash of the string formed by joining ClientOrderId and TicketNo; for example, "abc"
        /// and 42 give the hash of "abc42".
        /// </summary>
        private void RefreshRecord(FuturesOrderRecordModel orderRecord)
        {
            records.Edit(innerList =>
            {
                innerList.Refresh((orderRecord.ClientOrderId + orderRecord.TicketNo)
                                  .GetHashCode());
            });
        }
    }
}
