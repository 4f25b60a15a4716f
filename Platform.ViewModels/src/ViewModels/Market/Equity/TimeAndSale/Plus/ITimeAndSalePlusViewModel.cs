using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Plus
{
    /// <summary>
    /// The time and sales Plus widget: the tape with the quote at each print.
    /// </summary>
    public interface ITimeAndSalePlusViewModel : ITimeAndSaleViewModelBase
    {
    }
}
