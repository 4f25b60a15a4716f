using System;
using System.Collections.Generic;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Extensions
{
    /// <summary>
    /// Define several extend method on <see cref="CryptoOrderExecutionService"/>.
    /// </summary>
    public static class CryptoOrderExecutionExtension
    {
        #region Public methods

        /// <summary>
        /// Send cancel pending order message to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="pendingToCancel">Pending order to cancel.</param>
        public static void SendCancelPendingOrderMessage(this CryptoOrderExecutionService orderExecutionService, CryptoOrderRecordModel pendingToCancel)
        {
            // The fourth argument is always passed as an empty string from these helpers; only
            // ticket number, client order id and account identify the order to cancel.
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId, pendingToCancel.AccountName, "");
        }

        /// <summary>
        /// Send cancel pending order message to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="pendingToCancel">Pending order to cancel.</param>
        public static void SendCancelPendingOrderMessage(this CryptoOrderExecutionService orderExecutionService, CryptoPendingOrderRecord pendingToCancel)
        {
            // Same cancel request as the model overload, built from a pending record instead; both
            // shapes carry the same three identifying fields.
            orderExecutionService.SendCancelOrder(pendingToCancel.TicketNo, pendingToCancel.ClientOrderId, pendingToCancel.AccountName, "");
        }

        /// <summary>
        /// Send close position message to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="positionRecord">Position to close.</param>
        /// <param name="cancelPendings">Should cancel pendings when position is close?</param>
        public static void SendClosePositionMessage(this CryptoOrderExecutionService orderExecutionService, CryptoPositionRecordModel positionRecord, bool cancelPendings)
        {
            // Delegates to the private helper, so a flat position (zero shares) sends nothing.
            orderExecutionService.SendClosePosition(positionRecord, cancelPendings);
        }

        /// <summary>
        /// Send Cancel Pending orders messages to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="pendingsToCancel">Pending orders to cancel.</param>
        public static void SendCancelPendingOrdersMessage(this CryptoOrderExecutionService orderExecutionService, IList<CryptoOrderRecordModel> pendingsToCancel)
        {
            // An empty list returns early; no message is sent. A null list is not handled and
            // throws here.
            if (pendingsToCancel.Count == 0)
                return;

            foreach (CryptoOrderRecordModel pendingOrder in pendingsToCancel)
            {
                // One cancel message per order, sent in list order; a failure on one order stops
                // the rest from being sent.
                orderExecutionService.SendCancelOrder(pendingOrder.TicketNo, pendingOrder.ClientOrderId, pendingOrder.AccountName, "");
            }
        }

        /// <summary>
        /// Send Cancel Pending orders messages to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="pendingsToCancel">Pending orders to cancel.</param>
        public static void SendCancelPendingOrdersMessage(this CryptoOrderExecutionService orderExecutionService, IList<CryptoPendingOrderRecord> pendingsToCancel)
        {
            if (pendingsToCancel.Count == 0)
                return;

            foreach (CryptoPendingOrderRecord pendingOrder in pendingsToCancel)
            {
                orderExecutionService.SendCancelOrder(pendingOrder.TicketNo, pendingOrder.ClientOrderId, pendingOrder.AccountName, "");
            }
        }

        /// <summary>
        /// Send close positions messages to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="positionsToClose">Positions to close.</param>
        /// <param name="cancelPendings">Should cancel pendings when position is close?</param>
        public static void SendClosePositionsMessage(this CryptoOrderExecutionService orderExecutionService, IList<CryptoPositionRecordModel> positionsToClose, bool cancelPendings)
        {
            // An empty list sends nothing; each position is then closed independently, and flat
            // ones are skipped by the helper.
            if (positionsToClose.Count == 0)
                return;

            foreach (CryptoPositionRecordModel position in positionsToClose)
            {
                orderExecutionService.SendClosePosition(position, cancelPendings);
            }
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// Send close position message to route.
        /// </summary>
        /// <param name="orderExecutionService">Order execution service.</param>
        /// <param name="position">Position to close.</param>
        /// <param name="needToCancelPendings">Should cancel pendings when position is close?</param>
        private static void SendClosePosition(this CryptoOrderExecutionService orderExecutionService, CryptoPositionRecordModel position, bool needToCancelPendings)
        {
            // A position with zero shares has nothing to close, so no opposite order is sent for
            // it.
            if (position.Shares.Equals(decimal.Zero))
                return;

            // Closing is done by sending an order on the opposite side for the same share count,
            // e.g. a Buy position of 5 becomes a Sell order of 5. The order type follows the
            // cancel flag: Market when pendings are to be cancelled, Ioc otherwise, always with
            // DAY time in force and the SMART exchange.
            orderExecutionService.SendOrder(new CryptoOrderEntryModel
            {
                AccountName = position.AccountName,
                Symbol = position.Symbol,
                OrderType = needToCancelPendings ? CryptoOrderType.Market : CryptoOrderType.Ioc,
                Tif = CryptoTimeInForce.Day,
                Shares = position.Shares,
                OrderSide = position.Side.OppositeCryptoOrderSide(),
                Exchange = "SMART"
            });
        }

        #endregion

    }
}
