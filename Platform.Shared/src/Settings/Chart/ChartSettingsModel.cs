using System.Collections.Generic;
using System.Runtime.Serialization;

using DradaLix.Chart.Models.Serializations.Indicators;

namespace Platform.Shared.Settings.Chart
{
    /// <summary>
    /// The settings of a chart widget (equity or crypto): the symbol it shows, which also
    /// captions its panel, and the indicators added to it.
    /// </summary>
    [DataContract]
    public class ChartSettingsModel
    {
        [DataMember]
        public string Stock { get; set; }

        [DataMember]
        public List<IndicatorData> Indicators { get; set; } = new List<IndicatorData>();
    }
}
