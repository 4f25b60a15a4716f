using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Models.Grid
{
    /// <summary>
    /// The saved columns of one grid, in the grid's column order.
    /// </summary>
    [DataContract]
    public class GridSettingsModel
    {
        public GridSettingsModel()
        {
            Columns = new List<GridColumnSettingsModel>();
        }

        [DataMember]
        public List<GridColumnSettingsModel> Columns { get; set; }
    }
}
