/*
 * Base for a market's per-symbol risk service: subclasses build rows from position history,
 * linked-account history and live positions into a SourceCache. Subscribers read the rows through
 * the read-only Records view.
 */
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DynamicData.Kernel;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The risk rows of one market: one per account and symbol.
    /// </summary>
    public abstract class RiskPerSymbolService<TRecord, TPosition>
        where TRecord : RiskPerSymbolRecordModel
    {
        #region Fields

        /// <summary>
        /// Keyed by AccountName and Symbol, so a second row for the same pair replaces the first.
        /// </summary>
        protected readonly SourceCache<TRecord, string> records =
            new SourceCache<TRecord, string>(risk => RecordKey.Of(risk.AccountName, risk.Symbol));

        #endregion

        #region Properties

        public IObservableCache<TRecord, string> Records => records;

        #endregion

        #region Methods

        public abstract void ProcessHistory(List<TPosition> positionHistory);

        public abstract void ProcessNewLinkedAccountsHistory(List<TPosition> positionHistory);

        public abstract void ProcessRiskPerSymbol(TPosition position);

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            // The Where result is materialised before Remove so the cache isn't mutated during
            // enumeration; rows for accounts not listed stay.
            records.Remove(records.Items.Where(risk => accountNames.Contains(risk.AccountName)).ToList());
        }

        /// <summary>
        /// The row of this account and symbol, or null.
        /// </summary>
        protected TRecord GetRiskPerSymbolRecordModel(string accountName, string symbol)
        {
            // Lookup yields an Optional; ValueOrDefault turns a miss into null because TRecord is
            // a class.
            return records.Lookup(RecordKey.Of(accountName, symbol)).ValueOrDefault();
        }

        #endregion
    }
}
