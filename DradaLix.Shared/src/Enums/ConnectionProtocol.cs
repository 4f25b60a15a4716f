namespace DradaLix.Shared.Enums
{
    /// <summary>
    /// Protocol of a channel connection.
    /// </summary>
    public enum ConnectionProtocol
    {
        TCP,
        HTTP,
        WebApi,
        WebSocketSsl
    }
}
