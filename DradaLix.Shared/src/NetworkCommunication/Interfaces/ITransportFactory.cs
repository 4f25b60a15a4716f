namespace DradaLix.NetworkCommunication.Interfaces
{
    /// <summary>
    /// Makes the session's transport; the data clients send through the transport it made last.
    /// </summary>
    public interface ITransportFactory
    {
        /// <summary>
        /// The transport made last, or null before the first connect.
        /// </summary>
        ITransport CurrentTransport { get; }

        ITransport CreateTransport();
    }
}
