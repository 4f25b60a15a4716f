/*
 * The regular time-and-sales widget. The base class subscribes the stock and calls GetRecords to
 * learn which list of the processor's time-and-sale cache to show; this class chooses TnSRecords.
 */
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;

using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default
{
    /// <summary>
    /// The time and sales widget: the symbol's regular tape.
    /// </summary>
    [Export(typeof(ITimeAndSaleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TimeAndSaleViewModel : TimeAndSaleViewModelBase, ITimeAndSaleViewModel
    {
        [ImportingConstructor]
        public TimeAndSaleViewModel(EquityMarketStockManager marketStockManager)
            : base(marketStockManager)
        {
        }

        /// <summary>
        /// Called with the current stock's processor. It returns the cache's observable list
        /// itself, not a snapshot.
        /// </summary>
        protected override IObservableList<EquityTimeAndSaleRecordModel> GetRecords(EquityStockProcessor stockProcessor)
        {
            return stockProcessor.TimeAndSaleCache.TnSRecords;
        }
    }
}
