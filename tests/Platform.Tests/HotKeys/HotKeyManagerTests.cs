namespace Platform.Tests.HotKeys
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using DradaLix.Shared;
    using Platform.Shared.Models;
    using Platform.Wpf.Shared.HotKeys;
    using Platform.Wpf.Shared.HotKeys.Models;
    using Xunit;

    /// <summary>
    /// The hotkeys file of 020's HotKeyManager (saved on close, loaded at start). Only the custom
    /// hotkeys are WPF-free: the built-in gestures go to WPF routed commands.
    /// </summary>
    public sealed class HotKeyManagerTests
    {
        [Fact]
        public void SavedCustomHotKeysComeBackFromTheFileInPlaceOfTheCurrentOnes()
        {
            var path = Path.Combine(Path.GetTempPath(), "hotkeys-" + Guid.NewGuid().ToString("N") + ".json");
            var manager = HotKeyManager.Instance;
            try
            {
                manager.UpdateCustomHotKeys(new List<CustomHotKeyModel>
                {
                    new CustomHotKeyModel
                    {
                        Name = "Buy300",
                        Gesture = "Ctrl + Shift + B",
                        HotKeyParameters = new TradingHotKeyParameters
                        {
                            OrderSide = EquityOrderSide.Buy,
                            OrderType = EquityOrderType.Limit,
                            Size = 300,
                            Destination = "EDGX",
                            UseSetUpSize = true,
                            RoutesToIterate = new ObservableCollection<RouteToIterate> { new RouteToIterate { Route = "ARCA", IsSelected = true } }
                        }
                    }
                });
                manager.SaveHotKeysToFile(path);
                manager.UpdateCustomHotKeys(new List<CustomHotKeyModel> { new CustomHotKeyModel { Name = "Other", HotKeyParameters = new TradingHotKeyParameters() } });

                manager.LoadHotKeysFromFile(path);

                var hotKey = Assert.Single(manager.GetCustomHotKeys());
                var parameters = hotKey.HotKeyParameters;
                Assert.Equal(("Buy300", "Ctrl + Shift + B"), (hotKey.Name, hotKey.Gesture));
                Assert.Equal((EquityOrderSide.Buy, EquityOrderType.Limit, 300, "EDGX", true),
                             (parameters.OrderSide, parameters.OrderType, parameters.Size, parameters.Destination, parameters.UseSetUpSize));
                Assert.Equal("ARCA", Assert.Single(parameters.RoutesToIterate).Route);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
