/*
 * Code-behind for an order entry control that exposes a view model, font settings and a child flag
 * as dependency properties for binding, and can swap the grid columns of its buy and sell buttons.
 */
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.Shared.Models;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry {
    public partial class AdvancedOrderEntryView : UserControl {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof (ViewModel), typeof (IOrderExecutionComponentBase), typeof (AdvancedOrderEntryView));
        public static readonly DependencyProperty FontSettingsProperty = DependencyProperty.Register(nameof (FontSettings), typeof (FontModel), typeof (AdvancedOrderEntryView));
        public static readonly DependencyProperty IsChildProperty = DependencyProperty.Register(nameof (IsChild), typeof (bool), typeof (AdvancedOrderEntryView));

        public IOrderExecutionComponentBase ViewModel {
            // An unset value, or one that does not implement the interface, comes back as null
            // through the as cast.
            get { return this.GetValue(AdvancedOrderEntryView.ViewModelProperty) as IOrderExecutionComponentBase; }
            set { this.SetValue(AdvancedOrderEntryView.ViewModelProperty, value); }
        }
        public FontModel FontSettings {
            get { return this.GetValue(AdvancedOrderEntryView.FontSettingsProperty) as FontModel; }
            set { this.SetValue(AdvancedOrderEntryView.FontSettingsProperty, value); }
        }
        public bool IsChild {
            // The direct cast works even when unset, since a bool property registered without
            // metadata defaults to false.
            get { return (bool)this.GetValue(AdvancedOrderEntryView.IsChildProperty); }
            set { this.SetValue(AdvancedOrderEntryView.IsChildProperty, value); }
        }
        public AdvancedOrderEntryView() {
            this.InitializeComponent();
        }
        /// <summary>
        /// Both columns are read before either is set, so neither value is lost; Buy in column 0
        /// and Sell in column 2 become 2 and 0, and a second call restores them.
        /// </summary>
        public void SwapBuyAndSell() {
            var columnBuy = Grid.GetColumn(this.ButtonBuy);
            var columnSell = Grid.GetColumn(this.ButtonSell);
            Grid.SetColumn(this.ButtonBuy, columnSell);
            Grid.SetColumn(this.ButtonSell,columnBuy);
        }
    }
}
