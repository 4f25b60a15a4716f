using System.Runtime.Serialization;

namespace Platform.Shared.Models
{
    /// <summary>
    /// A saved grid total (summary) item: the column, its display format and the summary kind by
    /// name.
    /// </summary>
    [DataContract]
    public class GridSummaryItemModel
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string DisplayFormat { get; set; }

        [DataMember]
        public string SummaryType { get; set; }
    }
}
