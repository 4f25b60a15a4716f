/*
 * Shows toast notifications through a DevExpress NotificationService that SetNotificationService
 * must supply before any notification is shown. The constructor records the Windows version once:
 * Windows 7 gets custom notifications built from the model, and other versions get predefined ones
 * with caption and text. Notifications are created on the UI thread. Code already on the
 * dispatcher creates them directly, and other callers marshal onto RxApp.MainThreadScheduler.
 * Errors while creating or showing are caught, and creation errors are written to the console.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DradaLix.Platform.Models;
using Platform.Shared.Services;
using ReactiveUI;

namespace Platform.Wpf.Shared.Factories
{
    [Export(typeof(INotificationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PlatformNotificationService : INotificationService
    {

        #region Fields

        /// <summary>
        /// Until this is set, creating a notification throws inside a try block and the result is
        /// null.
        /// </summary>
        private NotificationService _notificationService;

        /// <summary>
        /// Holds 7 or 10 and is only compared against 7.
        /// </summary>
        int _osVersion;

        #endregion


        #region CTOR

        [ImportingConstructor]
        public PlatformNotificationService()
        {
            CheckWindowsOsVersion();
        }

        #endregion


        #region Interface Functions

        public void SetNotificationService(NotificationService notificationService)
        {
            _notificationService = notificationService;
        }

        public void ShowNotification(Notification notification)
        {
            var devExpressNotification = GetDevExpressNotification(notification);

            try
            {
                // Blocks the caller until showing completes; a null notification or a show error
                // lands in the empty catch.
                devExpressNotification.ShowAsync().Wait();
            }
            catch (Exception)
            {
            }
        }

        public async Task ShowNotificationAsync(Notification notification)
        {
            var devExpressNotification = await GetDevExpressNotificationAsync(notification);

            // A null result means creation failed and was already logged, so nothing is shown.
            if (devExpressNotification != null)
            {
                try
                {
                    // ShowAsync is started on the UI thread through the main thread scheduler.
                    await Observable.Start(() => devExpressNotification.ShowAsync(), RxApp.MainThreadScheduler);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion


        #region Private Functions

        void CheckWindowsOsVersion()
        {
            var osVersion = Environment.OSVersion.Version;

            // Version 6.1 is Windows 7's internal number, and every other version is treated as
            // 10.
            _osVersion = osVersion.Major == 6 && osVersion.Minor == 1 ? 7 : 10;
        }

        INotification GetDevExpressNotification(Notification notification)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            // On the UI thread, the notification is created directly, because blocking on a job
            // scheduled to this same thread would wait on itself.
            if (dispatcher != null && dispatcher.CheckAccess())
            {
                try
                {
                    return _osVersion > 7
                        ? _notificationService.CreatePredefinedNotification(notification.Caption,
                            notification.Text, string.Empty, null)
                        : _notificationService.CreateCustomNotification(notification);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    return null;
                }
            }

            // Off the UI thread, creation is scheduled on the main thread and this call blocks for
            // the result.
            return CreateNotification(notification).Result;
        }

        private async Task<INotification> GetDevExpressNotificationAsync(Notification notification)
        {
            return await CreateNotification(notification);
        }

        /// <summary>
        /// Makes the same Windows 7 choice as the direct path but runs it on
        /// RxApp.MainThreadScheduler; any exception is logged and gives null.
        /// </summary>
        async Task<INotification> CreateNotification(Notification notification)
        {
            try
            {
                // create custom or predefined notification
                return await Observable.Start(() =>
                    _osVersion > 7
                    ? _notificationService.CreatePredefinedNotification(notification.Caption,
                        notification.Text, string.Empty, null)
                    : _notificationService.CreateCustomNotification(notification), RxApp.MainThreadScheduler);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return null;
        }

        #endregion
    }
}
