/*
 * Gives DevExpress grids a default column chooser that also reacts to double-clicks.
 * Double-clicking a column header inside the chooser makes visible the first chooser column that
 * has the same header caption.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Native;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Platform.Wpf.Views.ColumnChooser
{
    public class CustomColumnChooserFactory : IColumnChooserFactory
    {
        public IColumnChooser Create(Control owner)
        {
            // owner must be a DataViewBase; passing any other Control makes this cast throw
            // InvalidCastException.
            DefaultColumnChooser columnChooser = new DefaultColumnChooser((DataViewBase)owner); 
            // handledEventsToo is true, so the double-click reaches the handler even when a child
            // control has already marked it handled.
            columnChooser.TopContainer.AddHandler(
                UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(GridColumnHeader_MouseLeftButtonDown), true);
            return columnChooser;
        }

        private void GridColumnHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                GridColumnHeader columnHeader = LayoutHelper.FindParentObject<GridColumnHeader>((DependencyObject)e.OriginalSource);

                if (columnHeader != null)
                {
                    GridColumn column = (GridColumn)columnHeader.DataContext;
                    List<ColumnBase> columns = new List<ColumnBase>(column.View.ColumnChooserColumns);
                    for (int i = 0; i < columns.Count; i++)
                    {
                        // Columns are matched by caption, not by identity. If two columns share a
                        // caption, only the first one in the list is made visible.
                        if (column.ActualColumnChooserHeaderCaption == columns[i].ActualColumnChooserHeaderCaption)
                        {
                            columns[i].Visible = true;
                            return;
                        }
                    }
                }
            }
        }
    }
}
