/*
 * Builds cancel and close-position requests for the equity order execution service and passes them
 * to its SendCancelOrder and SendOrder methods. A cancel needs a ticket number, client order id,
 * account name and symbol. These are given directly or read from a pending-order record or an
 * order record, and the list overloads repeat the single cancel for each item. Closing a position
 * sends a day order for the full share count on the opposite side, and the list overload calls the
 * single-position method for each entry.
 */
using System.Collections.Generic;
using DradaLix.Shared;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;

namespace DradaLix.Platform.Equity.Extensions
{
    public static class OrderExecutionExtension
    {
        /// <summary>
        /// Reads the four identifiers from the pending-order record, so a null record throws
        /// NullReferenceException before anything is sent.
        /// </summary>
        public static void SendCancelPendingOrderMessage(this EquityOrderExecutionService orderExecutionService,
                                                         EquityPendingOrderRecord pendingToCancel)
        {
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                                                  pendingToCancel.AccountName, pendingToCancel.Symbol);
        }

        public static void SendCancelPendingOrderMessage(this EquityOrderExecutionService orderExecutionService,
                                                         long ticketNo, string clientOrderId, string accountName, string symbol)
        {
            orderExecutionService.SendCancelOrder(ticketNo, clientOrderId, accountName, symbol);
        }

        public static void SendCancelPendingOrderMessage(this EquityOrderExecutionService orderExecutionService,
                                                         EquityOrderRecordModel pendingToCancel)
        {
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId,
                                                  pendingToCancel.AccountName, pendingToCancel.Symbol);
        }

        /// <summary>
        /// A position with zero shares sends nothing. The cancelPendingOrders flag only chooses the
        /// order type, AllMarket or Market; this method issues no separate cancel.
        /// </summary>
        public static void SendClosePositionMessage(this EquityOrderExecutionService orderExecutionService,
                                                            EquityPositionRecordModel position, bool cancelPendingOrders)
        {
            if (position.Shares.Equals(0))
                return;

            // Shares is copied unchanged and the side comes from OppositeOrderSide, so a position
            // on an unmapped side throws before SendOrder runs. For example, a 100-share Buy
            // position becomes a 100-share SellShort order with destination EDGX.
            orderExecutionService.SendOrder(new EquityOrderEntryModel
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                OrderType = cancelPendingOrders ? EquityOrderType.AllMarket : EquityOrderType.Market,
                Tif = EquityTimeInForce.Day,
                Shares = position.Shares,
                OrderSide = position.Side.OppositeOrderSide(),
                Destination = "EDGX",
            });

        }

        /// <summary>
        /// Sends one cancel per item, in list order; a null list throws at the Count check.
        /// </summary>
        public static void SendCancelPendingOrdersMessage(this EquityOrderExecutionService orderExecutionService, IList<EquityPendingOrderRecord> pendingOrders)
        {
            if(pendingOrders.Count == 0)
                return;

            foreach (var pendingOrder in pendingOrders)
                orderExecutionService.SendCancelOrder(pendingOrder.TicketNo, pendingOrder.ClientOrderId, pendingOrder.AccountName, pendingOrder.Symbol);
        }

        public static void SendCancelPendingOrdersMessage(this EquityOrderExecutionService orderExecutionService, IList<EquityOrderRecordModel> pendingOrders)
        {
            if(pendingOrders.Count == 0)
                return;

            foreach (var pendingOrder in pendingOrders)
                orderExecutionService.SendCancelOrder(pendingOrder.TicketNo, pendingOrder.ClientOrderId, pendingOrder.AccountName, pendingOrder.Symbol);
        }

        /// <summary>
        /// Each position goes through SendClosePositionMessage, so a zero-share entry is skipped on
        /// its own while the other positions are still sent.
        /// </summary>
        public static void SendClosePositionsMessage(this EquityOrderExecutionService orderExecutionService, IList<EquityPositionRecordModel> positions, bool cancelPendingOrders)
        {
            if(positions.Count == 0)
                return;

            foreach (var position in positions)
                SendClosePositionMessage(orderExecutionService, position, cancelPendingOrders);
        }
    }
}
