using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.RiskPerSymbol
{
    /// <summary>
    /// The settings dialog of the risk per symbol widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IRiskPerSymbolSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RiskPerSymbolSettingsViewModel : SettingsViewModelBase, IRiskPerSymbolSettingsViewModel
    {
    }
}
