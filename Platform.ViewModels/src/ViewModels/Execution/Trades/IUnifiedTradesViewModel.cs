/*
 * Declares what a view needs from the unified trades grid: the bound trade proxies and a switch
 * for symbol focus, on top of the grid settings contract.
 */
using System.Collections.ObjectModel;

using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    /// <summary>
    /// The executions of both markets.
    /// </summary>
    public interface IUnifiedTradesViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<UnifiedTradesRecordProxy> Records { get; }

        void FocusToSymbol(bool isFocused);
    }
}
