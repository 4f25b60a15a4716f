/*
 * Keeps the application's keyboard shortcuts in one shared object: a table of built-in command
 * bindings keyed by command id, and a list of user-defined shortcuts that is pushed to registered
 * views. InitializeHotKeys fills the table from the default list and binds the NumPad digits.
 * Later changes go through UpdateHotKeys, which writes gestures to PlatformCommands, and
 * UpdateCustomHotKeys, which notifies the registered receivers. LoadHotKeysFromFile and
 * SaveHotKeysToFile move both sets through JSON. Loaded entries are re-keyed by their stored name
 * before they update the table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DradaLix.Platform.Extensions;
using Newtonsoft.Json;
using Platform.Shared.Models;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Models;

namespace Platform.Wpf.Shared.HotKeys
{
    /// <summary>
    /// Singleton. The private constructor means the only way to get an instance is the Instance
    /// property.
    /// </summary>
    public sealed class HotKeyManager
    {
        /// <summary>
        /// Created lazily on the first read of Instance and kept for the rest of the process.
        /// </summary>
        private static HotKeyManager _instance;

        /// <summary>
        /// Indented output keeps saved files readable. ObjectCreationHandling.Replace makes
        /// Json.NET build new collections while reading, instead of adding to any collections
        /// HotKeysSettings already holds.
        /// </summary>
        private readonly JsonSerializer _jsonSerializer;
        /// <summary>
        /// UpdateHotKeys only changes entries that already exist here. A command that was not
        /// seeded by InitializeHotKeys cannot be added later through updates or file loads.
        /// </summary>
        private readonly Dictionary<PlatformCommandId, HotKeyModel> _hotKeyModels;
        /// <summary>
        /// Replaced as a whole by UpdateCustomHotKeys. SaveHotKeysToFile writes this same list.
        /// </summary>
        private readonly List<CustomHotKeyModel> _customHotKeyModels;
        /// <summary>
        /// Views that receive the custom shortcuts. Each receives them once when it registers, and
        /// again on every non-empty UpdateCustomHotKeys call.
        /// </summary>
        private readonly List<ICustomHotKeySupportable> _customHotKeyReceivers;

        private HotKeyManager()
        {
            _jsonSerializer = JsonSerializer.CreateDefault(new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            });
            _hotKeyModels = new Dictionary<PlatformCommandId, HotKeyModel>();
            _customHotKeyModels = new List<CustomHotKeyModel>();
            _customHotKeyReceivers = new List<ICustomHotKeySupportable>();
        }

        /// <summary>
        /// Null-coalescing assignment creates the instance on first access and returns the stored
        /// one afterwards.
        /// </summary>
        public static HotKeyManager Instance => _instance ?? (_instance = new HotKeyManager());

        public void InitializeHotKeys()
        {
            foreach (var model in GetDefaultHotKeys())
            {
                // Skips NumPad1 through NumPad9 but lets NumPad0 through, because the lower bound
                // uses <=. For example, a default for NumPad5 would be dropped, and one for
                // NumPad0 would go into the table. The range test relies on NumPad0 to NumPad9
                // being consecutive enum values.
                if (model.CommandId <= PlatformCommandId.NumPad0 || model.CommandId > PlatformCommandId.NumPad9)
                {
                    InitializeHotKey(model);
                }
            }
            // Runs after the loop, so the fixed "NumPadN" gestures are the last ones written for
            // those ten commands.
            InitializeNumPadHotKeys();
        }

        /// <summary>
        /// Builds a new list on every call, so callers can edit the result freely. Each name comes
        /// from nameof the command id, which is the name TryUpdateHotKeyType later parses back.
        /// </summary>
        public List<HotKeyModel> GetDefaultHotKeys()
        {
            return new List<HotKeyModel>()
            {
                new HotKeyModel(PlatformCommandId.OrderEntryIncreasePriceTier1, nameof(PlatformCommandId.OrderEntryIncreasePriceTier1)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreasePriceTier2, nameof(PlatformCommandId.OrderEntryIncreasePriceTier2)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreasePriceTier3, nameof(PlatformCommandId.OrderEntryIncreasePriceTier3)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreasePriceTier4, nameof(PlatformCommandId.OrderEntryIncreasePriceTier4)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreasePriceTier5, nameof(PlatformCommandId.OrderEntryIncreasePriceTier5)),

                new HotKeyModel(PlatformCommandId.OrderEntryDecreasePriceTier1, nameof(PlatformCommandId.OrderEntryDecreasePriceTier1)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreasePriceTier2, nameof(PlatformCommandId.OrderEntryDecreasePriceTier2)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreasePriceTier3, nameof(PlatformCommandId.OrderEntryDecreasePriceTier3)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreasePriceTier4, nameof(PlatformCommandId.OrderEntryDecreasePriceTier4)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreasePriceTier5, nameof(PlatformCommandId.OrderEntryDecreasePriceTier5)),

                new HotKeyModel(PlatformCommandId.OrderEntryIncreaseShareTier1, nameof(PlatformCommandId.OrderEntryIncreaseShareTier1)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreaseShareTier2, nameof(PlatformCommandId.OrderEntryIncreaseShareTier2)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreaseShareTier3, nameof(PlatformCommandId.OrderEntryIncreaseShareTier3)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreaseShareTier4, nameof(PlatformCommandId.OrderEntryIncreaseShareTier4)),
                new HotKeyModel(PlatformCommandId.OrderEntryIncreaseShareTier5, nameof(PlatformCommandId.OrderEntryIncreaseShareTier5)),

                new HotKeyModel(PlatformCommandId.OrderEntryDecreaseSharesTier1, nameof(PlatformCommandId.OrderEntryDecreaseSharesTier1)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreaseSharesTier2, nameof(PlatformCommandId.OrderEntryDecreaseSharesTier2)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreaseSharesTier3, nameof(PlatformCommandId.OrderEntryDecreaseSharesTier3)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreaseSharesTier4, nameof(PlatformCommandId.OrderEntryDecreaseSharesTier4)),
                new HotKeyModel(PlatformCommandId.OrderEntryDecreaseSharesTier5, nameof(PlatformCommandId.OrderEntryDecreaseSharesTier5)),

                new HotKeyModel(PlatformCommandId.Level2SetBuyMarket, nameof(PlatformCommandId.Level2SetBuyMarket)),
                new HotKeyModel(PlatformCommandId.Level2SetSellMarket, nameof(PlatformCommandId.Level2SetSellMarket)),
                new HotKeyModel(PlatformCommandId.Level2SetBuyLimit, nameof(PlatformCommandId.Level2SetBuyLimit)),
                new HotKeyModel(PlatformCommandId.Level2SetSellLimit, nameof(PlatformCommandId.Level2SetSellLimit)),
                new HotKeyModel(PlatformCommandId.Level2SetBuyStop, nameof(PlatformCommandId.Level2SetBuyStop)),
                new HotKeyModel(PlatformCommandId.Level2SetSellStop, nameof(PlatformCommandId.Level2SetSellStop)),
                new HotKeyModel(PlatformCommandId.Level2SetBuyStopLimit, nameof(PlatformCommandId.Level2SetBuyStopLimit)),
                new HotKeyModel(PlatformCommandId.Level2SetSellStopLimit, nameof(PlatformCommandId.Level2SetSellStopLimit)),
                new HotKeyModel(PlatformCommandId.Level2IterateRoutes, nameof(PlatformCommandId.Level2IterateRoutes)),

                new HotKeyModel(PlatformCommandId.CloseAllPositions, nameof(PlatformCommandId.CloseAllPositions)),
                new HotKeyModel(PlatformCommandId.CancelAllPendingOrders, nameof(PlatformCommandId.CancelAllPendingOrders)),
                new HotKeyModel(PlatformCommandId.CloseAllPositionAndCancelPendingOrders, nameof(PlatformCommandId.CloseAllPositionAndCancelPendingOrders)),
                new HotKeyModel(PlatformCommandId.CancelFirstPendingOrder, nameof(PlatformCommandId.CancelFirstPendingOrder)),
                new HotKeyModel(PlatformCommandId.CancelLastPendingOrder, nameof(PlatformCommandId.CancelLastPendingOrder)),
                new HotKeyModel(PlatformCommandId.MarketBuy, nameof(PlatformCommandId.MarketBuy)),
                new HotKeyModel(PlatformCommandId.MarketSell, nameof(PlatformCommandId.MarketSell)),
                new HotKeyModel(PlatformCommandId.LimitBuy, nameof(PlatformCommandId.LimitBuy)),
                new HotKeyModel(PlatformCommandId.LimitSell, nameof(PlatformCommandId.LimitSell)),
                new HotKeyModel(PlatformCommandId.StopBuy, nameof(PlatformCommandId.StopBuy)),
                new HotKeyModel(PlatformCommandId.StopSell, nameof(PlatformCommandId.StopSell)),
                new HotKeyModel(PlatformCommandId.StopLimitBuy, nameof(PlatformCommandId.StopLimitBuy)),
                new HotKeyModel(PlatformCommandId.StopLimitSell, nameof(PlatformCommandId.StopLimitSell)),
                new HotKeyModel(PlatformCommandId.FastOrderSetMarket, nameof(PlatformCommandId.FastOrderSetMarket)),
                new HotKeyModel(PlatformCommandId.FastOrderSetLimit, nameof(PlatformCommandId.FastOrderSetLimit)),
                new HotKeyModel(PlatformCommandId.FastOrderSetStop, nameof(PlatformCommandId.FastOrderSetStop)),
                new HotKeyModel(PlatformCommandId.FastOrderSetStopLimit, nameof(PlatformCommandId.FastOrderSetStopLimit)),
                new HotKeyModel(PlatformCommandId.FastOrderIterateRoutes, nameof(PlatformCommandId.FastOrderIterateRoutes)),
                new HotKeyModel(PlatformCommandId.FastOrderEntrySell, nameof(PlatformCommandId.FastOrderEntrySell)),
                new HotKeyModel(PlatformCommandId.FastOrderEntryBuy, nameof(PlatformCommandId.FastOrderEntryBuy)),
                new HotKeyModel(PlatformCommandId.CancelAllPendingWithSymbol, nameof(PlatformCommandId.CancelAllPendingWithSymbol)),
                new HotKeyModel(PlatformCommandId.ZoomWindow, nameof(PlatformCommandId.ZoomWindow))
            };
        }

        /// <summary>
        /// A null view is ignored. Duplicates are not checked, so a view registered twice is
        /// notified twice per update. The view receives the live field list, not a copy.
        /// </summary>
        public void RegisterCustomHotKeysSupportableView(ICustomHotKeySupportable customHotKeySupportable)
        {
            if (customHotKeySupportable == null)
            {
                return;
            }
            _customHotKeyReceivers.Add(customHotKeySupportable);
            customHotKeySupportable.ApplyCustomHotKeys(_customHotKeyModels);
        }

        public void RemoveCustomHotKeysSupportableView(ICustomHotKeySupportable customHotKeySupportable)
        {
            // List.Remove drops only the first matching entry. A view registered twice stays
            // registered once after this call.
            if (_customHotKeyReceivers.Contains(customHotKeySupportable))
            {
                _customHotKeyReceivers.Remove(customHotKeySupportable);
            }
        }

        public List<HotKeyModel> GetHotKeys()
        {
            // Each stored model passes through CloneAndCast. The order follows the dictionary's
            // enumeration.
            return _hotKeyModels.Values.Select(x => x.CloneAndCast<HotKeyModel>()).ToList();
        }

        public List<CustomHotKeyModel> GetCustomHotKeys()
        {
            return _customHotKeyModels.Select(x => x.CloneAndCast<CustomHotKeyModel>()).ToList();
        }

        /// <summary>
        /// A null or empty list changes nothing. Only the Gesture of a matching stored model is
        /// overwritten in place; other fields of the incoming model are ignored. The new gesture is
        /// then pushed to PlatformCommands. Unknown command ids are skipped silently.
        /// </summary>
        public void UpdateHotKeys(List<HotKeyModel> hotKeyModels)
        {
            if (hotKeyModels == null || hotKeyModels.Count == 0)
            {
                return;
            }
            foreach (var hotKeyModel in hotKeyModels)
            {
                if (!_hotKeyModels.TryGetValue(hotKeyModel.CommandId, out var currentModel))
                {
                    continue;
                }
                currentModel.Gesture = hotKeyModel.Gesture;
                PlatformCommands.UpdateCommandGesture(hotKeyModel.CommandId, hotKeyModel.Gesture);
            }
        }

        /// <summary>
        /// An empty list returns early instead of clearing. The custom set therefore cannot be
        /// reduced to zero through this method. Receivers are given the caller's list here, while
        /// registration hands out the stored field.
        /// </summary>
        public void UpdateCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            if (customHotKeys == null || customHotKeys.Count == 0)
            {
                return;
            }
            _customHotKeyModels.Clear();
            _customHotKeyModels.AddRange(customHotKeys);
            _customHotKeyReceivers.ForEach(supportable=>supportable.ApplyCustomHotKeys(customHotKeys));
        }

        /// <summary>
        /// File.OpenRead sits outside the try, so a missing or locked file throws to the caller.
        /// Only deserialization failures and a null result are absorbed, and both return with the
        /// current bindings unchanged.
        /// </summary>
        public void LoadHotKeysFromFile(string filePath)
        {
            var settings = new HotKeysSettings();
            using (var fileStream = File.OpenRead(filePath))
            {
                using (var streamReader = new StreamReader(fileStream))
                {
                    using (var reader = new JsonTextReader(streamReader))
                    {
                        try
                        {
                            settings = _jsonSerializer.Deserialize<HotKeysSettings>(reader);
                            if (settings == null)
                            {
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                }
            }

            // Restores each CommandId from the saved Name, so entries keep pointing at the right
            // command even if the enum's numeric values change. A name that does not parse keeps
            // the CommandId read from the file.
            foreach (var hotKeyModel in settings.HotKeys)
            {
                TryUpdateHotKeyType(hotKeyModel);
            }

            // Built-in bindings are applied first, then the custom list replaces the stored one
            // and is pushed to receivers.
            UpdateHotKeys(settings.HotKeys);
            UpdateCustomHotKeys(settings.CustomHotKeys);
        }

        /// <summary>
        /// File.Create truncates any existing file at the path. The current table values and the
        /// live custom list are written as one HotKeysSettings object.
        /// </summary>
        public void SaveHotKeysToFile(string filePath)
        {
            using (var fileStream = File.Create(filePath))
            {
                using (var streamWriter = new StreamWriter(fileStream))
                {
                    using (var writer = new JsonTextWriter(streamWriter))
                    {
                        var hotKeysCollectionModelToSave = new HotKeysSettings()
                        {
                            HotKeys = _hotKeyModels.Values.ToList(),
                            CustomHotKeys = _customHotKeyModels
                        };
                        _jsonSerializer.Serialize(writer, hotKeysCollectionModelToSave);
                    }
                }
            }
        }

        /// <summary>
        /// One entry per built-in binding, in dictionary order. Nothing is filtered or
        /// de-duplicated, so callers can look for gesture clashes themselves.
        /// </summary>
        public List<string> GetHotKeysGestures()
        {
            var gestures = new List<string>();
            gestures.AddRange(_hotKeyModels.Select(model => model.Value.Gesture));
            return gestures;
        }

        /// <summary>
        /// Same as above, but for the custom list, in stored order.
        /// </summary>
        public List<string> GetCustomHotKeysGestures()
        {
            var gestures = new List<string>();
            gestures.AddRange(_customHotKeyModels.Select(model => model.Gesture));
            return gestures;
        }

        private void InitializeHotKey(HotKeyModel model)
        {
            // The indexer overwrites, so if the same command id appears twice, the last model
            // wins.
            _hotKeyModels[model.CommandId] = model;
            PlatformCommands.UpdateCommandGesture(model.CommandId, model.Gesture);
        }

        private void TryUpdateHotKeyType(HotKeyModel model)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. For example,
            // the Name "MarketBuy" sets CommandId to PlatformCommandId.MarketBuy.
            if (Enum.TryParse(model.Name, out PlatformCommandId commandId))
            {
                model.CommandId = commandId;
            }
        }

        /// <summary>
        /// Only custom shortcuts whose RoutesToIterate is null get filled. Each one gets its own
        /// new collection holding the same items as routeToIterates, so adding or removing routes
        /// in one does not affect the others or the source.
        /// </summary>
        public void FillRoutesIfEmpty(ObservableCollection<RouteToIterate> routeToIterates)
        {
            _customHotKeyModels.ForEach(x =>
            {
                x.HotKeyParameters.RoutesToIterate = x.HotKeyParameters.RoutesToIterate ??
                                                     new ObservableCollection<RouteToIterate>(routeToIterates);
            });
        }

        /// <summary>
        /// These bindings go straight to PlatformCommands and never enter the table. They are not
        /// returned by GetHotKeys, not saved, and not changeable through UpdateHotKeys.
        /// </summary>
        private void InitializeNumPadHotKeys()
        {
            for (var i = 0; i <= 9; i++)
            {
                // Enum addition steps through the consecutive values. For example, i = 3 binds
                // NumPad0 + 3, which is NumPad3, to the gesture string "NumPad3".
                PlatformCommands.UpdateCommandGesture(PlatformCommandId.NumPad0 + i, "NumPad" + i);
            }
        }
    }
}
