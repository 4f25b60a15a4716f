/*
 * Holds an editable copy of a symbol list for a dialog. SetStocksList copies the caller's
 * collection into Stocks, so edits leave the source untouched. Apply raises OnApply with a new
 * list snapshot and then closes, while Cancel only raises OnClose, so the host hears of the close
 * in both cases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// Edits a copy of one of an equity account's symbol lists: symbols are typed in and added, or
    /// removed; Apply hands the list to the risk info control, which puts it in the edited account.
    /// </summary>
    [Export(typeof(IEditStocksViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditStocksViewModel : ReactiveObject, IEditStocksViewModel
    {
        #region Constructors

        /// <summary>
        /// The commands have no can-execute condition, so they are always enabled, and each method
        /// guards its own input.
        /// </summary>
        public EditStocksViewModel()
        {
            AddCommand = ReactiveCommand.Create(Add);
            RemoveCommand = ReactiveCommand.Create(Remove);
            ApplyCommand = ReactiveCommand.Create(Apply);
            CancelCommand = ReactiveCommand.Create(Close);
        }

        #endregion

        #region Events

        /// <summary>
        /// Handlers get a new List copied from Stocks, so later edits to Stocks do not reach it.
        /// </summary>
        public event EventHandler<List<string>> OnApply;

        public event Action OnClose;

        #endregion

        #region Properties

        public ObservableCollection<string> Stocks { get; } = new ObservableCollection<string>();

        [Reactive]
        public string NewSymbol { get; set; }

        [Reactive]
        public string SelectedStock { get; set; }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        public ReactiveCommand<Unit, Unit> RemoveCommand { get; }

        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        #endregion

        #region Methods

        public void SetStocksList(ObservableCollection<string> stocks)
        {
            // Clearing first means a reused instance keeps none of an earlier list; a null
            // argument throws at the loop after the clear.
            Stocks.Clear();

            foreach (var stock in stocks)
            {
                Stocks.Add(stock);
            }
        }

        /// <summary>
        /// Symbols are kept in upper case, each once.
        /// </summary>
        private void Add()
        {
            // A typed " msft " becomes "MSFT". Null, blank, or already present input returns here
            // and leaves NewSymbol as typed.
            var symbol = NewSymbol?.Trim().ToUpperInvariant();
            if (string.IsNullOrEmpty(symbol) || Stocks.Contains(symbol))
            {
                return;
            }

            Stocks.Add(symbol);
            // The input box is cleared only after a successful add.
            NewSymbol = string.Empty;
        }

        private void Remove()
        {
            if (SelectedStock != null)
            {
                Stocks.Remove(SelectedStock);
            }
        }

        private void Apply()
        {
            // The snapshot is taken before Close, so handlers see the list exactly as edited.
            OnApply?.Invoke(this, Stocks.ToList());
            Close();
        }

        private void Close()
        {
            OnClose?.Invoke();
        }

        #endregion
    }
}
