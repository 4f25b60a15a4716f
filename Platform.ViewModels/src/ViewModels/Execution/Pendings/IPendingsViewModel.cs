using System.Collections.ObjectModel;

using DradaLix.Platform.Equity.Models.Proxy;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    /// <summary>
    /// The equity pendings blotter: the working orders, one of which can be cancelled.
    /// </summary>
    public interface IPendingsViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<PendingOrderRecordProxy> Pendings { get; }

        PendingOrderRecordProxy SelectedPending { get; set; }

        /// <summary>
        /// Cancels the selected working order.
        /// </summary>
        void CancelPendingOrder();

        /// <summary>
        /// Opens the fast replace pop-up over the selected working order.
        /// </summary>
        void ShowFastReplace();
    }
}
