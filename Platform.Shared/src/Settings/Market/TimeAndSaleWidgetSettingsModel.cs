using System.Runtime.Serialization;

using DradaLix.Platform.Equity.Enums;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings a time and sales widget keeps: those of TimeAndSaleSettingsModel, the symbol
    /// it shows (its caption; a saved layout reopens the widget on it) and the rows it shows
    /// (Trade, Quote, or both: None).
    /// </summary>
    [DataContract]
    public class TimeAndSaleWidgetSettingsModel : TimeAndSaleSettingsModel
    {
        [DataMember]
        public string Stock { get; set; }

        [DataMember]
        public TimeAndSaleRecordType FilterType { get; set; }
    }
}
