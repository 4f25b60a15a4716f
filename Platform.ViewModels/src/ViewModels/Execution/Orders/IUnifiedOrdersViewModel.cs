/*
 * Declares the grid of orders from both markets: read-only UnifiedOrderRecordProxy rows plus
 * FocusToSymbol.
 */
using System.Collections.ObjectModel;

using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    /// <summary>
    /// The orders of both markets.
    /// </summary>
    public interface IUnifiedOrdersViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<UnifiedOrderRecordProxy> Records { get; }

        void FocusToSymbol(bool isFocused);
    }
}
