using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    /// <summary>
    /// The settings dialog of the pendings widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IPendingsSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PendingsSettingsViewModel : SettingsViewModelBase, IPendingsSettingsViewModel
    {
    }
}
