namespace DradaLix.Platform.Enums
{
    /// <summary>
    /// The sounds the platform plays: on an error, on a success and on a position change.
    /// </summary>
    public enum SoundNotificationType
    {
        Error,
        Success,
        Position
    }
}
