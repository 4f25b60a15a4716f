using System;

using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.OrderEntryView
{
    /// <summary>
    /// The Level1 order ticket: the level 1 data of its symbol and the order entry whose Buy and
    /// Sell send the order.
    /// </summary>
    public interface ILevel1ViewModel : IWidgetViewModel<OrderEntrySettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        Level1ExtendedModel Level1Data { get; }

        EquityOrderExecutionComponent OrderEntryOrderExecutionComponent { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);
    }
}
