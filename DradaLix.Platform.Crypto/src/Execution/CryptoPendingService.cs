/*
 * Keeps the shared set of open crypto orders in step with incoming pending updates and with bulk
 * history loads. A record is added while its pending share count is non-zero, updated in place on
 * later reports, and removed once the count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DynamicData;
using MoreLinq;

namespace DradaLix.Platform.Crypto.Execution
{
    [Export(typeof(CryptoPendingService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoPendingService : PendingService<CryptoPendingOrderRecord, CryptoPending>
    {
        /// <summary>
        /// Share counts below this size are treated as zero, so 0.0000000005 shares counts as no
        /// shares left.
        /// </summary>
        private const decimal Tolerance = 0.000000001m;

        #region Methods

        /// <inheritdoc/>
        public override void ProcessPending(CryptoPending pending)
        {
            // The match is by TicketNo alone, and the first matching record is the one changed.
            CryptoPendingOrderRecord pendingRecord = records.Items.FirstOrDefault(pendingModel => pendingModel.TicketNo == pending.TicketNo);

            // An update for an unknown ticket adds it as a new order, unless it already reports
            // no shares left.
            if (pendingRecord == null)
            {
                if (Math.Abs(pending.PendShares) >= Tolerance)
                    records.AddOrUpdate(CryptoPendingOrderRecord.Create(pending));
            }
            else
            {
                // A known ticket whose count falls under Tolerance is finished and drops out of
                // the set.
                if (Math.Abs(pending.PendShares) < Tolerance)
                    records.Remove(pendingRecord);
                else
                    pendingRecord.Update(pending);
            }
        }

        /// <inheritdoc />
        protected override void ProcessPendingOrdersHistory(ISourceUpdater<CryptoPendingOrderRecord, long> pendingOrdersUpdater, List<CryptoPending> pendingOrders)
        {
            var uniquePendingOrders = new List<CryptoPending>();

            // Grouping by account and ticket collapses many reports into one; the report with the
            // latest ServerTime wins.
            pendingOrders
                .GroupBy(pending => new { pending.AccountName, pending.TicketNo })
                .ForEach(group =>
                {
                    // OrderBy is a stable sort, so with equal ServerTime values the report that
                    // came later in the input is kept.
                    var lastOrder = group.OrderBy(pending => pending.ServerTime).Last();
                    // This history check compares exactly with zero rather than using Tolerance.
                    if (lastOrder.PendShares != 0.000m)
                    {
                        uniquePendingOrders.Add(lastOrder);
                    }                        
                });

            pendingOrdersUpdater.AddOrUpdate(uniquePendingOrders.Select(CryptoPendingOrderRecord.Create));
        }

        #endregion
    }
}
