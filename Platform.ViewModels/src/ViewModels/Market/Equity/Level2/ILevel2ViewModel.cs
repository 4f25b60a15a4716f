using System;
using System.Collections.ObjectModel;

using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Models;

using Platform.Shared.Messages;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView;

namespace Platform.ViewModels.ViewModels.Market.Equity.Level2
{
    /// <summary>
    /// The equity Level2 widget: both sides of its symbol's book, the order-entry strip its rows
    /// fill in, and the short-sale state of a hard-to-borrow symbol.
    /// </summary>
    public interface ILevel2ViewModel : IWidgetViewModel<Level2WidgetSettingsModel>
    {
        event Action UpdateTitle;

        /// <summary>
        /// Raised when the located or available short shares of the symbol change.
        /// </summary>
        event Action OnShortSharesChanged;

        StockInfo Stock { get; }

        ILevel2OrderExecutionComponent Level2OrderExecutionComponent { get; }

        /// <summary>
        /// The bid side, best (highest) price first.
        /// </summary>
        ReadOnlyObservableCollection<Level2RecordModel> BidRecords { get; }

        /// <summary>
        /// The ask side, best (lowest) price first.
        /// </summary>
        ReadOnlyObservableCollection<Level2RecordModel> AskRecords { get; }

        bool IsCurrentStockHardToBorrow { get; }

        int ShortAvailableShares { get; }

        int ShortLocatedShares { get; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        /// <summary>
        /// Opens the fast order pop-up for a row of the book: a bid row buys, an ask row sells, at
        /// the row's price.
        /// </summary>
        void ShowFastOrderEntry(FastOrderArgs args);

        void SetSharesToOrderEntry(int shares);

        void SetDestinationToOrderEntry(string destination);

        void SetPriceToOrderEntry(double price);
    }
}
