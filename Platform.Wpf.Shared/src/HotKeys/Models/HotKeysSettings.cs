using System.Collections.Generic;

namespace Platform.Wpf.Shared.HotKeys.Models
{
    /// <summary>
    /// The content of the hotkeys file: the gestures of the built-in commands and the custom
    /// hotkeys.
    /// </summary>
    public class HotKeysSettings
    {
        #region Constructors

        public HotKeysSettings()
        {
            HotKeys = new List<HotKeyModel>();
            CustomHotKeys = new List<CustomHotKeyModel>();
        }

        #endregion

        #region Properties

        public List<HotKeyModel> HotKeys { get; set; }

        public List<CustomHotKeyModel> CustomHotKeys { get; set; }

        #endregion
    }
}
