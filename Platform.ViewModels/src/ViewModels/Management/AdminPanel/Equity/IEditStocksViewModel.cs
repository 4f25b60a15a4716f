using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// The editor of one of an equity account's symbol lists (allowed, restricted, short allowed,
    /// short restricted stocks).
    /// </summary>
    public interface IEditStocksViewModel
    {
        event EventHandler<List<string>> OnApply;

        event Action OnClose;

        /// <summary>
        /// Adds the typed symbol to the list.
        /// </summary>
        ReactiveCommand<Unit, Unit> AddCommand { get; }

        void SetStocksList(ObservableCollection<string> stocks);
    }
}
