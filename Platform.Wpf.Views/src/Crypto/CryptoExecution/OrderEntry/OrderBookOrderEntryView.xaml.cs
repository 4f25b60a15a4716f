/*
 * Code-behind for an order-entry user control that exposes its order-book execution component as a
 * bindable dependency property and can swap the grid columns of its Buy and Sell buttons.
 */
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.OrderEntry
{
    /// <summary>
    /// Interaction logic for OrderBookOrderEntryView.xaml
    /// </summary>
    public partial class OrderBookOrderEntryView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the property starts as null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel", typeof(IOrderBookOrderExecutionComponent), typeof(OrderBookOrderEntryView));

        public OrderBookOrderEntryView()
        {
            this.InitializeComponent();
        }

        public IOrderBookOrderExecutionComponent ViewModel
        {
            get => this.GetValue(ViewModelProperty) as IOrderBookOrderExecutionComponent;

            set => this.SetValue(ViewModelProperty, value);
        }

        public void SwapBuyAndSell()
        {
            // Both columns are read before either is written; otherwise the second read would
            // return the column just assigned.
            var buyColumn = Grid.GetColumn(this.BuyButton);
            var sellColumn = Grid.GetColumn(this.SellButton);

            Grid.SetColumn(this.BuyButton, sellColumn);
            Grid.SetColumn(this.SellButton, buyColumn);
        }
    }
}
