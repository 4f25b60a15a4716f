/*
 * Shows the crypto time-and-sale tape in a grid and keeps the grid, its filter menu and its
 * docking panel caption in step with the view model's settings. MEF builds one instance per import
 * with its own settings view, whose view model is added to this view model as a component. The
 * view listens on the ReactiveUI message bus for the LayoutPanel that hosts it and titles that
 * panel. It handles view model events to show settings and to copy grid columns to and from
 * Settings. The first IsEnabled change tears down the bus subscription, the localization
 * registration, the event handlers and the settings view.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using DradaLix.Platform.Crypto.Enums;
using Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Helpers;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Gauges.Unified;
using DradaLix.Platform.Unified.Enums;
using Platform.Localization;
using Platform.Localization.Extensions;
using Platform.Shared.Chart.Enums;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.Market.Crypto;
using Platform.Shared.Models.ViewModels;
using Platform.Wpf.Shared.Extensions;
using PropertyChanged;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.TimeAndSale {
    /// <summary>
    /// Логика взаимодействия для CryptoTimeAndSaleView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoTimeAndSaleViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoTimeAndSaleView : UserControl, IViewFor<ICryptoTimeAndSaleViewModel>, ILocalizable {
        #region Properties

        /// <summary>
        /// Held as the interface but cast to CryptoTimeAndSaleSettingsView when it is shown or
        /// disposed.
        /// </summary>
        private IViewFor<ICryptoTimeAndSaleSettingsViewModel> SettingsView { get; }
        /// <summary>
        /// Disposed in OnIsEnabledChanged, which ends the message bus listener.
        /// </summary>
        private IDisposable Subscriptions { get; }
        private LayoutPanel LayoutPanel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (ICryptoTimeAndSaleViewModel)value; }
        public ICryptoTimeAndSaleViewModel ViewModel { get; set; }

        #endregion

        #region Constructor

        [ImportingConstructor]
        public CryptoTimeAndSaleView(ICryptoTimeAndSaleViewModel viewModel, IViewFor<ICryptoTimeAndSaleSettingsViewModel> settingsView) {
            InitializeComponent();
            // Registers the view so that Localize re-renders the caption after a language switch;
            // OnIsEnabledChanged removes the registration.
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            SettingsView = settingsView;
            DataContext = ViewModel;
            ViewModel.AddComponent(settingsView.ViewModel as Platform.Shared.Interfaces.IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every LayoutPanel published on the bus reaches every listening view, so each view
            // keeps only the panel whose Content is itself.
            var messageBusSubscription = MessageBus.Current.Listen<LayoutPanel>()
                                                   .Subscribe(panel => {
                                                                  if (!Equals(panel.Content, this)) { return; }
                                                                  LayoutPanel = panel;
                                                                  UpdateTitle();
                                                              });
            // Sets the menu checks from the stored FilterType before the view first appears.
            UpdateDataTypeCheckBoxes();
            Subscriptions = new System.Reactive.Disposables.CompositeDisposable(
                messageBusSubscription
            );
        }

        #endregion

        /// <summary>
        /// Called through ILocalizable when the language changes; the caption is rebuilt from the
        /// resource string in the new language.
        /// </summary>
        public void Localize() {
            UpdateTitle();
        }

        #region View events

        private void SubscribeViewModelEvents() {
            ViewModel.OnDispose += OnDispose;
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.ShowSettings += OnShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents() {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.ShowSettings -= OnShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        /// <summary>
        /// The cast means SettingsView must be a CryptoTimeAndSaleSettingsView, or an
        /// InvalidCastException is thrown.
        /// </summary>
        private void OnShowSettings() {
            ((CryptoTimeAndSaleSettingsView)SettingsView).Show();
        }

        #region Settings manage

        private void OnSettingsExport() {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Columns are applied before the checkboxes so that both reflect the newly imported
        /// Settings object.
        /// </summary>
        private void OnSettingsImport() {
            LoadGridColumnsFromSettings();
            UpdateDataTypeCheckBoxes();
        }

        #endregion
        private void OnDispose() {
        }

        private void UpdateTitle() {
            // Until the bus delivers this view's panel there is no caption to set, so title
            // updates before then are dropped.
            if (LayoutPanel == null) { return; }
            // For example, with Stock "BTC" the caption becomes the CryptoTnS resource text, then
            // ": ", then "BTC".
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.CryptoTnS} {": "}{ViewModel.Stock}";
        }

        #region Grid

        private void LoadGridColumnsFromSettings() {
            // Creates an empty GridSettingsModel first so that the Columns access below does not
            // dereference null.
            if (ViewModel.Settings.GridSettings == null) { ViewModel.Settings.GridSettings = new GridSettingsModel(); }
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings() {
            if (ViewModel.Settings.GridSettings.Columns == null) { ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<GridColumnSettingsModel>(); }
            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e) {
            LoadGridColumnsFromSettings();
            // The handler removes itself, so the stored columns are read only on the first Loaded
            // event, although WPF raises Loaded each time the control re-enters a visual tree.
            Loaded -= OnLoaded;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Runs on the first IsEnabled change in either direction, because the handler removes
            // itself a couple of lines below.
            Subscriptions.Dispose();
            LocalizationManager.Instance.Remove(this);
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((CryptoTimeAndSaleSettingsView)SettingsView).Dispose();
        }

        #endregion
        #region FilterTypeSwitches

        /// <summary>
        /// The check order matters: All is tested first because HasFlag is true for any flag it
        /// contains, so a combined value must not fall through to Quote or Trades. If FilterType
        /// has none of the three flags, the menu items keep their current state.
        /// </summary>
        private void UpdateDataTypeCheckBoxes() {
            var filterType = ViewModel.Settings.FilterType;
            if (filterType.HasFlag(CryptoTnSType.All)) {
                TradesOnlyMenuItem.IsChecked = false;
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = true;
                return;
            }
            if (filterType.HasFlag(CryptoTnSType.Quote)) {
                TradesOnlyMenuItem.IsChecked = false;
                QuotesOnlyMenuItem.IsChecked = true;
                TradesAndQuotesMenuItem.IsChecked = false;
                return;
            }
            if (filterType.HasFlag(CryptoTnSType.Trades)) {
                TradesOnlyMenuItem.IsChecked = true;
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
        }

        private void FilterByRecordTypeMenuItemClick(object sender, RoutedEventArgs e) {
            // A click that leaves the item unchecked is reverted and returns early, so clicking
            // the current choice keeps it checked and the filter is not applied again.
            if (((MenuItem)sender).IsChecked == false) {
                ((MenuItem)sender).IsChecked = true;
                return;
            }

            // The view model applies the clicked record type to the tape and keeps it in Settings.
            ViewModel.SetFilterType(sender.Equals(QuotesOnlyMenuItem) ? CryptoTnSType.Quote : sender.Equals(TradesOnlyMenuItem) ? CryptoTnSType.Trades : CryptoTnSType.All);

            // After a click on QuotesOnlyMenuItem, for example, only that item stays checked; the
            // last branch covers TradesAndQuotesMenuItem, which maps to All.
            if (sender.Equals(QuotesOnlyMenuItem)) {
                TradesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
                return;
            }

            if (sender.Equals(TradesOnlyMenuItem)) {
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
                return;
            }

            QuotesOnlyMenuItem.IsChecked = false;
            TradesOnlyMenuItem.IsChecked = false;
        }

        #endregion

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e) {
            // Opens the grid's filter editor; no column is passed as the argument.
            Table.ShowFilterEditor(null);
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e) {
            Grid.View.ShowColumnChooser();
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e) {
            // Forwards the item's new check state, so checking the item links the tape to focus
            // and unchecking it unlinks it.
            if (sender is MenuItem menuItem) {
                ViewModel.LinkToFocus(menuItem.IsChecked);
            }
        }
    }
}
