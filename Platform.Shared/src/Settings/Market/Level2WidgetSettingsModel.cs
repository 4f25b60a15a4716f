using System.Runtime.Serialization;

namespace Platform.Shared.Settings.Market
{
    /// <summary>
    /// The settings a Level2 widget keeps: those of Level2SettingsModel and the symbol it shows
    /// (its caption; a saved layout reopens the widget on it).
    /// </summary>
    [DataContract]
    public class Level2WidgetSettingsModel : Level2SettingsModel
    {
        [DataMember]
        public string Stock { get; set; }
    }
}
