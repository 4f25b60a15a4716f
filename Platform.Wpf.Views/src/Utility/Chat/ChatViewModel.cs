using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Platform.ViewModels.ViewModels.Utility.Chat;
using Platform.Wpf.Chat.APIMessages.Requests;
using Platform.Wpf.Chat.Models;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.Wpf.Views.Utility.Chat
{
    /// <summary>
    /// The chat view's view model over the chat's model (ChatManagementModel and its ChatService).
    /// It stands in this WPF assembly because the chat's model is WPF (it updates the rooms through
    /// the application's dispatcher). Selecting a room joins it; the room's messages and users
    /// are the model's SelectedRoom.
    /// </summary>
    [Export(typeof(IChatViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChatViewModel : ReactiveObject, IChatViewModel
    {
        #region Fields

        private readonly IDisposable _subscription;

        private bool _isInitialized;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public ChatViewModel(ChatManagementModel chatManagementModel)
        {
            ChatManagementModel = chatManagementModel;
            ChatManagementModel.ChatLoginSuccessful += () => LoginSuccessfulEventHandler?.Invoke();

            KickUserCommand = ReactiveCommand.CreateFromTask<string>(nickName => ChatManagementModel.KickUser(nickName));

            _subscription = ChatManagementModel.WhenAnyValue(model => model.SelectedRoom)
                                               .Where(room => room != null)
                                               .Subscribe(room => ChatManagementModel.JoinRoom(room.Id));
        }

        #endregion

        #region Events

        public event Action LoginSuccessfulEventHandler;

        #endregion

        #region Properties

        public int Id { get; set; }

        public ChatManagementModel ChatManagementModel { get; }

        [Reactive]
        public string NickName { get; set; }

        [Reactive]
        public string FileUrl { get; set; }

        public ReactiveCommand<string, Unit> KickUserCommand { get; }

        #endregion

        #region Methods

        public void Initialize()
        {
            if (!_isInitialized)
            {
                _isInitialized = ChatManagementModel.InitializeChat();
            }
        }

        public Task Login(string password)
        {
            ChatManagementModel.NickName = NickName;

            return ChatManagementModel.Login(NickName, password);
        }

        public Task SendMessage(string text)
        {
            if (ChatManagementModel.SelectedRoom == null || string.IsNullOrEmpty(text))
            {
                return Task.CompletedTask;
            }

            return ChatManagementModel.SendMessage(new SendMessageRequest { Instance = text, RoomId = ChatManagementModel.SelectedRoom.Id });
        }

        /// <summary>
        /// Sends the chosen file once: a cancelled file dialog leaves no file to send again.
        /// </summary>
        public async Task UploadFileAsync()
        {
            var fileUrl = FileUrl;
            FileUrl = null;

            if (!string.IsNullOrEmpty(fileUrl))
            {
                await ChatManagementModel.UpLoadFileAsync(fileUrl);
            }
        }

        /// <summary>
        /// The chat widget keeps no settings in a layout.
        /// </summary>
        public object ExportSettings()
        {
            return null;
        }

        public void ImportSettings(object settings)
        {
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        #endregion
    }
}
