// Stand-in for the market data messages of QuoteMedia.Streamer.Message.Marketdata that the caller
// names but ignores. The stand-in feed never sends them, so they carry no members.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    public class LastSale : MarketdataMessage
    {
    }

    public class Interval : MarketdataMessage
    {
    }

    public class ImbalanceStatus : MarketdataMessage
    {
    }

    public class IVGreeks : MarketdataMessage
    {
    }

    public class SymbolInfo : MarketdataMessage
    {
    }

    public class SymbolStatus : MarketdataMessage
    {
    }

    public class DerivativeInfo : MarketdataMessage
    {
    }

    public class Alert : MarketdataMessage
    {
    }
}
