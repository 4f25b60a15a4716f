using System;

using DradaLix.Chart.Common.Alerts;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.Models
{
    /// <summary>
    /// A price alert on a symbol. When a print reaches Price the alert closes and tells the user;
    /// a Buy or Sell alert also sends a limit order of Shares to Destination at Price plus
    /// PriceShift.
    /// </summary>
    /// <typeparam name="TPrice">The market's price type (double for equities, decimal for crypto).</typeparam>
    public class AlertModel<TPrice> : ReactiveObject
        where TPrice : struct
    {
        #region Constructors

        public AlertModel()
        {
            Symbol = string.Empty;
            Destination = string.Empty;
            Time = DateTime.Now;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Given by the alert service when the alert is added.
        /// </summary>
        public long Id { get; set; }

        [Reactive]
        public string Symbol { get; set; }

        [Reactive]
        public AlertType AlertType { get; set; }

        [Reactive]
        public TPrice Price { get; set; }

        /// <summary>
        /// Added to Price to give the limit price of the alert's order.
        /// </summary>
        [Reactive]
        public TPrice PriceShift { get; set; }

        [Reactive]
        public decimal Shares { get; set; }

        [Reactive]
        public string Destination { get; set; }

        /// <summary>
        /// True once the alert went off; a closed alert no longer watches the price.
        /// </summary>
        [Reactive]
        public bool IsClosed { get; set; }

        [Reactive]
        public DateTime Time { get; set; }

        #endregion
    }
}
