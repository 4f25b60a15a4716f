/*
 * Holds crypto order-entry form values with an added exchange field, a copy method and a preset
 * blank limit buy.
 */
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoOrderEntryModel : OrderEntryModel<decimal, decimal, CryptoTimeInForce, CryptoOrderType, CryptoOrderSide>, ICloneable
    {
        [ReactiveUI.Fody.Helpers.Reactive]
        public string Exchange { get; set; }
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-typed members are shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return (CryptoOrderEntryModel)MemberwiseClone();
        }
        /// <summary>
        /// Each access builds a new instance, so changing one copy never alters another default.
        /// </summary>
        public static CryptoOrderEntryModel Default => new CryptoOrderEntryModel()
        {
            Symbol = string.Empty,
            Shares = decimal.Zero,
            Price = decimal.Zero,
            Tif = CryptoTimeInForce.Day,
            OrderSide = CryptoOrderSide.Buy,
            OrderType = CryptoOrderType.Limit,
            Exchange = "SMART",
            IsHidden = false,
        };
    }
}
