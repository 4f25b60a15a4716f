/*
 * Builds a FuturesOrderError for a futures order, keyed on the order's client order id and
 * carrying the given message, with server and market time read from TimeManager at the moment of
 * the call.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Services;

namespace DradaLix.Platform.Futures.Extensions
{
  public static class FuturesOrderErrorCreationExtension
  {
    public static FuturesOrderError CreateCryptoOrderError(
      this BaseFuturesOrder order, string message)
    {
      var orderError = new FuturesOrderError { ClientOrderId = order.ClientOrderId };
      orderError.ServerTime = TimeManager.ServerTime;
      orderError.Message = message;
      orderError.Time = TimeManager.MarketTime;

      return orderError;
    }
  }
}
