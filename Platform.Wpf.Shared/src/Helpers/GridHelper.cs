/*
 * Copies column layout between a list of saved GridColumnSettingsModel entries and a DevExpress
 * GridControl, matching each entry to a grid column only by its position in both collections.
 * GetGridColumns pushes the saved visibility, width, order, sorting and grouping onto the grid.
 * SetGridColumns reads the same values back into the list, growing the list when it is too short.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Platform.Shared.Models.Grid;

namespace Platform.Wpf.Shared.Helpers
{
    public static class GridHelper
    {
        public static void GetGridColumns(this List<GridColumnSettingsModel> columns, GridControl grid)
        {
            // A null or empty list leaves the grid exactly as it is.
            if (columns == null)
            {
                return;
            }

            // empty columns list
            if (columns.Count == 0)
            {
                return;
            }

            // Stops at the shorter collection, so with 5 saved entries and 3 grid columns only the
            // first 3 entries are applied.
            for (var iColumn = 0; iColumn < columns.Count && iColumn < grid.Columns.Count; iColumn++)
            {
                grid.Columns[iColumn].Visible = columns[iColumn].Visibility;
                grid.Columns[iColumn].Width = columns[iColumn].Width;
                grid.Columns[iColumn].VisibleIndex = columns[iColumn].ListOrder;
                grid.Columns[iColumn].SortIndex = columns[iColumn].SortIndex;
                // The enum cast maps by numeric value, so both sort-order enums must keep matching
                // underlying values; the reverse cast when saving relies on the same rule.
                grid.Columns[iColumn].SortOrder = (DevExpress.Data.ColumnSortOrder)columns[iColumn].SortOrder;
                grid.Columns[iColumn].GroupIndex = columns[iColumn].GroupIndex;
            }
        }

        public static void SetGridColumns(this List<GridColumnSettingsModel> columns, GridControl grid)
        {
            // Pads the list with default models so every grid index exists, e.g. 3 entries and 5
            // columns adds 2. A longer list keeps its extra entries unchanged.
            if (columns.Count < grid.Columns.Count)
            {
                var count = grid.Columns.Count - columns.Count;
                for (var i = 0; i < count; i++)
                {
                    columns.Add(new GridColumnSettingsModel());
                }
            }

            for (var iColumn = 0; iColumn < grid.Columns.Count; iColumn++)
            {
                columns[iColumn].Visibility = grid.Columns[iColumn].Visible;
                if (columns[iColumn].Visibility)
                {
                    // Width is captured only for visible columns, so a hidden column keeps
                    // whatever width was stored before.
                    columns[iColumn].Width = (int)grid.Columns[iColumn].ActualHeaderWidth;
                }

                columns[iColumn].ListOrder = grid.Columns[iColumn].VisibleIndex;
                columns[iColumn].SortIndex = grid.Columns[iColumn].SortIndex;
                columns[iColumn].SortOrder = (Platform.Shared.Enums.SortOrder)grid.Columns[iColumn].SortOrder;
                columns[iColumn].GroupIndex = grid.Columns[iColumn].GroupIndex;
            }
        }
    }
}
