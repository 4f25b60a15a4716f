// Stand-in for QuoteMedia.Streamer.Client.STATE of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Client
{
    /// <summary>
    /// Stream life cycle: NONE, OPEN (socket connected), AUTHORIZING (sid sent), READY (sid accepted),
    /// then CLOSED; ERROR when the sid is refused or the socket fails.
    /// </summary>
    public enum STATE
    {
        STREAM_STATE_NONE,
        STREAM_STATE_OPEN,
        STREAM_STATE_AUTHORIZING,
        STREAM_STATE_READY,
        STREAM_STATE_CLOSED,
        STREAM_STATE_ERROR
    }
}
