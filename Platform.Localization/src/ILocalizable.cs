namespace Platform.Localization
{
    /// <summary>
    /// A view whose texts are re-read from the resources when the UI language changes.
    /// </summary>
    public interface ILocalizable
    {
        /// <summary>
        /// Re-reads every localized text the view shows.
        /// </summary>
        void Localize();
    }
}
