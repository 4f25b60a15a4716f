using System;

using Platform.Shared.Interfaces;
using Platform.Shared.Settings.Global;

namespace Platform.ViewModels.ViewModels.Utility.Preferences
{
    /// <summary>
    /// The preferences window: the view, trading and language settings of the whole program.
    /// </summary>
    public interface IPreferencesViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the window.
        /// </summary>
        event Action OnClosing;

        /// <summary>
        /// Asks the view to open the default indicators editor.
        /// </summary>
        event Action OnOpenIndicatorsEditor;

        /// <summary>
        /// The view settings being edited (with the default indicators).
        /// </summary>
        ViewSettingsModel ViewSettings { get; }
    }
}
