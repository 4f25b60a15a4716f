/*
 * Shows the crypto add-alert form in a fixed-size, screen-centred CustomWindow of its own, with
 * MEF creating a new instance per import. Show replaces any earlier window, puts the requested
 * symbol on the view model's alert and opens the window. The window closes when the view model
 * raises CloseView, or when a close message for crypto trading arrives on the ReactiveUI message
 * bus. OnClosing runs on the window's Closed event: it unregisters the view from localization and
 * detaches itself. Localize refreshes the caption while a window exists.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ReactiveUI;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.Chart.Messages;
using Platform.Wpf.Shared.Controls.Images;
using Platform.Wpf.Shared.Controls.Windows;

namespace Platform.Wpf.Chart.Views.Alerts;

/// <summary>
/// Interaction logic for AddCryptoAlertView.xaml
/// </summary>
[Export(typeof(IViewFor<AddAlertViewModel<CryptoChartAlertService, decimal>>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class AddCryptoAlertView : UserControl, IViewFor<AddAlertViewModel<CryptoChartAlertService, decimal>>, ILocalizable
{
    /// <summary>
    /// Backing store for ViewModel; the default is null until the importing constructor assigns
    /// one.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(AddAlertViewModel<CryptoChartAlertService, decimal>), typeof(AddCryptoAlertView),
        new PropertyMetadata(default(AddAlertViewModel<CryptoChartAlertService, decimal>)));

    private const int DEFAULT_WIDTH = 550;
    private const int DEFAULT_HEIGHT = 150;

    private CustomWindow _window;

    [ImportingConstructor]
    public AddCryptoAlertView(AddAlertViewModel<CryptoChartAlertService, decimal> viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;
        DataContext = ViewModel;

        // The lambda reads _window when CloseView fires, so it closes whichever window the latest
        // Show created.
        ViewModel.CloseView += () => _window.Close();

        LocalizationManager.Instance.Register(this);

        // Equity views receive the same message type; the Type check limits this view to crypto
        // messages, and the null-conditional covers a message that arrives before Show.
        MessageBus.Current
            .Listen<AddAlertViewCloseMessage>()
            .Subscribe(x =>
            {
                if (x.Type == TradingType.Crypto)
                {
                    _window?.Close();
                }
            });
    }

    public AddAlertViewModel<CryptoChartAlertService, decimal> ViewModel
    {
        get => (AddAlertViewModel<CryptoChartAlertService, decimal>)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Non-generic IViewFor access; the setter casts, so a view model of any other type throws
    /// InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AddAlertViewModel<CryptoChartAlertService, decimal>)value;
    }

    public void Show(string symbol)
    {
        // Closing the earlier window fires its Closed event while _window still refers to it, so
        // OnClosing detaches from that old window before it is replaced.
        _window?.Close();

        _window = new CustomWindow
        {
            Width = DEFAULT_WIDTH,
            Height = DEFAULT_HEIGHT,
            ResizeMode = ResizeMode.NoResize,
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            VerticalContentAlignment = VerticalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch
        };

        _window.Closed += OnClosing;
        // The symbol goes onto the view model's alert before the window is shown.
        ViewModel.Alert.Symbol = symbol;
        _window.SetContent(this);
        _window.SetCaption(Platform.Localization.Properties.Resources.AddCryptoAlert);
        _window.SetButtonsVisibility();
        _window.Show();
    }

    /// <summary>
    /// Called through Localize; until Show has created a window there is no caption to update.
    /// </summary>
    private void UpdateTitle()
    {
        if (_window == null)
            return;
        _window.SetCaption(Platform.Localization.Properties.Resources.AddCryptoAlert);
    }

    /// <summary>
    /// Handler for the window's Closed event: it removes the view from the localization manager and
    /// unsubscribes itself from the window.
    /// </summary>
    public void OnClosing(object sender, EventArgs e)
    {
        LocalizationManager.Instance.Remove(this);

        _window.Closed -= OnClosing;
        _window?.Close();
    }
        
    /// <summary>
    /// ILocalizable entry point, registered in the constructor; re-applies the localized caption to
    /// the open window.
    /// </summary>
    public void Localize()
    {
        UpdateTitle();
    }
}
