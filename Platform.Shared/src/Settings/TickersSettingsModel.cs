using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Platform.Shared.Settings
{
    /// <summary>
    /// The settings of the tickers widget: its grid and the coins the user marked as favorites.
    /// </summary>
    [DataContract]
    public class TickersSettingsModel : GridViewSettingsModel
    {
        public TickersSettingsModel()
        {
            FavoriteSymbols = new List<string>();
        }

        [DataMember]
        public List<string> FavoriteSymbols { get; set; }
    }
}
