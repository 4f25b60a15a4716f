/*
 * Shows the message list of a signed-in chat and passes sends and file uploads to the shared view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Platform.ViewModels.ViewModels.Utility.Chat;

namespace Platform.Wpf.Views.Utility.Chat.Controls
{
    /// <summary>
    /// Interaction logic for ChatRoom.xaml
    /// </summary>
    public partial class ChatRoom : UserControl
    {
        private readonly IChatViewModel _chatViewModel;

        public ChatRoom(IChatViewModel vm)
        {
            InitializeComponent();
            _chatViewModel = vm;
            this.DataContext = vm;
        
  
            this.Initialized += (sender, args) => ScrollLast();
        }
        /// <summary>
        /// Selects the last item, then scrolls it into view; with 3 items it selects index 2, and
        /// with none the index is -1, meaning no selection.
        /// </summary>
        private void ScrollLast()
        {
            ListView.SelectedIndex = ListView.Items.Count - 1;
            ListView.ScrollIntoView(ListView.SelectedItem);
        }

        private void SendNewMessageButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The text is sent before the field is cleared; the other order would send an empty
            // string.
            _chatViewModel.SendMessage(MessageField.Text);
            MessageField.Clear();
        }
        private void AddFileButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fd= new OpenFileDialog();
            // ShowDialog returns null or false when cancelled; nothing is uploaded then.
            if (fd.ShowDialog() == true)
            {
                _chatViewModel.FileUrl = fd.FileName;
            }
            else
            {
                return;
            }

            // Reached only when a file was chosen, so FileUrl already holds the selected path.
            _chatViewModel.UploadFileAsync();
        }

  
    }
}
