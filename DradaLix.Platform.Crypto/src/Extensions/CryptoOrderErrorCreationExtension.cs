/*
 * Builds a CryptoOrderError for a given order and message, keyed by the order's ClientOrderId and
 * stamped with the current server and market times from TimeManager; account and user fields are
 * not filled in here.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Services;

namespace DradaLix.Platform.Crypto.Extensions
{
    public static class CryptoOrderErrorCreationExtension
    {
        public static CryptoOrderError CreateCryptoOrderError(this BaseCryptoOrder order, string message)
        {
            var error = new CryptoOrderError()
            {
                ClientOrderId = order.ClientOrderId,
                ServerTime = TimeManager.ServerTime,
                Message = message,
                Time = TimeManager.MarketTime
            };
            return error;
        }
    }
}
