/*
 * Holds the fields of an equity order ticket being entered, adds a Destination, and offers a
 * shallow copy and a preset starting ticket.
 */
using DradaLix.Platform.Enums;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;
using System;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityOrderEntryModel : OrderEntryModel<double, int, EquityTimeInForce, EquityOrderType, EquityOrderSide>, ICloneable
    {
        #region Properties

        /// <summary>
        /// Reactive makes ReactiveUI.Fody weave change notification into this property, so bound
        /// views see edits.
        /// </summary>
        [Reactive]
        public string Destination { get; set; }

        #endregion

        #region ICloneable implementation

        public object Clone()
        {
            // MemberwiseClone is shallow, so any reference-type members are shared between the
            // original and the copy.
            return (EquityOrderEntryModel)this.MemberwiseClone();
        }

        #endregion

        public static EquityOrderEntryModel Default { get {
                // A new instance is built on every read, so a caller can change the one it gets
                // without altering the next Default.
                EquityOrderEntryModel model = new EquityOrderEntryModel
                {
                    Symbol = "SPY",
                    Shares = 0,
                    Price = 0,
                    Tif = EquityTimeInForce.Day,
                    OrderSide = EquityOrderSide.Buy,
                    OrderType = EquityOrderType.Limit,
                    Destination = string.Empty,
                    IsHidden = false
                };
                return model;
            } }
    }
}
