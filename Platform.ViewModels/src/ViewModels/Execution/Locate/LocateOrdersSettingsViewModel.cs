using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Locate
{
    /// <summary>
    /// The settings dialog of the locate orders widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ILocateOrdersSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LocateOrdersSettingsViewModel : SettingsViewModelBase, ILocateOrdersSettingsViewModel
    {
    }
}
