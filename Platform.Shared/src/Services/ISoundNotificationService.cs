/*
 * SoundNotifications maps each SoundNotificationType to a flag; PlaySound and PlaySoundAsync take
 * the same type, and the second returns a Task to await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using DradaLix.Platform.Enums;

namespace Platform.Shared.Services
{
    /// <summary>
    /// Plays the notification sounds.
    /// </summary>
    public interface ISoundNotificationService
    {
        IReadOnlyDictionary<SoundNotificationType, bool> SoundNotifications { get; }

        void PlaySound(SoundNotificationType notificationType);

        Task PlaySoundAsync(SoundNotificationType notificationType);
    }
}
