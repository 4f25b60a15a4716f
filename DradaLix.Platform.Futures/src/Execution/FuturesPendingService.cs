/*
 * Keeps the shared list of open pending futures orders in step with incoming pending messages,
 * matched by ticket number. A live message adds a record, updates the matching one, or removes it
 * once its pending share count is effectively zero. Loading history first reduces repeated
 * messages for each account and ticket to the newest one by server time, then adds those still
 * pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;
using MoreLinq;

namespace DradaLix.Platform.Futures.Execution {
    [Export(typeof(FuturesPendingService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesPendingService : PendingService<FuturesPendingOrderRecord, FuturesPending> {
        /// <summary>
        /// Pending counts whose magnitude is below 1e-9 count as zero. For example, 0.0000000005
        /// removes the record, and for an unknown ticket it adds nothing.
        /// </summary>
        private static readonly decimal Tolerance = 0.000000001m;
        public override void ProcessPending(FuturesPending pending) {
            FuturesPendingOrderRecord pendingModel = records.Items.FirstOrDefault(pendingModel => pendingModel.TicketNo == pending.TicketNo);
            if (pendingModel == null) {
                if (Math.Abs(pending.PendShares) >= Tolerance) {
                    FuturesPendingOrderRecord record = FuturesPendingOrderRecord.Create(pending);
                    records.AddOrUpdate(record);
                }
            }
            else if (Math.Abs(pending.PendShares) < Tolerance) {
                records.Remove(pendingModel);
            }
            else {
                pendingModel.Update(pending);
            }
        }

        protected override void ProcessPendingOrdersHistory(ISourceUpdater<FuturesPendingOrderRecord, long> pendingOrdersUpdater, List<FuturesPending> pendingOrders) {
            List<FuturesPending> uniquePendingOrders = new List<FuturesPending>();
            pendingOrders.GroupBy(pending => new { pending.AccountName, pending.TicketNo })
            .ForEach(group => {
                // The sort is stable, so the newest ServerTime wins, and among equal times the
                // message that came later in the input wins.
                FuturesPending pending = group.OrderBy(pending => pending.ServerTime).Last();
                // History uses an exact zero test, so a tiny nonzero remainder is still added
                // here.
                if (pending.PendShares != 0) {
                    uniquePendingOrders.Add(pending);
                }
            });
            pendingOrdersUpdater.AddOrUpdate(uniquePendingOrders.Select(FuturesPendingOrderRecord.Create));
        }
    }
}
