/*
 * Shows the equity alert manager in a fixed-size, screen-centred CustomWindow, with MEF creating a
 * new instance per import. The constructor receives the manager view model and the add-alert view,
 * and subscribes Close to the view model's CloseView. It also registers with the localization
 * manager. The add button opens the add-alert form for the view model's current symbol, and the
 * remove button hands off to the view model. Close undoes the CloseView and localization
 * registrations and closes the window.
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
using Platform.Wpf.Shared.Controls.Images;
using Platform.Wpf.Shared.Controls.Windows;

namespace Platform.Wpf.Chart.Views.Alerts;

/// <summary>
/// Interaction logic for AlertManagerView.xaml
/// </summary>
[Export(typeof(IViewFor<AlertManagerViewModel<EquityChartAlertService, double>>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class AlertManagerView : UserControl, IViewFor<AlertManagerViewModel<EquityChartAlertService, double>>, ILocalizable
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(AlertManagerViewModel<EquityChartAlertService, double>), typeof(AlertManagerView),
        new PropertyMetadata(default(AlertManagerViewModel<EquityChartAlertService, double>)));

    private const int DEFAULT_WIDTH = 850;
    private const int DEFAULT_HEIGHT = 350;
    
    private CustomWindow _window;

    /// <summary>
    /// Injected as the interface but cast to the concrete AddAlertView when used, so the exported
    /// implementation must be that class.
    /// </summary>
    private IViewFor<AddAlertViewModel<EquityChartAlertService, double>> AddAlertView;

    [ImportingConstructor]
    public AlertManagerView(AlertManagerViewModel<EquityChartAlertService, double> viewModel, IViewFor<AddAlertViewModel<EquityChartAlertService, double>> addAlertView)
    {
        InitializeComponent();

        // The ViewModel setter also sets DataContext, so the XAML bindings see the view model from
        // here on.
        ViewModel = viewModel;
        AddAlertView = addAlertView;
        // Close removes this subscription, so after one close later CloseView events no longer
        // reach this view.
        ViewModel.CloseView += Close;

        LocalizationManager.Instance.Register(this);

        // The handler does nothing except unsubscribe, so only the first IsEnabled change reaches
        // it.
        IsEnabledChanged += OnIsEnabledChanged;
    }

    public void Show()
    {
        // No Closed handler is attached to this window, so replacing it only closes the earlier
        // one.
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
        _window.SetCaption(Platform.Localization.Properties.Resources.AlertManager);
        _window.SetButtonsVisibility();
        _window.Show();
    }

    /// <summary>
    /// Opens the add-alert form for the symbol currently selected in the manager's view model.
    /// </summary>
    private void AddAlertButton_Click(object sender, RoutedEventArgs e)
    {
        ((AddAlertView)AddAlertView).Show(ViewModel.CurrentSymbol);
    }

    /// <summary>
    /// Matches the CloseView event signature; it undoes the constructor's registrations before
    /// closing the window, if one exists.
    /// </summary>
    public void Close(object sender, EventArgs e)
    {
        LocalizationManager.Instance.Remove(this);
        ViewModel.CloseView -= Close;
        _window?.Close();
    }

    public AlertManagerViewModel<EquityChartAlertService, double> ViewModel
    {
        get => (AlertManagerViewModel<EquityChartAlertService, double>)GetValue(ViewModelProperty);
        // DataContext follows only assignments made through this property; a value set directly on
        // ViewModelProperty leaves DataContext unchanged.
        set
        {
            SetValue(ViewModelProperty, value);
            DataContext = value;
        }
    }
    /// <summary>
    /// Non-generic IViewFor access; the setter casts, so a view model of any other type throws
    /// InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel 
    {
        get => ViewModel;
        set => ViewModel = (AlertManagerViewModel<EquityChartAlertService, double>)value;
    }
        
    /// <summary>
    /// Removal, including which alert is affected, is left entirely to the view model.
    /// </summary>
    private void RemoveAlertButton_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.RemoveAlert();
    }

    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        IsEnabledChanged -= OnIsEnabledChanged;
    }
    
    /// <summary>
    /// Left empty: the caption set in Show stays as it is when Localize is called.
    /// </summary>
    public void Localize()
    {
    }
}
