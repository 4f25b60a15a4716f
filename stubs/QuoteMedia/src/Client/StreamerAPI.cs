// Stand-in for QuoteMedia.Streamer.Client.StreamerAPI of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Client
{
    public static class StreamerAPI
    {
        /// <summary>
        /// Makes a stream that is not yet open; Open gives it the feed's address and the session id.
        /// </summary>
        public static MarketdataStream Create(StreamConfig config)
        {
            return new MarketdataStream(config);
        }
    }
}
