// Stands in for DevExpress.Xpf.Grid (DevExpress, not served on NuGet): the grid control, its
// columns, table view, summaries and hit information, as far as the views set and read them.
// Rows are the grid's items; a row handle is the item's index.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Grid
{
    #region Grid control

    /// <summary>
    /// Data grid: an items control whose rows are its items, with columns and a view.
    /// </summary>
    public class GridControl : ItemsControl
    {
        #region Fields

        public const int InvalidRowHandle = int.MinValue;

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(GridControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty FilterStringProperty = DependencyProperty.Register(
            nameof(FilterString), typeof(string), typeof(GridControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => ((GridControl)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        private int _dataUpdateCount;

        #endregion

        #region CTOR

        public GridControl()
        {
            Columns = new GridColumnCollection(this);
            TotalSummary = new GridSummaryItemCollection();
        }

        #endregion

        #region Events

        public event CustomColumnSortEventHandler CustomColumnSort;

        #endregion

        #region Properties

        public GridColumnCollection Columns { get; }

        public GridSummaryItemCollection TotalSummary { get; }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string FilterString
        {
            get => (string)GetValue(FilterStringProperty);
            set => SetValue(FilterStringProperty, value);
        }

        public GridColumn CurrentColumn { get; set; }

        public bool AutoExpandAllGroups { get; set; }

        public bool EnableSmartColumnsGeneration { get; set; }

        public bool ShowBorder { get; set; } = true;

        public SmartColumnGenerator ColumnGenerator { get; set; }

        #endregion

        #region Public Functions

        /// <summary>
        /// The stand-in draws no group rows, so there is nothing to expand.
        /// </summary>
        public void ExpandAllGroups()
        {
        }

        /// <summary>
        /// Groups by the column: it takes the next group index and the given sort order.
        /// </summary>
        public void GroupBy(GridColumn column, ColumnSortOrder sortOrder, bool resetGrouping)
        {
            if (resetGrouping)
            {
                foreach (var other in Columns)
                {
                    other.GroupIndex = -1;
                }
            }

            column.SortOrder = sortOrder;
            column.GroupIndex = Columns.Count(c => c != column && c.GroupIndex >= 0);
        }

        public void BeginDataUpdate()
        {
            _dataUpdateCount++;
        }

        public void EndDataUpdate()
        {
            if (_dataUpdateCount > 0 && --_dataUpdateCount == 0)
            {
                Items.Refresh();
            }
        }

        private object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Items.Count ? Items[rowHandle] : null;
        }

        /// <summary>
        /// The row's value of the named property, or null when the row or property is missing.
        /// </summary>
        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row == null || fieldName == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }

        public string GetCellDisplayText(int rowHandle, GridColumn column)
        {
            return GetCellValue(rowHandle, column.FieldName)?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Writes the value into the named property of the selected (focused) row.
        /// </summary>
        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            var row = SelectedItem;
            var property = row == null ? null : TypeDescriptor.GetProperties(row)[fieldName];

            if (property != null && !property.IsReadOnly)
            {
                property.SetValue(row, value);
            }
        }

        #endregion

        #region Protected Functions

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RowControl();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RowControl;
        }

        /// <summary>
        /// Each row element carries its RowData, as the views read it back from
        /// GetRowElementByRowHandle.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((RowControl)element).DataContext = new RowData(item);
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (View is TableView view)
            {
                var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

                if (hitInfo.InRow)
                {
                    view.RaiseRowDoubleClick(new RowDoubleClickEventArgs(hitInfo));
                }
            }
        }


        #endregion

        #region Private Functions

        private void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.DataControl = null;
            }

            if (newView != null)
            {
                newView.DataControl = this;
            }
        }

        #endregion
    }

    /// <summary>
    /// The element that holds one row; its DataContext is the row's RowData.
    /// </summary>
    public class RowControl : ContentControl
    {
    }

    /// <summary>
    /// Data of one row element.
    /// </summary>
    public class RowData
    {
        public RowData(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }

    #endregion

    #region Columns

    /// <summary>
    /// A grid column bound to one property (FieldName) of the rows.
    /// </summary>
    public abstract class ColumnBase : FrameworkContentElement
    {
        #region Properties

        public string FieldName { get; set; }

        /// <summary>
        /// NaN while the width is automatic.
        /// </summary>
        public double Width { get; set; } = double.NaN;

        public double ActualHeaderWidth => double.IsNaN(Width) ? 0 : Width;

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; } = -1;

        public int SortIndex { get; set; } = -1;

        public ColumnSortOrder SortOrder { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public GridControl OwnerControl { get; internal set; }

        public DataViewBase View => OwnerControl?.View;

        public string ActualColumnChooserHeaderCaption => FieldName ?? Name;

        #endregion
    }

    public class GridColumn : ColumnBase
    {
        public int GroupIndex { get; set; } = -1;
    }

    /// <summary>
    /// The columns of one grid; a column added takes the grid as owner and, if unset, its position
    /// as visible index.
    /// </summary>
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        private readonly GridControl _owner;

        public GridColumnCollection(GridControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.OwnerControl = _owner;

            if (item.VisibleIndex < 0)
            {
                item.VisibleIndex = index;
            }

            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// The header element of a column; its DataContext is the column.
    /// </summary>
    public class GridColumnHeader : ContentControl
    {
    }

    #endregion

    #region Views

    /// <summary>
    /// Presentation of a grid's rows; holds the column chooser, filter editor and export.
    /// </summary>
    public abstract class DataViewBase : Control
    {
        #region Fields

        private IColumnChooser _columnChooser;

        #endregion

        #region Properties

        public GridControl DataControl { get; internal set; }

        public IColumnChooserFactory ColumnChooserFactory { get; set; }

        public bool ShowTotalSummary { get; set; }

        public bool ShowFixedTotalSummary { get; set; }

        public bool ShowLoadingPanel { get; set; }

        public bool EnableImmediatePosting { get; set; }

        /// <summary>
        /// The hidden columns, which the chooser lists.
        /// </summary>
        public IList<ColumnBase> ColumnChooserColumns =>
            (DataControl?.Columns.Where(column => !column.Visible).Cast<ColumnBase>() ?? Enumerable.Empty<ColumnBase>()).ToList().AsReadOnly();

        #endregion

        #region Public Functions

        public void ShowColumnChooser()
        {
            _columnChooser ??= (ColumnChooserFactory ?? DefaultColumnChooserFactory.Instance).Create(this);
            _columnChooser.Show();
        }

        /// <summary>
        /// The stand-in has no filter editor window: the filter stays the grid's FilterString.
        /// </summary>
        public void ShowFilterEditor(ColumnBase defaultColumn)
        {
        }

        /// <summary>
        /// Writes the visible columns and every row as tab-separated text.
        /// </summary>
        public void ExportToXls(string filePath)
        {
            var columns = DataControl.Columns.Where(column => column.Visible).OrderBy(column => column.VisibleIndex).ToList();

            using (var writer = new StreamWriter(filePath))
            {
                writer.WriteLine(string.Join("\t", columns.Select(column => column.ActualColumnChooserHeaderCaption)));

                for (var rowHandle = 0; rowHandle < DataControl.Items.Count; rowHandle++)
                {
                    writer.WriteLine(string.Join("\t", columns.Select(column => DataControl.GetCellDisplayText(rowHandle, column))));
                }
            }
        }

        #endregion
    }

    public abstract class GridViewBase : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowGroupFooters { get; set; }
    }

    /// <summary>
    /// Table presentation of a grid.
    /// </summary>
    public class TableView : GridViewBase
    {
        #region Events

        public event RowDoubleClickEventHandler RowDoubleClick;

        #endregion

        #region Properties

        public bool AutoWidth { get; set; }

        public int BestFitMaxRowCount { get; set; } = -1;

        public bool AllowConditionalFormattingMenu { get; set; }

        public bool ShowConditionalFormattingEditorInFilterEditor { get; set; }

        public bool ShowTotalSummaryInColumnChooser { get; set; }

        #endregion

        #region Public Functions

        /// <summary>
        /// The row under the element: the row element that contains it.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            var grid = DataControl;
            var rowElement = grid == null || element == null ? null : ItemsControl.ContainerFromElement(grid, element);
            var rowHandle = rowElement == null ? GridControl.InvalidRowHandle : grid.ItemContainerGenerator.IndexFromContainer(rowElement);
            var column = LayoutHelper.FindParentObject<GridColumnHeader>(element)?.DataContext as ColumnBase ?? grid?.CurrentColumn;

            return new TableViewHitInfo(rowHandle < 0 ? GridControl.InvalidRowHandle : rowHandle, column);
        }

        public FrameworkElement GetRowElementByRowHandle(int rowHandle)
        {
            return DataControl?.ItemContainerGenerator.ContainerFromIndex(rowHandle) as FrameworkElement;
        }

        /// <summary>
        /// Nothing is measured in the stand-in: the columns keep their widths.
        /// </summary>
        public void BestFitColumns()
        {
        }

        #endregion

        #region Internal Functions

        internal void RaiseRowDoubleClick(RowDoubleClickEventArgs args)
        {
            RowDoubleClick?.Invoke(this, args);
        }

        #endregion
    }

    /// <summary>
    /// Where a point of the view falls.
    /// </summary>
    public abstract class GridViewHitInfoBase
    {
        protected GridViewHitInfoBase(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public bool InRow => RowHandle != GridControl.InvalidRowHandle;
    }

    public class TableViewHitInfo : GridViewHitInfoBase
    {
        public TableViewHitInfo(int rowHandle, ColumnBase column) : base(rowHandle, column)
        {
        }
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(GridViewHitInfoBase hitInfo)
        {
            HitInfo = hitInfo;
        }

        public GridViewHitInfoBase HitInfo { get; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>
    /// Lets the handler order two values of a column: it sets Result and Handled.
    /// </summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
        }

        public GridColumn Column { get; }

        public object Value1 { get; }

        public object Value2 { get; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    #endregion

    #region Column chooser

    /// <summary>
    /// The standard chooser: a list of the view's hidden columns.
    /// </summary>
    public class DefaultColumnChooser : IColumnChooser
    {
        public DefaultColumnChooser(DataViewBase view)
        {
            TopContainer = new ListBox
            {
                ItemsSource = view.ColumnChooserColumns,
                DisplayMemberPath = nameof(ColumnBase.ActualColumnChooserHeaderCaption),
                Visibility = Visibility.Collapsed
            };
        }

        public UIElement TopContainer { get; }

        public void Show()
        {
            TopContainer.Visibility = Visibility.Visible;
        }

    }

    internal class DefaultColumnChooserFactory : IColumnChooserFactory
    {
        public static readonly DefaultColumnChooserFactory Instance = new DefaultColumnChooserFactory();

        public IColumnChooser Create(Control owner)
        {
            return new DefaultColumnChooser((DataViewBase)owner);
        }
    }

    #endregion

    #region Summaries and column generation

    /// <summary>
    /// A total summary of one field.
    /// </summary>
    public class GridSummaryItem
    {
        public string FieldName { get; set; }

        public string ShowInColumn { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public string DisplayFormat { get; set; }
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
        public GridSummaryItem Add(SummaryItemType summaryType, string fieldName)
        {
            var item = new GridSummaryItem { SummaryType = summaryType, FieldName = fieldName };
            Add(item);
            return item;
        }
    }

    /// <summary>
    /// Column bindings the grid builds its columns from when smart column generation is on.
    /// </summary>
    [ContentProperty(nameof(Bindings))]
    public class SmartColumnGenerator
    {
        public Collection<ColumnBinding> Bindings { get; } = new Collection<ColumnBinding>();
    }

    public class ColumnBinding
    {
        public string FieldName { get; set; }

        public BindingBase GroupBinding { get; set; }
    }

    #endregion
}

namespace DevExpress.Xpf.Grid.Themes
{
    /// <summary>
    /// Theme resource keys of the table view; imported by a view, none is used.
    /// </summary>
    public enum TableViewThemeKeys
    {
    }
}
