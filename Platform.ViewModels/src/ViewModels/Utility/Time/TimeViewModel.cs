using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Models;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Utility.Time
{
    /// <summary>
    /// The market time widget: the market clock of MarketTimeService, which follows the trading
    /// server's market time.
    /// </summary>
    [Export(typeof(ITimeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TimeViewModel : ReactiveObject, ITimeViewModel
    {
        [ImportingConstructor]
        public TimeViewModel(MarketTimeService marketTimeService)
        {
            PlatformTime = marketTimeService.PlatformTime;
        }

        public int Id { get; set; }

        public PlatformTime PlatformTime { get; }

        public void Dispose()
        {
        }
    }
}
