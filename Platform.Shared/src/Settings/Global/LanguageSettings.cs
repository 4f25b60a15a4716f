using System.Runtime.Serialization;
using Platform.Localization;

namespace Platform.Shared.Settings.Global
{
    /// <summary>
    /// The UI language setting.
    /// </summary>
    [DataContract]
    public class LanguageSettings
    {
        [DataMember]
        public LanguagesEnum CurrentUiLanguage { get; set; }
    }
}
