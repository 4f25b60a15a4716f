/*
 * Base for a market's position service: subclasses turn history, live updates and new linked
 * accounts into records, all held in one SourceCache. Records is a read-only observable view for
 * subscribers, while subclasses change the protected cache.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DynamicData.Kernel;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The live positions of one market: one record per account and symbol.
    /// </summary>
    public abstract class PositionService<TRecord, TPosition>
        where TRecord : PositionRecordModel
    {
        #region Fields

        /// <summary>
        /// The key is built from AccountName and Symbol, so adding a record whose pair is already
        /// present replaces the old record rather than adding a second one.
        /// </summary>
        protected readonly SourceCache<TRecord, string> records =
            new SourceCache<TRecord, string>(position => RecordKey.Of(position.AccountName, position.Symbol));

        #endregion

        #region Properties

        public IObservableCache<TRecord, string> Records => records;

        #endregion

        #region Methods

        public abstract void ProcessHistory(List<TPosition> positionHistory);

        public abstract void ProcessPosition(TPosition position);

        public abstract void ProcessNewLinkedAccountsHistory(List<TPosition> positionHistory);

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            // ToList snapshots the matches before Remove, so the cache isn't changed while being
            // enumerated; for example, names ["A"] remove A/X and A/Y but keep B/X.
            records.Remove(records.Items.Where(position => accountNames.Contains(position.AccountName)).ToList());
        }

        /// <summary>
        /// The position of this account in this symbol, or null.
        /// </summary>
        protected TRecord GetPositionRecordModel(string accountName, string symbol)
        {
            // TRecord is a class, so ValueOrDefault returns null when no record has this account
            // and symbol.
            return records.Lookup(RecordKey.Of(accountName, symbol)).ValueOrDefault();
        }

        #endregion
    }
}
