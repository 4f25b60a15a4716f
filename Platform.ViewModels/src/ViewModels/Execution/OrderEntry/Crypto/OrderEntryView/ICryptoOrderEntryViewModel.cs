using System;

using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryView
{
    /// <summary>
    /// The crypto order ticket: the level 1 data of its symbol and the order entry whose Buy and
    /// Sell send the order.
    /// </summary>
    public interface ICryptoOrderEntryViewModel : IWidgetViewModel<OrderEntrySettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        CryptoLevel1ExtendedModel Level1Data { get; }

        CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        void ChangeSymbol(string symbol);

        void LinkToFocus(bool isLinked);
    }
}
