namespace Platform.ViewModels.ViewModels.Utility.WatchList
{
    using System;

    /// <summary>
    /// The settings dialog of the watch list.
    /// </summary>
    public interface IWatchListSettingsViewModel
    {
        event Action OnClosing;
    }
}
