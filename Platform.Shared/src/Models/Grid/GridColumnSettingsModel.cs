using System.Runtime.Serialization;
using Platform.Shared.Enums;

namespace Platform.Shared.Models.Grid
{
    /// <summary>
    /// The saved state of one grid column, by position in the grid.
    /// </summary>
    [DataContract]
    public class GridColumnSettingsModel
    {
        #region Constructors

        /// <summary>
        /// A new column is visible, neither sorted nor grouped, and keeps its place (-1 is the
        /// grid's "not set").
        /// </summary>
        public GridColumnSettingsModel()
        {
            Visibility = true;
            ListOrder = -1;
            SortIndex = -1;
            SortOrder = SortOrder.None;
            GroupIndex = -1;
        }

        #endregion

        #region Properties

        [DataMember]
        public bool Visibility { get; set; }

        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// The column's visible position.
        /// </summary>
        [DataMember]
        public int ListOrder { get; set; }

        [DataMember]
        public int SortIndex { get; set; }

        [DataMember]
        public SortOrder SortOrder { get; set; }

        [DataMember]
        public int GroupIndex { get; set; }

        #endregion
    }
}
