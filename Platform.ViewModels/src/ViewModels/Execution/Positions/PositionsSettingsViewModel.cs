using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    /// <summary>
    /// The settings dialog of the positions widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IPositionsSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionsSettingsViewModel : SettingsViewModelBase, IPositionsSettingsViewModel
    {
    }
}
