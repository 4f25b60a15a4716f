/*
 * Values are numbered by position from zero, so inserting a member renumbers the later ones.
 */
namespace DradaLix.Shared
{
    /// <summary>
    /// State of a channel's server connection.
    /// </summary>
    public enum ServerState
    {
        /// <summary>
        /// As value zero, Disconnected is the default of an unset field.
        /// </summary>
        Disconnected,
        Connecting,
        Connected,
        ConnectedPartial,
        ConnectedAndReceiving,
        LoggedIn,
        Sync,
        Ready,
        Running,
        Online,
        Active,
        Reconnecting,
        Offline,
        LoadComplete,
        Subscribed
    }
}
