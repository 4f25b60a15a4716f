namespace Platform.ViewModels.ViewModels.Market.Crypto.AdvancedOrderBook
{
    using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

    /// <summary>
    /// The advanced crypto order book widget: the order book in a window of its own.
    /// </summary>
    public interface ICryptoAdvancedOrderBookViewModel : ICryptoOrderBookViewModel
    {
    }
}
