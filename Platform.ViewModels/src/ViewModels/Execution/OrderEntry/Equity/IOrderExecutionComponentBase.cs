using System.Windows.Input;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity
{
    /// <summary>
    /// The order-entry part of a widget (Level1 ticket, Level2 strip, crypto order book strip):
    /// its Buy and Sell send the entry's order.
    /// </summary>
    public interface IOrderExecutionComponentBase
    {
        ICommand BuyCommand { get; }

        ICommand SellCommand { get; }
    }
}
