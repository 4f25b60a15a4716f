/*
 * Shows the equity and crypto working orders in one grid filtered by symbol, and cancels the
 * selected one through the service of its own market. Each market's records are wrapped in the
 * same unified proxy type, so both streams carry one item type and can be merged. DisposeMany at
 * the end of the chain disposes each proxy once it leaves the bound list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Unified.Models.Proxy;

using Platform.ViewModels.ViewModels.Execution.Unified;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    [Export(typeof(IUnifiedPendingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UnifiedPendingsViewModel : UnifiedGridViewModelBase, IUnifiedPendingsViewModel
    {
        [ImportingConstructor]
        public UnifiedPendingsViewModel(EquityPendingService equityPendingService, CryptoPendingService cryptoPendingService,
                                        EquityOrderExecutionService equityOrderExecutionService, CryptoOrderExecutionService cryptoOrderExecutionService)
        {
            EquityOrderExecutionService = equityOrderExecutionService;
            CryptoOrderExecutionService = cryptoOrderExecutionService;

            // RemoveKey turns each keyed cache stream into a plain list stream, so Or merges the
            // two markets as lists rather than by key.
            var equityPendings = equityPendingService.Records.Connect().Transform(pending => new UnifiedPendingRecordProxy(pending)).RemoveKey();
            var cryptoPendings = cryptoPendingService.Records.Connect().Transform(pending => new UnifiedPendingRecordProxy(pending)).RemoveKey();

            // The symbol filter is applied once after the merge, so it serves both markets, and it
            // is given each proxy's Symbol to filter on.
            Pendings = BindRecords(FilterBySymbol(equityPendings.Or(cryptoPendings), pending => pending.Symbol).DisposeMany());
        }

        private EquityOrderExecutionService EquityOrderExecutionService { get; }

        private CryptoOrderExecutionService CryptoOrderExecutionService { get; }

        public ReadOnlyObservableCollection<UnifiedPendingRecordProxy> Pendings { get; }

        [Reactive]
        public UnifiedPendingRecordProxy SelectedPending { get; set; }

        /// <summary>
        /// Cancels the selected working order through its market's service.
        /// </summary>
        public void CancelPendingOrder()
        {
            // The runtime type of the wrapped record picks the market service. A null selection
            // matches no case, and so does a record of neither type, so nothing is sent.
            switch (SelectedPending?.OriginalPendingOrder)
            {
                case EquityPendingOrderRecord equityPending:
                    EquityOrderExecutionService.SendCancelPendingOrderMessage(equityPending);
                    break;
                case CryptoPendingOrderRecord cryptoPending:
                    CryptoOrderExecutionService.SendCancelPendingOrderMessage(cryptoPending);
                    break;
            }
        }
    }
}
