using System;
using System.Windows.Input;

using DradaLix.Platform.Equity.Models.ExecutionData;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.FastReplaceView
{
    /// <summary>
    /// The fast replace pop-up: a working order's price, stop and shares changed in place.
    /// </summary>
    public interface IFastReplaceViewModel
    {
        event Action OnShow;

        event Action OnClose;

        EquityOrderEntryModel Entry { get; }

        /// <summary>
        /// Replaces the working order (the pop-up's OK).
        /// </summary>
        ICommand ReplaceCommand { get; }

        /// <summary>
        /// Opens the pop-up over the working order.
        /// </summary>
        void Show(EquityPendingOrderRecord pendingOrder);

        /// <summary>
        /// Replaces the working order with the entry, then closes the pop-up.
        /// </summary>
        void ReplaceOrder();
    }
}
