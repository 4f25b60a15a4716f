/*
 * Code-behind for a crypto order entry panel with buy and sell sides. It keeps each side's price,
 * amount, total and slider consistent by recomputing the others whenever one of them is edited or
 * dragged, capping at the controls' maximums. The view adopts its docking panel from a message-bus
 * broadcast and shows the instrument symbol in that panel's caption and in the button labels. It
 * reacts to title and settings-import events raised by the view model. All of these subscriptions
 * are released together the first time the view's IsEnabled value changes.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Unified.MarketData.Level2.Model;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using ReactiveUI;

#endregion

namespace Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntryPlus
{
    /// <summary>
    /// Interaction logic for CryptoOrderEntryPlusView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoOrderEntryPlusViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoOrderEntryPlusView : IViewFor<ICryptoOrderEntryPlusViewModel>, ILocalizable
    {
        public ICryptoOrderEntryPlusViewModel ViewModel { get; set; }

        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// Holds the message-bus subscription created in the constructor; disposed in
        /// OnIsEnabledChanged.
        /// </summary>
        private IDisposable Subscriptions { get; }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // A value of another type throws InvalidCastException here; null is stored as is.
            set { ViewModel = (ICryptoOrderEntryPlusViewModel)value; }
        }

        [ImportingConstructor]
        public CryptoOrderEntryPlusView(ICryptoOrderEntryPlusViewModel viewModel)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);
            // ViewModel must be assigned before SubscribeViewModelEvents, which dereferences it to
            // attach handlers.
            ViewModel = viewModel;
            DataContext = ViewModel;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            // Docking panels are broadcast on the bus; only a panel whose Content equals this view
            // is kept, so panels hosting other views are ignored. Until one arrives, LayoutPanel
            // stays null and UpdateTitle does nothing.
            Subscriptions = new CompositeDisposable
            {
                MessageBus.Current.Listen<LayoutPanel>()
                    .Subscribe(panel =>
                    {
                        if (panel == null)
                            return;

                        if (!object.Equals(panel.Content, this))
                            return;

                        LayoutPanel = panel;
                        UpdateTitle();
                    })
            };
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        /// <summary>
        /// Must detach exactly the handlers SubscribeViewModelEvents attached, so the view model no
        /// longer holds a reference to this view.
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

        private void LoadPanelsStateFromSetings()
        {
            // Import swaps only when the flag differs from what is shown (Buy right of Sell is
            // swapped).
            if (ViewModel.Settings.IsBuySellSwapped != Grid.GetColumn(BuyButton) > Grid.GetColumn(SellButton))
                SwapBuyAndSell();
        }

        /// <summary>
        /// Called by the view model after settings are loaded; the buttons are realigned to the
        /// stored flag.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadPanelsStateFromSetings();
        }

        #region ILocalizable

        public void Localize()
        {
            UpdateTitle();
        }

        #endregion

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void UpdateSymbol()
        {
            // An empty or null symbol leaves the button labels and currency texts as they were.
            if (ViewModel.Stock.Symbol == null || ViewModel.Stock.Symbol == string.Empty)
                return;

            // Only the part before the first dash is shown. For example, "btc-usd" gives "Buy BTC"
            // and "Sell BTC". A symbol without a dash is used whole.
            var split = ViewModel.Stock.Symbol.Split('-');
            BuyButton.Content = "Buy " + split[0].ToUpper();
            SellButton.Content = "Sell " + split[0].ToUpper();
            AvblBuyCoin.Text = "USD";
            AvblBuyCash.Text = "USD";
            TotalBuyCash.Text = "USD";
            TotalSellCash.Text = "USD";
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void UpdateTotal()
        {
            if (ViewModel == null || ViewModel.Stock.Symbol == null || ViewModel.Stock.Symbol == string.Empty)
            {
                return;
            }
            ViewModel.Stock.Symbol.Split('-');
            new CryptoRiskInfo { CryptoMaxBp = decimal.Zero };
        }

        /// <summary>
        /// Called on panel arrival, on localization and on the view model's UpdateTitle event. It
        /// needs LayoutPanel to be set, and it also refreshes the symbol labels.
        /// </summary>
        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoOrderEntryPlus + @" : " + ViewModel.Stock.Symbol;
            UpdateSymbol();
        }

        private static bool ShowConfirmationBox(string message)
        {
            // The resource string is expected to hold a {0} placeholder that receives the order
            // description. The method returns true only when the user answers Yes.
            var boxMsg = string.Format(Platform.Localization.Properties.Resources.MessageAreYouSureWantToSend, message);
            var result = PlatformMessageBox.Show(Platform.Localization.Properties.Resources.MessageConfirmationCaption, boxMsg, MessageBoxButton.YesNo);
            return result == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Fires on the first IsEnabled change in either direction and removes every hook this view
        /// set up. Because the handler detaches itself, later changes run nothing.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
        }

        #region GUI event handlers

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void SwapBuySellClick(object sender, RoutedEventArgs e)
        {
            // The layout is swapped first and the flag is then toggled, so the flag keeps
            // describing what is shown. This is what LoadPanelsStateFromSetings compares against
            // on import.
            SwapBuyAndSell();
            ViewModel.Settings.IsBuySellSwapped = !ViewModel.Settings.IsBuySellSwapped;
        }

        /// <summary>
        /// Exchanges the two buttons' grid columns. Calling it twice restores the original layout,
        /// so callers must toggle only when the state really differs.
        /// </summary>
        public void SwapBuyAndSell()
        {
            var buyPosition = Grid.GetColumn(BuyButton);
            var sellPosition = Grid.GetColumn(SellButton);

            Grid.SetColumn(BuyButton, sellPosition);
            Grid.SetColumn(SellButton, buyPosition);
        }


        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void ChangeTotalBuy_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {

            // The limit-price product is checked against the slider maximum whatever the order
            // type is. For example, with a maximum of 1000, a price of 50 and an amount of 30, the
            // product 1500 exceeds it. The total and slider are pinned to 1000 and the amount is
            // cut back to 1000 / 50 = 20. A side whose available text reads "Unlimited" is never
            // capped.
            if (BuyPrice.Value * BuyAmount.Value > (decimal)BuySlider.Maximum && AvblBuy.Text != "Unlimited")
            {
                TotalBuy.Text = BuySlider.Maximum.ToString();
                BuySlider.Value = BuySlider.Maximum;
                BuyAmount.Value = (decimal)BuySlider.Maximum / BuyPrice.Value;
                return;
            }
            else if (ViewModel.Level1Data.Last * BuyAmount.Value > (decimal)BuySlider.Maximum && AvblBuy.Text != "Unlimited" && OrderTypeComboBox.Text == "Mkt")
            {
                TotalBuy.Text = BuySlider.Maximum.ToString();
                BuySlider.Value = BuySlider.Maximum;
                BuyAmount.Value = (decimal)BuySlider.Maximum / ViewModel.Level1Data.Last;
                return;
            }
            else
            {
                // Market totals use the last price and limit totals use the entered price. Both
                // are rounded to 6 decimal places.
                if (OrderTypeComboBox.Text == "Mkt")
                {
                    TotalBuy.Text = decimal.Round((ViewModel.Level1Data.Last * BuyAmount.Value), 6).ToString();
                }
                else
                {
                    TotalBuy.Text = decimal.Round((BuyPrice.Value * BuyAmount.Value), 6).ToString();
                }
            }

            double intTotalBuy;

            // The slider follows the total only when the side is not "Unlimited", and only if the
            // text parses.
            if (double.TryParse(TotalBuy.Text, out intTotalBuy) && AvblBuy.Text != "Unlimited")
            {
                BuySlider.Value = intTotalBuy;
            }
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void ChangeTotalSell_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Mirrors ChangeTotalBuy_EditValueChanged for the sell side, using SellSlider's
            // maximum and AvblSell's "Unlimited" text.
            if (SellPrice.Value * SellAmount.Value > (decimal)SellSlider.Maximum && AvblSell.Text != "Unlimited")
            {
                TotalSell.Text = SellSlider.Maximum.ToString();
                SellSlider.Value = SellSlider.Maximum;
                SellAmount.Value = (decimal)SellSlider.Maximum / SellPrice.Value;
                return;
            }
            else if (ViewModel.Level1Data.Last * SellAmount.Value > (decimal)SellSlider.Maximum && AvblSell.Text != "Unlimited" && OrderTypeComboBox.Text == "Mkt")
            {
                TotalSell.Text = SellSlider.Maximum.ToString();
                SellSlider.Value = SellSlider.Maximum;
                SellAmount.Value = (decimal)SellSlider.Maximum / ViewModel.Level1Data.Last;
                return;
            }
            if (OrderTypeComboBox.Text == "Mkt")
            {
                TotalSell.Text = decimal.Round((ViewModel.Level1Data.Last * SellAmount.Value), 6).ToString();
            }
            else
            {
                TotalSell.Text = decimal.Round((SellPrice.Value * SellAmount.Value), 6).ToString();
            }

            double intTotalSell;

            if (double.TryParse(TotalSell.Text, out intTotalSell) && AvblSell.Text != "Unlimited")
            {
                SellSlider.Value = intTotalSell;
            }
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void TotalSell_KeyUp(object sender, KeyEventArgs e)
        {
            // Converts a typed total back into a sell quantity. Empty or unparsable text leaves
            // every control unchanged.
            if (TotalSell.Text == string.Empty)
                return;

            decimal quantity;
            double amount;
            if (!double.TryParse(TotalSell.Text, out amount)) return;
            if (OrderTypeComboBox.Text == "Mkt")
            {
                // A last price of zero or below would make the division meaningless, so the method
                // stops before touching the amount or the slider.
                if (ViewModel.Level1Data.Last <= decimal.Zero)
                    return;
                quantity = (decimal)amount / ViewModel.Level1Data.Last;
                // When the quantity exceeds the amount box's maximum, the amount is clamped to
                // that maximum. The total is rewritten as maximum times price, so the text shows
                // what can actually be sold.
                if (quantity <= SellAmount.MaxValue)
                {
                    SellAmount.Value = quantity;
                }
                else
                {
                    SellAmount.Value = (decimal)SellAmount.MaxValue;
                    amount = (double)(SellAmount.Value * ViewModel.Level1Data.Last);
                    TotalSell.Text = amount.ToString();
                }
            }
            else
            {
                // With no positive limit price the amount is left alone, but the slider below
                // still takes the typed total.
                if (SellPrice.Value > decimal.Zero)
                {
                    quantity = (decimal)amount / SellPrice.Value;
                    if (quantity <= SellAmount.MaxValue)
                    {
                        SellAmount.Value = quantity;
                    }
                    else
                    {
                        SellAmount.Value = (decimal)SellAmount.MaxValue;
                        amount = (double)(SellAmount.Value * SellPrice.Value);
                        TotalSell.Text = amount.ToString();
                    }
                }
            }
            // A disabled slider is not moved, so its value keeps whatever it held before.
            if (SellSlider.IsEnabled)
            {
                SellSlider.Value = amount;
            }
        }

        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void TotalBuy_KeyUp(object sender, KeyEventArgs e)
        {
            // Buy-side twin of TotalSell_KeyUp: the typed total divided by the market or limit
            // price sets BuyAmount, clamped to its maximum, and the slider follows when it is
            // enabled.
            if (TotalBuy.Text == string.Empty)
                return;

            decimal quantity;
            double amount;
            if (!double.TryParse(TotalBuy.Text, out amount)) return;
            if (OrderTypeComboBox.Text == "Mkt")
            {
                if (ViewModel.Level1Data.Last <= decimal.Zero)
                    return;
                quantity = (decimal)amount / ViewModel.Level1Data.Last;
                if (quantity <= BuyAmount.MaxValue)
                {
                    BuyAmount.Value = quantity;
                }
                else
                {
                    BuyAmount.Value = (decimal)BuyAmount.MaxValue;
                    amount = (double)(BuyAmount.Value * ViewModel.Level1Data.Last);
                    TotalBuy.Text = amount.ToString();
                }
            }
            else
            {
                if (BuyPrice.Value > decimal.Zero)
                {
                    quantity = (decimal)amount / BuyPrice.Value;
                    if (quantity <= BuyAmount.MaxValue)
                    {
                        BuyAmount.Value = quantity;
                    }
                    else
                    {
                        BuyAmount.Value = (decimal)BuyAmount.MaxValue;
                        amount = (double)(BuyAmount.Value * BuyPrice.Value);
                        TotalBuy.Text = amount.ToString();
                    }
                }
            }
            if (BuySlider.IsEnabled)
            {
                BuySlider.Value = amount;
            }
        }

        /// <summary>
        /// The slider value is a total in cash. Dividing it by the price gives the quantity. For
        /// example, with a slider at 500, a last price of 10 and an amount maximum of 40, the
        /// quantity is 50, which is clamped to 40. The slider is then moved back to 400, which
        /// raises this handler again with a quantity within range.
        /// </summary>
        private void BuySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            decimal buyQuantity;
            if (OrderTypeComboBox.Text == "Mkt")
            {
                // Returning here also skips the TotalBuy update, so for market orders with no
                // positive last price the total text lags the slider.
                if (ViewModel.Level1Data.Last <= decimal.Zero)
                    return;
                buyQuantity = (decimal)BuySlider.Value / ViewModel.Level1Data.Last;
                if (buyQuantity <= BuyAmount.MaxValue)
                {
                    BuyAmount.Value = buyQuantity;
                }
                else
                {
                    BuyAmount.Value = (decimal)BuyAmount.MaxValue;
                    BuySlider.Value = (double)(ViewModel.Level1Data.Last * BuyAmount.Value);
                }
            }
            else
            {
                if (BuyPrice.Value > decimal.Zero)
                {
                    buyQuantity = (decimal)BuySlider.Value / BuyPrice.Value;
                    if (buyQuantity <= BuyAmount.MaxValue)
                    {
                        BuyAmount.Value = buyQuantity;
                    }
                    else
                    {
                        BuyAmount.Value = (decimal)BuyAmount.MaxValue;
                        BuySlider.Value = (double)(BuyPrice.Value * BuyAmount.Value);
                    }
                }
            }
            // Runs for limit orders even when the price is not positive, so the total always
            // reflects the slider there.
            TotalBuy.Text = Math.Round(BuySlider.Value, 6).ToString();
        }

        /// <summary>
        /// Sell-side twin of BuySlider_ValueChanged, using SellPrice or the last price and
        /// SellAmount's maximum.
        /// </summary>
        private void SellSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            decimal sellQuantity;
            if (OrderTypeComboBox.Text == "Mkt")
            {
                if (ViewModel.Level1Data.Last <= decimal.Zero)
                    return;
                sellQuantity = (decimal)SellSlider.Value / ViewModel.Level1Data.Last;
                if (sellQuantity <= SellAmount.MaxValue)
                {
                    SellAmount.Value = sellQuantity;
                }
                else
                {
                    SellAmount.Value = (decimal)SellAmount.MaxValue;
                    SellSlider.Value = (double)(ViewModel.Level1Data.Last * SellAmount.Value);
                }
            }
            else
            {
                if (SellPrice.Value > decimal.Zero)
                {
                    sellQuantity = (decimal)SellSlider.Value / SellPrice.Value;
                    if (sellQuantity <= SellAmount.MaxValue)
                    {
                        SellAmount.Value = sellQuantity;
                    }
                    else
                    {
                        SellAmount.Value = (decimal)SellAmount.MaxValue;
                        SellSlider.Value = (double)(SellPrice.Value * SellAmount.Value);
                    }
                }
            }
            TotalSell.Text = Math.Round(SellSlider.Value, 6).ToString();
        }

        private void TotalBuy_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any text chunk containing a character other than 0 to 9 is marked handled and never
            // reaches the box. Pasted text is not routed through this event.
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void TotalSell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's checked state becomes the view model's focus link state. Senders
            // that are not a MenuItem are ignored.
            if (sender is MenuItem item)
            {
                ViewModel.LinkToFocus(item.IsChecked);
            }
        }
        #endregion
    }
}
