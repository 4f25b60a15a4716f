using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    /// <summary>
    /// The settings dialog of the trades widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ITradesSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradesSettingsViewModel : SettingsViewModelBase, ITradesSettingsViewModel
    {
    }
}
