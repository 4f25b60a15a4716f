using System.Collections.Generic;
using System.Runtime.Serialization;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;

namespace Platform.Shared.Settings
{
    /// <summary>
    /// The settings of a grid widget (orders, pendings, positions, trades, activity, board, admin
    /// panel ...): its columns, its totals and its row filter.
    /// </summary>
    [DataContract]
    public class GridViewSettingsModel
    {
        public GridViewSettingsModel()
        {
            GridSettings = new GridSettingsModel();
            GridSummaryItems = new List<GridSummaryItemModel>();
        }

        [DataMember]
        public GridSettingsModel GridSettings { get; set; }

        [DataMember]
        public List<GridSummaryItemModel> GridSummaryItems { get; set; }

        /// <summary>
        /// The grid's filter expression, for example "[Shares] &lt;&gt; 0".
        /// </summary>
        [DataMember]
        public string FilterString { get; set; }
    }
}
