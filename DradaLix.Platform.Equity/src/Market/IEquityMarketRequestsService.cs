/*
 * Equity market request service: the generic subscription requests plus a market time request.
 */
using DradaLix.Platform.Base.Market;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Market
{
    public interface IEquityMarketRequestsService : IMarketRequestsService<EquitySubscriptionDataType>
    {
        void SendMarketTimeRequest();
    }
}
