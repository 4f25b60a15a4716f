using System;
using System.Windows.Input;

using DradaLix.Platform.Crypto.Models.ExecutionData;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastReplaceView
{
    /// <summary>
    /// The crypto fast replace pop-up: a working order's price and amount changed, as a cancel
    /// followed by the new order.
    /// </summary>
    public interface IFastCryptoReplaceViewModel
    {
        event Action OnShow;

        event Action OnClose;

        CryptoOrderEntryModel Entry { get; }

        /// <summary>
        /// Replaces the working order (the pop-up's OK).
        /// </summary>
        ICommand ReplaceCommand { get; }

        void Show(CryptoPendingOrderRecord pendingOrder);

        void ReplaceOrder();
    }
}
