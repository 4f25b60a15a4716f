/*
 * Shows the board's settings as a modal dialog and closes that dialog when the view model raises
 * OnClosing. Show builds a new SettingsWindow on each call and blocks until the window closes;
 * Dispose only removes the OnClosing subscription.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Markup;
using Platform.Shared.Interfaces;
using Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.CryptoBoardView;

[Export(typeof(IViewFor<ICryptoBoardViewSettingsViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoBoardViewSettingsView : IViewFor<ICryptoBoardViewSettingsViewModel>, IActivatableView
{
    /// <summary>
    /// Null until Show runs; it always refers to the most recently opened window.
    /// </summary>
    private SettingsWindow _settingsWindow = null!;

    [ImportingConstructor]
    public CryptoBoardViewSettingsView(ICryptoBoardViewSettingsViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;

        DataContext = ViewModel;

        SubscribeViewModelEvents();
    }

    public ICryptoBoardViewSettingsViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ICryptoBoardViewSettingsViewModel)value;
    }

    private void SubscribeViewModelEvents()
    {
        ViewModel.OnClosing += OnClosing;
    }

    private void UnsubscribeViewModelEvents()
    {
        ViewModel.OnClosing -= OnClosing;
    }

    /// <summary>
    /// Called from the board view's teardown; it only detaches OnClosing.
    /// </summary>
    public void Dispose()
    {
        UnsubscribeViewModelEvents();
    }

    /// <summary>
    /// Relies on Show having run first, since it is the only place that sets _settingsWindow.
    /// </summary>
    private void OnClosing()
    {
        _settingsWindow.Close();
    }

    public void Show()
    {
        _settingsWindow = new SettingsWindow
        {
            Width = 450,
            Height = 500,
            Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
            ResizeMode = System.Windows.ResizeMode.NoResize,
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
            VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch,
            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
            VerticalAlignment = System.Windows.VerticalAlignment.Stretch
        };

        _settingsWindow.SetContent(this);

        // ShowDialog blocks the caller until the window closes, either by the user or through
        // OnClosing.
        _settingsWindow.ShowDialog();
    }
}
