/*
 * Abstract base for one exposure row: position identity, buying power and P&L figures, and trading
 * prices, as a ReactiveUI object whose [Reactive] properties notify on change. Most setters are
 * protected, so derived classes fill in the values.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;


namespace DradaLix.Platform.Models.ExecutionData
{
    public abstract class ExposureRecordModel : ReactiveObject
    {
        #region Various
        /// <summary>
        /// Only derived classes can set these two, and changing them raises no change notification.
        /// </summary>
        public string AccountName { get; protected set; }

        public string Symbol { get; protected set; }

        [Reactive] public decimal Price { get; protected set; }

        /// <summary>
        /// The only public setter here, so code outside the class hierarchy can change the share
        /// count.
        /// </summary>
        [Reactive] public decimal Shares { get; set; }

        /// <summary>
        /// Typed as object, so any side value can be stored and readers must cast it.
        /// </summary>
        [Reactive] public object Side { get; protected set; } // BUY / SELL
        #endregion

        #region MM
        [Reactive] public decimal Bp { get; protected set; } // Buying Power 

        [Reactive] public decimal Close { get; protected set; } // PL for CLOSED PART

        [Reactive] public decimal Commission { get; protected set; } // COMMISSIONS

        [Reactive] public decimal Open { get; protected set; } // PL for OPENING PART

        [Reactive] public decimal Pls { get; protected set; } // PL Sum of BASIS and OPENING and CLOSING

        [Reactive] public decimal TotalPl { get; protected set; } // TOTAL PL
        #endregion

        #region Trading
        [Reactive] public decimal TopOfBook { get; protected set; } // TOB

        [Reactive] public decimal OpenPrint { get; protected set; }

        [Reactive] public decimal PlsPrint { get; protected set; }

        [Reactive] public decimal TotalPlPrint { get; protected set; }

        [Reactive] public decimal Last { get; protected set; }
        #endregion
}
}
