using System.Collections.ObjectModel;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Execution.Locate
{
    /// <summary>
    /// The short-locate orders: quotes asked for, offers accepted and their fills.
    /// </summary>
    public interface ILocateOrdersViewModel : IGridViewModel<GridViewSettingsModel>
    {
        ReadOnlyObservableCollection<LocateOrderProxy> Records { get; }

        LocateOrderProxy SelectedRecord { get; set; }

        /// <summary>
        /// Asks the locate desk for a quote of shares of the symbol.
        /// </summary>
        void RequestLocateQuote(string symbol, int shares);

        /// <summary>
        /// Accepts the offer of the selected locate order.
        /// </summary>
        void AcceptLocateOffer();
    }
}
