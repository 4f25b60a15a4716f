/*
 * Extends the level-1 model with best bid and offer fields and the change figures derived from
 * them, fed by three Update overloads. Prints set the last trade and its change from the close and
 * the open. Daily info sets ratios from those changes. Quotes move one side of the book. Updates
 * only write properties; RaisePropertiesChanged announces them.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using DradaLix.Platform.Extensions;
using DradaLix.Shared.Utils;

namespace DradaLix.Platform.Equity.Models.MarketData.Level1
{
    public class Level1ExtendedModel : Level1Model
    {
        /// <summary>
        /// Underscore fields hold the last raised value, not the current one. The strings start
        /// empty to match their properties, so an unset Symbol, CompanyName or LastExchange is
        /// never raised.
        /// </summary>
        private string _symbol = string.Empty;
        private string _companyName = string.Empty;
        private DateTime _time;
        private double _bboBidPrice;
        private double _bboAskPrice;
        private int _bboBidSize;
        private int _bboAskSize;
        private double _aChng;
        private double _chgOpen;
        private double _oChng;
        private double _hlPriceRange;
        private double _bboBaSpread;
        private double _bboBidAskRatio;
        private string _lastExchange = string.Empty;
        private double _previousLastPrice;

        public string Symbol { get; set; }
        public string CompanyName { get; set; }
        public DateTime Time { get; set; }
        public double BboBidPrice { get; set; }
        public double BboAskPrice { get; set; }
        public int BboBidSize { get; set; }
        public int BboAskSize { get; set; }
        public double AChng { get; set; }
        public double ChgOpen { get; set; }
        public double OChng { get; set; }
        public double HLPriceRange { get; set; }
        public double BboBaSpread { get; set; }
        public double BboBidAskRatio { get; set; }
        public string LastExchange { get; set; }
        public double PreviousLastPrice { get; set; }

        public Level1ExtendedModel()
        {
            Symbol = string.Empty;
            CompanyName = string.Empty;
            LastExchange = string.Empty;
        }

        /// <summary>
        /// Clears prices, sizes and derived figures but keeps Symbol, CompanyName and Time, so a
        /// reset model still names its instrument.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            BboBidPrice = 0;
            BboBidSize = 0;
            BboAskPrice = 0;
            BboAskSize = 0;
            BboBaSpread = 0;
            BboBidAskRatio = 0;
            AChng = 0;
            OChng = 0;
            ChgOpen = 0;
            HLPriceRange = 0;
            PreviousLastPrice = 0;
            LastExchange = string.Empty;
        }

        /// <summary>
        /// Replaces the base handler without calling it, so the base recalculation does not run
        /// here: Chg is set below, while ChgPercent and AChng keep their values until the next
        /// Update with EquityTodayInfo.
        /// </summary>
        public override void Update(EquityPrint print)
        {
            Time = print.Time;
            // Must come before the write to Last so the prior trade price is kept.
            PreviousLastPrice = Last;
            Last = print.Price;
            Size = print.Shares;
            LastExchange = print.Exchange ?? string.Empty;

            // Example: Last 10.5, Close 10 and Open 10.2 give Chg 0.5 and ChgOpen 0.3; a zero Last
            // gives zero for both instead of minus the close.
            if (Last.Equal(0))
            {
                Chg = 0;
                ChgOpen = 0;
            }
            else
            {
                Chg = Last - Close;
                ChgOpen = Last - Open;
            }
        }

        public override void Update(EquityTodayInfo todayInfo)
        {
            base.Update(todayInfo);

            // ChgPercent is recomputed from Chg, which the base call set to 0 for a non-positive
            // Last. Example: Chg 0.5 and Close 10 give ChgPercent 5 and AChng 0.05; a zero Close
            // gives NaN and 0.
            if (Close.Equal(0))
            {
                ChgPercent = double.NaN;
                AChng = 0;
            }
            else
            {
                ChgPercent = 100 * (Chg / Close);
                AChng = Chg / Close;
            }

            // Uses the ChgOpen from the latest print, not one rebuilt from the new Open. Example:
            // ChgOpen 0.3 and Open 10.2 give about 0.0294.
            if (Open.Equal(0))
            {
                OChng = 0;
            }
            else
            {
                OChng = ChgOpen / Open;
            }

            HLPriceRange = todayInfo.High - todayInfo.Low;
        }

        public void Update(EquityQuote quote)
        {
            Time = quote.Time;

            // Only BboAsk moves the offer; every other reason updates the bid.
            if (quote.UpdateReason == EquityQuoteUpdateReason.BboAsk)  // offer
            {
                BboAskSize = quote.Shares;
                BboAskPrice = quote.Price;
            }
            else
            {
                BboBidSize = quote.Shares;
                BboBidPrice = quote.Price;
            }

            // Computed from both sides after each quote, so a side not yet quoted counts as 0. Bid
            // minus ask is negative in a normal book: bid 10.00 and ask 10.02 give -0.02 and a
            // ratio near 0.998.
            BboBaSpread = BboBidPrice - BboAskPrice;

            // A zero ask gives a ratio of 0 rather than a division.
            if (BboAskPrice.Equal(0.0))
            {
                BboBidAskRatio = 0.0;
            }
            else
            {
                BboBidAskRatio = BboBidPrice / BboAskPrice;
            }
        }

        public override void RaisePropertiesChanged()
        {
            base.RaisePropertiesChanged();

            // Each property is raised only when its value has changed since the last call.
            this.CheckValuesAndRisePropertyChanged(ref _symbol, Symbol, nameof(Symbol));
            this.CheckValuesAndRisePropertyChanged(ref _companyName, CompanyName, nameof(CompanyName));
            this.CheckValuesAndRisePropertyChanged(ref _time, Time, nameof(Time));
            this.CheckValuesAndRisePropertyChanged(ref _bboBidPrice, BboBidPrice, nameof(BboBidPrice));
            this.CheckValuesAndRisePropertyChanged(ref _bboAskPrice, BboAskPrice, nameof(BboAskPrice));
            this.CheckValuesAndRisePropertyChanged(ref _bboBidSize, BboBidSize, nameof(BboBidSize));
            this.CheckValuesAndRisePropertyChanged(ref _bboAskSize, BboAskSize, nameof(BboAskSize));
            this.CheckValuesAndRisePropertyChanged(ref _aChng, AChng, nameof(AChng));
            this.CheckValuesAndRisePropertyChanged(ref _chgOpen, ChgOpen, nameof(ChgOpen));
            this.CheckValuesAndRisePropertyChanged(ref _oChng, OChng, nameof(OChng));
            this.CheckValuesAndRisePropertyChanged(ref _hlPriceRange, HLPriceRange, nameof(HLPriceRange));
            this.CheckValuesAndRisePropertyChanged(ref _bboBaSpread, BboBaSpread, nameof(BboBaSpread));
            this.CheckValuesAndRisePropertyChanged(ref _bboBidAskRatio, BboBidAskRatio, nameof(BboBidAskRatio));
            this.CheckValuesAndRisePropertyChanged(ref _lastExchange, LastExchange, nameof(LastExchange));
            this.CheckValuesAndRisePropertyChanged(ref _previousLastPrice, PreviousLastPrice, nameof(PreviousLastPrice));
        }

    }
}
