namespace Platform.Models
{
    /// <summary>
    /// A layout in its JSON form: the platform settings and the dock layout beside them.
    /// </summary>
    /// <remarks>
    /// The shell also calls UpdateDevExpressLayout(DockLayoutManager) and
    /// UpdateDevExpressLayoutSettings(DockLayoutManager) on it; those take the WPF dock manager,
    /// so they belong to a WPF assembly as extension methods that read and write
    /// <see cref="DockLayout"/>.
    /// </remarks>
    public class PlatformLayout
    {
        public Platform2SettingsModel Settings { get; set; }

        /// <summary>
        /// The dock manager's saved layout (XML).
        /// </summary>
        public string DockLayout { get; set; }
    }
}
