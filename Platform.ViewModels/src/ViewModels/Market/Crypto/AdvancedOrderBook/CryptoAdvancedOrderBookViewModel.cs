/*
 * Exports the crypto order book view model under the advanced order book interface, with a
 * separate instance per import. It adds no behavior of its own and passes the market stock manager
 * and the order execution component straight to the base, so everything the widget shows and does
 * comes from that base class.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Market;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

namespace Platform.ViewModels.ViewModels.Market.Crypto.AdvancedOrderBook
{
    /// <summary>
    /// The advanced crypto order book widget: the crypto order book of its symbol.
    /// </summary>
    [Export(typeof(ICryptoAdvancedOrderBookViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoAdvancedOrderBookViewModel : CryptoOrderBookViewModel, ICryptoAdvancedOrderBookViewModel
    {
        [ImportingConstructor]
        public CryptoAdvancedOrderBookViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
            : base(marketStockManager, orderExecutionComponent)
        {
        }
    }
}
