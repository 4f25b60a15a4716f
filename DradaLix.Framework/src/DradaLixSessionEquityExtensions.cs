/*
 * Extension methods on DradaLixSession that return its equity execution, historical and market
 * data clients; each only forwards to the session's generic GetClient with the matching client
 * type.
 */
namespace DradaLix.Framework
{
    public static class DradaLixSessionEquityExtensions
    {
        public static EquityExecutionDataClient GetEquityExecutionDataClient(this DradaLixSession session)
        {
            return session.GetClient<EquityExecutionDataClient>();
        }

        public static EquityHistoricalDataClient GetEquityHistoricalDataClient(this DradaLixSession session)
        {
            return session.GetClient<EquityHistoricalDataClient>();
        }

        public static EquityMarketDataClient GetEquityMarketDataClient(this DradaLixSession session)
        {
            return session.GetClient<EquityMarketDataClient>();
        }
    }
}
