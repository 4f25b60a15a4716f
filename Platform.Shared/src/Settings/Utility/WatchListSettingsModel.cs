using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Utility
{
    /// <summary>
    /// The settings of a watch list: its grid and its symbols.
    /// </summary>
    [DataContract]
    public class WatchListSettingsModel : GridViewSettingsModel
    {
        public WatchListSettingsModel()
        {
            Symbols = new List<string>();
        }

        [DataMember]
        public List<string> Symbols { get; set; }
    }
}
