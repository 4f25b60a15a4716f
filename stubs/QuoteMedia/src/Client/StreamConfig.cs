// Stand-in for QuoteMedia.Streamer.Client.StreamConfig of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Client
{
    /// <summary>
    /// Stream settings, set builder style. The stand-in stream always speaks its own JSON protocol,
    /// so the requested format is kept but does not change the wire.
    /// </summary>
    public class StreamConfig
    {
        #region Nested types

        public enum Conflation
        {
            DEFAULT
        }

        #endregion

        #region Properties

        internal Conflation ConflationValue { get; private set; } = Conflation.DEFAULT;

        internal string FormatValue { get; private set; }

        #endregion

        #region Builder

        public StreamConfig ConflationMs(Conflation conflation)
        {
            ConflationValue = conflation;
            return this;
        }

        public StreamConfig Format(string format)
        {
            FormatValue = format;
            return this;
        }

        #endregion
    }
}
