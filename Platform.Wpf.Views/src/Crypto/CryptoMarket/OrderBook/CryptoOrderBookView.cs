/*
 * Hosts a crypto order book panel, with a fresh instance per import, that ties its view model to
 * the ask and bid grids, the embedded order entry strip and a settings window. The constructor
 * wires the view model, registers the settings view model as a component, hooks view model events
 * and listens on the shared message bus for the docking panel holding this view so it can set the
 * caption. Settings import applies saved grid columns and the buy/sell swap state, and export
 * writes grid columns back into settings. The first IsEnabled change tears all of this down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntry;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.OrderBook
{
    [Export(typeof(IViewFor<ICryptoOrderBookViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoOrderBookView : IViewFor<ICryptoOrderBookViewModel>, ILocalizable
    {
        #region Properties

        /// <summary>
        /// Null until the message bus delivers the panel whose Content is this view; until then
        /// UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        private IDisposable Subscriptions { get; }
        /// <summary>
        /// OnShowSettings and teardown cast this to CryptoOrderBookSettingsView, so another
        /// implementation throws InvalidCastException there.
        /// </summary>
        private IViewFor<ICryptoOrderBookSettingsViewModel> SettingsView { get; }

        public ICryptoOrderBookViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not an ICryptoOrderBookViewModel throws InvalidCastException.
            set => ViewModel = (ICryptoOrderBookViewModel)value;
        }

        #endregion


        #region Constructors

        [ImportingConstructor]
        public CryptoOrderBookView(
            ICryptoOrderBookViewModel viewModel,
            IViewFor<ICryptoOrderBookSettingsViewModel> settingsView)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;

            // ViewModel must be set first, because the next three lines read it.
            ViewModel = viewModel;
            DataContext = ViewModel;
            OrderBookOrderEntry.ViewModel = ViewModel.OrderBookOrderExecutionComponent;
            // The as-cast yields null if the settings view model is not an IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            // Any IsEnabled change, enabling or disabling, runs the full teardown once and then
            // detaches itself.
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // The bus is shared, so every open order book receives each LayoutPanel, and the
            // Content check keeps only the panel holding this view.
            var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (!Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;

                    UpdateTitle();
                });

            Subscriptions = new CompositeDisposable(layoutPanelSubscription);
        }

        #endregion


        #region Localization

        public void Localize()
        {
            // Rebuilds the caption from the current resource strings.
            UpdateTitle();
        }

        #endregion


        #region Event handlers

        private void SubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.ShowSettings += OnShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        /// <summary>
        /// Must remove exactly the handlers added in SubscribeViewModelEvents, or the view model
        /// keeps this view alive.
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.ShowSettings -= OnShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void OnSettingsExport()
        {
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            // Columns are applied before the buy/sell state.
            LoadGridColumnsFromSettings();
            LoadPanelsStateFromSettings();
        }

        /// <summary>
        /// Missing ask or bid settings are replaced with empty GridSettingsModel instances, so the
        /// rest of the method never reads a null settings object.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.AskGridSettings == null)
            {
                ViewModel.Settings.AskGridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.AskGridSettings.Columns, AskGrid.Grid);

            if (ViewModel.Settings.BidGridSettings == null)
            {
                ViewModel.Settings.BidGridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.BidGridSettings.Columns, BidGrid.Grid);
        }

        /// <summary>
        /// Expects AskGridSettings and BidGridSettings to exist. Only their Columns lists are
        /// created when null.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.AskGridSettings.Columns == null)
            {
                ViewModel.Settings.AskGridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            if (ViewModel.Settings.BidGridSettings.Columns == null)
            {
                ViewModel.Settings.BidGridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.BidGridSettings.Columns, BidGrid.Grid);
            GridHelper.SetGridColumns(ViewModel.Settings.AskGridSettings.Columns, AskGrid.Grid);
        }

        private void LoadPanelsStateFromSettings()
        {
            // The strip is swapped only when the flag differs from what is shown (Buy right of Sell
            // is swapped), so a second import or an unswapped one leaves it as the flag says.
            if (ViewModel.Settings.IsBuySellSwapped != System.Windows.Controls.Grid.GetColumn(OrderBookOrderEntry.BuyButton) > System.Windows.Controls.Grid.GetColumn(OrderBookOrderEntry.SellButton))
            {
                // For example, Buy in column 2 and Sell in column 0 reads as swapped. With the
                // flag false the two differ, so one swap runs.
                OrderBookOrderEntry.SwapBuyAndSell();
            }
        }

        private void OnShowSettings()
        {
            ((CryptoOrderBookSettingsView)SettingsView).Show();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // A null Exchange is not equal to string.Empty and takes the second branch.
            if (ViewModel.Stock.Exchange == string.Empty)
            {
                // For example, an empty Exchange gives the resource text, then " : ", then the
                // symbol.
                LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoOrderBook + " : " +
                                      ViewModel.Stock.Symbol;
            }
            else
            {
                // The verbatim literal adds ": ", so the caption is the resource text, then " : ",
                // then Stock as a string.
                LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.CryptoOrderBook} {@": "}{ViewModel.Stock}";
            }
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Disposing the bus subscription stops later LayoutPanel broadcasts from reaching this
            // view.
            Subscriptions?.Dispose();
            LocalizationManager.Instance.Remove(this);
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();

            ((CryptoOrderBookSettingsView)SettingsView).Dispose();
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Any sender that is not a MenuItem is ignored. Otherwise its checked state is passed
            // on.
            if (sender is MenuItem menu)
            {
                ViewModel.LinkToFocus(menu.IsChecked);
            }
        }

        #endregion
    }
}
