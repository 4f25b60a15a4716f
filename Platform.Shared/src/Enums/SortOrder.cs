namespace Platform.Shared.Enums
{
    /// <summary>
    /// Sort order of a saved grid column. The values match the grid's own column sort order
    /// (none 0, ascending 1, descending 2), so the two convert by a cast.
    /// </summary>
    public enum SortOrder
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }
}
