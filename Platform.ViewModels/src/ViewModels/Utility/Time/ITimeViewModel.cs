using DradaLix.Platform.Models;

using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Utility.Time
{
    /// <summary>
    /// The market time widget: a clock of the market's time.
    /// </summary>
    public interface ITimeViewModel : IViewModelBase
    {
        /// <summary>
        /// The market clock, moved every second.
        /// </summary>
        PlatformTime PlatformTime { get; }
    }
}
