using System;
using System.Collections.Generic;

using DradaLix.Platform.Equity.Models.ExecutionData;

using Platform.Shared.Models;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastOrderView
{
    /// <summary>
    /// The fast order pop-up: an order made elsewhere (a Level2 row, a hotkey) that the user
    /// adjusts and sends with Enter.
    /// </summary>
    public interface IFastOrderEntryViewModel
    {
        event Action OnShow;

        event Action OnClose;

        EquityOrderEntryModel Entry { get; }

        /// <summary>
        /// The routes the pop-up offers; the selected ones are those its hotkey cycles through.
        /// </summary>
        IEnumerable<RouteToIterate> RoutesToIterate { get; }

        /// <summary>
        /// The gesture of the route-cycling hotkey, or null.
        /// </summary>
        string HotKeyGesture { get; set; }

        bool IsLimitPriceEditEnabled { get; set; }

        bool IsStopPriceEditEnabled { get; set; }

        /// <summary>
        /// Opens the pop-up over a copy of the order.
        /// </summary>
        void Show(EquityOrderEntryModel entry);

        void SendOrder();
    }
}
