using DradaLix.Platform.Crypto.Models.ExecutionData;

using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry
{
    /// <summary>
    /// The order-entry strip of the crypto order book: the entry its book clicks fill in.
    /// </summary>
    public interface IOrderBookOrderExecutionComponent : IOrderExecutionComponentBase
    {
        CryptoOrderEntryModel Entry { get; }
    }
}
