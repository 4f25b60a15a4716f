using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings of an equity board: its grid, the symbols on it and the last symbol added
    /// (shown in the caption).
    /// </summary>
    [DataContract]
    public class BoardViewSettingsModel : GridViewSettingsModel
    {
        public BoardViewSettingsModel()
        {
            Symbols = new List<string>();
        }

        [DataMember]
        public string Stock { get; set; }

        [DataMember]
        public List<string> Symbols { get; set; }
    }
}
