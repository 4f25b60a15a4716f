/*
 * Binds the crypto trade service's records straight to the grid, with no transform or proxy, so
 * each row is the record model itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    /// <summary>
    /// The crypto executions (trades) of the linked accounts.
    /// </summary>
    [Export(typeof(CryptoTradesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoTradesViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public CryptoTradesViewModel(CryptoTradeService tradeService)
        {
            // Any add, update or removal in the service's cache reaches the grid through this
            // binding alone, with no step of this class in between.
            Records = BindRecords(tradeService.Records.Connect());
        }

        public ReadOnlyObservableCollection<CryptoTradeRecordModel> Records { get; }
    }
}
