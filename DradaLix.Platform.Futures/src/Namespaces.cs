// Namespaces the files import, none of whose types is used: FuturesExposureService imports
// DradaLix.Utility, FuturesMarketDataEngine DradaLix.Platform.Models.MarketInformation.
namespace DradaLix.Utility
{
}

namespace DradaLix.Platform.Models.MarketInformation
{
}
