/*
 * A WPF user control around a DevExpress grid of crypto order book records, holding its view
 * model, rows and grid type as dependency properties. A mouse-up on a Size or Price cell parses
 * that cell and passes the number to the view model's order entry. A row double-click opens fast
 * order entry when the global trading setting allows it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
using DradaLix.Shared;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using Platform.Shared.Messages;
using Platform.Shared.Services;

// ReSharper disable AssignNullToNotNullAttribute
namespace Platform.Wpf.Views.Crypto.CryptoMarket.OrderBook
{
    public partial class CryptoOrderBookGrid : UserControl
    {
        /// <summary>
        /// None of the three properties is registered with default metadata, so each reads null
        /// until it is set; the getters use 'as', so a value of another type also reads as null.
        /// </summary>
        public static readonly DependencyProperty
            CryptoOrderBookViewModelProperty = DependencyProperty.Register("CryptoOrderBookViewModel",
                                                                           typeof(ICryptoOrderBookViewModel),
                                                                           typeof(CryptoOrderBookGrid));

        public static readonly DependencyProperty
            GridItemsSourceProperty = DependencyProperty.Register("GridItemsSource",
                                                                  typeof(ReadOnlyObservableCollection
                                                                         <CryptoOrderBookRecordModel>),
                                                                  typeof(CryptoOrderBookGrid));

        public static readonly DependencyProperty
            GridTypeProperty = DependencyProperty.Register("GridType", typeof(string), typeof(CryptoOrderBookGrid));

        public ICryptoOrderBookViewModel CryptoOrderBookViewModel
        {
            get => GetValue(CryptoOrderBookViewModelProperty) as ICryptoOrderBookViewModel;
            set => SetValue(CryptoOrderBookViewModelProperty, value);
        }

        public ReadOnlyObservableCollection<CryptoOrderBookRecordModel> GridItemsSource
        {
            get => GetValue(GridItemsSourceProperty) as ReadOnlyObservableCollection<CryptoOrderBookRecordModel>;
            set => SetValue(GridItemsSourceProperty, value);
        }

        public string GridType
        {
            get => GetValue(GridTypeProperty) as string;
            set => SetValue(GridTypeProperty, value);
        }

        /// <summary>
        /// MEF can build the control through this parameterless constructor; InitializeComponent
        /// creates the named elements Grid, Size and Price that the handlers below use.
        /// </summary>
        [ImportingConstructor]
        public CryptoOrderBookGrid()
        {
            InitializeComponent();
        }

        private void GridOnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The cast throws InvalidCastException if the grid's view is not a TableView.
            var hitTest = ((TableView) Grid.View).CalcHitInfo(e.OriginalSource as DependencyObject);

            // A click on a header or empty space gives a negative row handle or no column, so
            // nothing happens.
            if (hitTest.RowHandle < 0 || hitTest.Column == null)
            {
                return;
            }

            string cell = Grid.GetCellValue(hitTest.RowHandle, hitTest.Column.Name)?.ToString();

            if (cell == null)
            {
                return;
            }

            string columnName = hitTest.Column.Name;

            // decimal.Parse uses the current culture, and text that is not a number throws
            // FormatException; for example, a cell of "0.5" sends 0.5m.
            if (string.Equals(columnName, Size.Name))
            {
                CryptoOrderBookViewModel.SetSharesToOrderEntry(decimal.Parse(cell));
            }
            else if (string.Equals(columnName, Price.Name))
            {
                CryptoOrderBookViewModel.SetPriceToOrderEntry(decimal.Parse(cell));
            }
        }

        private void Table_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // The setting is read on every double-click, so a change applies at once.
            if (!GlobalSettingsManager.Instance.TradingSettings.ShowFastOrderEntryOnDoubleClick)
            {
                return;
            }

            CryptoOrderBookViewModel.ShowFastOrderEntry(new FastCryptoOrderArgs
            {
                Index = e.HitInfo.RowHandle,
                Side = Uid == "AskGrid" ? CryptoOrderSide.Sell : CryptoOrderSide.Buy
            });
        }
    }
}
