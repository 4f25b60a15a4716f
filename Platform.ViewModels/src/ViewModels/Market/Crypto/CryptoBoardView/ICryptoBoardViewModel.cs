using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    /// <summary>
    /// The crypto board: the level 1 data of every symbol (on its exchange) put on it, until the
    /// user removes it.
    /// </summary>
    public interface ICryptoBoardViewModel : IWidgetViewModel<CryptoBoardViewSettingsModel>
    {
        event Action UpdateTitle;

        StockInfo Stock { get; }

        ReadOnlyObservableCollection<CryptoLevel1ExtendedModel> BoardViewRecords { get; }

        CryptoLevel1ExtendedModel SelectedRecord { get; set; }

        void LinkToFocus(bool isLinked);

        void ChangeSymbol(string symbol);

        void RemoveRecord(CryptoLevel1ExtendedModel record);

        /// <summary>
        /// Puts the symbols ("SYMBOL" or "SYMBOL:EXCHANGE") on the board (a .txt import).
        /// </summary>
        void SubscribeOnSymbols(List<string> symbols);
    }
}
