/*
 * Shows the crypto pending orders of CryptoPendingService as a grid of
 * CryptoPendingOrderRecordProxy rows and acts on the selected one. CancelPendingOrder sends a
 * cancel for it through CryptoOrderExecutionService, and ShowFastReplace opens the fast replace
 * pop-up over it. Both do nothing while no row is selected.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Models.Proxy;

using Platform.Shared.Managers;
using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    [Export(typeof(ICryptoPendingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoPendingsViewModel : GridViewModelBase<GridViewSettingsModel>, ICryptoPendingsViewModel
    {
        [ImportingConstructor]
        public CryptoPendingsViewModel(CryptoPendingService pendingService, CryptoOrderExecutionService orderExecutionService)
        {
            OrderExecutionService = orderExecutionService;

            // Each pending order gets its own proxy; DisposeMany disposes a proxy when its order
            // leaves the list.
            Pendings = BindRecords(pendingService.Records.Connect()
                                                 .Transform(pending => new CryptoPendingOrderRecordProxy(pending))
                                                 .DisposeMany());
        }

        private CryptoOrderExecutionService OrderExecutionService { get; }

        public ReadOnlyObservableCollection<CryptoPendingOrderRecordProxy> Pendings { get; }

        [Reactive]
        public CryptoPendingOrderRecordProxy SelectedPending { get; set; }

        public void CancelPendingOrder()
        {
            // With no selection there is nothing to cancel, and nothing is sent.
            if (SelectedPending == null)
            {
                return;
            }

            // The cancel carries the underlying order record, not the grid proxy.
            OrderExecutionService.SendCancelPendingOrderMessage(SelectedPending.OriginalPendingOrder);
        }

        public void ShowFastReplace()
        {
            if (SelectedPending == null)
            {
                return;
            }

            // The pop-up's view comes from the shared composition container, and the underlying
            // order is handed to its view model's Show, which opens it.
            var view = CompositionContainerManager.Instance.GetExportedValue<IViewFor<IFastCryptoReplaceViewModel>>();
            view.ViewModel.Show(SelectedPending.OriginalPendingOrder);
        }
    }
}
