using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    /// <summary>
    /// The equity board: the level 1 data of every symbol put on it (typed, linked or imported),
    /// until the user removes it.
    /// </summary>
    public interface IBoardViewModel : IWidgetViewModel<BoardViewSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        ReadOnlyObservableCollection<Level1ExtendedModel> BoardViewRecords { get; }

        Level1ExtendedModel SelectedRecord { get; set; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        void RemoveRecord(Level1ExtendedModel record);

        /// <summary>
        /// Puts the symbols on the board (a .txt import).
        /// </summary>
        void SubscribeOnSymbols(List<string> symbols);
    }
}
