/*
 * Turns a supported crypto trading message into a CryptoOrderStatusInfo. A static table keyed by
 * message type holds one factory per supported type. CreateOrderStatusInfo looks up the message's
 * runtime type, runs the matching factory and throws for any other type. Only some factories use
 * the extra CryptoSending argument, so callers must pass the order's sending record wherever those
 * message types can arrive.
 */
using System;
using System.Collections.Generic;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework.Extensions
{
    public static class CryptoOrderStatusInfoExtension
    {
        /// <summary>
        /// Keys are exact runtime types, so a class derived from one of these messages finds no
        /// entry. Only the CryptoCancelling, CancelCryptoOrder and CryptoReject factories read the
        /// sending argument. The rest ignore it, so passing null does no harm for them.
        /// </summary>
        private static Dictionary<Type, Func<CryptoTradingData, CryptoSending, CryptoOrderStatusInfo>> TypeToActions { get; } =
            new Dictionary<Type, Func<CryptoTradingData, CryptoSending, CryptoOrderStatusInfo>>()
            {
                {
                    typeof(CryptoCanceled), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoCanceled) msg);
                    }
                },
                {
                    typeof(CryptoCancelling), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoCancelling) msg, sending);
                    }
                },
                {
                    typeof(CancelCryptoOrder), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CancelCryptoOrder) msg, sending);
                    }
                },
                {
                    typeof(CryptoCancelReject), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoCancelReject) msg);
                    }
                },
                {
                    typeof(CryptoPending), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoPending) msg);
                    }
                },
                {
                    typeof(CryptoReject), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoReject) msg, sending);
                    }
                },
                {
                    typeof(CryptoSending), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoSending) msg);
                    }
                },
                {
                    typeof(CryptoTrade), (msg, sending) =>
                    {
                        return new CryptoOrderStatusInfo((CryptoTrade) msg);
                    }
                }
            };

        public static CryptoOrderStatusInfo CreateOrderStatusInfo(this CryptoTradingData tradingData,
            CryptoSending sending)
        {
            // The out value stays null when the type has no entry, and the next check turns that
            // into a NotSupportedException that names the type.
            TypeToActions.TryGetValue(tradingData.GetType(), out var actionsForType);
            if (actionsForType == null)
                throw new NotSupportedException($"Unsupported trading data type: {tradingData.GetType()}");

            return actionsForType(tradingData, sending);
        }
    }
}
