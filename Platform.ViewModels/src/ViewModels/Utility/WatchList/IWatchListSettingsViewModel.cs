using System;

namespace Platform.ViewModels.ViewModels.Utility.WatchList
{
    /// <summary>
    /// The settings dialog of the watch list.
    /// </summary>
    public interface IWatchListSettingsViewModel
    {
        event Action OnClosing;
    }
}
