/*
 * Turns pending-order and position records into cancel and close requests on the order execution
 * service. Each cancel passes the record's ticket number, client order id and account name to
 * SendCancelOrder. Each close goes through the private SendClosePosition, which both the single
 * and list paths share. The list overloads send one request per item, in list order.
 */
using System.Collections.Generic;
using DradaLix.Platform.Futures.Execution;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Extensions
{
    public static class FuturesOrderExecutionExtension
    {
        public static void SendCancelPendingOrderMessage(this FuturesOrderExecutionService orderExecutionService,
            FuturesOrderRecordModel pendingToCancel)
        {
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                pendingToCancel.AccountName);
        }

        public static void SendCancelPendingOrderMessage(this FuturesOrderExecutionService orderExecutionService,
            FuturesPendingOrderRecord pendingToCancel)
        {
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                pendingToCancel.AccountName);
        }

        public static void SendClosePositionMessage(this FuturesOrderExecutionService orderExecutionService,
            FuturesPositionRecordModel positionRecord, bool cancelPendings)
        {
            SendClosePosition(orderExecutionService, positionRecord, cancelPendings);
        }

        public static void SendCancelPendingOrdersMessage(this FuturesOrderExecutionService orderExecutionService,
            IList<FuturesOrderRecordModel> pendingsToCancel)
        {
            // Reading Count on a null list throws, so callers must pass an empty list rather than
            // null to send nothing.
            if (pendingsToCancel.Count is 0)
            {
                return;
            }

            foreach (var pendingToCancel in pendingsToCancel)
            {
                orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                    pendingToCancel.AccountName);
            }
        }

        public static void SendCancelPendingOrdersMessage(this FuturesOrderExecutionService orderExecutionService,
            IList<FuturesPendingOrderRecord> pendingsToCancel)
        {
            if (pendingsToCancel.Count is 0)
            {
                return;
            }

            foreach (var pendingToCancel in pendingsToCancel)
            {
                orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                    pendingToCancel.AccountName);
            }
        }

        public static void SendClosePositionsMessage(this FuturesOrderExecutionService orderExecutionService,
            IList<FuturesPositionRecordModel> positionsToClose, bool cancelPendings)
        {
            // The cancelPendings flag is passed unchanged to each position's close order.
            if (positionsToClose.Count is 0)
            {
                return;
            }

            foreach (var position in positionsToClose)
            {
                SendClosePosition(orderExecutionService, position, cancelPendings);
            }
        }

        /// <summary>
        /// Builds a single order that closes the whole position, or sends nothing when the position
        /// has zero shares.
        /// </summary>
        private static void SendClosePosition(this FuturesOrderExecutionService orderExecutionService,
            FuturesPositionRecordModel position, bool needToCancelPendings)
        {
            // A flat position is skipped so that no zero-quantity order is sent. In a list, the
            // remaining positions are still processed.
            if (position.Shares.Equals(decimal.Zero))
            {
                return;
            }

            // The share count is copied as is and the side is reversed, so a 5-share Buy position
            // produces a 5-share Sell order. The needToCancelPendings flag only chooses the order
            // type, Quick instead of Market; this method sends no cancel requests itself. Time in
            // force is always Day, and the exchange is the fixed "SMART" value.
            orderExecutionService.SendOrder(new FuturesOrderEntryModel
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                OrderType = needToCancelPendings ? CryptoOrderType.Quick : CryptoOrderType.Market,
                Tif = CryptoTimeInForce.Day,
                Shares = position.Shares,
                OrderSide = position.Side.OppositeFuturesOrderSide(),
                Exchange = "SMART"
            });
        }
    }
}
