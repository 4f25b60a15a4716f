/*
 * Extended level-1 quote state for one futures symbol. Update and Reset write plain properties
 * without notifying. Private fields keep the values last published. RaisePropertiesChanged
 * compares the two sets and raises a change notification only for values that differ. Callers
 * therefore apply any number of updates and then call RaisePropertiesChanged once to publish them
 * together.
 */
using DradaLix.Framework.Messages;
using System;

namespace DradaLix.Platform.Futures.Models.MarketData.Level1
{
    public class FuturesLevel1ExtendedModel : FuturesLevel1Model
    {
        /// <summary>
        /// These fields are not the backing storage of the properties below; they are the last
        /// values announced through RaisePropertiesChanged.
        /// </summary>
        private string _symbol = string.Empty;
        private string _companyName = string.Empty;
        private DateTime _time;
        private decimal _bboBidPrice;
        private decimal _bboAskPrice;
        private decimal _bboBidSize;
        private decimal _bboAskSize;
        private decimal _volume;
        private decimal _chgPercent;
        private decimal _chg;
        private decimal _high;
        private decimal _low;
        private string _lastExchange = string.Empty;
        private decimal _previousLastPrice;

        /// <summary>
        /// Sets the string properties to empty rather than null, because the change check calls
        /// Equals on the stored value, which must not be null.
        /// </summary>
        public FuturesLevel1ExtendedModel() : base()
        {
            Symbol = String.Empty;
            CompanyName = String.Empty;
            LastExchange = string.Empty;
        }

        public string Symbol { get; set; }
        public string CompanyName { get; set; }
        public DateTime Time { get; set; }
        public decimal BboBidPrice { get; set; }
        public decimal BboAskPrice { get; set; }

        public decimal BboBidSize { get; set; }
        public decimal BboAskSize { get; set; }

        public decimal Volume { get; set; }
        public decimal ChgPercent { get; set; }
        public decimal Chg { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }

        public string LastExchange { get; set; }

        public decimal PreviousLastPrice { get; set; }

        /// <summary>
        /// Clears the quote, change, volume and previous-price values and LastExchange. Symbol,
        /// CompanyName, Time, High and Low are kept. No notification is raised until
        /// RaisePropertiesChanged runs.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            BboBidPrice = BboBidSize = BboAskPrice = BboAskSize = Chg = ChgPercent = decimal.Zero;
            Volume = PreviousLastPrice = decimal.Zero;
            LastExchange = string.Empty;
        }

        /// <summary>
        /// Does not call the base method; it sets Last and Size itself after saving the old Last.
        /// For example, Last 100 followed by a print at 101 leaves PreviousLastPrice 100 and Last
        /// 101.
        /// </summary>
        public override void Update(CryptoPrint print)
        {
            Time = print.Time;
            PreviousLastPrice = Last;
            Last = print.Price;
            Size = print.Size;
            // A null exchange is stored as empty so the later Equals check has a non-null value to
            // work with.
            LastExchange = print.Exchange ?? string.Empty;
        }

        public void Update(CryptoQuote quote)
        {
            Time = quote.Time;

            // Only BboAsk writes the ask side; every other reason is treated as a bid update.
            switch (quote.UpdateReason)
            {
                case CryptoQuoteUpdateReason.BboAsk:
                    BboAskSize = quote.Size;
                    BboAskPrice = quote.Price;
                    break;
                default:
                    BboBidSize = quote.Size;
                    BboBidPrice = quote.Price;
                    break;
            }
        }

        /// <summary>
        /// Base values are published first, then the extended values, one notification per changed
        /// value.
        /// </summary>
        public override void RaisePropertiesChanged()
        {
            base.RaisePropertiesChanged();
            CheckValuesAndRisePropertyChanged(ref _symbol, Symbol, nameof(Symbol));
            CheckValuesAndRisePropertyChanged(ref _companyName, CompanyName, nameof(CompanyName));
            CheckValuesAndRisePropertyChanged(ref _time, Time, nameof(Time));
            CheckValuesAndRisePropertyChanged(ref _bboBidPrice, BboBidPrice, nameof(BboBidPrice));
            CheckValuesAndRisePropertyChanged(ref _bboAskPrice, BboAskPrice, nameof(BboAskPrice));
            CheckValuesAndRisePropertyChanged(ref _bboBidSize, BboBidSize, nameof(BboBidSize));
            CheckValuesAndRisePropertyChanged(ref _bboAskSize, BboAskSize, nameof(BboAskSize));
            CheckValuesAndRisePropertyChanged(ref _volume, Volume, nameof(Volume));
            CheckValuesAndRisePropertyChanged(ref _chg, Chg, nameof(Chg));
            CheckValuesAndRisePropertyChanged(ref _chgPercent, ChgPercent, nameof(ChgPercent));
            CheckValuesAndRisePropertyChanged(ref _high, High, nameof(High));
            CheckValuesAndRisePropertyChanged(ref _low, Low, nameof(Low));
            CheckValuesAndRisePropertyChanged(ref _lastExchange, LastExchange, nameof(LastExchange));
            CheckValuesAndRisePropertyChanged(ref _previousLastPrice, PreviousLastPrice, nameof(PreviousLastPrice));
        }
    }
}
