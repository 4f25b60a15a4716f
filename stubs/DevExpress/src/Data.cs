// Stands in for DevExpress.Data (DevExpress, not served on NuGet): the sort and summary enums
// the grids use.
namespace DevExpress.Data
{
    /// <summary>
    /// Sort direction of a grid column; Platform.Shared.Enums.SortOrder casts to it by value.
    /// </summary>
    public enum ColumnSortOrder
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }

    /// <summary>
    /// Aggregate a grid summary item computes; stored in settings by its name.
    /// </summary>
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None
    }
}

namespace DevExpress.Utils.Serializing.Helpers
{
    /// <summary>
    /// One stored node of a saved layout, handed to the serialization controller when it restores
    /// an item.
    /// </summary>
    public class XtraPropertyInfo
    {
        #region CTOR

        public XtraPropertyInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        #endregion

        #region Properties

        public string Name { get; }

        public object Value { get; }

        #endregion
    }
}
