using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.WatchList
{
    /// <summary>
    /// The settings dialog of a watch list; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IWatchListSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WatchListSettingsViewModel : SettingsViewModelBase, IWatchListSettingsViewModel
    {
    }
}
