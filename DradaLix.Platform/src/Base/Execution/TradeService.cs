/*
 * Base for a market's trade service: subclasses add history, live trades and new linked accounts'
 * history to a SourceList, which keeps arrival order and, having no key, allows duplicates.
 * Records is the read-only observable view.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The trades of one market, in the order they arrived.
    /// </summary>
    public abstract class TradeService<TRecord, TTrade>
        where TRecord : TradeRecordModel
    {
        #region Fields

        protected readonly SourceList<TRecord> records = new SourceList<TRecord>();

        #endregion

        #region Properties

        public IObservableList<TRecord> Records => records;

        #endregion

        #region Methods

        public abstract void ProcessHistory(List<TTrade> tradeHistory);

        public abstract void ProcessTrade(TTrade trade);

        public abstract void ProcessNewLinkedAccountsHistory(List<TTrade> tradeHistory);

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            // Edit batches all removals into one change set; ToList snapshots the matches first
            // because RemoveMany changes the list that Where is reading. Matching uses Account.
            records.Edit(innerList => innerList.RemoveMany(innerList.Where(trade => accountNames.Contains(trade.Account)).ToList()));
        }

        #endregion
    }
}
