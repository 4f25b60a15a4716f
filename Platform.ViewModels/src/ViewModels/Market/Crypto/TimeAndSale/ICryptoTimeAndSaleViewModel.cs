using System;
using System.Collections.ObjectModel;

using DradaLix.Platform.Crypto.Enums;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale
{
    /// <summary>
    /// The crypto time and sales widget: the tape of its symbol, newest first, showing trades,
    /// quotes or both.
    /// </summary>
    public interface ICryptoTimeAndSaleViewModel : IWidgetViewModel<CryptoTimeAndSaleSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        ReadOnlyObservableCollection<CryptoTimeAndSaleRecordModel> Items { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        /// <summary>
        /// Shows only the rows of the type (Trades, Quote or All; None shows both).
        /// </summary>
        void SetFilterType(CryptoTnSType filterType);
    }
}
