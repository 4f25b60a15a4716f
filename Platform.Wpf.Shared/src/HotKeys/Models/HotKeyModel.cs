/*
 * Holds the hot key of one built-in command: the command it triggers, a display name, and the
 * gesture text the user sees and edits. The constructor seeds the gesture from a fixed table of
 * defaults, so building one model per command yields the factory set. Later edits go through the
 * reactive Gesture property, which raises change notifications for bound views. Clone copies the
 * current gesture, not the default, so edits can be made on a copy and kept or thrown away.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Platform.Wpf.Shared.HotKeys.Commands;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.Wpf.Shared.HotKeys.Models
{
    /// <summary>
    /// The gesture of one built-in platform command. A new model carries the command's default
    /// gesture, so the list HotKeyManager.GetDefaultHotKeys makes is the default set. Gestures are
    /// written the way HotKeyHelper.CreateHotKey writes them ("Ctrl + Shift + K"); "None" is no
    /// gesture.
    /// </summary>
    [DataContract]
    public class HotKeyModel : ReactiveObject, ICloneable
    {
        #region Constants

        /// <summary>
        /// Stored as the gesture of any command missing from the defaults table. The constructor
        /// therefore never leaves Gesture null, and callers test for "no gesture" by comparing with
        /// this text. The gestures in the table are all distinct, so a fresh default set has no two
        /// commands on the same keys.
        /// </summary>
        public const string NoGesture = "None";

        /// <summary>
        /// Commands that are not listed start without a gesture.
        /// </summary>
        private static readonly Dictionary<PlatformCommandId, string> DefaultGestures = new Dictionary<PlatformCommandId, string>
        {
            { PlatformCommandId.OrderEntryIncreasePriceTier1, "Ctrl + Up" },
            { PlatformCommandId.OrderEntryIncreasePriceTier2, "Ctrl + Shift + Up" },
            { PlatformCommandId.OrderEntryIncreasePriceTier3, "Ctrl + Alt + Up" },
            { PlatformCommandId.OrderEntryDecreasePriceTier1, "Ctrl + Down" },
            { PlatformCommandId.OrderEntryDecreasePriceTier2, "Ctrl + Shift + Down" },
            { PlatformCommandId.OrderEntryDecreasePriceTier3, "Ctrl + Alt + Down" },
            { PlatformCommandId.OrderEntryIncreaseShareTier1, "Ctrl + Right" },
            { PlatformCommandId.OrderEntryIncreaseShareTier2, "Ctrl + Shift + Right" },
            { PlatformCommandId.OrderEntryIncreaseShareTier3, "Ctrl + Alt + Right" },
            { PlatformCommandId.OrderEntryDecreaseSharesTier1, "Ctrl + Left" },
            { PlatformCommandId.OrderEntryDecreaseSharesTier2, "Ctrl + Shift + Left" },
            { PlatformCommandId.OrderEntryDecreaseSharesTier3, "Ctrl + Alt + Left" },
            { PlatformCommandId.Level2SetBuyMarket, "Ctrl + F1" },
            { PlatformCommandId.Level2SetSellMarket, "Ctrl + F2" },
            { PlatformCommandId.Level2SetBuyLimit, "Ctrl + F3" },
            { PlatformCommandId.Level2SetSellLimit, "Ctrl + F4" },
            { PlatformCommandId.Level2SetBuyStop, "Ctrl + F5" },
            { PlatformCommandId.Level2SetSellStop, "Ctrl + F6" },
            { PlatformCommandId.Level2SetBuyStopLimit, "Ctrl + F7" },
            { PlatformCommandId.Level2SetSellStopLimit, "Ctrl + F8" },
            { PlatformCommandId.Level2IterateRoutes, "Ctrl + F9" },
            { PlatformCommandId.CloseAllPositions, "Ctrl + Shift + F1" },
            { PlatformCommandId.CancelAllPendingOrders, "Ctrl + Shift + F2" },
            { PlatformCommandId.CloseAllPositionAndCancelPendingOrders, "Ctrl + Shift + F3" },
            { PlatformCommandId.CancelFirstPendingOrder, "Ctrl + Shift + F4" },
            { PlatformCommandId.CancelLastPendingOrder, "Ctrl + Shift + F5" },
            { PlatformCommandId.CancelAllPendingWithSymbol, "Ctrl + Shift + F6" },
            { PlatformCommandId.MarketBuy, "F1" },
            { PlatformCommandId.MarketSell, "F2" },
            { PlatformCommandId.LimitBuy, "F3" },
            { PlatformCommandId.LimitSell, "F4" },
            { PlatformCommandId.StopBuy, "F5" },
            { PlatformCommandId.StopSell, "F6" },
            { PlatformCommandId.StopLimitBuy, "F7" },
            { PlatformCommandId.StopLimitSell, "F8" },
            { PlatformCommandId.FastOrderSetMarket, "Shift + F1" },
            { PlatformCommandId.FastOrderSetLimit, "Shift + F2" },
            { PlatformCommandId.FastOrderSetStop, "Shift + F3" },
            { PlatformCommandId.FastOrderSetStopLimit, "Shift + F4" },
            { PlatformCommandId.FastOrderIterateRoutes, "Shift + F5" },
            { PlatformCommandId.FastOrderEntryBuy, "Shift + F7" },
            { PlatformCommandId.FastOrderEntrySell, "Shift + F8" },
            { PlatformCommandId.ZoomWindow, "Ctrl + F12" }
        };

        #endregion

        #region Constructors

        /// <summary>
        /// The gesture is looked up from commandId alone. For example, MarketBuy starts as "F1" and
        /// ZoomWindow as "Ctrl + F12". A command id absent from the table starts as "None".
        /// </summary>
        public HotKeyModel(PlatformCommandId commandId, string name)
        {
            CommandId = commandId;
            Name = name;
            // Assigning through the reactive setter raises a change notification even here, but no
            // handler can be subscribed yet.
            Gesture = DefaultGestures.TryGetValue(commandId, out var gesture) ? gesture : NoGesture;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter does not touch Gesture. Changing CommandId after construction keeps the
        /// gesture chosen for the old id.
        /// </summary>
        [DataMember]
        public PlatformCommandId CommandId { get; set; }

        /// <summary>
        /// Fixed by the constructor; Clone passes it on unchanged.
        /// </summary>
        [DataMember]
        public string Name { get; }

        /// <summary>
        /// Any text is accepted, including null. The form "Ctrl + Shift + K" is only the convention
        /// that the defaults and NoGesture follow. Each set raises PropertyChanged through
        /// ReactiveObject.
        /// </summary>
        [DataMember]
        [Reactive]
        public string Gesture { get; set; }

        #endregion

        #region ICloneable

        /// <summary>
        /// The constructor first applies the default gesture again, and the initializer then
        /// overwrites it with the current one. So a MarketBuy model changed to "Ctrl + B" clones as
        /// "Ctrl + B", not "F1". The copy is a separate object, so setting its Gesture leaves this
        /// model unchanged.
        /// </summary>
        public object Clone()
        {
            return new HotKeyModel(CommandId, Name) { Gesture = Gesture };
        }

        #endregion
    }
}
