// Stand-in for QuoteMedia.Streamer.Client.Auth.SidCredentials of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Client.Auth
{
    /// <summary>
    /// The session id given by the feed's REST sign-in; the stream sends it to be authorised.
    /// </summary>
    public class SidCredentials
    {
        public SidCredentials(string sid)
        {
            Sid = sid;
        }

        public string Sid { get; }
    }
}
