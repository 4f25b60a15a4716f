/*
 * Contract for components that take a list of user-defined hotkey models to apply.
 */
using Platform.Wpf.Shared.HotKeys.Models;
using System.Collections.Generic;

namespace Platform.Wpf.Shared.HotKeys
{
    public interface ICustomHotKeySupportable
    {
        void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys);
    }
}
