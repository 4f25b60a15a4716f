namespace Platform.Shared.Services
{
    /// <summary>
    /// Shows notifications (toasts) to the user.
    /// </summary>
    /// <remarks>
    /// Its members, ShowNotification(Notification) and Task ShowNotificationAsync(Notification),
    /// take DradaLix.Platform.Models.Notification, which is not built yet; they join this
    /// interface with it.
    /// </remarks>
    public interface INotificationService
    {
    }
}
