/*
 * Login form for the chat, exposing the shared view model through a dependency property and
 * passing the password box contents to its Login method; ChatView removes it once login succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Utility.Chat;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.Chat.Controls
{
    /// <summary>
    /// Interaction logic for LoginChatControl.xaml
    /// </summary>
    public partial class LoginChatControl : IViewFor<IChatViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty =
         DependencyProperty.Register("ViewModel", typeof(IChatViewModel), typeof(LoginChatControl));
        public IChatViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as IChatViewModel; }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }
     


        /// <summary>
        /// Same cast rule as the typed property: the untyped setter throws on a non-IChatViewModel.
        /// </summary>
        object IViewFor.ViewModel { get { return ViewModel; } set { ViewModel = (IChatViewModel)value; } }

        public LoginChatControl(IChatViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            this.DataContext = ViewModel;


        }

        private async void LoginButtonClick(object sender, RoutedEventArgs e)
        {
            // Being async void, any exception from Login goes to the dispatcher, not to a caller.
            await ViewModel.Login(Password.Password);
        }
    }
}
