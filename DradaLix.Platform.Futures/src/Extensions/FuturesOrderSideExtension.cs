/*
 * Helpers for futures orders: one checks whether an order's status is Pending or Open, and one
 * maps an order side to its reverse.
 */
using DradaLix.Platform.Enums;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Extensions
{
    public static class FuturesOrderSideExtension
    {
        public static bool IsFuturesPendingStatusValid(this FuturesOrderRecordModel order)
        {
            return order.Status is OrderStatus.Pending || order.Status is OrderStatus.Open;
        }

        /// <summary>
        /// Undefined maps to itself. Any value other than the three named members throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static CryptoOrderSide OppositeFuturesOrderSide(this CryptoOrderSide side)
        {
            return side switch
            {
                CryptoOrderSide.Undefined => CryptoOrderSide.Undefined,
                CryptoOrderSide.Buy => CryptoOrderSide.Sell,
                CryptoOrderSide.Sell => CryptoOrderSide.Buy,
                _ => throw new System.ArgumentOutOfRangeException(nameof(side))
            };
        }
    }
}
