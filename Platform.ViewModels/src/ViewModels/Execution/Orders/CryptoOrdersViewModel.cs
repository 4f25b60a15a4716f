using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    /// <summary>
    /// The crypto orders blotter: every order of the linked accounts, as the orders service keeps
    /// it.
    /// </summary>
    [Export(typeof(CryptoOrdersViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrdersViewModel : GridViewModelBase<GridViewSettingsModel>
    {
        [ImportingConstructor]
        public CryptoOrdersViewModel(CryptoOrdersService ordersService)
        {
            Records = BindRecords(ordersService.Records.Connect());
        }

        public ReadOnlyObservableCollection<CryptoOrderRecordModel> Records { get; }
    }
}
