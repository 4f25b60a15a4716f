using System;
using System.Reactive;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Market.Crypto.OrderBook
{
    /// <summary>
    /// The settings dialog of the crypto order books (regular and advanced).
    /// </summary>
    public interface ICryptoOrderBookSettingsViewModel
    {
        event Action OnClosing;

        ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        ReactiveCommand<Unit, Unit> OkCommand { get; }

        ReactiveCommand<Unit, Unit> CancelCommand { get; }
    }
}
