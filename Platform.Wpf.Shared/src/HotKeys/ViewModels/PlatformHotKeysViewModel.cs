/*
 * Edits the gestures of the platform's built-in hot keys on models loaded from HotKeyManager.
 * Save, SaveAndClose and SaveToFile store clones of the shown models. Reset applies the default
 * gestures to the shown models and stores the defaults at once. Close raises Closing and stores
 * nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;

using DradaLix.Framework.Wpf.Shared.Mvvm;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Settings;

using Platform.Shared.Models;
using Platform.Wpf.Shared.HotKeys.Models;

using ReactiveUI;

using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Platform.Wpf.Shared.HotKeys.ViewModels
{
    public class PlatformHotKeysViewModel : Component
    {
        public PlatformHotKeysViewModel()
        {
            HotKeys = new ObservableCollection<HotKeyModel>(HotKeyManager.Instance.GetHotKeys());

            Initialize();
        }

        public ObservableCollection<HotKeyModel> HotKeys { get; }

        public Action<string> SaveToFile { get; set; }

        public Action<string> LoadFromFile { get; set; }

        public IReactiveCommand Reset { get; private set; }

        public IReactiveCommand Close { get; private set; }

        public IReactiveCommand Save { get; private set; }

        public IReactiveCommand SaveAndClose { get; private set; }

        public event Action Closing;

        private void Initialize()
        {
            Reset = ReactiveCommand.Create(() =>
            {
                var hotKeys = HotKeyManager.Instance.GetDefaultHotKeys();

                foreach (var hotKey in hotKeys)
                {
                    // Defaults are matched to shown models by CommandId, taking the first match. A
                    // default with no shown model is skipped here, but it is still stored below.
                    var hotKeyModel = HotKeys.FirstOrDefault(h => h.CommandId == hotKey.CommandId);

                    if (hotKeyModel != null)
                        hotKeyModel.Gesture = hotKey.Gesture;
                }

                // Reset stores the defaults immediately, without waiting for Save.
                HotKeyManager.Instance.UpdateHotKeys(hotKeys.Select(x => x.CloneAndCast<HotKeyModel>()).ToList());
            });
            
            Save = ReactiveCommand.Create(() =>
            {
                HotKeyManager.Instance.UpdateHotKeys(HotKeys.Select(x => x.CloneAndCast<HotKeyModel>()).ToList());
            });

            SaveAndClose = ReactiveCommand.Create(() =>
            {
                HotKeyManager.Instance.UpdateHotKeys(HotKeys.Select(x => x.CloneAndCast<HotKeyModel>()).ToList());

                Closing?.Invoke();
            });

            // Stores nothing, so gesture changes remain only on the shown models.
            Close = ReactiveCommand.Create(() => Closing?.Invoke());

            // Export and import use HotKeyManager's own file: the gestures shown here are applied,
            // then written with the custom hot keys; a loaded file is applied and shown.
            SaveToFile = path =>
            {
                HotKeyManager.Instance.UpdateHotKeys(HotKeys.Select(x => x.CloneAndCast<HotKeyModel>()).ToList());
                HotKeyManager.Instance.SaveHotKeysToFile(path);
            };

            LoadFromFile = path =>
            {
                HotKeyManager.Instance.LoadHotKeysFromFile(path);
                // HotKeys is get-only, so it is cleared and refilled in place, and existing
                // bindings keep the same collection.
                HotKeys.Clear();
                foreach (var hotKey in HotKeyManager.Instance.GetHotKeys())
                    HotKeys.Add(hotKey);
            };
        }
    }
}
