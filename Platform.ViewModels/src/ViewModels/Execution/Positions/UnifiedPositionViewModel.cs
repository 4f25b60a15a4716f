/*
 * Merges the equity and crypto positions into one grid. Each market's records are wrapped in
 * unified proxies, and RemoveKey turns the keyed streams into list streams so that Or can merge
 * them. The base's symbol filter then works on each proxy's Symbol, and DisposeMany disposes a
 * proxy once it leaves the bound list. FocusToSymbol from the interface is supplied by the base
 * class.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Unified.Models.Proxy;

using Platform.ViewModels.ViewModels.Execution.Unified;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    [Export(typeof(IUnifiedPositionViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UnifiedPositionViewModel : UnifiedGridViewModelBase, IUnifiedPositionViewModel
    {
        [ImportingConstructor]
        public UnifiedPositionViewModel(EquityPositionService equityPositionService, CryptoPositionService cryptoPositionService)
        {
            var equityPositions = equityPositionService.Records.Connect().Transform(position => new UnifiedPositionRecordProxy(position)).RemoveKey();
            var cryptoPositions = cryptoPositionService.Records.Connect().Transform(position => new UnifiedPositionRecordProxy(position)).RemoveKey();

            Positions = BindRecords(FilterBySymbol(equityPositions.Or(cryptoPositions), position => position.Symbol).DisposeMany());
        }

        public ReadOnlyObservableCollection<UnifiedPositionRecordProxy> Positions { get; }
    }
}
