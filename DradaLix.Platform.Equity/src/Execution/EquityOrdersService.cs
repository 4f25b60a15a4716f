/*
 * Applies equity execution messages to cached order records, both one message at a time and in
 * bulk from a history snapshot. Each handler looks up the order by a client order id, creates it
 * if absent, applies the message to it, and inserts it into the record cache only when it was
 * newly created. Records already in the cache are changed in place. Trade messages that leave an
 * order filled or partially filled also raise OnOrderFilled with the order's symbol. This happens
 * during live processing and during history replay alike.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Models.ExecutionData;

namespace DradaLix.Platform.Equity.Execution;

[Export(typeof(EquityOrdersService))]
[PartCreationPolicy(CreationPolicy.Shared)]
public sealed class EquityOrdersService : OrdersService<EquityOrderRecordModel, EquityExecutionHistory>
{
    #region Public Events
    /// <summary>
    /// Raised with the order's symbol after a trade leaves the order Filled or PartiallyFilled. It
    /// can fire several times for one order, once per qualifying trade.
    /// </summary>
    public event EventHandler<string>? OnOrderFilled;
    #endregion
    #region Public Methods
    /// <summary>
    /// Keyed by ClientOrderId; the message Time is passed along with the id to GetOrCreateOrder.
    /// </summary>
    internal void ProcessNewOrder(NewEquityOrder newOrder)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(newOrder.ClientOrderId, newOrder.Time, out var order);
        // The update runs before the add, so a new record enters the cache already holding this
        // message's data.
        order.Update(newOrder);

        // An existing order is already in records, so adding it again is skipped and the in-place
        // update stands alone.
        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessOrderError(EquityOrderError orderError)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(orderError.ClientOrderId, orderError.Time, out var order);
        order.Update(orderError);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessSending(EquitySending sending)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var order);
        order.Update(sending);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessReject(EquityReject reject)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(reject.ClientOrderId, reject.Time, out var order);
        order.Update(reject);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessPending(EquityPending pending)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(pending.ClientOrderId, pending.Time, out var order);
        order.Update(pending);
        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }
    /// <summary>
    /// Trades are the only live messages that can raise OnOrderFilled.
    /// </summary>
    internal void ProcessTrade(EquityTrade trade)
    {
        // Get the existing order
        var exists = GetOrCreateOrder(trade.ClientOrderId, trade.Time, out var order);
        order.Update(trade);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }

        // Status is read after Update, so it reflects this trade. A partial fill followed by a
        // final fill raises the event twice.
        if (order.Status == OrderStatus.Filled || order.Status == OrderStatus.PartiallyFilled)
        {
            OnOrderFilled?.Invoke(this, order.Symbol);
        }
    }

    /// <summary>
    /// Cancel, replace and their follow-up messages are keyed by OriginalClientOrderId, so they
    /// update the order they refer to rather than creating a record under a new id.
    /// </summary>
    internal void ProcessNewCancelOrder(CancelEquityOrder newOrderCancel)
    {
        var exists = GetOrCreateOrder(newOrderCancel.OriginalClientOrderId, newOrderCancel.Time, out var order);
        order.Update(newOrderCancel);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessReplace(EquityReplaceOrder replaceOrder)
    {
        var exists = GetOrCreateOrder(replaceOrder.OriginalClientOrderId, replaceOrder.Time, out var order);
        order.Update(replaceOrder);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessRejectCancel(EquityCancelReject rejectCancel)
    {
        var exists = GetOrCreateOrder(rejectCancel.OriginalClientOrderId, rejectCancel.Time, out var order);
        order.Update(rejectCancel);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessReplaceReject(EquityReplaceReject replaceReject)
    {
        var exists = GetOrCreateOrder(replaceReject.OriginalClientOrderId, replaceReject.Time, out var order);
        order.Update(replaceReject);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessCancelling(EquityCancelling cancelling)
    {
        // A blank or whitespace-only original id would otherwise create an order record under that
        // id, so the message is dropped instead.
        if (string.IsNullOrWhiteSpace(cancelling.OriginalClientOrderId)) return;

        var exists = GetOrCreateOrder(cancelling.OriginalClientOrderId, cancelling.Time, out var order);
        order.Update(cancelling);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessReplacement(EquityReplacement replacement)
    {
        // Same guard as ProcessCancelling: replacements with no usable original id are ignored.
        if (string.IsNullOrWhiteSpace(replacement.OriginalClientOrderId)) return;

        var exists = GetOrCreateOrder(replacement.OriginalClientOrderId, replacement.Time, out var order);
        order.Update(replacement);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessCancelled(EquityCanceled canceled)
    {
        var exists = GetOrCreateOrder(canceled.OriginalClientOrderId, canceled.Time, out var order);
        order.Update(canceled);

        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }

    internal void ProcessReplaced(EquityReplaced replaced)
    {
        var exists = GetOrCreateOrder(replaced.OriginalClientOrderId, replaced.Time, out var order);
        order.Update(replaced);
        if (!exists)
        {
            records.AddOrUpdate(order);
        }
    }
    #endregion
    #region Public Override Methods
    /// <summary>
    /// Rebuilds order state from a history snapshot. New records go through the supplied updater
    /// instead of records, so they land in the batch the updater belongs to. Messages are applied
    /// one type at a time in the order of the loops below, not by Time. For example, all of an
    /// order's trades are applied before any of its rejects, whatever their timestamps.
    /// </summary>
    protected override
        void
            ProcessOrdersHistory(
                ISourceUpdater<EquityOrderRecordModel, long> orderRecordsUpdate,
                EquityExecutionHistory executionHistory)
    {

        // Orders come first, so later loops usually find the record they refer to instead of
        // creating a bare one.
        foreach (var newOrder in executionHistory.Orders)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(newOrder.ClientOrderId, newOrder.Time, out var order);
            order.Update(newOrder);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        foreach (var orderError in executionHistory.OrderErrors)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(orderError.ClientOrderId, orderError.Time, out var order);
            order.Update(orderError);

            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        foreach (var sending in executionHistory.Sendings)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(sending.ClientOrderId, sending.Time, out var order);
            order.Update(sending);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        foreach (var pending in executionHistory.Pendings)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(pending.ClientOrderId, pending.Time, out var order);
            order.Update(pending);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        // As in ProcessTrade, each qualifying trade in the history raises OnOrderFilled during
        // replay.
        foreach (var trade in executionHistory.Trades)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(trade.ClientOrderId, trade.Time, out var order);
            order.Update(trade);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }

            if (order.Status == OrderStatus.Filled || order.Status == OrderStatus.PartiallyFilled)
            {
                OnOrderFilled?.Invoke(this, order.Symbol);
            }
        }

        foreach (var reject in executionHistory.Rejects)
        {
            // Get the existing order
            var exists = GetOrCreateOrder(reject.ClientOrderId, reject.Time, out var order);
            order.Update(reject);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        // These filters use IsNullOrEmpty, so an id of only spaces still passes here, unlike the
        // whitespace checks in the live methods.
        foreach (var newOrderCancel in executionHistory.CancelOrders.Where(x => !string.IsNullOrEmpty(x.OriginalClientOrderId)))
        {
            var exists = GetOrCreateOrder(newOrderCancel.OriginalClientOrderId, newOrderCancel.Time, out var order);
            order.Update(newOrderCancel);

            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        foreach (var rejectCancel in executionHistory.CancelRejects.Where(x => !string.IsNullOrEmpty(x.OriginalClientOrderId)))
        {
            var exists = GetOrCreateOrder(rejectCancel.OriginalClientOrderId, rejectCancel.Time, out var order);
            order.Update(rejectCancel);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }

        foreach (var cancelling in executionHistory.Cancellings.Where(x => !string.IsNullOrEmpty(x.OriginalClientOrderId)))
        {
            var exists = GetOrCreateOrder(cancelling.OriginalClientOrderId, cancelling.Time, out var order);
            order.Update(cancelling);
            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }


        foreach (var canceled in executionHistory.Canceleds.Where(x => !string.IsNullOrEmpty(x.OriginalClientOrderId)))
        {
            var exists = GetOrCreateOrder(canceled.OriginalClientOrderId, canceled.Time, out var order);
            order.Update(canceled);

            if (!exists)
            {
                orderRecordsUpdate.AddOrUpdate(order);
            }
        }
    }
    #endregion
}
