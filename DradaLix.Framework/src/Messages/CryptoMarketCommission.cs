/*
 * Holds a commission type with its taker and maker rates as a value type.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    public struct CryptoMarketCommission
    {
        public CryptoCommissionType CommissionType { get; set; }
        public double TakerRate { get; set; }
        public double MakerRate { get; set; }

        /// <summary>
        /// Because this is a struct, plain assignment already copies all three fields. This method
        /// returns the same values in a new instance.
        /// </summary>
        public CryptoMarketCommission ShallowCopy()
        {
            return new CryptoMarketCommission
            {
                CommissionType = CommissionType,
                TakerRate = TakerRate,
                MakerRate = MakerRate
            };
        }
    }
}
