using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The order blotter of one market: one record per order, built from live messages and from
    /// the execution history. Every message about an order merges into the record that already
    /// holds its client order id or ticket, so an order never shows twice.
    /// </summary>
    public abstract class OrdersService<TOrderRecord, TExecutionHistory>
        where TOrderRecord : OrderRecordModel
    {
        #region Fields

        /// <summary>
        /// Keyed by the client order id and ticket the record had when it was added.
        /// </summary>
        protected readonly SourceCache<TOrderRecord, long> records =
            new SourceCache<TOrderRecord, long>(order => (order.ClientOrderId + order.TicketNo).GetHashCode());

        /// <summary>
        /// The updater of the history load in progress, so lookups also find the records the load
        /// has made so far.
        /// </summary>
        private ISourceUpdater<TOrderRecord, long> _historyUpdater;

        #endregion

        #region Properties

        public IObservableCache<TOrderRecord, long> Records => records;

        #endregion

        #region Methods

        /// <summary>
        /// Replaces every record with those built from the history, in one change.
        /// </summary>
        public void ProcessHistory(TExecutionHistory executionHistory)
        {
            records.Edit(updater =>
            {
                updater.Clear();
                ProcessHistoryWith(updater, executionHistory);
            });
        }

        /// <summary>
        /// Merges the history of newly linked accounts into the records already held.
        /// </summary>
        public void ProcessNewLinkedAccountsHistory(TExecutionHistory executionHistory)
        {
            records.Edit(updater => ProcessHistoryWith(updater, executionHistory));
        }

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            records.Remove(records.Items.Where(order => accountNames.Contains(order.AccountName)).ToList());
        }

        protected abstract void ProcessOrdersHistory(ISourceUpdater<TOrderRecord, long> orderRecordsUpdate, TExecutionHistory executionHistory);

        /// <summary>
        /// Finds the record whose client order id is clientOrderId; when there is none, makes one
        /// (not yet added: the caller adds it once it holds the message's data).
        /// </summary>
        /// <returns>True when the record already existed.</returns>
        protected bool GetOrCreateOrder(string clientOrderId, DateTime time, out TOrderRecord order)
        {
            order = CurrentItems.FirstOrDefault(record => string.Equals(record.ClientOrderId, clientOrderId));
            if (order != null)
            {
                return true;
            }

            order = (TOrderRecord)Activator.CreateInstance(typeof(TOrderRecord), clientOrderId, time);
            return false;
        }

        /// <summary>
        /// Finds the record whose ticket is ticketNo; when there is none, makes one (not yet
        /// added).
        /// </summary>
        /// <returns>True when the record already existed.</returns>
        protected bool GetOrCreateOrder(long ticketNo, DateTime time, out TOrderRecord order)
        {
            order = CurrentItems.FirstOrDefault(record => record.TicketNo == ticketNo);
            if (order != null)
            {
                return true;
            }

            order = (TOrderRecord)Activator.CreateInstance(typeof(TOrderRecord), ticketNo, time);
            return false;
        }

        private IEnumerable<TOrderRecord> CurrentItems => _historyUpdater?.Items ?? records.Items;

        private void ProcessHistoryWith(ISourceUpdater<TOrderRecord, long> updater, TExecutionHistory executionHistory)
        {
            _historyUpdater = updater;
            try
            {
                ProcessOrdersHistory(updater, executionHistory);
            }
            finally
            {
                _historyUpdater = null;
            }
        }

        #endregion
    }
}
