using System;
using System.Reactive.Linq;

using DynamicData;

using Platform.Shared.Messages;
using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.Unified
{
    /// <summary>
    /// The base of the unified (equity and crypto) blotters: their rows can be narrowed to the
    /// symbol in focus, the last symbol a widget of either market sent.
    /// </summary>
    public abstract class UnifiedGridViewModelBase : GridViewModelBase<GridViewSettingsModel>
    {
        protected UnifiedGridViewModelBase()
        {
            Subscriptions.Add(MessageBus.Current.Listen<EquityViewSymbolUpdateMessage>().Select(message => message.Symbol)
                                        .Merge(MessageBus.Current.Listen<CryptoViewSymbolUpdateMessage>().Select(message => message.Symbol))
                                        .Subscribe(symbol => FocusedSymbol = symbol));
        }

        /// <summary>
        /// True while only the rows of the symbol in focus show.
        /// </summary>
        [Reactive]
        public bool IsFocusedToSymbol { get; private set; }

        [Reactive]
        public string FocusedSymbol { get; private set; }

        public void FocusToSymbol(bool isFocused)
        {
            IsFocusedToSymbol = isFocused;
        }

        /// <summary>
        /// The rows, narrowed to the symbol in focus while focusing.
        /// </summary>
        protected IObservable<IChangeSet<TRecord>> FilterBySymbol<TRecord>(IObservable<IChangeSet<TRecord>> records, Func<TRecord, string> symbolOf)
        {
            var filter = this.WhenAnyValue(viewModel => viewModel.IsFocusedToSymbol, viewModel => viewModel.FocusedSymbol,
                                           (isFocused, symbol) => new Func<TRecord, bool>(record => !isFocused || string.Equals(symbolOf(record), symbol)));

            return records.Filter(filter);
        }
    }
}
