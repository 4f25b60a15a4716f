/*
 * Chat area shown after login: binds the shared view model and places a new ChatRoom, built on the
 * same view model, in the SelectedRoom panel.
 */
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Utility.Chat;

namespace Platform.Wpf.Views.Utility.Chat.Controls
{
    /// <summary>
    /// Interaction logic for ContentControl.xaml
    /// </summary>
    public partial class ContentControl : UserControl
    {
        public ContentControl(IChatViewModel viewModel)
        {
            InitializeComponent();

            this.DataContext = viewModel;
            SelectedRoom.Children.Add(new ChatRoom(viewModel));
        }


    }
}
