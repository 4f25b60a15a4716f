/*
 * Hosts the chat screen as one shared MEF export. It first shows a LoginChatControl in the Content
 * panel. When the view model raises LoginSuccessfulEventHandler, it replaces that control with the
 * chat ContentControl, which in turn hosts a ChatRoom. The same IChatViewModel instance is handed
 * to every child control, so login state and messages are shared across them.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Platform.ViewModels.ViewModels.Utility.Chat;
using Platform.Wpf.Views.Utility.Chat.Controls;
using ReactiveUI;

namespace Platform.Wpf.Views.Utility.Chat
{
    /// <summary>
    /// Interaction logic for ChatView.xaml
    /// </summary>
    [Export(typeof(IViewFor<IChatViewModel>))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ChatView : IViewFor<IChatViewModel>
    {
        /// <summary>
        /// A dependency property lets WPF set and bind ViewModel; the getter's "as" cast returns
        /// null if the stored value is not an IChatViewModel.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(IChatViewModel), typeof(ChatView));

        public IChatViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as IChatViewModel; }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        /// <summary>
        /// The untyped setter casts directly, so a non-null object of another type throws
        /// InvalidCastException instead of becoming null.
        /// </summary>
        object IViewFor.ViewModel { get { return ViewModel; } set { ViewModel = (IChatViewModel)value; } }


        [ImportingConstructor]
        public ChatView(IChatViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            this.DataContext = ViewModel;
            var c = new LoginChatControl(viewModel);
             Content.Children.Add(c);
             // The swap is marshalled to the application dispatcher so the panel is changed on the
             // UI thread whichever thread raises the event; clearing first removes the login
             // control before the chat content is added.
             viewModel.LoginSuccessfulEventHandler += async () =>
                {
                    var dispatcher = Application.Current.Dispatcher;
                    await dispatcher.InvokeAsync(() =>
                    {
                        Content.Children.Clear();
                        // This resolves to the chat Controls.ContentControl, not the WPF control
                        // of the same name, because this file does not import
                        // System.Windows.Controls.
                        var contentControl = new ContentControl(viewModel)
                        {
                            DataContext = viewModel,
                            Margin = new Thickness(5)
                        };
                    
                        Content.Children.Add(contentControl);
                    });

                };
         
   
        }

        private void ChatView_OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();

        }

  
    }
}
