using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Models
{
    /// <summary>
    /// The market clock the views show; MarketTimeService moves it every second.
    /// </summary>
    public class PlatformTime : ReactiveObject
    {
        [Reactive]
        public DateTime CurrentMarketTime { get; set; }
    }
}
