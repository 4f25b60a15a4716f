/*
 * Plays a Windows system sound for each sound notification type: Exclamation for errors, Asterisk
 * for success and Beep for positions. MEF exports it as one shared ISoundNotificationService. The
 * async variant runs the same synchronous call on a thread-pool task.
 */
using Platform.Shared.Services;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Media;
using System.Threading.Tasks;
using DradaLix.Platform.Enums;

namespace Platform.Wpf.Shared.Factories
{
    [Export(typeof(ISoundNotificationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SoundNotificationService : ISoundNotificationService
    {
        #region Constructor

        public SoundNotificationService()
        {
            // A concurrent dictionary is created empty and exposed only through the read-only
            // property below.
            SoundNotifications = new ConcurrentDictionary<SoundNotificationType, bool>();
        }

        /// <summary>
        /// Callers can read entries but can't add any through this interface type.
        /// </summary>
        public IReadOnlyDictionary<SoundNotificationType, bool> SoundNotifications { get; }

        #endregion


        #region Interface Functions

        public void PlaySound(SoundNotificationType notificationType)
        {
            // Types without a case fall through the switch and play nothing.
            switch (notificationType)
            {
                case SoundNotificationType.Error:
                    PlayErrorSound();
                    break;
                case SoundNotificationType.Success:
                    PlaySuccessSound();
                    break;
                case SoundNotificationType.Position:
                    PlayPositionSound();
                    break;
            }
        }

        public async Task PlaySoundAsync(SoundNotificationType notificationType)
        {
            // Task.Run moves the sound call to a thread-pool thread, so the caller's thread is not
            // held while the sound starts.
            await Task.Run(() => PlaySound(notificationType));
        }

        #endregion


        #region Private Functions

        void PlayErrorSound()
        {
            SystemSounds.Exclamation.Play();
        }

        void PlayPositionSound()
        {
            SystemSounds.Beep.Play();
        }

        void PlaySuccessSound()
        {
            SystemSounds.Asterisk.Play();
        }

        #endregion
    }
}
