/*
 * Keeps one side of a level-2 book in a keyed cache and ranks its price levels. Incoming records
 * are applied in one batch. A record with zero shares removes its entry, a non-user record
 * replaces the existing non-user entry with the same Mmid, and anything else is added or updated
 * by key. SetLevelIndexes gives each record the rank of its price among the distinct prices,
 * ordered descending or ascending by the constructor flag.
 */
using System.Collections.Generic;
using System.Linq;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Utility;

namespace DradaLix.Platform.Equity.Utility
{
    sealed class EquityOrderBookData : OrderBookData<Level2RecordModel>
    {
        private readonly bool _isDescending;

        public EquityOrderBookData(bool isDescending) 
        {
            _isDescending = isDescending;
        }

        /// <summary>
        /// Keys come from the record's own GetHashCode, so a removal or update only hits an entry
        /// whose hash matches the incoming record's.
        /// </summary>
        protected override int GetKeySelector(Level2RecordModel data) => data.GetHashCode();

        protected override void ProcessUpdates(IEnumerable<Level2RecordModel> newRecords)
        {
            base.ProcessUpdates(updater => 
            {
                foreach (var level2RecordModel in newRecords)
                {
                    // A zero-share record is a deletion: it removes the entry under its key and is
                    // not added.
                    if (level2RecordModel.Shares == 0)
                    {
                        updater.Remove(level2RecordModel);
                        continue;
                    }

                    // The match requires the same IsCreatedByUser flag, so user-created entries
                    // and market entries for one Mmid never replace each other.
                    var byMmid = updater.Items.FirstOrDefault(x => x.Mmid.Equals(level2RecordModel.Mmid) && x.IsCreatedByUser == level2RecordModel.IsCreatedByUser);

                    // Removing the found entry first keeps a single non-user entry per Mmid even
                    // when the new record's key differs from the old one's. User-created records
                    // are only added or updated, so several can share an Mmid.
                    if (byMmid != null && !byMmid.IsCreatedByUser)
                    {
                        updater.Remove(byMmid);
                        updater.AddOrUpdate(level2RecordModel);
                    }
                    else 
                        updater.AddOrUpdate(level2RecordModel);
                }
            });

        }

        /// <summary>
        /// Ranks are rebuilt from every record in the cache (the one snapshot passed in), so all
        /// levels stay consistent after each change.
        /// </summary>
        protected override void SetLevelIndexes(IList<Level2RecordModel> records)
        {
            var indexes = GetIndexes(records, _isDescending);
            foreach (var level2RecordModel in records)
            {
                // The lookup always hits, because the dictionary was built from the same records'
                // prices.
                var levelIndex = indexes[level2RecordModel.Price];
                level2RecordModel.LevelIndex = levelIndex;
            }
        }

        private Dictionary<double, int> GetIndexes(IList<Level2RecordModel> items, bool isDescending)
        {
            // Distinct is needed because ToDictionary throws on a duplicate price. For descending
            // prices 10.02, 10.01, 10.01, 10.00, the ranks are 0, 1, 1, 2.
            return isDescending
                ? items.Select(recordModel => recordModel.Price).Distinct().OrderByDescending(price => price)
                    .Select((price, i) => new { price, i })
                    .ToDictionary(arg1 => arg1.price, arg2 => arg2.i)
                : items.Select(recordModel => recordModel.Price).Distinct().OrderBy(price => price)
                    .Select((price, i) => new { price, i })
                    .ToDictionary(arg1 => arg1.price, arg2 => arg2.i);
        }

    }
}
