using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Equity.Historical
{
    /// <summary>
    /// Sends equity historical data requests to the equity historical server.
    /// </summary>
    public interface IEquityHistoricalRequestsService : IHistoricalRequestsService<EquityHistoricalDataRequest>
    {
    }
}
