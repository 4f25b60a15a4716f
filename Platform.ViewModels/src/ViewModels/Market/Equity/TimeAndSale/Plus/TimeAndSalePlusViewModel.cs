/*
 * The time-and-sales Plus widget. It shares all subscription handling with
 * TimeAndSaleViewModelBase and differs from the regular widget only in GetRecords, which chooses
 * the cache's TnSPlusRecords list.
 */
using System.ComponentModel.Composition;

using DynamicData;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;

using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Plus
{
    /// <summary>
    /// The time and sales Plus widget: the symbol's Plus tape (quotes with both sides' sizes).
    /// </summary>
    [Export(typeof(ITimeAndSalePlusViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TimeAndSalePlusViewModel : TimeAndSaleViewModelBase, ITimeAndSalePlusViewModel
    {
        [ImportingConstructor]
        public TimeAndSalePlusViewModel(EquityMarketStockManager marketStockManager)
            : base(marketStockManager)
        {
        }

        /// <summary>
        /// Called with the current stock's processor. It returns its
        /// TimeAndSaleCache.TnSPlusRecords observable list.
        /// </summary>
        protected override IObservableList<EquityTimeAndSaleRecordModel> GetRecords(EquityStockProcessor stockProcessor)
        {
            return stockProcessor.TimeAndSaleCache.TnSPlusRecords;
        }
    }
}
