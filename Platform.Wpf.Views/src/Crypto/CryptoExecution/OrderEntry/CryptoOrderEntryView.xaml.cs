/*
 * Code-behind for the crypto order entry view, created anew for each use and bound to its view
 * model as the DataContext. The constructor registers the view for localization, hooks the
 * view-model events, and listens on the message bus for the LayoutPanel whose Content is this
 * view; that panel's caption then shows the localized title and the current symbol. A settings
 * import lines the Buy and Sell button columns up with the stored swap flag, and the swap button
 * moves both the columns and the flag. The first IsEnabled change, either way, undoes all of this.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Messages;
using Platform.Shared.Models.ViewModels;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryView;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntry
{
    [Export(typeof(IViewFor<ICryptoOrderEntryViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoOrderEntryView : ILocalizable, IViewFor<ICryptoOrderEntryViewModel>
    {
        /// <summary>
        /// Null until the message bus delivers the panel hosting this view; UpdateTitle does
        /// nothing while it is null.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        private IDisposable Subscriptions { get; }

        #region IViewFor
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Throws InvalidCastException for any object that is not an
            // ICryptoOrderEntryViewModel; null passes through.
            set => ViewModel = (ICryptoOrderEntryViewModel)value;
        }
        public ICryptoOrderEntryViewModel ViewModel { get; set; }
        #endregion

        [ImportingConstructor]
        public CryptoOrderEntryView(ICryptoOrderEntryViewModel viewModel)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;

            // This handler is the view's only teardown point, and it runs on the first IsEnabled
            // change in either direction.
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Other views' panels come through the same bus, so only the panel whose Content is
            // this instance is kept. Each matching message replaces the stored panel and refreshes
            // its caption.
            var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                {
                    return;
                }

                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

            // Kept so that teardown can end the bus listening with a single Dispose call.
            Subscriptions = new CompositeDisposable
            {
                layoutPanelSubscription
            };
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        /// <summary>
        /// Removes exactly the handlers SubscribeViewModelEvents added, so the view model holds no
        /// reference back to this view after teardown.
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void OnSettingsExport()
        {
        }

        /// <summary>
        /// The swap is applied only when the flag differs from what is shown (Buy right of Sell is
        /// swapped), so a second import keeps the layout the flag says.
        /// </summary>
        private void LoadPanelsStateFromSetings()
        {
            // Example: Buy in column 0 and Sell in column 2 reads as not swapped; a true flag then
            // moves Buy to 2 and Sell to 0, and a repeat import finds them matching.
            if (ViewModel.Settings.IsBuySellSwapped != Grid.GetColumn(BuyButton) > Grid.GetColumn(SellButton))
                SwapBuyAndSell();
        }

        private void OnSettingsImport()
        {
            LoadPanelsStateFromSetings();
        }

        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateSymbol()
        {
            ViewModel.ChangeSymbol(SymbolBox.Text);
        }


        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // The caption is the localized label, " : ", and the symbol, such as "<label> :
            // BTCUSD"; the symbol is read again on every call.
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.CryptoOrderEntry} : {ViewModel.Stock.Symbol}";
        }

        private static bool ShowConfirmationBox(string message)
        {
            // The caller's message fills the template's placeholder; the method returns true only
            // when the user picks Yes.
            string body = string.Format(Platform.Localization.Properties.Resources.MessageAreYouSureWantToSend, message);
            const MessageBoxButton buttons = MessageBoxButton.YesNo;

            string title = Platform.Localization.Properties.Resources.MessageConfirmationCaption;

            var result = PlatformMessageBox.Show(title,
                body,
                buttons);

            return (result == MessageBoxResult.Yes);
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
        }

        private void SwapBuySellClick(object sender, RoutedEventArgs e)
        {
            SwapBuyAndSell();
            // The flag is flipped after the columns move, so it records the layout now shown and a
            // later import finds nothing to change.
            ViewModel.Settings.IsBuySellSwapped = !ViewModel.Settings.IsBuySellSwapped;
        }

        public void SwapBuyAndSell()
        {

            // Both columns are read before either is set, so the second SetColumn uses Buy's
            // original column; if the columns are equal, nothing visibly changes.
            var buyColumn = Grid.GetColumn(BuyButton);
            var sellColumn = Grid.GetColumn(SellButton);

            Grid.SetColumn(BuyButton, sellColumn);
            Grid.SetColumn(SellButton, buyColumn);

        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem item)
            {
                // The item's IsChecked value is passed as read during the click; senders that are
                // not a MenuItem are ignored.
                ViewModel.LinkToFocus(item.IsChecked);
            }
        }
    }
}
