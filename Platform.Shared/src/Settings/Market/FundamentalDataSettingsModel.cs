using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings of a fundamental data widget: the symbol it shows.
    /// </summary>
    [DataContract]
    public class FundamentalDataSettingsModel
    {
        [DataMember]
        public string Stock { get; set; }
    }
}
