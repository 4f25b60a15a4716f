// Stand-in for QuoteMedia.Streamer.Message.Control.CtrlMessage of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Control
{
    /// <summary>
    /// A control message of the stream. The caller only names the type; the stand-in's control
    /// frames (sign-in result, acknowledgements) are handled inside MarketdataStream.
    /// </summary>
    public class CtrlMessage
    {
    }
}
