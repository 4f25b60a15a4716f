/*
 * Merges the equity and crypto trades into one grid of unified proxies filtered by symbol.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Unified.Models.Proxy;

using Platform.ViewModels.ViewModels.Execution.Unified;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    [Export(typeof(IUnifiedTradesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UnifiedTradesViewModel : UnifiedGridViewModelBase, IUnifiedTradesViewModel
    {
        [ImportingConstructor]
        public UnifiedTradesViewModel(EquityTradeService equityTradeService, CryptoTradeService cryptoTradeService)
        {
            // These streams stay keyed, so Or joins them as keyed caches, and a key present in
            // both markets counts as one item.
            var equityTrades = equityTradeService.Records.Connect().Transform(trade => new UnifiedTradesRecordProxy(trade));
            var cryptoTrades = cryptoTradeService.Records.Connect().Transform(trade => new UnifiedTradesRecordProxy(trade));

            // The base filter is given each proxy's Symbol to filter on.
            Records = BindRecords(FilterBySymbol(equityTrades.Or(cryptoTrades), trade => trade.Symbol));
        }

        public ReadOnlyObservableCollection<UnifiedTradesRecordProxy> Records { get; }
    }
}
