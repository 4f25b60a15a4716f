/*
 * Shows the fundamental-data settings as a modal dialog. Show builds a new fixed-size, centred
 * SettingsWindow, puts this control inside it and blocks on ShowDialog. The view model's OnClosing
 * event closes that window. The handler is attached in the constructor and removed by Dispose.
 * OnClosing relies on Show having created the window first.
 */
using Platform.ViewModels.ViewModels.Market.Equity.FundamentalData;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Platform.Wpf.Views.Equity.Market.FundamentalData
{
    [Export(typeof(IViewFor<IFundamentalDataSettingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FundamentalDataSettingsView : UserControl, IViewFor<IFundamentalDataSettingsViewModel>
    {
        #region Properties
        /// <summary>
        /// Holds the window from the most recent Show call; each Show replaces it.
        /// </summary>
        private SettingsWindow SettingsWindow { get; set; }

        public IFundamentalDataSettingsViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (IFundamentalDataSettingsViewModel)value; }
        #endregion Properties
        
        #region Constructor
        [ImportingConstructor]
        public FundamentalDataSettingsView(IFundamentalDataSettingsViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            DataContext = ViewModel;

            SubscribeViewModelEvents();
        }
        #endregion Constructor
        
        #region Methods
        private void SubscribeViewModelEvents()
        {
            ViewModel.OnClosing += OnClosing;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnClosing -= OnClosing;
        }

        /// <summary>
        /// Closing the window ends the ShowDialog call that is blocking in Show.
        /// </summary>
        private void OnClosing()
        {
            SettingsWindow.Close();
        }

        /// <summary>
        /// Only detaches from the view model; it does not close an open window.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeViewModelEvents();
        }

        public void Show()
        {
            SettingsWindow = new SettingsWindow
            {
                Width = 450,
                Height = 500,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };

            SettingsWindow.SetContent(this);
            // Blocks until the window closes, which happens when the view model raises OnClosing
            // or the user closes it.
            SettingsWindow.ShowDialog();
        }
        #endregion Methods
    }
}
