/*
 * Declares the fundamental data widget's surface: its symbol, that symbol's level 1 record, a
 * title-change event, and setting the symbol directly or by linking to focus.
 */
using System;

using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.FundamentalData
{
    /// <summary>
    /// The fundamental data widget: the day's figures of its symbol.
    /// </summary>
    public interface IFundamentalDataViewModel : IWidgetViewModel<FundamentalDataSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        /// <summary>
        /// The level 1 record the figures are read from, belonging to the symbol in Stock.
        /// </summary>
        Level1ExtendedModel Level1Data { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);
    }
}
