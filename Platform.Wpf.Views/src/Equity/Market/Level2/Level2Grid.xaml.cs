/*
 * Hosts a grid of level 2 records and forwards user clicks to an order-entry view model. Two
 * dependency properties carry the view model and the record collection in from the host. A
 * double-click on a row opens fast order entry, but only when the global trading setting allows
 * it. A mouse-up on a cell copies that cell's shares, MMID or price into order entry.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Shared;
using Platform.Shared.Messages;
using Platform.Shared.Services;
using Platform.ViewModels.ViewModels.Market.Equity.Level2;
using Platform.Wpf.Views.Managers;
using DevExpress.Xpf.Grid;

namespace Platform.Wpf.Views.Equity.Market.Level2
{
    public partial class Level2Grid
    {
        [ImportingConstructor]
        public Level2Grid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered as a dependency property so the host can bind the view model. Both mouse
        /// handlers call into whatever instance it holds.
        /// </summary>
        public static readonly DependencyProperty Level2ViewModelProperty =
            DependencyProperty.Register("Level2ViewModel", typeof(ILevel2ViewModel), typeof(Level2Grid));

        public ILevel2ViewModel Level2ViewModel
        {
            get { return GetValue(Level2ViewModelProperty) as ILevel2ViewModel; }
            set { SetValue(Level2ViewModelProperty, value); }
        }

        /// <summary>
        /// Read-only record collection supplied through a dependency property, so it can come from
        /// a binding.
        /// </summary>
        public static readonly DependencyProperty GridItemsSourceProperty =
            DependencyProperty.Register("GridItemsSource", typeof(ReadOnlyObservableCollection<Level2RecordModel>), typeof(Level2Grid));

        public ReadOnlyObservableCollection<Level2RecordModel> GridItemsSource
        {
            get { return GetValue(GridItemsSourceProperty) as ReadOnlyObservableCollection<Level2RecordModel>; }
            set { SetValue(GridItemsSourceProperty, value); }
        }

        public void ShowColumnChooser()
        {
            Grid.View.ShowColumnChooser();
        }

        private void TableViewOnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (!GlobalSettingsManager.Instance.TradingSettings.ShowFastOrderEntryOnDoubleClick)
                return;

            // The side comes from the control's Uid: a control with Uid "AskGrid" sends Sell, and
            // any other Uid sends Buy. Index is the clicked row handle.
            Level2ViewModel.ShowFastOrderEntry(new FastOrderArgs
            {
                Index = e.HitInfo.RowHandle,
                Side = Uid == "AskGrid" ? EquityOrderSide.Sell : EquityOrderSide.Buy
            });
        }

        private void GridOnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // CalcHitInfo maps the element under the mouse to a row handle and a column.
            var hitInfo = ((TableView)Grid.View).CalcHitInfo(e.OriginalSource as DependencyObject);

            // Negative row handles, which are not ordinary data rows, are ignored, as are hits
            // outside any column.
            if (hitInfo.RowHandle < 0 || hitInfo.Column == null)
                return;

            var cellValue = Grid.GetCellValue(hitInfo.RowHandle, hitInfo.Column.Name);

            var s = cellValue?.ToString();
            // A null cell value leaves order entry unchanged.
            if (s == null)
                return;

            var columnName = hitInfo.Column.Name;

            // Only the Shares, Mmid and Price columns act. For example, clicking a Price cell
            // showing "12.5" sets the order price to 12.5.
            if (string.Equals(columnName, Shares.Name))
            {
                Level2ViewModel.SetSharesToOrderEntry(int.Parse(s));
            }
            else if (string.Equals(columnName, Mmid.Name))
            {
                Level2ViewModel.SetDestinationToOrderEntry(s);
            }
            else if (string.Equals(columnName, Price.Name))
            {
                Level2ViewModel.SetPriceToOrderEntry(double.Parse(s));
            }
        }
    }
}
