/*
 * Hosts the equity add-alert form in its own fixed-size window, which each Show call builds anew
 * after writing the given symbol into the view model's alert. The constructor sets the injected
 * view model as the data context, registers the view for localization so that Localize can refresh
 * the window caption, and subscribes to close messages on the ReactiveUI message bus. Only close
 * messages for back-testing close the window. When the window closes, OnClosing removes the view
 * from localization updates and detaches itself from the window.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;

using ReactiveUI;

using Platform.Localization.Properties;
using Platform.ViewModels.Chart.Messages;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.Chart.Services;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Shared.Enums;
using Platform.Localization;


namespace Platform.Wpf.Chart.Views.Alerts
{
    [Export(typeof(IViewFor<AddAlertViewModel<EquityChartAlertService, double>>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class AddAlertView : IViewFor<AddAlertViewModel<EquityChartAlertService, double>>, ILocalizable
    {
        /// <summary>
        /// Every window Show creates gets this fixed size, and resizing is turned off, so the form
        /// must fit within 550 by 150.
        /// </summary>
        private const int DEFAULT_WIDTH = 550;
        private const int DEFAULT_HEIGHT = 150;

        /// <summary>
        /// Null until the first Show, then replaced by each later Show.
        /// </summary>
        private CustomWindow _window;

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(AddAlertViewModel<EquityChartAlertService, double>), typeof(AddAlertView), new PropertyMetadata(default(AddAlertViewModel<EquityChartAlertService, double>)));

        [ImportingConstructor]
        public AddAlertView(AddAlertViewModel<EquityChartAlertService, double> viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;

            LocalizationManager.Instance.Register(this);

            // The subscription lasts as long as the view. If a message arrives before any Show,
            // the null check makes it do nothing.
            MessageBus.Current.Listen<AddAlertViewCloseMessage>()
                .Subscribe(x =>
                           {
                               if (x.Type == TradingType.BackTesting)
                               {
                                   _window?.Close();
                               }
                           });
        }

        public AddAlertViewModel<EquityChartAlertService, double> ViewModel
        {
            get { return (AddAlertViewModel<EquityChartAlertService, double>)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (AddAlertViewModel<EquityChartAlertService, double>) value;
        }

        public void Show(string symbol)
        {
            // Closes any window left from an earlier Show, so at most one window hosts this view
            // at a time; that window's Closed event runs OnClosing.
            _window?.Close();

            _window = new CustomWindow
            {
                Width = DEFAULT_WIDTH,
                Height = DEFAULT_HEIGHT,
                ResizeMode = ResizeMode.NoResize,
                Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            _window.Closed += OnClosing;

            // The symbol is set before the view is placed in the window, so the form opens already
            // showing it.
            ViewModel.Alert.Symbol = symbol;

            _window.SetContent(this);
            _window.SetCaption(Platform.Localization.Properties.Resources.AddEquityAlert);
            _window.SetButtonsVisibility();
            // Show is modeless and returns at once; the caller is not blocked while the form is
            // open.
            _window.Show();
        }

        /// <summary>
        /// Runs after the window has closed: it stops localization calls to this view and unhooks
        /// the handler from that window.
        /// </summary>
        public void OnClosing(object sender, EventArgs e)
        {
            LocalizationManager.Instance.Remove(this);

            _window.Closed -= OnClosing;
            _window?.Close();
        }

        private void UpdateTitle()
        {
            // Before the first Show there is no window whose caption can be set.
            if (_window == null) return;
            
            _window.SetCaption(Platform.Localization.Properties.Resources.AddEquityAlert);
        }

        /// <summary>
        /// The localization manager calls this while the view is registered; it reloads the caption
        /// from the current resource string.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }
    }
}
