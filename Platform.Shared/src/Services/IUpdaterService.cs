namespace Platform.Shared.Services
{
    /// <summary>
    /// Checks the update server at start and, when the program is out of date, downloads the
    /// changes and hands them to the updates installer.
    /// </summary>
    public interface IUpdaterService
    {
        /// <summary>
        /// Reads the update settings shipped with the program and prepares the updater.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Runs the updater; blocks until it has finished or started the installer.
        /// </summary>
        void StartUpdater();
    }
}
