using System.Collections.Generic;
using System.Collections.ObjectModel;

using Platform.Shared.Models;
using Platform.Shared.Settings.Utility;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.WatchList
{
    /// <summary>
    /// The watch list: a list of symbols the user keeps, imported from and exported to .txt.
    /// </summary>
    public interface IWatchListViewModel : IGridViewModel<WatchListSettingsModel>
    {
        ReadOnlyObservableCollection<WatchListRecordModel> Records { get; }

        void AddSymbols(IEnumerable<string> symbols);

        void RemoveRecord(WatchListRecordModel record);
    }
}
