using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DynamicData.Kernel;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// The exposure rows of one market: one per account and symbol. Grouping Records by symbol
    /// gives the rows of one symbol across accounts.
    /// </summary>
    public abstract class ExposureService<TRecord, TPosition>
        where TRecord : ExposureRecordModel
    {
        #region Fields

        protected readonly SourceCache<TRecord, string> records =
            new SourceCache<TRecord, string>(exposure => RecordKey.Of(exposure.AccountName, exposure.Symbol));

        #endregion

        #region Properties

        public IObservableCache<TRecord, string> Records => records;

        #endregion

        #region Methods

        public abstract void ProcessHistory(List<TPosition> positionHistory);

        public abstract void ProcessNewLinkedAccountsHistory(List<TPosition> positionHistory);

        public abstract void ProcessExposure(TPosition position);

        public void ProcessRemovedLinkedAccountsRecords(List<string> accountNames)
        {
            records.Remove(records.Items.Where(exposure => accountNames.Contains(exposure.AccountName)).ToList());
        }

        /// <summary>
        /// The row of this account and symbol, or null.
        /// </summary>
        protected TRecord GetExposureRecordModel(string accountName, string symbol)
        {
            return records.Lookup(RecordKey.Of(accountName, symbol)).ValueOrDefault();
        }

        #endregion
    }
}
