/*
 * Extends the level-one quote with symbol, best bid/offer, daily statistics and the last trade's
 * exchange. The Update methods and Reset write the public properties without notifying anyone.
 * RaisePropertiesChanged later compares each property with its private shadow field, raises a
 * change only for values that differ, and then stores the new value. Callers can therefore apply
 * many updates and publish them once.
 */
using DradaLix.Framework.Messages;
using System;

namespace DradaLix.Platform.Crypto.Models.MarketData.Level1
{
    public class CryptoLevel1ExtendedModel : CryptoLevel1Model
    {
        /// <summary>
        /// These fields are not backing stores. Each holds the value last announced to listeners.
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
        /// Starting the strings empty matches their shadow fields, so the first
        /// RaisePropertiesChanged announces nothing for them.
        /// </summary>
        public CryptoLevel1ExtendedModel():base()
        {
            Symbol = string.Empty;
            CompanyName = string.Empty;
            LastExchange = string.Empty;
        }

        /// <summary>
        /// Clears prices, sizes, change and volume, along with Last and Size through the base.
        /// Symbol, CompanyName, Time, High and Low are kept.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            BboBidPrice = decimal.Zero;
            BboBidSize = decimal.Zero;
            BboAskPrice = decimal.Zero;
            BboAskSize = decimal.Zero;
            Chg = decimal.Zero;
            ChgPercent = decimal.Zero;
            Volume = decimal.Zero;
            PreviousLastPrice = decimal.Zero;
            LastExchange = string.Empty;
        }

        /// <summary>
        /// Replaces the base update and does not call it. Last is saved before it is overwritten,
        /// so with Last 100 a print at 101 leaves PreviousLastPrice 100 and Last 101. A null
        /// exchange is stored as empty.
        /// </summary>
        public override void Update(CryptoPrint print)
        {
            Time = print.Time;
            PreviousLastPrice = Last;
            Last = print.Price;
            Size = print.Size;
            LastExchange = print.Exchange ?? string.Empty;
        }

        /// <summary>
        /// Any reason other than BboAsk is treated as a bid update. Last and Size are left
        /// unchanged.
        /// </summary>
        public void Update(CryptoQuote quote)
        {
            Time = quote.Time;
            if (quote.UpdateReason == CryptoQuoteUpdateReason.BboAsk)
            {
                BboAskSize = quote.Size;
                BboAskPrice = quote.Price;
            }
            else
            {
                BboBidSize = quote.Size;
                BboBidPrice = quote.Price;
            }
        }
        /// <summary>
        /// The base raises Last and Size first, then this class announces its own properties in the
        /// listed order.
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
