using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DradaLix.Platform.Extensions;
using Platform.Shared.Models;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Models;
using ReactiveUI;

namespace Platform.Wpf.Shared.HotKeys.Extensions
{
    /// <summary>
    /// Puts the custom hotkeys on a view that supports them (ICustomHotKeySupportable).
    /// </summary>
    public static class CustomHotKeysExtension
    {
        #region Fields

        /// <summary>
        /// The key bindings the last update put on a view, so the next update can take them off.
        /// </summary>
        private static readonly DependencyProperty CustomHotKeyBindingsProperty =
            DependencyProperty.RegisterAttached("CustomHotKeyBindings", typeof(List<InputBinding>), typeof(CustomHotKeysExtension));

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the view's custom hotkeys with these. Pressing a hotkey's gesture over the view
        /// hands a copy of its order parameters to the action (the view may change the copy, such
        /// as its size, before it executes it) with showView set, so the order is shown before it
        /// goes. A hotkey whose gesture WPF cannot take is left out.
        /// </summary>
        public static void UpdateCustomHotKeys(this UIElement view, List<CustomHotKeyModel> customHotKeys,
                                               Action<TradingHotKeyParameters, bool> executeHotKey)
        {
            if (view.GetValue(CustomHotKeyBindingsProperty) is List<InputBinding> oldBindings)
            {
                oldBindings.ForEach(binding => view.InputBindings.Remove(binding));
            }

            var bindings = new List<InputBinding>();
            foreach (var customHotKey in customHotKeys)
            {
                var keyGesture = PlatformCommands.ToKeyGesture(customHotKey.Gesture);
                if (keyGesture == null)
                {
                    continue;
                }

                var command = ReactiveCommand.Create(() =>
                    executeHotKey(customHotKey.HotKeyParameters.CloneAndCast<TradingHotKeyParameters>(), true));
                var binding = new InputBinding(command, keyGesture);
                view.InputBindings.Add(binding);
                bindings.Add(binding);
            }

            view.SetValue(CustomHotKeyBindingsProperty, bindings);
        }

        #endregion
    }
}
