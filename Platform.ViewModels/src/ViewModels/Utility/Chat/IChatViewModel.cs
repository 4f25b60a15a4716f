using System;
using System.Threading.Tasks;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Utility.Chat
{
    /// <summary>
    /// The chat widget: sign-in to the chat server, the rooms, their messages and users, sending,
    /// kicking and file upload. Its implementation stands beside the chat view (Platform.Wpf.Views),
    /// since the chat's model (Platform.Wpf.Chat) is a WPF assembly.
    /// </summary>
    public interface IChatViewModel : IWidgetViewModel
    {
        /// <summary>
        /// Raised when the chat server accepted the sign-in.
        /// </summary>
        event Action LoginSuccessfulEventHandler;

        /// <summary>
        /// The file the next upload sends.
        /// </summary>
        string FileUrl { get; set; }

        /// <summary>
        /// Connects to the chat server (once it has connected, later calls do nothing).
        /// </summary>
        void Initialize();

        /// <summary>
        /// Signs in with the nick name shown and the password given.
        /// </summary>
        Task Login(string password);

        /// <summary>
        /// Sends the text to the selected room.
        /// </summary>
        Task SendMessage(string text);

        Task UploadFileAsync();
    }
}
