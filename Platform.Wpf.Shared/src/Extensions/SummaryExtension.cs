/*
 * Converts between a DevExpress grid's summary items and plain GridSummaryItemModel records, so
 * summaries can be stored and restored. Saving keeps the field name, the display format and the
 * summary type as its enum name. Restoring parses that name back and appends one grid item per
 * model.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using Platform.Shared.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Platform.Wpf.Shared.Extensions
{
    public static class SummaryExtension
    {
        public static List<GridSummaryItemModel> GetSummaryItems(this GridSummaryItemCollection gridSummaryItemCollection)
        {
            var gridSummaryItems = new List<GridSummaryItemModel>();

            foreach (var gridSummaryItem in gridSummaryItemCollection)
            {
                gridSummaryItems.Add(new GridSummaryItemModel()
                {
                    FieldName = gridSummaryItem.FieldName,
                    DisplayFormat = gridSummaryItem.DisplayFormat,
                    SummaryType = gridSummaryItem.SummaryType.ToString(),
                });
            }

            return gridSummaryItems;
        }

        public static void UpdateGridSummary(this GridSummaryItemCollection gridSummaryItemCollection, List<GridSummaryItemModel> gridSummaryItems)
        {
            foreach (var summaryItem in gridSummaryItems)
            {
                // A model whose type text is not a valid SummaryItemType is skipped, and the rest
                // of the list is still restored.
                if (!Enum.TryParse(summaryItem.SummaryType, out SummaryItemType summaryType))
                {
                    continue;
                }

                // Items are appended, so existing entries in the collection are kept, not
                // replaced.
                var gridSummaryItem = gridSummaryItemCollection.Add(summaryType, summaryItem.FieldName);
                gridSummaryItem.DisplayFormat = summaryItem.DisplayFormat;
            }
        }
    }
}
