/*
 * Builds an EquityOrderError for an order, keeping its ClientOrderId and the given text, and
 * stamping the current server and market times from TimeManager so the error can become an
 * activity record.
 */
namespace DradaLix.Platform.Equity.Extensions
{
    using DradaLix.Framework.Messages;
    using DradaLix.Platform.Services;

    public static class OrderErrorCreationExtension
    {
        public static EquityOrderError CreateOrderError(this BaseEquityOrder order, string message)
        {
            var error = new EquityOrderError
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
