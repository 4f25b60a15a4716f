/*
 * Declares what a view needs from the unified positions grid: the bound position proxies and a
 * switch for symbol focus, on top of the grid settings contract.
 */
using System.Collections.ObjectModel;

using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    /// <summary>
    /// The positions of both markets.
    /// </summary>
    public interface IUnifiedPositionViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<UnifiedPositionRecordProxy> Positions { get; }

        void FocusToSymbol(bool isFocused);
    }
}
