/*
 * Records notifications and sounds in place of showing or playing them, so tests can check
 * afterwards what the user would have seen or heard. Both lists are guarded by one lock, taken on
 * the notification list. Writers append under the lock, and readers take either a copy (Shown) or
 * a membership check (HasPlayed). The async forms record at once and return a completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using DradaLix.Platform.Enums;
using DradaLix.Platform.Models;

using global::Platform.Shared.Services;

namespace Platform.Tests.PlatformCore
{
    /// <summary>
    /// The notifications and sounds the program gives the user, kept instead of shown.
    /// </summary>
    internal sealed class NotificationRecorder : INotificationService, ISoundNotificationService
    {
        /// <summary>
        /// Holds notifications in arrival order. The list is also the lock object for the sound
        /// list, so every read and write of either list goes through the same monitor.
        /// </summary>
        private readonly List<Notification> shown = new List<Notification>();

        private readonly List<SoundNotificationType> sounds = new List<SoundNotificationType>();

        public Notification[] Shown
        {
            get
            {
                lock (this.shown)
                {
                    // Returns a copy, so the caller can enumerate it while other threads keep
                    // adding.
                    return this.shown.ToArray();
                }
            }
        }

        public IReadOnlyDictionary<SoundNotificationType, bool> SoundNotifications { get; } = new Dictionary<SoundNotificationType, bool>();

        /// <summary>
        /// A sound played several times is stored once per play, so this reports true from the
        /// first play on.
        /// </summary>
        public bool HasPlayed(SoundNotificationType notificationType)
        {
            lock (this.shown)
            {
                return this.sounds.Contains(notificationType);
            }
        }

        public void ShowNotification(Notification notification)
        {
            lock (this.shown)
            {
                this.shown.Add(notification);
            }
        }

        public Task ShowNotificationAsync(Notification notification)
        {
            ShowNotification(notification);
            // Recording is synchronous, so the returned task is always already complete.
            return Task.CompletedTask;
        }

        public void PlaySound(SoundNotificationType notificationType)
        {
            lock (this.shown)
            {
                this.sounds.Add(notificationType);
            }
        }

        public Task PlaySoundAsync(SoundNotificationType notificationType)
        {
            PlaySound(notificationType);
            return Task.CompletedTask;
        }
    }
}
