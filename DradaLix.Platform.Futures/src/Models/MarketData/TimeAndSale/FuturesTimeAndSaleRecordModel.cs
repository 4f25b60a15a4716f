/*
 * Futures time-and-sales row with decimal price and size. TnSType distinguishes prints from bid or
 * ask quote entries.
 */
using DradaLix.Platform.Futures.Enums;
using DradaLix.Platform.Models.MarketData;

namespace DradaLix.Platform.Futures.Models.MarketData.TimeAndSale
{
    public class FuturesTimeAndSaleRecordModel : TimeAndSaleRecordModel<decimal, decimal>
    {
        public FuturesTnSType TnSType { get; set; }
    }
}
