/*
 * A static registry of routed commands. Each property initializer calls Create, which makes a
 * RoutedCommand owned by PlatformCommands and records it under its id in CommandsById. Static
 * initializers run in the order they are written, which is why the dictionary comes first.
 * UpdateCommandGesture finds a command by id and replaces its gesture with one parsed by
 * ToKeyGesture, which uses WPF's KeyGestureConverter; an unreadable gesture leaves the command
 * without one. Views reach the commands through these properties, and HotKeyManager reaches them
 * by id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;

namespace Platform.Wpf.Shared.HotKeys.Commands
{
    /// <summary>
    /// One routed command per platform command id. Views bind them with CommandBindings; the
    /// gesture of each comes from HotKeyManager through <see cref="UpdateCommandGesture"/>, so a
    /// key press over a view that binds the command runs it.
    /// </summary>
    public static class PlatformCommands
    {
        #region Fields

        /// <summary>
        /// Declared before the commands: each command adds itself here as it is made.
        /// </summary>
        private static readonly Dictionary<PlatformCommandId, RoutedCommand> CommandsById = new Dictionary<PlatformCommandId, RoutedCommand>();

        #endregion

        #region Commands

        /// <summary>
        /// Price tier commands 1 to 5. Each command's Name is its property name through nameof,
        /// while gesture lookups use the PlatformCommandId.
        /// </summary>
        public static RoutedCommand OrderEntryIncreasePriceTier1 { get; } = Create(PlatformCommandId.OrderEntryIncreasePriceTier1, nameof(OrderEntryIncreasePriceTier1));
        public static RoutedCommand OrderEntryIncreasePriceTier2 { get; } = Create(PlatformCommandId.OrderEntryIncreasePriceTier2, nameof(OrderEntryIncreasePriceTier2));
        public static RoutedCommand OrderEntryIncreasePriceTier3 { get; } = Create(PlatformCommandId.OrderEntryIncreasePriceTier3, nameof(OrderEntryIncreasePriceTier3));
        public static RoutedCommand OrderEntryIncreasePriceTier4 { get; } = Create(PlatformCommandId.OrderEntryIncreasePriceTier4, nameof(OrderEntryIncreasePriceTier4));
        public static RoutedCommand OrderEntryIncreasePriceTier5 { get; } = Create(PlatformCommandId.OrderEntryIncreasePriceTier5, nameof(OrderEntryIncreasePriceTier5));

        /// <summary>
        /// Price decrease tiers 1 to 5, each with its own id, so every tier can have a separate
        /// gesture.
        /// </summary>
        public static RoutedCommand OrderEntryDecreasePriceTier1 { get; } = Create(PlatformCommandId.OrderEntryDecreasePriceTier1, nameof(OrderEntryDecreasePriceTier1));
        public static RoutedCommand OrderEntryDecreasePriceTier2 { get; } = Create(PlatformCommandId.OrderEntryDecreasePriceTier2, nameof(OrderEntryDecreasePriceTier2));
        public static RoutedCommand OrderEntryDecreasePriceTier3 { get; } = Create(PlatformCommandId.OrderEntryDecreasePriceTier3, nameof(OrderEntryDecreasePriceTier3));
        public static RoutedCommand OrderEntryDecreasePriceTier4 { get; } = Create(PlatformCommandId.OrderEntryDecreasePriceTier4, nameof(OrderEntryDecreasePriceTier4));
        public static RoutedCommand OrderEntryDecreasePriceTier5 { get; } = Create(PlatformCommandId.OrderEntryDecreasePriceTier5, nameof(OrderEntryDecreasePriceTier5));

        /// <summary>
        /// These ids are spelled OrderEntryIncreaseShareTierN while the properties and command
        /// names are OrderEntryIncreaseSharesTierN. Gesture updates go by the id and the command's
        /// Name by the property, so the two spellings do not conflict.
        /// </summary>
        public static RoutedCommand OrderEntryIncreaseSharesTier1 { get; } = Create(PlatformCommandId.OrderEntryIncreaseShareTier1, nameof(OrderEntryIncreaseSharesTier1));
        public static RoutedCommand OrderEntryIncreaseSharesTier2 { get; } = Create(PlatformCommandId.OrderEntryIncreaseShareTier2, nameof(OrderEntryIncreaseSharesTier2));
        public static RoutedCommand OrderEntryIncreaseSharesTier3 { get; } = Create(PlatformCommandId.OrderEntryIncreaseShareTier3, nameof(OrderEntryIncreaseSharesTier3));
        public static RoutedCommand OrderEntryIncreaseSharesTier4 { get; } = Create(PlatformCommandId.OrderEntryIncreaseShareTier4, nameof(OrderEntryIncreaseSharesTier4));
        public static RoutedCommand OrderEntryIncreaseSharesTier5 { get; } = Create(PlatformCommandId.OrderEntryIncreaseShareTier5, nameof(OrderEntryIncreaseSharesTier5));

        /// <summary>
        /// Share decrease tiers 1 to 5; here the id and the property share the same spelling.
        /// </summary>
        public static RoutedCommand OrderEntryDecreaseSharesTier1 { get; } = Create(PlatformCommandId.OrderEntryDecreaseSharesTier1, nameof(OrderEntryDecreaseSharesTier1));
        public static RoutedCommand OrderEntryDecreaseSharesTier2 { get; } = Create(PlatformCommandId.OrderEntryDecreaseSharesTier2, nameof(OrderEntryDecreaseSharesTier2));
        public static RoutedCommand OrderEntryDecreaseSharesTier3 { get; } = Create(PlatformCommandId.OrderEntryDecreaseSharesTier3, nameof(OrderEntryDecreaseSharesTier3));
        public static RoutedCommand OrderEntryDecreaseSharesTier4 { get; } = Create(PlatformCommandId.OrderEntryDecreaseSharesTier4, nameof(OrderEntryDecreaseSharesTier4));
        public static RoutedCommand OrderEntryDecreaseSharesTier5 { get; } = Create(PlatformCommandId.OrderEntryDecreaseSharesTier5, nameof(OrderEntryDecreaseSharesTier5));

        /// <summary>
        /// Level2 commands: eight that each pair a side with an order type, and one for route
        /// iteration, each registered under its own id.
        /// </summary>
        public static RoutedCommand Level2SetBuyMarket { get; } = Create(PlatformCommandId.Level2SetBuyMarket, nameof(Level2SetBuyMarket));
        public static RoutedCommand Level2SetSellMarket { get; } = Create(PlatformCommandId.Level2SetSellMarket, nameof(Level2SetSellMarket));
        public static RoutedCommand Level2SetBuyLimit { get; } = Create(PlatformCommandId.Level2SetBuyLimit, nameof(Level2SetBuyLimit));
        public static RoutedCommand Level2SetSellLimit { get; } = Create(PlatformCommandId.Level2SetSellLimit, nameof(Level2SetSellLimit));
        public static RoutedCommand Level2SetBuyStop { get; } = Create(PlatformCommandId.Level2SetBuyStop, nameof(Level2SetBuyStop));
        public static RoutedCommand Level2SetSellStop { get; } = Create(PlatformCommandId.Level2SetSellStop, nameof(Level2SetSellStop));
        public static RoutedCommand Level2SetBuyStopLimit { get; } = Create(PlatformCommandId.Level2SetBuyStopLimit, nameof(Level2SetBuyStopLimit));
        public static RoutedCommand Level2SetSellStopLimit { get; } = Create(PlatformCommandId.Level2SetSellStopLimit, nameof(Level2SetSellStopLimit));
        public static RoutedCommand Level2IterateRoutes { get; } = Create(PlatformCommandId.Level2IterateRoutes, nameof(Level2IterateRoutes));

        /// <summary>
        /// Account-wide close and cancel commands, registered like the others; what they do is set
        /// by the views that bind them.
        /// </summary>
        public static RoutedCommand CloseAllPositions { get; } = Create(PlatformCommandId.CloseAllPositions, nameof(CloseAllPositions));
        public static RoutedCommand CancelAllPendingOrders { get; } = Create(PlatformCommandId.CancelAllPendingOrders, nameof(CancelAllPendingOrders));
        public static RoutedCommand CloseAllPositionAndCancelPendingOrders { get; } = Create(PlatformCommandId.CloseAllPositionAndCancelPendingOrders, nameof(CloseAllPositionAndCancelPendingOrders));
        public static RoutedCommand CancelAllPendingWithSymbol { get; } = Create(PlatformCommandId.CancelAllPendingWithSymbol, nameof(CancelAllPendingWithSymbol));
        public static RoutedCommand CancelFirstPendingOrder { get; } = Create(PlatformCommandId.CancelFirstPendingOrder, nameof(CancelFirstPendingOrder));
        public static RoutedCommand CancelLastPendingOrder { get; } = Create(PlatformCommandId.CancelLastPendingOrder, nameof(CancelLastPendingOrder));

        /// <summary>
        /// Order commands that pair a side with an order type, one per pair, so each can get a
        /// gesture of its own.
        /// </summary>
        public static RoutedCommand MarketBuy { get; } = Create(PlatformCommandId.MarketBuy, nameof(MarketBuy));
        public static RoutedCommand MarketSell { get; } = Create(PlatformCommandId.MarketSell, nameof(MarketSell));
        public static RoutedCommand LimitBuy { get; } = Create(PlatformCommandId.LimitBuy, nameof(LimitBuy));
        public static RoutedCommand LimitSell { get; } = Create(PlatformCommandId.LimitSell, nameof(LimitSell));
        public static RoutedCommand StopBuy { get; } = Create(PlatformCommandId.StopBuy, nameof(StopBuy));
        public static RoutedCommand StopSell { get; } = Create(PlatformCommandId.StopSell, nameof(StopSell));
        public static RoutedCommand StopLimitBuy { get; } = Create(PlatformCommandId.StopLimitBuy, nameof(StopLimitBuy));
        public static RoutedCommand StopLimitSell { get; } = Create(PlatformCommandId.StopLimitSell, nameof(StopLimitSell));

        /// <summary>
        /// Fast order pop-up commands: open for a side, set the order type, or iterate routes.
        /// </summary>
        public static RoutedCommand FastOrderEntryBuy { get; } = Create(PlatformCommandId.FastOrderEntryBuy, nameof(FastOrderEntryBuy));
        public static RoutedCommand FastOrderEntrySell { get; } = Create(PlatformCommandId.FastOrderEntrySell, nameof(FastOrderEntrySell));
        public static RoutedCommand FastOrderSetMarket { get; } = Create(PlatformCommandId.FastOrderSetMarket, nameof(FastOrderSetMarket));
        public static RoutedCommand FastOrderSetLimit { get; } = Create(PlatformCommandId.FastOrderSetLimit, nameof(FastOrderSetLimit));
        public static RoutedCommand FastOrderSetStop { get; } = Create(PlatformCommandId.FastOrderSetStop, nameof(FastOrderSetStop));
        public static RoutedCommand FastOrderSetStopLimit { get; } = Create(PlatformCommandId.FastOrderSetStopLimit, nameof(FastOrderSetStopLimit));
        public static RoutedCommand FastOrderIterateRoutes { get; } = Create(PlatformCommandId.FastOrderIterateRoutes, nameof(FastOrderIterateRoutes));

        /// <summary>
        /// One command per number pad digit, each with its own id, so each digit can be rebound on
        /// its own.
        /// </summary>
        public static RoutedCommand NumPad0 { get; } = Create(PlatformCommandId.NumPad0, nameof(NumPad0));
        public static RoutedCommand NumPad1 { get; } = Create(PlatformCommandId.NumPad1, nameof(NumPad1));
        public static RoutedCommand NumPad2 { get; } = Create(PlatformCommandId.NumPad2, nameof(NumPad2));
        public static RoutedCommand NumPad3 { get; } = Create(PlatformCommandId.NumPad3, nameof(NumPad3));
        public static RoutedCommand NumPad4 { get; } = Create(PlatformCommandId.NumPad4, nameof(NumPad4));
        public static RoutedCommand NumPad5 { get; } = Create(PlatformCommandId.NumPad5, nameof(NumPad5));
        public static RoutedCommand NumPad6 { get; } = Create(PlatformCommandId.NumPad6, nameof(NumPad6));
        public static RoutedCommand NumPad7 { get; } = Create(PlatformCommandId.NumPad7, nameof(NumPad7));
        public static RoutedCommand NumPad8 { get; } = Create(PlatformCommandId.NumPad8, nameof(NumPad8));
        public static RoutedCommand NumPad9 { get; } = Create(PlatformCommandId.NumPad9, nameof(NumPad9));

        /// <summary>
        /// Created last. Like every command it is stored in CommandsById while the static
        /// initializer runs.
        /// </summary>
        public static RoutedCommand ZoomWindow { get; } = Create(PlatformCommandId.ZoomWindow, nameof(ZoomWindow));

        #endregion

        #region Methods

        /// <summary>
        /// Gives the command of the id the gesture in place of its current one. "None", an empty
        /// text or a gesture WPF cannot take (a letter or digit with Shift alone) leaves the command
        /// without a gesture. Ids without a command are ignored.
        /// </summary>
        public static void UpdateCommandGesture(PlatformCommandId commandId, string gesture)
        {
            // An id with no command is ignored and nothing changes.
            if (!CommandsById.TryGetValue(commandId, out var command))
            {
                return;
            }

            // Cleared before parsing, so an empty, "None" or unreadable gesture removes the old
            // gesture instead of keeping it. "Ctrl + K" followed by "None" leaves no gesture.
            command.InputGestures.Clear();
            var keyGesture = ToKeyGesture(gesture);
            if (keyGesture != null)
            {
                // A command holds at most one gesture after this call.
                command.InputGestures.Add(keyGesture);
            }
        }

        private static RoutedCommand Create(PlatformCommandId commandId, string name)
        {
            // The owner type is PlatformCommands. The indexer replaces any command already stored
            // for the id, so if two properties used one id, lookups would reach the later one.
            var command = new RoutedCommand(name, typeof(PlatformCommands));
            CommandsById[commandId] = command;
            return command;
        }

        /// <summary>
        /// Reads a gesture as HotKeyHelper writes it, e.g. "Ctrl + Shift + K" or "NumPad3".
        /// </summary>
        internal static KeyGesture ToKeyGesture(string gesture)
        {
            // Null, empty or whitespace text gives no gesture.
            if (string.IsNullOrWhiteSpace(gesture))
            {
                return null;
            }

            try
            {
                // Parsed with the invariant culture, so the result does not depend on the user's
                // locale. A result whose key is Key.None, as with "None", gives null.
                var keyGesture = (KeyGesture)new KeyGestureConverter().ConvertFrom(null, CultureInfo.InvariantCulture, gesture);
                return keyGesture.Key == Key.None ? null : keyGesture;
            }
            catch (Exception exception) when (exception is NotSupportedException || exception is ArgumentException)
            {
                // Only NotSupportedException and ArgumentException are caught; both give no
                // gesture, and any other exception propagates to the caller.
                return null;
            }
        }

        #endregion
    }
}
