/*
 * Holds the latest best bid and offer and the day's high and low for a time-and-sale view, updated
 * from quotes and today-info messages. NewHigh and NewLow are only ever set to true here; nothing
 * in this class clears them.
 */
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Utility
{
    public class TimeAndSaleUpdateCache
    {
        public bool NewHigh { get; set; }

        public bool NewLow { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double BboBidPrice { get; set; }

        public double BboAskPrice { get; set; }

        public int BboBidSize { get; set; }

        public int BboAskSize { get; set; }

        public void Update(EquityQuote quote)
        {
            // Any update reason other than BboAsk is written to the bid side.
            if (quote.UpdateReason == EquityQuoteUpdateReason.BboAsk)
            {
                BboAskSize = quote.Shares;
                BboAskPrice = quote.Price;
            }
            else
            {
                BboBidSize = quote.Shares;
                BboBidPrice = quote.Price;
            }
        }

        public void Update(EquityTodayInfo todayInfo)
        {
            // Exact equality against the stored value, which starts at 0. The first today-info
            // with a low of 12.5 sets Low to 12.5 and NewLow to true, and a repeat of 12.5 changes
            // nothing.
            if (!Low.Equals(todayInfo.Low))
            {
                Low = todayInfo.Low;
                NewLow = true;
            }

            // This early return skips only the high check; the low was already handled above.
            if(High.Equals(todayInfo.High)) return;

            High = todayInfo.High;
            NewHigh = true;
        }
    }
}
