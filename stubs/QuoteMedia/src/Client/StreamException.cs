// Stand-in for QuoteMedia.Streamer.Client.StreamException of the QuoteMedia streaming SDK.
using System;

namespace QuoteMedia.Streamer.Client
{
    public class StreamException : Exception
    {
        public StreamException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
