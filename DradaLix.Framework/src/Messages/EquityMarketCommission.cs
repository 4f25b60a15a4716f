/*
 * Value type pairing a commission type with a rate. ShallowCopy builds a new struct holding the
 * same two fields, the same result that plain struct assignment gives.
 */
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public struct EquityMarketCommission
    {
        public EquityCommissionType CommissionType { get; set; }

        public double Rate { get; set; }

        public EquityMarketCommission ShallowCopy()
        {
            return new EquityMarketCommission()
            {
                CommissionType = CommissionType,

                Rate = Rate
            };
        }
    }
}
