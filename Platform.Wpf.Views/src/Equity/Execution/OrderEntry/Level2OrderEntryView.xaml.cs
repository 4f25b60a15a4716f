/*
 * Code-behind for a level-2 order entry control. It exposes dependency properties for a view
 * model, two font settings and a child flag, and toggles an advanced order entry panel. It swaps
 * the buy and sell button columns, here and in that panel, and sizes the panel from the control's
 * height. Place-order clicks are re-raised as an internal event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.Level2OrderEntryView;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry
{
    /// <summary>
    /// Interaction logic for Level2OrderEntryView.xaml
    /// </summary>
    public partial class Level2OrderEntryView
    {
        /// <summary>
        /// Typed wrapper over ViewModelProperty, so bindings and code share one stored value.
        /// </summary>
        public ILevel2OrderExecutionComponent ViewModel
        {
            get { return (ILevel2OrderExecutionComponent)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public Platform.Shared.Models.FontModel ButtonsFontSettings
        {
            get { return (Platform.Shared.Models.FontModel)GetValue(ButtonsFontSettingsProperty); }
            set { SetValue(ButtonsFontSettingsProperty, value); }
        }
        public Platform.Shared.Models.FontModel DataFontSettings
        {
            get { return (Platform.Shared.Models.FontModel)GetValue(DataFontSettingsProperty); }
            set { SetValue(DataFontSettingsProperty, value); }
        }

        /// <summary>
        /// Defaults to false through the metadata given at registration.
        /// </summary>
        public bool IsChild
        {
            get { return (bool)GetValue(IsChildProperty); }
            set { SetValue(IsChildProperty, value); }
        }

        public Level2OrderEntryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so its default is null until set or bound; the two font
        /// properties below are the same.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ILevel2OrderExecutionComponent), typeof(Level2OrderEntryView));
        
        public static readonly DependencyProperty ButtonsFontSettingsProperty =
            DependencyProperty.Register("ButtonsFontSettings", typeof(Platform.Shared.Models.FontModel), typeof(Level2OrderEntryView));

        public static readonly DependencyProperty DataFontSettingsProperty =
            DependencyProperty.Register("DataFontSettings", typeof(Platform.Shared.Models.FontModel), typeof(Level2OrderEntryView));

        public static readonly DependencyProperty IsChildProperty =
            DependencyProperty.Register("IsChild", typeof(bool), typeof(Level2OrderEntryView), new PropertyMetadata(false));

        /// <summary>
        /// Flips the advanced panel and returns its new state. Any value other than Collapsed,
        /// including Hidden, becomes Collapsed.
        /// </summary>
        public Visibility ShowHideAdvancedOrderEntry()
        {
            AdvancedOrderEntryView.Visibility = AdvancedOrderEntryView.Visibility == Visibility.Collapsed
                                         ? Visibility.Visible
                                         : Visibility.Collapsed;

            return AdvancedOrderEntryView.Visibility;
        }

        public void SwapBuyAndSell()
        {
            // Both columns are read before either is set. With buy in 0 and sell in 1, the result
            // is buy in 1 and sell in 0; a second call restores them.
            var compareButtonColumnIndex = Grid.GetColumn(BuyButton);
            var compareSellButtonColumnIndex = Grid.GetColumn(SellButton);

            Grid.SetColumn(BuyButton, compareSellButtonColumnIndex);
            Grid.SetColumn(SellButton, compareButtonColumnIndex);
            
            // Keeps the advanced panel's button order matching this view's.
            AdvancedOrderEntryView.SwapBuyAndSell();
        }

        private void Level2OrderEntryViewOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Recomputed on every size change, so a height of 600 gives the panel 200.
            AdvancedOrderEntryView.Height = ActualHeight / 3;
        }

        private void OnPlaceOrderButtonClick(object sender, RoutedEventArgs e)
        {
            OnPlaceOrderButtonClick(e);
        }

        /// <summary>
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected virtual void OnPlaceOrderButtonClick(RoutedEventArgs e)
        {
            PlaceOrderButtonClick?.Invoke(this, e);
        }

        internal event EventHandler<RoutedEventArgs> PlaceOrderButtonClick;
    }
}
