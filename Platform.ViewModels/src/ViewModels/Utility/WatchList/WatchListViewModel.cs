/*
 * The watch list keeps one record per symbol in a keyed cache bound for the grid, and mirrors the
 * symbols into Settings.Symbols so a saved layout keeps them. AddSymbols normalizes each symbol
 * and skips any already listed. RemoveRecord drops a symbol from both places. Importing settings
 * clears both and rebuilds them from the saved symbols through AddSymbols.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

using DynamicData;

using Platform.Shared.Models;
using Platform.Shared.Settings.Utility;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.WatchList
{
    /// <summary>
    /// The watch list. Its symbols are kept in the settings, so a saved layout brings them back;
    /// a symbol is listed once.
    /// </summary>
    [Export(typeof(IWatchListViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WatchListViewModel : GridViewModelBase<WatchListSettingsModel>, IWatchListViewModel
    {
        #region Fields

        /// <summary>
        /// Keyed by Symbol, which AddSymbols has already trimmed and upper-cased.
        /// </summary>
        private readonly SourceCache<WatchListRecordModel, string> _records = new SourceCache<WatchListRecordModel, string>(record => record.Symbol);

        #endregion

        #region Constructors

        public WatchListViewModel()
        {
            Records = BindRecords(_records.Connect());
        }

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<WatchListRecordModel> Records { get; }

        #endregion

        #region Methods

        public void AddSymbols(IEnumerable<string> symbols)
        {
            // Blank entries are skipped, and the rest are trimmed and upper-cased, so " abc "
            // becomes "ABC" and "abc" and "ABC" share one record. A repeat within the same call is
            // also skipped, because each symbol is added before the next is checked.
            foreach (var symbol in symbols.Where(symbol => !string.IsNullOrWhiteSpace(symbol)).Select(symbol => symbol.Trim().ToUpperInvariant()))
            {
                if (_records.Lookup(symbol).HasValue)
                {
                    continue;
                }

                _records.AddOrUpdate(new WatchListRecordModel { Symbol = symbol });
                // The settings list gets a symbol only when a record was added, so both keep the
                // same symbols.
                Settings.Symbols.Add(symbol);
            }
        }

        public void RemoveRecord(WatchListRecordModel record)
        {
            // Removes the record by its Symbol key and the same symbol from the settings.
            _records.RemoveKey(record.Symbol);
            Settings.Symbols.Remove(record.Symbol);
        }

        public override void Dispose()
        {
            base.Dispose();

            _records.Dispose();
        }

        /// <summary>
        /// A saved layout brings back the list's symbols.
        /// </summary>
        protected override void OnSettingsImported()
        {
            // The saved symbols are copied because Settings.Symbols is cleared next. Re-adding
            // them through AddSymbols normalizes them and removes duplicates just as user input is
            // handled.
            var symbols = Settings.Symbols.ToList();
            Settings.Symbols.Clear();
            _records.Clear();

            AddSymbols(symbols);
        }

        #endregion
    }
}
