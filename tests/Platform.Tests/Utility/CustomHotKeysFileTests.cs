/*
 * Exports one custom hotkey to a temporary .htk file from one CustomHotKeysViewModel, then imports
 * it into a second view model. The second view model starts from a different list in the shared
 * HotKeyManager. After LoadFromFile it must hold exactly the exported hotkey, with its gesture,
 * side and size. The finally block deletes the file even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DradaLix.Platform.Equity.Utility;
using DradaLix.Shared;

using global::Platform.Shared.Models;
using global::Platform.Tests.PlatformCore;
using global::Platform.Wpf.Shared.HotKeys;
using global::Platform.Wpf.Shared.HotKeys.Models;
using global::Platform.Wpf.Shared.HotKeys.ViewModels;

using Xunit;

namespace Platform.Tests.Utility
{
    /// <summary>
    /// The custom hotkeys window's export and import (.htk, HotKeyManager's own file). HotKeyManager
    /// is one per process, so this runs apart from the other tests.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class CustomHotKeysFileTests
    {
        [Fact]
        public void ExportedCustomHotKeysComeBackInAnotherWindowOnImport()
        {
            // A fresh GUID in the name keeps each run's file apart from others in the shared temp
            // folder.
            var path = Path.Combine(Path.GetTempPath(), "custom-" + Guid.NewGuid().ToString("N") + ".htk");
            try
            {
                // Clears the shared manager first, so the exporting view model starts empty and
                // saves only the hotkey added below.
                HotKeyManager.Instance.UpdateCustomHotKeys(new List<CustomHotKeyModel>());
                var exporting = new CustomHotKeysViewModel(new RoutesManager());
                exporting.HotKeys.Add(new CustomHotKeyModel
                {
                    Name = "Sell500",
                    Gesture = "Ctrl + Alt + S",
                    HotKeyParameters = new TradingHotKeyParameters { OrderSide = EquityOrderSide.Sell, Size = 500 }
                });
                // Only the exporting view model's list is written; the manager is not involved in
                // the saved content.
                exporting.SaveToFile(path);
                // A different entry in the manager makes the import's effect visible: if Other
                // survived LoadFromFile, the Single assertion below would fail.
                HotKeyManager.Instance.UpdateCustomHotKeys(new List<CustomHotKeyModel>
                {
                    new CustomHotKeyModel { Name = "Other", HotKeyParameters = new TradingHotKeyParameters() }
                });

                var importing = new CustomHotKeysViewModel(new RoutesManager());
                // Shows that a new view model takes its starting list from the manager, before the
                // import changes it.
                Assert.Equal("Other", Assert.Single(importing.HotKeys).Name);
                importing.LoadFromFile(path);

                var hotKey = Assert.Single(importing.HotKeys);
                Assert.Equal(("Sell500", "Ctrl + Alt + S", EquityOrderSide.Sell, 500),
                             (hotKey.Name, hotKey.Gesture, hotKey.HotKeyParameters.OrderSide, hotKey.HotKeyParameters.Size));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
