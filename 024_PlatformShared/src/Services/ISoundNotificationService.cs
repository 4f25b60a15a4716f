namespace Platform.Shared.Services
{
    /// <summary>
    /// Plays the notification sounds.
    /// </summary>
    /// <remarks>
    /// Its members, SoundNotifications, PlaySound and PlaySoundAsync, take
    /// DradaLix.Platform.Enums.SoundNotificationType, which is not built yet; they join this
    /// interface with it.
    /// </remarks>
    public interface ISoundNotificationService
    {
    }
}
