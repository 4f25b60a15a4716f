/*
 * Adds extension methods on DradaLixSession that each return one of the three crypto clients
 * (execution, historical and market data) by calling the session's generic GetClient with that
 * client type.
 */
using DradaLix.Session;

namespace DradaLix.Framework {
  public static class DradaLixSessionCryptoExtensions {
    public static CryptoExecutionDataClient GetCryptoExecutionDataClient(this DradaLixSession session) {
      return session.GetClient<CryptoExecutionDataClient>();
    }

    public static CryptoHistoricalDataClient GetCryptoHistoricalDataClient(this DradaLixSession session) {
      return session.GetClient<CryptoHistoricalDataClient>();
    }

    public static CryptoMarketDataClient GetCryptoMarketDataClient(this DradaLixSession session) {
      return session.GetClient<CryptoMarketDataClient>();
    }
  }
}
