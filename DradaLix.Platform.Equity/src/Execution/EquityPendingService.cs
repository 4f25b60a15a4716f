/*
 * Keeps a cache of pending equity orders keyed by ticket number, updated from live pending
 * messages and seeded from history. A pending record lives while its PendShares is non-zero. A
 * message with zero pending shares removes it. A replacing message first removes the record of the
 * order it replaced. Market-reveal messages also raise Handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using MoreLinq;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Execution;

[Export(typeof(EquityPendingService))]
[PartCreationPolicy(CreationPolicy.Shared)]
public sealed class EquityPendingService : PendingService<EquityPendingOrderRecord, EquityPending>
{
    #region Public Events
    public event EventHandler<Level2RecordModel>? OnPending;
    #endregion
    public event EventHandler? Handle;
    #region Public Override Methods
    public override void ProcessPending(EquityPending pending)
    {
        // For a replaced order, the record whose TicketNo, as a string, equals OrigClientOrderId
        // is removed before the new ticket is processed.
        if(pending.IsReplaced)
        {
            var toRemove = records.Items.FirstOrDefault(pendingModel => pendingModel.TicketNo.ToString() == pending.OrigClientOrderId);
            Console.WriteLine(toRemove);
            Console.WriteLine(records.Items);
            if (toRemove != null) records.Remove(toRemove);
            Console.WriteLine(records.Items);
        }
        // The live lookup matches on TicketNo alone, while the history path below also groups by
        // AccountName.
        var pendingOrder = records.Items.FirstOrDefault(pendingModel => pendingModel.TicketNo == pending.TicketNo);

        if (pendingOrder == null)
        {
            // A zero-share message for an unknown ticket adds nothing.
            if (pending.PendShares != 0) records.AddOrUpdate(EquityPendingOrderRecord.Create(pending));
        }
        else
        {
            if(pending.PendShares == 0) records.Remove(pendingOrder);
            else pendingOrder.Update(pending);
        }
        // Handle is raised for every MarketReveal message, after the cache change, whether or not
        // a record was added or removed.
        if (pending.OrderType == EquityOrderType.MarketReveal)
        {
            if(Handle != null)
            {
                Handle.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Keeps only the latest message per account and ticket, by ServerTime. For example, three
    /// messages for one ticket at times 1, 2 and 3, where the time-3 message has PendShares 0, add
    /// no record at all.
    /// </summary>
    protected override void ProcessPendingOrdersHistory(ISourceUpdater<EquityPendingOrderRecord, long> pendingOrdersUpdater, List<EquityPending> pendingOrders)
    {
        var uniquePendingOrders = new List<EquityPending>();

        pendingOrders.GroupBy(pending => new { pending.AccountName, pending.TicketNo }).ForEach(group =>
        {
            var pending = group.OrderBy(pending => pending.ServerTime).Last();
            if (pending.PendShares != 0) uniquePendingOrders.Add(pending);
        });
        pendingOrdersUpdater.AddOrUpdate(uniquePendingOrders.Select(EquityPendingOrderRecord.Create));
    }
    #endregion
}
