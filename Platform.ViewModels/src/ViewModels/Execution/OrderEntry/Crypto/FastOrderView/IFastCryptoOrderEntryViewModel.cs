using System;
using System.Windows.Input;

using DradaLix.Platform.Crypto.Models.ExecutionData;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastOrderView
{
    /// <summary>
    /// The crypto fast order pop-up: an order made elsewhere (an order book row) that the user
    /// adjusts and sends.
    /// </summary>
    public interface IFastCryptoOrderEntryViewModel
    {
        event Action OnShow;

        event Action OnClose;

        CryptoOrderEntryModel Entry { get; }

        /// <summary>
        /// Sends the order (the pop-up's OK).
        /// </summary>
        ICommand SendOrderCommand { get; }

        /// <summary>
        /// Opens the pop-up over a copy of the order.
        /// </summary>
        void Show(CryptoOrderEntryModel entry);

        /// <summary>
        /// Sends the order, then closes the pop-up.
        /// </summary>
        void SendOrder();
    }
}
