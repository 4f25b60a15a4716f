/*
 * Binds the equity trade service's records straight to the grid, with no transform or proxy, so
 * each row is the record model itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    /// <summary>
    /// The equity executions (trades) of the linked accounts.
    /// </summary>
    [Export(typeof(EquityTradesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityTradesViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public EquityTradesViewModel(EquityTradeService tradeService)
        {
            // Any add, update or removal in the service's cache reaches the grid through this
            // binding alone, with no step of this class in between.
            Records = BindRecords(tradeService.Records.Connect());
        }

        public ReadOnlyObservableCollection<EquityTradeRecordModel> Records { get; }
    }
}
