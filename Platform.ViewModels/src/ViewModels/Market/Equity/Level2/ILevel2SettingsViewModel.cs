using System;

using Platform.Shared.Settings.Market;

namespace Platform.ViewModels.ViewModels.Market.Equity.Level2
{
    /// <summary>
    /// The settings dialog of the Level2 widget, with its list of market-maker (MMID) colours.
    /// </summary>
    public interface ILevel2SettingsViewModel
    {
        event Action OnClosing;

        /// <summary>
        /// Asks the view to remove the MMID colour selected in its list.
        /// </summary>
        event Action OnRemoveMmidColor;

        /// <summary>
        /// Asks the view to clear the MMID colour list.
        /// </summary>
        event Action OnRemoveAllMmidColors;

        /// <summary>
        /// The settings of the Level2 widget the dialog belongs to.
        /// </summary>
        Level2WidgetSettingsModel Settings { get; }
    }
}
