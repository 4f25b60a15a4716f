/*
 * Plain codes marking a time-and-sale record as a bid or ask change or a kind of trade.
 */
namespace DradaLix.Platform.Equity.Enums
{
    public enum TimeAndSaleExtendedRecordType
    {
        None = 0x0,
        BboBid = 0x1,
        BboAsk = 0x2,
        TrdInside = 0x3,
        TrdAtAsk = 0x4,
        TrdAtBid = 0x5,
        TrdAboveAsk = 0x6,
        TrdBelowBid = 0x7,
        TrdHigh = 0x8,
        TrdLow = 0x9,
    }
}
