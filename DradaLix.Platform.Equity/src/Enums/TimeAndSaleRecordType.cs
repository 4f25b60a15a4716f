/*
 * Byte-sized bit flags for time-and-sale records; Quote sets both bid and ask bits, so its value
 * is 6.
 */
using System;

namespace DradaLix.Platform.Equity.Enums
{
    [Flags]
    public enum TimeAndSaleRecordType : byte
    {
        None = 0,
        Trade = 1,
        BboBid = 2,
        BboAsk = 4,
        Quote = BboBid | BboAsk
    }
}
