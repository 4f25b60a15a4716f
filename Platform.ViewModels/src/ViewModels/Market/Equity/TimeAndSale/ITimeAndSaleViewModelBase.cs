using System;
using System.Collections.ObjectModel;

using DradaLix.Platform.Equity.Enums;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale
{
    /// <summary>
    /// A time and sales widget: the tape of its symbol, newest first, showing trades, quotes or
    /// both.
    /// </summary>
    public interface ITimeAndSaleViewModelBase : IWidgetViewModel<TimeAndSaleWidgetSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        ReadOnlyObservableCollection<EquityTimeAndSaleRecordModel> Records { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        /// <summary>
        /// Shows only the rows of the type (Trade, Quote, or both: None or Trade | Quote).
        /// </summary>
        void SetFilterType(TimeAndSaleRecordType filterType);
    }
}
