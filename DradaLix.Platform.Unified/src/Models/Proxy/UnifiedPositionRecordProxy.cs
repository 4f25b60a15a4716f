/*
 * Wraps either an equity or a crypto position record behind one set of display properties, so both
 * kinds of position can be shown in a single list. Each getter switches on the record's runtime
 * type. Prices are formatted as currency text, and equity numbers are converted with
 * SafeCastToDecimal. Either constructor subscribes to the record's Changed stream and gathers
 * changes into half-second windows. It then re-raises each changed property name on the proxy on
 * the main-thread scheduler, so bindings to same-named proxy properties refresh. Dispose ends that
 * subscription.
 */
namespace DradaLix.Platform.Unified.Models.Proxy
{
    using System;
    using System.Linq;
    using ReactiveUI;
    using System.Reactive.Linq;
    using DradaLix.Platform.Extensions;
    using DradaLix.Platform.Equity.Models.ExecutionData;
    using DradaLix.Platform.Crypto.Models.ExecutionData;

    /// <summary>
    /// Implements IDisposable because each instance holds a live subscription to its record, and
    /// that subscription keeps notifying the proxy until it is disposed.
    /// </summary>
    public class UnifiedPositionRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Length in milliseconds of each buffering window. All changes made within one window
        /// collapse into one round of notifications, so a property changed ten times in 500 ms is
        /// raised once.
        /// </summary>
        private const int PositionUpdateTick = 500;

        /// <summary>
        /// Assigned by both constructors and released in Dispose.
        /// </summary>
        private System.IDisposable _subscription;

        /// <summary>
        /// Held as the shared base type. Every getter below pattern-matches it back to the crypto
        /// or equity model, and any other subclass falls through to the default branches.
        /// </summary>
        public readonly DradaLix.Platform.Models.ExecutionData.PositionRecordModel PositionRecord;

        public UnifiedPositionRecordProxy(EquityPositionRecordModel positionRecord)
        {
            // Assigned first because the next lines read AccountName and Symbol from it. Those two
            // values are copied once here and are not refreshed by later changes to the record.
            this.PositionRecord = positionRecord;
            this.MarketType = DradaLix.Platform.Unified.Enums.UnifiedMarketType.Stocks.ToString();
            this.AccountName = this.PositionRecord.AccountName;
            this.Symbol = this.PositionRecord.Symbol;
            // Buffer emits a list every 500 ms even when nothing changed, so Where drops the empty
            // lists before ObserveOn moves the raising onto the UI scheduler. Example: if Price,
            // Last and Price change in one window, the result is one list of three entries, and
            // two names are raised.
            this._subscription = this.PositionRecord.Changed
            .Buffer(TimeSpan.FromMilliseconds(PositionUpdateTick))
            .Where(changes => changes.Count != 0)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(changes =>
            {
                // Distinct limits notifications to one per property name per window.
                foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct().ToList())
                {
                    this.RaisePropertyChanged(propertyName);
                }
            });
        }

        /// <summary>
        /// Same setup as the equity constructor; only the market type text differs.
        /// </summary>
        public UnifiedPositionRecordProxy(CryptoPositionRecordModel originalPositionRecord)
        {
            this.PositionRecord = originalPositionRecord;
            this.MarketType = DradaLix.Platform.Unified.Enums.UnifiedMarketType.Cryptocurrencies.ToString();
            this.AccountName = this.PositionRecord.AccountName;
            this.Symbol = this.PositionRecord.Symbol;
            this._subscription = this.PositionRecord.Changed
            .Buffer(TimeSpan.FromMilliseconds(PositionUpdateTick))
            .Where(changes => changes.Count != 0)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(changes =>
            {
                foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct().ToList())
                {
                    this.RaisePropertyChanged(propertyName);
                }
            });
        }

        public string MarketType { get; }

        public string AccountName { get; }

        public string Symbol { get; }

        public string Price
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        // Crypto prices are shown as currency with six decimals and equity prices
                        // with two, both in the current culture's currency format. Example: an
                        // equity price of 12.3 shows as 12.30 with the culture's symbol.
                        return positionRecord.Price.ToString("C6");
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Price.SafeCastToDecimal().ToString("C2");
                    default:
                        // Gives empty text rather than null when the record is neither kind.
                        return string.Empty;
                }
            }
        }

        public decimal Shares
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        // Rounds to six places using Math.Round's default round-half-to-even rule.
                        // Example: 1.2345675 becomes 1.234568, and 0.0000005 becomes 0.
                        return Math.Round(positionRecord.Shares, 6);
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Shares;
                    default:
                        return decimal.Zero;
                }
            }
        }
        /// <summary>
        /// Typed as object because each model's Side is returned unconverted, so callers see
        /// whichever type that model uses. The fallback is a boxed int 0.
        /// </summary>
        public object Side
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Side;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Side;
                    default:
                        return 0;
                }
            }
        }
        public decimal Bp
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Bp;
                    case EquityPositionRecordModel positionRecord:
                        // Equity values pass through SafeCastToDecimal while crypto values are
                        // returned directly. Every decimal getter below repeats this pattern and
                        // falls back to zero for any other record type.
                        return positionRecord.Bp.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal Close
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Close;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Close.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal Commission
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Commission;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Commission.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal Open
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Open;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Open.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal Pls
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Pls;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Pls.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal TotalPl
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.TotalPl;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.TotalPl.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal TopOfBook
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.TopOfBook;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.TopOfBook.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal OpenPrint
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.OpenPrint;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.OpenPrint.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal PlsPrint
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.PlsPrint;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.PlsPrint.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal TotalPlPrint
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.TotalPlPrint;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.TotalPlPrint.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }
        public decimal Last
        {
            get
            {
                switch (this.PositionRecord)
                {
                    case CryptoPositionRecordModel positionRecord:
                        return positionRecord.Last;
                    case EquityPositionRecordModel positionRecord:
                        return positionRecord.Last.SafeCastToDecimal();
                    default:
                        return decimal.Zero;
                }
            }
        }

        public void Dispose()
        {
            // Stops the buffering timer and all further property notifications, after which the
            // proxy no longer follows changes to the record.
            this._subscription?.Dispose();
        }
    }
}
