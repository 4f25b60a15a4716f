using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.Tickers
{
    /// <summary>
    /// The settings dialog of a tickers widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ITickersSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TickersSettingsViewModel : SettingsViewModelBase, ITickersSettingsViewModel
    {
    }
}
