using System.Collections.ObjectModel;

using DradaLix.Platform.Unified.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    /// <summary>
    /// The working orders of both markets, one of which can be cancelled.
    /// </summary>
    public interface IUnifiedPendingsViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<UnifiedPendingRecordProxy> Pendings { get; }

        UnifiedPendingRecordProxy SelectedPending { get; set; }

        void CancelPendingOrder();

        void FocusToSymbol(bool isFocused);
    }
}
