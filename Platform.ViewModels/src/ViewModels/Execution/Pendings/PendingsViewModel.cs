/*
 * Shows the equity working orders in a grid and acts on the selected one. The constructor wraps
 * each record of the pending service's cache in a proxy and binds the stream to Pendings, and
 * DisposeMany disposes a proxy once its record leaves the cache. The view sets SelectedPending,
 * and both actions read it and do nothing while it is null.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Models.Proxy;

using Platform.Shared.Managers;
using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    [Export(typeof(IPendingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PendingsViewModel : GridViewModelBase<GridViewSettingsModel>, IPendingsViewModel
    {
        [ImportingConstructor]
        public PendingsViewModel(EquityPendingService pendingService, EquityOrderExecutionService orderExecutionService)
        {
            OrderExecutionService = orderExecutionService;

            Pendings = BindRecords(pendingService.Records.Connect()
                                                 .Transform(pending => new PendingOrderRecordProxy(pending))
                                                 .DisposeMany());
        }

        private EquityOrderExecutionService OrderExecutionService { get; }

        public ReadOnlyObservableCollection<PendingOrderRecordProxy> Pendings { get; }

        [Reactive]
        public PendingOrderRecordProxy SelectedPending { get; set; }

        public void CancelPendingOrder()
        {
            if (SelectedPending == null)
            {
                return;
            }

            // The cancel message carries the record the proxy wraps, not the proxy itself.
            OrderExecutionService.SendCancelPendingOrderMessage(SelectedPending.OriginalPendingOrder);
        }

        public void ShowFastReplace()
        {
            if (SelectedPending == null)
            {
                return;
            }

            // The fast replace view is resolved from the shared composition container on each
            // call, and its view model is shown with the selected underlying record.
            var view = CompositionContainerManager.Instance.GetExportedValue<IViewFor<IFastReplaceViewModel>>();
            view.ViewModel.Show(SelectedPending.OriginalPendingOrder);
        }
    }
}
