namespace Platform.Shared.Settings.Chart
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The settings of a chart widget (equity or crypto): the symbol it shows, which also
    /// captions its panel.
    /// </summary>
    [DataContract]
    public class ChartSettingsModel
    {
        [DataMember]
        public string Stock { get; set; }
    }
}
