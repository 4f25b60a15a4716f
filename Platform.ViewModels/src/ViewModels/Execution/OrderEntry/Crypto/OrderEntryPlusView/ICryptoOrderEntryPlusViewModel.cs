using System;
using System.Windows.Input;

using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView
{
    /// <summary>
    /// The crypto order entry plus: a buy and a sell entry side by side, each with its own price
    /// and amount.
    /// </summary>
    public interface ICryptoOrderEntryPlusViewModel : IWidgetViewModel<OrderEntrySettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        CryptoLevel1ExtendedModel Level1Data { get; }

        CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        /// <summary>
        /// The price and amount of the buy side.
        /// </summary>
        CryptoOrderEntryModel BuyEntry { get; }

        /// <summary>
        /// The price and amount of the sell side.
        /// </summary>
        CryptoOrderEntryModel SellEntry { get; }

        /// <summary>
        /// The current account's available buying power, which caps each side's total.
        /// </summary>
        decimal AvailableBuyingPower { get; }

        /// <summary>
        /// Sends the buy entry.
        /// </summary>
        ICommand BuyCommand { get; }

        /// <summary>
        /// Sends the sell entry.
        /// </summary>
        ICommand SellCommand { get; }

        void ChangeSymbol(string symbol);

        void LinkToFocus(bool isLinked);
    }
}
