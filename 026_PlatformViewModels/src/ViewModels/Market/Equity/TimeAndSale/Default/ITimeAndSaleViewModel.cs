namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default
{
    using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

    /// <summary>
    /// The time and sales widget.
    /// </summary>
    public interface ITimeAndSaleViewModel : ITimeAndSaleViewModelBase
    {
    }
}
