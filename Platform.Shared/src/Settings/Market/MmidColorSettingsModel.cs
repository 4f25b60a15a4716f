using System.Runtime.Serialization;

using Platform.Shared.Models;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// One entry of the Level2 MMID colour list: the market maker and the background and
    /// foreground colours (colour names) of its rows.
    /// </summary>
    [DataContract]
    public class MmidColorSettingsModel : MmidColorModel
    {
        [DataMember]
        public string Mmid { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public string ForegroundColor { get; set; }
    }
}
