/*
 * Shows the crypto alert manager in a fixed-size, screen-centred CustomWindow, with MEF creating a
 * new instance per import. The constructor only stores the view model and the add-alert view.
 * Unlike the equity manager, it does not subscribe to CloseView or register for localization, so
 * closing happens through the parameterless Close. The add button opens the crypto add-alert form
 * for the current symbol, and removal is handed to the view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Globalization;
using ReactiveUI;
using Platform.Localization.Properties;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.Wpf.Shared.Controls.Images;
using Platform.Wpf.Shared.Controls.Windows;

namespace Platform.Wpf.Chart.Views.Alerts;

/// <summary>
/// Interaction logic for CryptoAlertManagerView.xaml
/// </summary>
[Export(typeof(IViewFor<AlertManagerViewModel<CryptoChartAlertService, decimal>>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoAlertManagerView : UserControl, IViewFor<AlertManagerViewModel<CryptoChartAlertService, decimal>>
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(AlertManagerViewModel<CryptoChartAlertService, decimal>), typeof(CryptoAlertManagerView),
        new PropertyMetadata(default(AlertManagerViewModel<CryptoChartAlertService, decimal>)));

    private const int DEFAULT_WIDTH = 850;
    private const int DEFAULT_HEIGHT = 350;

    private CustomWindow _window;

    /// <summary>
    /// Injected as the interface but cast to AddCryptoAlertView when used, so the exported
    /// implementation must be that class.
    /// </summary>
    private IViewFor<AddAlertViewModel<CryptoChartAlertService, decimal>> AddAlertView;

    [ImportingConstructor]
    public CryptoAlertManagerView(AlertManagerViewModel<CryptoChartAlertService, decimal> viewModel, IViewFor<AddAlertViewModel<CryptoChartAlertService, decimal>> addAlertView)
    {
        InitializeComponent();

        // The setter also sets DataContext for the XAML bindings.
        ViewModel = viewModel;
        AddAlertView = addAlertView;
    }

    public void Show()
    {
        // Any earlier window is closed before a new one replaces it; no Closed handler is
        // attached.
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
        _window.SetContent(this);
        // The caption comes from the AlertManagerWindow resource and is set once per Show.
        _window.SetCaption(Platform.Localization.Properties.Resources.AlertManagerWindow);
        _window.SetButtonsVisibility();
        _window.Show();
    }

    /// <summary>
    /// Passes the view model's current symbol to the add-alert form, which then opens its own
    /// window.
    /// </summary>
    private void AddAlertButton_Click(object sender, RoutedEventArgs e)
    {
        ((AddCryptoAlertView)AddAlertView).Show(ViewModel.CurrentSymbol);
    }

    /// <summary>
    /// Closes the hosting window if Show has created one; otherwise it does nothing.
    /// </summary>
    public void Close()
    {
        _window?.Close();
    }

    public AlertManagerViewModel<CryptoChartAlertService, decimal> ViewModel
    {
        get => (AlertManagerViewModel<CryptoChartAlertService, decimal>)GetValue(ViewModelProperty);
        // DataContext tracks only assignments made through this property, not direct SetValue
        // calls on ViewModelProperty.
        set 
        {
            SetValue(ViewModelProperty, value);
            DataContext = value;
        }
    }
    /// <summary>
    /// Non-generic IViewFor access; the setter cast throws InvalidCastException for any other view
    /// model type.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AlertManagerViewModel<CryptoChartAlertService, decimal>)value;
    }
    
    /// <summary>
    /// Removal is left entirely to the view model.
    /// </summary>
    private void RemoveAlertButton_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.RemoveAlert();
    }
}
