/*
 * Order ticket model for futures with decimal price and size. It adds an exchange route and offers
 * a shallow clone and a default ticket.
 */
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesOrderEntryModel : OrderEntryModel<decimal, decimal, CryptoTimeInForce, CryptoOrderType, CryptoOrderSide>, ICloneable
    {
        [ReactiveUI.Fody.Helpers.Reactive]
        public string Exchange { get; set; }

        /// <summary>
        /// MemberwiseClone gives a shallow copy, so reference-typed members are shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// A new instance is built on each access, so callers can change the defaults they receive
        /// without affecting anyone else.
        /// </summary>
        public static FuturesOrderEntryModel Default => new FuturesOrderEntryModel
        {
            Symbol = string.Empty, Shares = 0,
            Price = 0, Tif = CryptoTimeInForce.Day,
            OrderSide = CryptoOrderSide.Buy, OrderType = CryptoOrderType.Limit,
            Exchange = "SMART", IsHidden = false
        };

    }




}
