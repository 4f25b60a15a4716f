using DradaLix.Platform.Models;

using Platform.Shared.Enums;

namespace Platform.Shared.Models.ViewModels
{
    /// <summary>
    /// A widget that follows one symbol: the shell shows its symbol, gives it a symbol typed over
    /// it and cancels its pending orders by the market it trades in.
    /// </summary>
    public interface IViewModelSubscribable : IViewModelBase
    {
        TradingType TradingType { get; }

        StockInfo Stock { get; }

        void ChangeSymbol(string symbol);
    }
}
