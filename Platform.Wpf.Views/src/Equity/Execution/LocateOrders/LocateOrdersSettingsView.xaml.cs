/*
 * Hosts the locate-orders settings view model in a modal SettingsWindow, exported through MEF as a
 * non-shared view so each import gets its own instance. The constructor binds the view model and
 * subscribes to its OnClosing event. Show builds a fresh fixed-size, centered window, places this
 * view inside it and blocks in ShowDialog until the window closes, either by the user or when the
 * view model raises OnClosing. Dispose detaches that handler.
 */
namespace Platform.Wpf.Views.Equity.Execution.LocateOrders
{
    using System.ComponentModel.Composition;
    using System.Globalization;
    using Platform.Shared.Interfaces;
    using Platform.ViewModels.ViewModels.Execution.Locate;
    using Platform.Wpf.Shared.Controls.Windows;
    using ReactiveUI;

    [Export(typeof(IViewFor<ILocateOrdersSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LocateOrdersSettingsView : IViewFor<ILocateOrdersSettingsViewModel>
    {
        #region Props
        /// <summary>
        /// Шелл окна
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        /// <summary>
        /// Контекст данных
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Throws InvalidCastException when the assigned object is not an
            // ILocateOrdersSettingsViewModel.
            set => ViewModel = (ILocateOrdersSettingsViewModel)value;
        }

        /// <summary>
        /// Контекст данных
        /// </summary>
        public ILocateOrdersSettingsViewModel ViewModel
        {
            get;
            set;
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Настрйки Locate Orders
        /// </summary>
        /// <param name="viewModel">Контекст данных</param>
        [ImportingConstructor]
        public LocateOrdersSettingsView(ILocateOrdersSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;
            // Lets the view model close the window; Dispose removes this handler again.
            ViewModel.OnClosing += OnClosing;
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Dispose view model
        /// </summary>
        public void Dispose()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        private void OnClosing()
        {
            // Relies on Show having run first, since SettingsWindow is only assigned there.
            SettingsWindow.Close();
        }
        #endregion

        /// <summary>
        /// Отобразить окно
        /// </summary>
        public void Show()
        {
            // A new window is built on every call, so each Show gets a fresh shell while this same
            // view instance is reused as its content.
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
            };

            SettingsWindow.SetContent(this);
            SettingsWindow.ShowDialog();
        }
    }
}
