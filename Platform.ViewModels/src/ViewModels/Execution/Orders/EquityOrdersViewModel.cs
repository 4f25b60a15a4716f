using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    /// <summary>
    /// The equity orders blotter: every order of the linked accounts, as the orders service keeps
    /// it.
    /// </summary>
    [Export(typeof(EquityOrdersViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EquityOrdersViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public EquityOrdersViewModel(EquityOrdersService ordersService)
        {
            Records = BindRecords(ordersService.Records.Connect());
        }

        public ReadOnlyObservableCollection<EquityOrderRecordModel> Records { get; }
    }
}
