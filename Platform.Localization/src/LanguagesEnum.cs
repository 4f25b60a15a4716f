namespace Platform.Localization
{
    /// <summary>
    /// The UI languages the resources are written in. The member name is what the Language
    /// setting stores.
    /// </summary>
    public enum LanguagesEnum
    {
        English
    }
}
