/*
 * Shows the orders settings as a fixed-size modal window and closes that window when the view
 * model asks for it. MEF creates the view with an injected view model, which becomes the binding
 * source. The view also subscribes to the view model's OnClosing event, and Dispose removes that
 * subscription. Show must run before OnClosing fires, because the close handler uses the window
 * that Show creates.
 */
#pragma warning disable 1591;

namespace Platform.Wpf.Views.Equity.Execution.Orders
{
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Markup;
    using Platform.ViewModels.ViewModels.Execution.Orders;
    using Platform.Wpf.Shared.Controls.Windows;
    using ReactiveUI;

    /// <summary>
    /// Interaction logic for OrdersSettingsView.xaml
    /// </summary>
    [Export(typeof(IViewFor<IOrdersSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class OrdersSettingsView : IViewFor<IOrdersSettingsViewModel>
    {
        /// <summary>
        /// Set only by Show; each call replaces it with a new window.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        object IViewFor.ViewModel
        {
            get
            {
                return ViewModel;
            }
            set
            {
                ViewModel = (IOrdersSettingsViewModel)value;
            }
        }

        public IOrdersSettingsViewModel ViewModel { get; set; }

        [ImportingConstructor]
        public OrdersSettingsView(IOrdersSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;

            ViewModel.OnClosing += OnClosing;
        }

        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        private void OnClosing()
        {
            // Requires Show to have run; until then SettingsWindow is null.
            SettingsWindow.Close();
        }

        public void Show()
        {
            // The language follows the current culture, so bound numbers and dates are formatted
            // for that culture.
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            SettingsWindow.SetContent(this);

            // ShowDialog blocks the caller until the window is closed.
            SettingsWindow.ShowDialog();
        }

    }
}
#pragma warning restore 1591;
