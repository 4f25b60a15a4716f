/*
 * Adds quote context, record types and sizes to a generic time-and-sale record and lets it be
 * copied.
 */
using System;
using DradaLix.Platform.Models.MarketData;

namespace DradaLix.Platform.Equity.Models.MarketData.TimeAndSale
{
    public class EquityTimeAndSaleRecordModel : TimeAndSaleRecordModel<double, int>, ICloneable
    {
        public double Ask { get; set; }
        public double Bid { get; set; }
        public Enums.TimeAndSaleRecordType RecordType { get; set; }
        public Enums.TimeAndSaleExtendedRecordType ExtendedType { get; set; }
        public int AskSize { get; set; }
        public int BidSize { get; set; }
        public string TnsPlusSize { get; set; }

        /// <summary>
        /// MemberwiseClone copies all fields, including those of the base classes, shallowly:
        /// reference fields such as TnsPlusSize are shared between the original and the copy.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
