using DradaLix.Platform.Equity.Models.ExecutionData;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView
{
    /// <summary>
    /// The order-entry strip of the Level2 widget: the entry its book clicks and hotkeys fill in.
    /// </summary>
    public interface ILevel2OrderExecutionComponent : IOrderExecutionComponentBase
    {
        EquityOrderEntryModel Entry { get; }
    }
}
