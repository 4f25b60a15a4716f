namespace Platform.Shared.Settings.Global
{
    using System.Runtime.Serialization;
    using Platform.Localization;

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
