using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

namespace Platform.ViewModels.ViewModels.Market.Crypto.AdvancedOrderBook
{
    /// <summary>
    /// The advanced crypto order book widget: the order book in a window of its own.
    /// </summary>
    public interface ICryptoAdvancedOrderBookViewModel : ICryptoOrderBookViewModel
    {
    }
}
