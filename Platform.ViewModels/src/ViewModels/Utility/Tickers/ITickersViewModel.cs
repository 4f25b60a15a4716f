using System.Collections.ObjectModel;

using DradaLix.Platform.Crypto.Models;

using Platform.Shared.Settings;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.Tickers
{
    /// <summary>
    /// The tickers widget: the available crypto currencies with their market figures, favorites
    /// marked by the user.
    /// </summary>
    public interface ITickersViewModel : IWidgetViewModel<TickersSettingsModel>
    {
        ReadOnlyObservableCollection<CryptoCoin> Tickers { get; }
    }
}
