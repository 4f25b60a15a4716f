using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The resting orders of one market, one record per ticket.
    /// </summary>
    public abstract class PendingService<TRecord, TPending>
        where TRecord : PendingOrderRecord
    {
        #region Fields

        protected readonly SourceCache<TRecord, long> records = new SourceCache<TRecord, long>(pending => pending.TicketNo);

        #endregion

        #region Properties

        public IObservableCache<TRecord, long> Records => records;

        #endregion

        #region Methods

        public abstract void ProcessPending(TPending pending);

        /// <summary>
        /// Replaces every record with those built from the history, in one change.
        /// </summary>
        public void ProcessHistory(List<TPending> pendingOrders)
        {
            records.Edit(updater =>
            {
                updater.Clear();
                ProcessPendingOrdersHistory(updater, pendingOrders);
            });
        }

        /// <summary>
        /// Merges the resting orders of newly linked accounts into the records already held.
        /// </summary>
        public void ProcessNewLinkedAccountsHistory(List<TPending> pendingOrders)
        {
            records.Edit(updater => ProcessPendingOrdersHistory(updater, pendingOrders));
        }

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            records.Remove(records.Items.Where(pending => accountNames.Contains(pending.AccountName)).ToList());
        }

        protected abstract void ProcessPendingOrdersHistory(ISourceUpdater<TRecord, long> pendingOrdersUpdater, List<TPending> pendingOrders);

        #endregion
    }
}
