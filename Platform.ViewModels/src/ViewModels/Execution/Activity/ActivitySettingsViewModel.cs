using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Activity
{
    /// <summary>
    /// The settings dialog of the activity widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IActivitySettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ActivitySettingsViewModel : SettingsViewModelBase, IActivitySettingsViewModel
    {
    }
}
