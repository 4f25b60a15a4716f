/*
 * Holds two small order helpers. One tests whether an order record still counts as pending, and
 * the other maps an equity order side to the side used to offset it.
 */
using System;
using DradaLix.Shared;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Enums;

namespace DradaLix.Platform.Equity.Extensions
{
    public static class OrderSideExtension
    {
        /// <summary>
        /// Returns true only for Open or OpenCancelPending. Partially filled orders, including the
        /// partially filled cancel-pending state, return false.
        /// </summary>
        public static bool IsPendingStatusValid(this EquityOrderRecordModel order)
        {
            bool pendingStatus = order.Status == OrderStatus.Open || order.Status == OrderStatus.OpenCancelPending;
            bool terminalStatus = order.Status == OrderStatus.OpenPartiallyFilled || order.Status == OrderStatus.OpenPartiallyFilledCancelPending;

            return pendingStatus && !terminalStatus;
        }

        /// <summary>
        /// Buy maps to SellShort, SellShort and SellPlus both map to Buy, and None stays None; any
        /// other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static EquityOrderSide OppositeOrderSide(this EquityOrderSide side)
        {
            switch (side)
            {
                case EquityOrderSide.None: return EquityOrderSide.None;
                case EquityOrderSide.SellShort: return EquityOrderSide.Buy;
                case EquityOrderSide.Buy: return EquityOrderSide.SellShort;
                case EquityOrderSide.SellPlus: return EquityOrderSide.Buy;
            }

            throw new ArgumentOutOfRangeException("side");
        }
    }
}
