/*
 * Time-and-sales row with decimal price and size, plus a type telling trade side or bid/ask quote.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Enums;
using DradaLix.Platform.Models.MarketData;

namespace DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale
{
    public class CryptoTimeAndSaleRecordModel : TimeAndSaleRecordModel<decimal, decimal>
    {
        public CryptoTnSType TnSType { get; set; }

        public CryptoTimeAndSaleRecordModel()
        {
        }
    }
}
