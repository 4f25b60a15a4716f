namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Plus
{
    using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

    /// <summary>
    /// The time and sales Plus widget: the tape with the quote at each print.
    /// </summary>
    public interface ITimeAndSalePlusViewModel : ITimeAndSaleViewModelBase
    {
    }
}
