using System.Runtime.Serialization;

using DradaLix.Platform.Crypto.Enums;

namespace Platform.Shared.Settings.CryptoMarket
{
    /// <summary>
    /// The settings of a crypto time and sales widget: its grid and the rows it shows (trades,
    /// quotes or both; None shows both).
    /// </summary>
    [DataContract]
    public class CryptoTimeAndSaleSettingsModel : GridViewSettingsModel
    {
        [DataMember]
        public CryptoTnSType FilterType { get; set; }
    }
}
