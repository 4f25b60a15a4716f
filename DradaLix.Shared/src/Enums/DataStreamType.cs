/*
 * Each value is a channel byte; ManagementData equals ManagementDataClient.Channel, 9, and the two
 * must stay equal.
 */
namespace DradaLix.Shared.Enums
{
    /// <summary>
    /// Channel byte of each data stream.
    /// </summary>
    public enum DataStreamType : byte
    {
        MarketData = 2,
        ExecutionData = 3,
        HistoricalData = 4,
        CryptoMarketData = 6,
        CryptoHistoricalData = 7,
        CryptoExecutionData = 8,
        ManagementData = 9,
        FuturesMarketData = 21,
        FuturesHistoricalData = 22,
        FuturesExecutionData = 23
    }
}
