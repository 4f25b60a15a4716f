/*
 * A docked advanced crypto order book view that binds to its view model, opens a settings window
 * on request, and keeps its panel caption showing the title and the stock. The constructor
 * registers for localization and adds the settings view model as a component of the order book
 * view model. It then subscribes to the view model's UpdateTitle and ShowSettings events and
 * listens on the message bus for the LayoutPanel whose content is this view. The first IsEnabled
 * change releases the subscription, the localization registration and the events, then disposes
 * the settings view.
 */
using DevExpress.Xpf.Docking;
using Platform.ViewModels.ViewModels.Market.Crypto.AdvancedOrderBook;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Views.Crypto.CryptoMarket.OrderBook;
using ReactiveUI;
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using Platform.Localization;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.AdvancedOrderBook;

[Export(typeof(IViewFor<ICryptoAdvancedOrderBookViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoAdvancedOrderBookView : IViewFor<ICryptoAdvancedOrderBookViewModel>, ILocalizable
{
    #region Private members

    private LayoutPanel LayoutPanel { get; set; }

    /// <summary>
    /// Wraps the message bus subscription so teardown can release it with one Dispose call.
    /// </summary>
    private IDisposable Subscriptions { get; }

    private IViewFor<ICryptoOrderBookSettingsViewModel> SettingsView { get; }

    #endregion
    #region Public properties

    public ICryptoAdvancedOrderBookViewModel ViewModel { get; set; }

    #endregion
    #region IViewFor implementation

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ICryptoAdvancedOrderBookViewModel)value;
    }

    #endregion

    #region Construction

    [ImportingConstructor]
    public CryptoAdvancedOrderBookView(ICryptoAdvancedOrderBookViewModel viewModel, 
        IViewFor<ICryptoOrderBookSettingsViewModel> settingsView)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);

        SettingsView = settingsView;

        ViewModel = viewModel;
        DataContext = ViewModel;
        // Registers the settings view model as a component of the order book view model.
        ViewModel.AddComponent(settingsView.ViewModel as Platform.Shared.Interfaces.IComponent);

        IsEnabledChanged += OnIsEnabledChanged;

        SubscribeViewModelEvents();
        // Keeps only the panel that holds this view, then sets its caption straight away.
        var panelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
        {
            if (!Equals(panel.Content, this))
            {
                return;
            }

            LayoutPanel = panel;
            UpdateTitle();
        });

        Subscriptions = new CompositeDisposable(panelSubscription);
    }

    #endregion

    #region Public methods

    public void Localize()
    {
        UpdateTitle();
    }

    #endregion

    #region Subscriptions

    private void SubscribeViewModelEvents()
    {
        // Lets the view model ask for the caption to be rebuilt from its current stock.
        ViewModel.UpdateTitle += UpdateTitle;
        ViewModel.ShowSettings += OnShowSettings;
    }

    private void UnsubscribeViewModelEvents()
    {
        ViewModel.UpdateTitle -= UpdateTitle;
        ViewModel.ShowSettings -= OnShowSettings;
    }

    #endregion

    #region Private methods

    private void OnShowSettings()
    {
        ((CryptoOrderBookSettingsView)SettingsView).Show();
    }

    private void UpdateTitle()
    {
        // Until the message bus has supplied this view's panel, there is no caption to set.
        if (LayoutPanel == null)
            return;

        // An empty Exchange builds the caption from the symbol plus a literal " :  S" suffix.
        // Example: title T and symbol BTC give "T : BTC :  S".
        if (ViewModel.Stock.Exchange == string.Empty)
        {
            LayoutPanel.Caption = 
                Platform.Localization.Properties.Resources.AdvancedCryptoOrderBook + " : " + ViewModel.Stock.Symbol + " :  S";
        }
        else
        {
            // Otherwise the caption is the title, then ": ", then the Stock's string form, for
            // example "T : " followed by that text.
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.AdvancedCryptoOrderBook} {": "}{ViewModel.Stock}";
        }
    }

    /// <summary>
    /// Runs on the first IsEnabled change in either direction and removes itself, so this teardown
    /// happens only once.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        Subscriptions?.Dispose();
        LocalizationManager.Instance.Remove(this);
        IsEnabledChanged -= OnIsEnabledChanged;
        UnsubscribeViewModelEvents();
        ((CryptoOrderBookSettingsView)SettingsView).Dispose();
    }

    #endregion
}
