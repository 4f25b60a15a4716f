/*
 * Turns an order-related trading message into an EquityOrderStatusInfo by looking up the message's
 * runtime type in a static table of factory lambdas. CreateOrderStatusInfo is the single entry
 * point. Each table entry casts the message back to its concrete type and calls the matching
 * EquityOrderStatusInfo constructor overload, passing the accompanying EquitySending only where
 * that overload takes it. The table is built once, on first use of the class, and is only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;

namespace DradaLix.Framework.Extensions
{
    public static class OrderStatusInfoExtension
    {

        /// <summary>
        /// The lookup uses GetType(), so only the exact runtime type matches; a subclass of a
        /// registered type is not found and falls through to the exception. A null
        /// equityTradingData fails at GetType() with a NullReferenceException before any lookup
        /// happens.
        /// </summary>
        public static EquityOrderStatusInfo CreateOrderStatusInfo(
            this EquityTradingData equityTradingData,
            EquitySending equitySending)
        {
            Func<EquityTradingData, EquitySending, EquityOrderStatusInfo> fun;
            // On a miss, TryGetValue sets fun to null, and the null check below relies on that
            // rather than on the returned bool.
            TypeToActions.TryGetValue(equityTradingData.GetType(), out fun);
            if (fun!=null)
            {
                return fun(equityTradingData,equitySending);
            }
            else
            {
                // Reached for any message type with no entry in TypeToActions, so each new message
                // kind needs its own entry there.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Keys are concrete message types. Each value receives the message as its base type and
        /// casts it to its key type, so the cast cannot fail when reached through
        /// CreateOrderStatusInfo. Entries differ only in which constructor overload they call and
        /// whether they pass the sending argument.
        /// </summary>
        private static Dictionary<Type, Func<EquityTradingData, EquitySending, EquityOrderStatusInfo>> TypeToActions { get; } = new Dictionary<Type, Func<EquityTradingData, EquitySending, EquityOrderStatusInfo>>
        {
            {
                typeof (EquityCanceled),
                (msg, sending) =>
                {
                    var equityCanceled =(EquityCanceled) msg;
                    return new EquityOrderStatusInfo(equityCanceled);
                }
            },
            {
                typeof (EquityReplaced),
                (msg, sending) =>
                {
                    var equityCanceled = (EquityReplaced) msg;
                    return new EquityOrderStatusInfo(equityCanceled);
                }
            },
            {
                typeof (EquityCancelling),
                (msg, sending) =>
                {
                    var equityCancelling = (EquityCancelling) msg;
                    // This and the other two-argument calls below make the result depend on the
                    // caller's EquitySending. Note that EquityReject passes it, while
                    // EquityCancelReject and EquityReplaceReject do not.
                    return new EquityOrderStatusInfo(equityCancelling, sending);
                }
            },
            {
                typeof (EquityReplacement),
                (msg, sending) =>
                {
                    var equityReplacement = (EquityReplacement) msg;
                    return new EquityOrderStatusInfo(equityReplacement, sending);
                }
            },
            {
                typeof (CancelEquityOrder),
                (msg, sending) =>
                {
                    var cancelEquityOrder = (CancelEquityOrder) msg;
                    return new EquityOrderStatusInfo(cancelEquityOrder, sending);
                }
            },
            {
                typeof (EquityReplaceOrder),
                (msg, sending) =>
                {
                    var equityReplaceOrder = (EquityReplaceOrder) msg;
                    return new EquityOrderStatusInfo(equityReplaceOrder, sending);
                }
            },
            {
                typeof (EquityCancelReject),
                (msg, sending) =>
                {
                    var equityCancelReject = (EquityCancelReject) msg;
                    return new EquityOrderStatusInfo(equityCancelReject);
                }
            },
            {
                typeof (EquityReplaceReject),
                (msg, sending) =>
                {
                    var equityReplaceReject =(EquityReplaceReject) msg;
                    return new EquityOrderStatusInfo(equityReplaceReject);
                }
            },
            {
                typeof (CommodityTrade),
                (msg, sending) =>
                {
                    var commodityTrade = (CommodityTrade) msg;
                    return new EquityOrderStatusInfo(commodityTrade, sending);
                }
            },
            {
                typeof (EquityDeliveryConfirmation),
                (msg, sending) =>
                {
                    var equityDeliveryConfirmation = (EquityDeliveryConfirmation) msg;
                    return new EquityOrderStatusInfo(equityDeliveryConfirmation, sending);
                }
            },
            {
                typeof (EquityDeliveryOrder),
                (msg, sending) =>
                {
                    var equityDeliveryOrder = (EquityDeliveryOrder) msg;
                    return new EquityOrderStatusInfo(equityDeliveryOrder, sending);
                }
            },
            {
                typeof (EquityDeliveryReject),
                (msg, sending) =>
                {
                    var equityDeliveryReject = (EquityDeliveryReject) msg;
                    return new EquityOrderStatusInfo(equityDeliveryReject, sending);
                }
            },
            {
                typeof (EquityDeliverySending),
                (msg, sending) =>
                {
                    var equityDeliverySending = (EquityDeliverySending) msg;
                    return new EquityOrderStatusInfo(equityDeliverySending, sending);
                }
            },
            {
                typeof (EquityPending),
                (msg, sending) =>
                {
                    var equityPending = (EquityPending) msg;
                    // Like the canceled, replaced, cancel-reject, replace-reject, sending and
                    // trade entries, this entry ignores the sending argument and builds the status
                    // from the message alone.
                    return new EquityOrderStatusInfo(equityPending);
                }
            },
            {
                typeof (EquityReject),
                (msg, sending) =>
                {
                    var equityReject = (EquityReject) msg;
                    return new EquityOrderStatusInfo(equityReject, sending);
                }
            },
            {
                typeof (EquitySending),
                (msg, sending) =>
                {
                    var equitySending = (EquitySending) msg;
                    // When the message itself is an EquitySending, it is the only input used, and
                    // a separately supplied equitySending argument is discarded.
                    return new EquityOrderStatusInfo(equitySending);
                }
            },
            {
                typeof (EquityTrade),
                (msg, sending) =>
                {
                    var equityTrade = (EquityTrade) msg;
                    return new EquityOrderStatusInfo(equityTrade);
                }
            },
        };
    }
}
