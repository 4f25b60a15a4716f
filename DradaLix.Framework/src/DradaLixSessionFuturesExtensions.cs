/*
 * Adds three extension methods to DradaLixSession that fetch the futures execution, historical and
 * market data clients; each one only calls session.GetClient with its client type and returns the
 * result unchanged, adding no caching or checks of its own.
 */
using DradaLix.Shared.Attributes;
using DradaLix.Framework.DataClients;

namespace DradaLix.Framework
{
    public static class DradaLixSessionFuturesExtensions
    {
        public static FuturesExecutionDataClient GetFuturesExecutionDataClient(this DradaLixSession session)
        {
            return session.GetClient<FuturesExecutionDataClient>();
        }

        public static FuturesHistoricalDataClient GetFuturesHistoricalDataClient(this DradaLixSession session)
        {
            return session.GetClient<FuturesHistoricalDataClient>();
        }

        public static FuturesMarketDataClient GetFuturesMarketDataClient(this DradaLixSession session)
        {
            return session.GetClient<FuturesMarketDataClient>();
        }
    }
}
