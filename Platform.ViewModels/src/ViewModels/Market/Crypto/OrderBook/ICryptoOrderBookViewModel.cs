using System;
using System.Collections.ObjectModel;

using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
using DradaLix.Platform.Models;

using Platform.Shared.Messages;
using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

namespace Platform.ViewModels.ViewModels.Market.Crypto.OrderBook
{
    /// <summary>
    /// The crypto order book widget: both sides of its symbol's book and the order-entry strip
    /// its rows fill in.
    /// </summary>
    public interface ICryptoOrderBookViewModel : IWidgetViewModel<CryptoOrderBookSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        IOrderBookOrderExecutionComponent OrderBookOrderExecutionComponent { get; }

        /// <summary>
        /// The bid side, best (highest) price first.
        /// </summary>
        ReadOnlyObservableCollection<CryptoOrderBookRecordModel> BidRecords { get; }

        /// <summary>
        /// The ask side, best (lowest) price first.
        /// </summary>
        ReadOnlyObservableCollection<CryptoOrderBookRecordModel> AskRecords { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        void SetSharesToOrderEntry(decimal shares);

        void SetPriceToOrderEntry(decimal price);

        /// <summary>
        /// Opens the fast order pop-up for a row of the book: a bid row buys, an ask row sells, at
        /// the row's price.
        /// </summary>
        void ShowFastOrderEntry(FastCryptoOrderArgs args);
    }
}
