using DradaLix.Shared;

namespace DradaLix.Platform.Services
{
    /// <summary>
    /// Which channel states let requests through.
    /// </summary>
    internal static class ServerStateExtension
    {
        /// <summary>
        /// Every state a channel reaches after its connection is up counts as connected (each
        /// market settles in its own: equity execution in LoggedIn, crypto in Running, futures in
        /// Online); Disconnected, Connecting, Reconnecting and Offline do not.
        /// </summary>
        internal static bool IsConnectedState(this ServerState serverState)
        {
            return serverState != ServerState.Disconnected
                   && serverState != ServerState.Connecting
                   && serverState != ServerState.Reconnecting
                   && serverState != ServerState.Offline;
        }
    }
}
