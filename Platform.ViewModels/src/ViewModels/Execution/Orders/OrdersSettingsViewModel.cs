using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    /// <summary>
    /// The settings dialog of the orders widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IOrdersSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OrdersSettingsViewModel : SettingsViewModelBase, IOrdersSettingsViewModel
    {
    }
}
