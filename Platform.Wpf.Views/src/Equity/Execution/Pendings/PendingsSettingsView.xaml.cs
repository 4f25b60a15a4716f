namespace Platform.Wpf.Views.Equity.Execution.Pendings
{
    using Platform.ViewModels.ViewModels.Execution.Pendings;
    using Platform.Wpf.Shared.Controls.Windows;
    using System.ComponentModel.Composition;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Platform.Localization;
    using Platform.Localization.Properties;
    using System.Windows.Interop;
    using ReactiveUI;

    /// <summary>
    /// The pendings settings view.
    /// </summary>
    [Export(typeof(IViewFor<IPendingsSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PendingsSettingsView : IViewFor<IPendingsSettingsViewModel>
    {
        /// <summary>
        /// Gets or sets the settings window.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        /// <summary>
        /// Gets or sets view-model binding
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return this.ViewModel; }
            // Throws InvalidCastException if the assigned object does not implement
            // IPendingsSettingsViewModel.
            set { this.ViewModel = (IPendingsSettingsViewModel)value; }
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        public IPendingsSettingsViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PendingsSettingsView"/> class.
        /// </summary>
        /// <param name="viewModel">
        /// The settings view model.
        /// </param>
        [ImportingConstructor]
        public PendingsSettingsView(IPendingsSettingsViewModel viewModel)
        {
            this.InitializeComponent();

            this.ViewModel = viewModel;
            this.DataContext = this.ViewModel;
            // This subscription lives until Dispose is called, which detaches it again.
            this.ViewModel.OnClosing += this.OnClosing;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.ViewModel.OnClosing -= this.OnClosing;
        }

        /// <summary>
        /// Handles itself disposing.
        /// </summary>
        private void OnClosing()
        {
            // This only works after Show has created SettingsWindow; if the view model raises
            // OnClosing earlier, SettingsWindow is still null and the call throws
            // NullReferenceException.
            this.SettingsWindow.Close();
        }

        /// <summary>
        /// Shows instance version of this instance.
        /// </summary>
        public void Show()
        {
            // A new window is built on every Show, so each opening takes the current culture,
            // fixed at 450 by 500 and not resizable.
            this.SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };

            this.SettingsWindow.SetContent(this);
            // The dialog is modal, so Show returns only after the window closes, for example
            // through OnClosing.
            this.SettingsWindow.ShowDialog();
        }
    }
}
