namespace Platform.Wpf.Chat.Properties
{
    /// <summary>
    ///   The chat's application settings: where the chat server and its upload endpoint are. They are read
    ///   from the program's configuration file (applicationSettings, section Platform.Wpf.Chat.Properties.Settings).
    /// </summary>
    // Written in the form the SettingsSingleFileGenerator gives. Public, so the program hosting the chat
    // can read or change the addresses.
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        ///   The web socket address of the chat server (ws:// or wss://).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ChatConnectionString
        {
            get
            {
                return ((string)(this["ChatConnectionString"]));
            }
        }

        /// <summary>
        ///   The address files are posted to (multipart form data with the session token).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ChatUploadUrl
        {
            get
            {
                return ((string)(this["ChatUploadUrl"]));
            }
        }
    }
}
