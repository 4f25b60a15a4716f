/*
 * Presents the password-change form in a fixed 275 by 150 modal window. Show builds a new
 * CustomWindow around this control and blocks on ShowDialog, and the view model raises OnClose to
 * shut that window. The two password boxes copy their text into the view model whenever it
 * changes. Dispose detaches the close handler.
 */
using System.ComponentModel.Composition;
using ReactiveUI;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Wpf.Shared.Controls.Windows;
using System.Globalization;
using System.Windows;
using Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange;

namespace Platform.Wpf.Views.Equity.Management.UserManagement
{
    [Export(typeof(IViewFor<IChangePasswordViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ChangePasswordView : UserControl, IViewFor<IChangePasswordViewModel>, IActivatableView
    {
        /// <summary>
        /// This caption text is applied directly in Show and is not taken from the localized
        /// resources.
        /// </summary>
        private const string Title = "Change Password";

        /// <summary>
        /// Null until Show runs and replaced on each later call, so the close handler only reaches
        /// the latest window.
        /// </summary>
        private CustomWindow PasswordChangeWindow { get; set; }
        public IChangePasswordViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IChangePasswordViewModel)value;
        }

        [ImportingConstructor]
        public ChangePasswordView(IChangePasswordViewModel changePasswordViewModel)
        {
            InitializeComponent();

            DataContext = changePasswordViewModel;
            ViewModel = changePasswordViewModel;

            ViewModel.OnClose += ViewModelOnOnClose;
        }

        /// <summary>
        /// The null-conditional turns an OnClose raised before any Show into a no-op.
        /// </summary>
        private void ViewModelOnOnClose() => PasswordChangeWindow?.Close();

        public void Show()
        {
            PasswordChangeWindow = new CustomWindow
            {
                AllowsTransparency = false,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 275,
                Height = 150,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            PasswordChangeWindow.SetButtonsVisibility();
            PasswordChangeWindow.SetContent(this);
            PasswordChangeWindow.SetCaption(Title);
            // Gives the content five units of space on the left and right, with zero at the top
            // and bottom.
            PasswordChangeWindow.SetContentMargin(new Thickness(5, 0, 5, 0));

            _ = PasswordChangeWindow.ShowDialog();
        }

        /// <summary>
        /// A password box's password cannot be bound, so each box hands it to the view model.
        /// </summary>
        private void OnNewPasswordChanged(object sender, RoutedEventArgs e) => ViewModel.NewPassword = NewPasswordBox.Password;

        private void OnConfirmPasswordChanged(object sender, RoutedEventArgs e) => ViewModel.ConfirmPassword = ConfirmPasswordBox.Password;

        public void Dispose() => ViewModel.OnClose -= ViewModelOnOnClose;
    }
}
