/*
 * Merges the equity and crypto order services into one grid of UnifiedOrderRecordProxy rows, which
 * is narrowed by symbol and disposes proxies as they leave.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Unified.Models.Proxy;

using Platform.ViewModels.ViewModels.Execution.Unified;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    [Export(typeof(IUnifiedOrdersViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UnifiedOrdersViewModel : UnifiedGridViewModelBase, IUnifiedOrdersViewModel
    {
        [ImportingConstructor]
        public UnifiedOrdersViewModel(EquityOrdersService equityOrdersService, CryptoOrdersService cryptoOrdersService)
        {
            // RemoveKey turns each keyed cache into a plain list change set, so the two markets'
            // orders can be joined into one list.
            var equityOrders = equityOrdersService.Records.Connect().Transform(order => new UnifiedOrderRecordProxy(order)).RemoveKey();
            var cryptoOrders = cryptoOrdersService.Records.Connect().Transform(order => new UnifiedOrderRecordProxy(order)).RemoveKey();

            // Or keeps an item that either source holds; the symbol filter runs on the joined
            // list, and DisposeMany disposes each proxy it removes.
            Records = BindRecords(FilterBySymbol(equityOrders.Or(cryptoOrders), order => order.Symbol).DisposeMany());
        }

        public ReadOnlyObservableCollection<UnifiedOrderRecordProxy> Records { get; }
    }
}
