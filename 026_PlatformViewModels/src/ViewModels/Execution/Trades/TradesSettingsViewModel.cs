namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    using System.ComponentModel.Composition;

    using Platform.ViewModels.ViewModels.Base;

    /// <summary>
    /// The settings dialog of the trades widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ITradesSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TradesSettingsViewModel : SettingsViewModelBase, ITradesSettingsViewModel
    {
    }
}
