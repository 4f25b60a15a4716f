namespace Platform.Shared.Models.ViewModels
{
    using Platform.Shared.Enums;

    /// <summary>
    /// A widget that follows one symbol: the shell shows its symbol and cancels its pending
    /// orders by the market it trades in.
    /// </summary>
    /// <remarks>
    /// The shell also reads Stock (a StockInfo with Symbol); StockInfo is a DradaLix type that is
    /// not built yet, so that member joins this interface with it.
    /// </remarks>
    public interface IViewModelSubscribable : IViewModelBase
    {
        TradingType TradingType { get; }
    }
}
