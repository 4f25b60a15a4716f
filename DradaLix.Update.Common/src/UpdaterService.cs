using System;
using System.ComponentModel.Composition;
using System.IO;

using DradaLix.Manifest.Common;
using DradaLix.Update.Common.Enums;
using DradaLix.Update.Common.Settings;
using DradaLix.Update.Common.UpdateDownloaders;

using Newtonsoft.Json.Linq;

using global::Platform.Shared.Services;

namespace DradaLix.Update.Common
{
    /// <summary>
    /// Runs the <see cref="Updater"/> at the program's start with the update settings file shipped
    /// beside the program: the manifest URL and the credentials under "Credentials", the
    /// application and installer paths (relative to the program's folder) under "Settings".
    /// </summary>
    [Export(typeof(IUpdaterService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class UpdaterService : IUpdaterService
    {
        #region Constants

        private const string UpdaterSettingsFileName = "UpdaterSettings.json";
        private const string NonMandatoryUpdateCaption = "Update";
        private const string NonMandatoryUpdateText = "A new version is available. Install it now?";

        #endregion

        #region Properties

        private IConfirmationService ConfirmationService { get; }

        private Updater Updater { get; set; }

        #endregion

        #region Ctor

        [ImportingConstructor]
        public UpdaterService(IConfirmationService confirmationService)
        {
            ConfirmationService = confirmationService;
        }

        #endregion

        #region Interface Functions

        /// <summary>
        /// A login in the settings file selects the downloader that answers the server's
        /// challenge with it; without one the files are fetched anonymously.
        /// </summary>
        public void Initialize()
        {
            JObject settingsFile = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, UpdaterSettingsFileName)));
            UpdateDataCredentials credentials = settingsFile["Credentials"].ToObject<UpdateDataCredentials>();
            UpdaterSettings settings = settingsFile["Settings"].ToObject<UpdaterSettings>();

            settings.NewManifestLocationPath = new Uri(credentials.ManifestUrl);
            settings.AppDirectoryPath = GetFullPath(settings.AppDirectoryPath);
            settings.CurrentManifestLocationPath = GetFullPath(settings.CurrentManifestLocationPath);
            settings.FileToRunAfterUpdate = GetFullPath(settings.FileToRunAfterUpdate);
            settings.UpdatesInstallerPath = GetFullPath(settings.UpdatesInstallerPath);

            IUpdatesDownloader updatesDownloader = string.IsNullOrEmpty(credentials.Login)
                ? new HttpNonSecureUpdatesDownloader()
                : new HttpSecureUpdatesDownloader(credentials.Login, credentials.Password, credentials.ProtocolType);

            Updater = new Updater(updatesDownloader, ProcessNonMandatoryUpdate, AppType.Wpf, settings);
        }

        public void StartUpdater()
        {
            Updater.Start();
        }

        #endregion

        #region Private Functions

        private bool ProcessNonMandatoryUpdate()
        {
            return ConfirmationService.ShowConfirmationBox(NonMandatoryUpdateCaption, NonMandatoryUpdateText);
        }

        /// <summary>
        /// Resolves a path of the settings file against the program's folder, without a trailing
        /// separator, because DirectoryHelper maps copied paths by replacing the folder's text.
        /// </summary>
        private static string GetFullPath(string path)
        {
            return path == null
                ? null
                : Path.GetFullPath(path, AppContext.BaseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        #endregion
    }
}
