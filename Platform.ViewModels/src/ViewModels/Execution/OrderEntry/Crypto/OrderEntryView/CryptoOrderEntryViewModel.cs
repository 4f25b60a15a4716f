/*
 * Exports the plain crypto order entry ticket, which adds nothing to CryptoTicketViewModelBase
 * beyond its export.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Market;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryView
{
    [Export(typeof(ICryptoOrderEntryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderEntryViewModel : CryptoTicketViewModelBase, ICryptoOrderEntryViewModel
    {
        /// <summary>
        /// Each ticket gets its own market manager reference and order execution component through
        /// MEF.
        /// </summary>
        [ImportingConstructor]
        public CryptoOrderEntryViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
            : base(marketStockManager, orderExecutionComponent)
        {
        }
    }
}
