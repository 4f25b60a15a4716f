using System;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Extensions
{
    /// <summary>
    /// Define useful methods for <see cref="CryptoOrderSide"/> object use.
    /// </summary>
    public static class CryptoOrderSideExtension
    {
        /// <summary>
        /// Verify if an order status is pending or suspended.  In this cases order is valid to have a pending cancel request.
        /// </summary>
        /// <param name="order">Order to verify.</param>
        /// <returns>True if is pending or suspended.</returns>
        public static bool IsCryptoPendingStatusValid(this CryptoOrderRecordModel order)
        {
            // Only Pending and Suspended count; every other status is treated as not eligible for
            // a cancel request.
            return order.Status == Platform.Enums.OrderStatus.Pending || order.Status == Platform.Enums.OrderStatus.Suspended;
        }

        /// <summary>
        /// Return the Opposite <see cref="CryptoOrderSide"/> of the current one.
        /// </summary>
        /// <param name="side">Instace to obtain the opposite one.</param>
        /// <returns>Return the Opposite <see cref="CryptoOrderSide"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">When side has an undefined value.</exception>
        public static CryptoOrderSide OppositeCryptoOrderSide(this CryptoOrderSide side)
        {
            // Undefined maps to itself rather than throwing, so a close built from an Undefined
            // side keeps an Undefined side. Only values outside the enum reach the exception.
            switch (side)
            {
                case CryptoOrderSide.Undefined:
                    return CryptoOrderSide.Undefined;
                case CryptoOrderSide.Buy:
                    return CryptoOrderSide.Sell;
                case CryptoOrderSide.Sell:
                    return CryptoOrderSide.Buy;
                default:
                    throw new ArgumentOutOfRangeException("side");
            }
        }
    }
}
