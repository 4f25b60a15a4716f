using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default
{
    /// <summary>
    /// The time and sales widget.
    /// </summary>
    public interface ITimeAndSaleViewModel : ITimeAndSaleViewModelBase
    {
    }
}
