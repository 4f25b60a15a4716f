namespace Platform.Shared.Models
{
    /// <summary>
    /// One row of the watch list.
    /// </summary>
    public class WatchListRecordModel
    {
        public string Symbol { get; set; }
    }
}
