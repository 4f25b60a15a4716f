using System.Threading.Tasks;

using DradaLix.Platform.Models;

namespace Platform.Shared.Services
{
    /// <summary>
    /// Shows notifications (toasts) to the user.
    /// </summary>
    public interface INotificationService
    {
        void ShowNotification(Notification notification);

        Task ShowNotificationAsync(Notification notification);
    }
}
