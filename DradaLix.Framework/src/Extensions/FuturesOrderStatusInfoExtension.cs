/*
 * Builds a FuturesOrderStatusInfo from a futures trading message by looking up the message's exact
 * runtime type in a static table of constructor calls. Each entry casts the message back to its
 * concrete type and picks the matching FuturesOrderStatusInfo constructor. Only some entries pass
 * the separate sending message along. A message whose type has no entry makes the method throw.
 */
using System;
using System.Collections.Generic;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework.Extensions
{
    public static class FuturesOrderStatusInfoExtension
    {
        public static FuturesOrderStatusInfo CreateOrderStatusInfo(
            this FuturesTradingData tradingData, FuturesSending sending)
        {
            Func<FuturesTradingData, FuturesSending, FuturesOrderStatusInfo> action;
            // The lookup uses GetType(), so only the exact listed types match and a subclass of a
            // listed type is not found; a null tradingData throws here before any lookup.
            TypeToActions.TryGetValue(tradingData.GetType(), out action);

            if (action == null)
                throw new NotImplementedException();

            return action(tradingData, sending);
        }

        /// <summary>
        /// Created once when the class is first used and shared by all calls. The
        /// FuturesCancelling, CancelFuturesOrder and FuturesReject entries use the sending
        /// argument; the FuturesSending entry builds from the message itself and ignores that
        /// argument.
        /// </summary>
        static Dictionary<Type, Func<FuturesTradingData, FuturesSending, FuturesOrderStatusInfo>> TypeToActions { get; } =
           new Dictionary<Type, Func<FuturesTradingData, FuturesSending, FuturesOrderStatusInfo>>
        {
            {typeof (FuturesCanceled),        (msg, sending) => new FuturesOrderStatusInfo((FuturesCanceled) msg)},
            {typeof (FuturesCancelling),      (msg, sending) => new FuturesOrderStatusInfo((FuturesCancelling) msg, sending)},
            {typeof (CancelFuturesOrder),     (msg, sending) => new FuturesOrderStatusInfo((CancelFuturesOrder) msg, sending)},
            {typeof (FuturesCancelReject),   (msg, sending) => new FuturesOrderStatusInfo((FuturesCancelReject) msg)},
            {typeof (FuturesPending),         (msg, sending) => new FuturesOrderStatusInfo((FuturesPending) msg)},
            {typeof (FuturesReject),         (msg, sending) => new FuturesOrderStatusInfo((FuturesReject) msg, sending)},
            {typeof (FuturesSending),        (msg, sending) => new FuturesOrderStatusInfo((FuturesSending) msg)},
            {typeof (FuturesTrade),           (msg, sending) => new FuturesOrderStatusInfo((FuturesTrade) msg)}
        };
    }
}
