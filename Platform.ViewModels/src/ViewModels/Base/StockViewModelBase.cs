using System;
using System.Reactive.Linq;

using DradaLix.Platform.Models;

using Platform.Shared.Enums;
using Platform.Shared.Messages;
using Platform.Shared.Models.ViewModels;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// The base of a widget that follows one symbol (Level1, Level2, board, time and sales,
    /// fundamental data, order tickets). It changes its symbol when the user types one
    /// (ChangeSymbol), when a widget of its link slot sends one, and, while linked to focus, when
    /// any widget of its market sends one. The view re-captions itself on UpdateTitle.
    /// </summary>
    public abstract class StockViewModelBase<TSettings> : ViewModelBase<TSettings>, IViewModelSubscribable, ILinkedSlotViewModel
        where TSettings : class, new()
    {
        #region Constructors

        protected StockViewModelBase()
        {
            Stock = new StockInfo(string.Empty, string.Empty);

            Subscriptions.Add(SymbolMessages().Subscribe(OnSymbolMessage));
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks the view to rebuild its caption (the symbol changed).
        /// </summary>
        public event Action UpdateTitle;

        #endregion

        #region Properties

        [Reactive]
        public StockInfo Stock { get; private set; }

        /// <summary>
        /// The market the widget trades in: the shell cancels the widget's pending orders and
        /// routes typed symbols by it.
        /// </summary>
        public abstract TradingType TradingType { get; }

        [Reactive]
        public int LinkedSlotId { get; set; }

        /// <summary>
        /// True while the widget follows the symbol of any widget of its market.
        /// </summary>
        [Reactive]
        public bool IsLinkedToFocus { get; private set; }

        #endregion

        #region Methods

        public void LinkToFocus(bool isLinked)
        {
            IsLinkedToFocus = isLinked;
        }

        /// <summary>
        /// Follows a symbol typed by the user.
        /// </summary>
        public void ChangeSymbol(string symbol)
        {
            ChangeStock(new StockInfo(symbol, string.Empty));
        }

        /// <summary>
        /// Makes the stock the widget's own: the view model moves its subscriptions (OnStockChanged)
        /// and the view re-captions itself. The same stock again changes nothing.
        /// </summary>
        public void ChangeStock(StockInfo stock)
        {
            if (stock == null || string.IsNullOrWhiteSpace(stock.Symbol) || stock.Equals(Stock))
            {
                return;
            }

            var previous = Stock;
            Stock = new StockInfo(stock.Symbol.Trim().ToUpperInvariant(), stock.Exchange);
            OnStockChanged(previous, Stock);

            UpdateTitle?.Invoke();
        }

        /// <summary>
        /// Moves the widget's market data (and order entry) from the previous stock to the new one.
        /// </summary>
        protected abstract void OnStockChanged(StockInfo previous, StockInfo current);

        /// <summary>
        /// The symbols other widgets send: crypto widgets hear crypto symbols (with their
        /// exchange), the others equity symbols.
        /// </summary>
        private IObservable<SymbolMessage> SymbolMessages()
        {
            if (TradingType == TradingType.Crypto)
            {
                return MessageBus.Current.Listen<CryptoViewSymbolUpdateMessage>()
                                 .Select(message => new SymbolMessage(new StockInfo(message.Symbol, message.Exchange), message.SlotId, message.Sender));
            }

            return MessageBus.Current.Listen<EquityViewSymbolUpdateMessage>()
                             .Select(message => new SymbolMessage(new StockInfo(message.Symbol, string.Empty), message.SlotId, message.Sender));
        }

        private void OnSymbolMessage(SymbolMessage message)
        {
            if (ReferenceEquals(message.Sender, this))
            {
                return;
            }

            var isOfSlot = LinkedSlotId != 0 && message.SlotId == LinkedSlotId;
            if (isOfSlot || IsLinkedToFocus)
            {
                ChangeStock(message.Stock);
            }
        }

        #endregion

        #region Nested types

        private sealed class SymbolMessage
        {
            public SymbolMessage(StockInfo stock, int slotId, object sender)
            {
                Stock = stock;
                SlotId = slotId;
                Sender = sender;
            }

            public StockInfo Stock { get; }

            public int SlotId { get; }

            public object Sender { get; }
        }

        #endregion
    }
}
