/*
 * Drives one update run: it gets the installed manifest from a file or by scanning the app folder,
 * downloads the latest manifest and diffs the two, then, if needed and accepted, backs up the
 * installer and the app, downloads new and changed items behind a progress window, and hands off
 * to a separate elevated installer through a JSON settings file. Each step reports through
 * OnUpdateStatusChanged and OnUpdateFailed, and a step that cannot go on throws
 * StopUpdateExecutionException, which Start and CheckForUpdates swallow. A failed download does
 * not stop the run; it switches the installer to restoring the backup instead.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using DradaLix.Manifest.Common;
using DradaLix.Manifest.Common.Extensions;
using DradaLix.Update.Common.Enums;
using DradaLix.Update.Common.Settings;
using DradaLix.Update.Common.UpdateDownloaders;
using DradaLix.Update.UI;
using System.Diagnostics;
using System.Windows;
using Application = System.Windows.Application;

namespace DradaLix.Update.Common
{
    public class Updater
    {
        /// <summary>
        /// Raised with the comparison result: updates available, none, or an error while checking.
        /// </summary>
        public event EventHandler<CheckForUpdateStatus> OnUpdateAvailable;
        public event EventHandler<UpdateStatus> OnUpdateStatusChanged;
        public event EventHandler<Exception> OnUpdateFailed;

        private IUpdatesDownloader UpdatesDownloader { get; }
        /// <summary>
        /// Asked only when the latest manifest is not mandatory; returning false ends the run
        /// before anything is backed up.
        /// </summary>
        private Func<bool> ProcessNonMandatoryUpdate { get; }
        /// <summary>
        /// Chooses how the progress window is shown: inside the host's running WPF application, or
        /// in an Application created just for it.
        /// </summary>
        private AppType AppType { get; }
        private UpdaterSettings UpdaterSettings { get; }

        public Updater(IUpdatesDownloader updatesDownloader, Func<bool> processNonMandatoryUpdate, AppType appType, UpdaterSettings updaterSettings)
        {
            UpdaterSettings = updaterSettings;
            UpdatesDownloader = updatesDownloader;
            ProcessNonMandatoryUpdate = processNonMandatoryUpdate;
            AppType = appType;
        }

        public void Start()
        {
            #region Initial Settings 

            // Each step below raises its own status and failure events before throwing
            // StopUpdateExecutionException, so the empty catch loses no report; other exceptions
            // still propagate to the caller.
            try
            {
                var currentVersionManifest = LoadingCurrentVersionInfoStep(UpdaterSettings.CurrentManifestLocationPath, UpdaterSettings.AppDirectoryPath);
                var latestVersionManifest = DownloadLatestVersionInfoStep(
                    UpdaterSettings.NewManifestLocationPath);

                var updateInfo = CheckForUpdatesStep(currentVersionManifest, latestVersionManifest);

                if (!updateInfo.UpdatesAvailable)
                {
                    return;
                }

                if (!latestVersionManifest.IsMandatory)
                {
                    if (!ProcessNonMandatoryUpdate())
                    {
                        return;
                    }
                }

                // Fresh GUID-named folders under the temp path, so runs never share a backup or
                // download area; CreateBackupStep creates them.
                var backupDirectory = CreateTempDirectoryPath("Backup");
                var updatesDirectory = CreateTempDirectoryPath("Updates");

                var settingsFile = CreateTempSettingsFilePath();

                // The installer is run from the copy that CreateBackupStep puts in the fixed
                // backup folder, not from UpdatesInstallerPath itself.
                var updatesInstallerDirectory = Directory.GetParent(UpdaterSettings.UpdatesInstallerPath).FullName;
                var updatesinstallerFileName = Path.GetFileName(UpdaterSettings.UpdatesInstallerPath);
                var updatesInstallerBackupLocation = Path.Combine(Constants.UpdatesInstallerBackupDirectoryPath, updatesinstallerFileName);

                CreateBackupStep(UpdaterSettings.AppDirectoryPath, backupDirectory, updatesDirectory, updatesInstallerDirectory);
                // Returns RestoreBackup instead of throwing when downloading fails, so the
                // installer still runs, in restore mode.
                var updatesInstallationType = DownloadUpdatesStep(updatesDirectory, updateInfo);

                #endregion

                // Everything the installer needs goes into this object. Deletion targets are
                // rooted at the app directory, and any that resolve outside it are dropped, e.g.
                // ..\Other\x.dll under C:\App becomes C:\Other\x.dll and is skipped.
                var settings = new UpdateInstallerSettings
                {
                    ProcessNameToShutDown = UpdaterSettings.ProcessNameToKillBeforeUpdate,
                    FileToRunAfterUpdate = UpdaterSettings.FileToRunAfterUpdate,
                    AppDirPath = UpdaterSettings.AppDirectoryPath,
                    BackupDirPath = backupDirectory,
                    UpdatesDirPath = updatesDirectory,
                    InstallationType = updatesInstallationType,
                    FilePathsToDelete = updateInfo.ItemsToDelete
                        .Select(item => Path.Combine(UpdaterSettings.AppDirectoryPath, item.RelativePath))
                        .Where(path => IsInsideDirectory(UpdaterSettings.AppDirectoryPath, path))
                        .ToList(),
                    UpdateManifestFilePath = UpdaterSettings.CurrentManifestLocationPath,
                    NewUpdateManifest = latestVersionManifest
                };

                InstallUpdatesStep(updatesInstallationType, settingsFile, updatesInstallerBackupLocation, settings);
            }
            catch (StopUpdateExecutionException)
            {
                
            }
        }

        /// <summary>
        /// Runs only the first three steps and reports the result through the events, without
        /// backing up or installing.
        /// </summary>
        public void CheckForUpdates()
        {
            try
            {
                var currentVersionManifest = LoadingCurrentVersionInfoStep(UpdaterSettings.CurrentManifestLocationPath, UpdaterSettings.AppDirectoryPath);
                var latestVersionManifest = DownloadLatestVersionInfoStep(UpdaterSettings.NewManifestLocationPath);

                CheckForUpdatesStep(currentVersionManifest, latestVersionManifest);
            }
            catch (StopUpdateExecutionException)
            {
                
            }
        }

        private ManifestInfo LoadingCurrentVersionInfoStep(string currentManifestFilePath, string appRootDir)
        {
            DoOnUpdateStatusChanged(UpdateStatus.LoadingCurrentVersionInfoStarted);

            // A null manifest path means the installed state is built by scanning the app
            // directory instead of being read from a file.
            var currentVersionManifest = currentManifestFilePath == null
                ? CreateCurrentVersionManifest(appRootDir)
                : LoadCurrentVersionManifest(currentManifestFilePath);

            // Both loaders report their own exception through OnUpdateFailed and return null, so
            // only the error status is raised here.
            if (currentVersionManifest == null)
            {
                DoOnUpdateStatusChanged(UpdateStatus.LoadingCurrentVersionInfoError);
                throw new StopUpdateExecutionException();
            }

            DoOnUpdateStatusChanged(UpdateStatus.LoadingCurrentVersionInfoSuccesfullyCompleted);

            return currentVersionManifest;
        }

        private ManifestInfo DownloadLatestVersionInfoStep(Uri latestVersionManifestSourceUrl)
        {
            try
            {
                DoOnUpdateStatusChanged(UpdateStatus.DowloadingLatestVersionInfoStarted);

                var latestVersionManifestAsync = UpdatesDownloader.DownloadManifest(latestVersionManifestSourceUrl);

                DoOnUpdateStatusChanged(UpdateStatus.DowloadingLatestVersionInfoSuccesfullyCompleted);

                return latestVersionManifestAsync;
            }
            catch (Exception exception)
            {
                // Any download or parse error is reported and then ends the run.
                DoOnUpdateFailed(exception);
                DoOnUpdateStatusChanged(UpdateStatus.DowloadingLatestVersionInfoError);

                throw new StopUpdateExecutionException();
            }
        }

        /// <summary>
        /// On success the events come in this order: CheckingForUpdatesStarted, then
        /// OnUpdateAvailable(UpdatesAvailable) when there is work, then the completed status, then
        /// a final UpdatesAvailable or NoUpdatesAvailable status. A handler that throws inside the
        /// try is treated as a checking error.
        /// </summary>
        private UpdateInfo CheckForUpdatesStep(ManifestInfo currentVersionManifest, ManifestInfo latestVersionManifest)
        {
            UpdateInfo updateInfo;

            try
            {
                DoOnUpdateStatusChanged(UpdateStatus.CheckingForUpdatesStarted);

                updateInfo = CheckForUpdates(currentVersionManifest, latestVersionManifest);

                if (updateInfo.UpdatesAvailable)
                {
                    UpdateAvailable(CheckForUpdateStatus.UpdatesAvailable);
                }

                DoOnUpdateStatusChanged(UpdateStatus.CheckingForUpdatesSuccesfullyCompleted);
            }
            catch (Exception exception)
            {
                DoOnUpdateFailed(exception);
                DoOnUpdateStatusChanged(UpdateStatus.CheckingForUpdatesError);

                // Availability listeners hear of the error too, not only status listeners.
                UpdateAvailable(CheckForUpdateStatus.CheckingForUpdatesError);

                throw new StopUpdateExecutionException();
            }

            if (!updateInfo.UpdatesAvailable)
            {
                DoOnUpdateStatusChanged(UpdateStatus.NoUpdatesAvailable);
                UpdateAvailable(CheckForUpdateStatus.NoUpdatesAvailable);

                return updateInfo;
            }

            DoOnUpdateStatusChanged(UpdateStatus.UpdatesAvailable);

            return updateInfo;
        }

        private void CreateBackupStep(
            string appDirectory,
            string appBackupDirectory,
            string updatesDirectory,
            string updatesInstallerDirectory)
        {
            try
            {
                DoOnUpdateStatusChanged(UpdateStatus.CreatingBackupStarted);

                // The installer's folder is copied first, into the shared fixed folder that every
                // run empties, then the app folder is copied, then the download folder is emptied
                // or created; any failure stops the run before downloading.
                DirectoryHelper.CreateBackup(updatesInstallerDirectory, Constants.UpdatesInstallerBackupDirectoryPath);
                DirectoryHelper.CreateBackup(appDirectory, appBackupDirectory);
                DirectoryHelper.CleanUpOrCreateDirectory(updatesDirectory);

                DoOnUpdateStatusChanged(UpdateStatus.CreatingBackupSuccesfullyCompleted);
            }
            catch (Exception exception)
            {
                DoOnUpdateFailed(exception);
                DoOnUpdateStatusChanged(UpdateStatus.СreatingBackupError);

                throw new StopUpdateExecutionException();
            }
        }

        private UpdatesInstallationType DownloadUpdatesStep(string updateDirectory, UpdateInfo updateInfo)
        {
            try
            {
                DoOnUpdateStatusChanged(UpdateStatus.DownloadingUpdatesStarted);

                DownloadUpdates(updateDirectory, updateInfo);

                DoOnUpdateStatusChanged(UpdateStatus.DownloadingUpdatesSuccesfullyCompleted);

                return UpdatesInstallationType.InstallUpdates;
            }
            catch (Exception exception)
            {
                DoOnUpdateFailed(exception);
                DoOnUpdateStatusChanged(UpdateStatus.DownloadingUpdatesError);

                return UpdatesInstallationType.RestoreBackup;
            }
        }

        private void InstallUpdatesStep(UpdatesInstallationType updateInstallationType, string settingsFile, string updatesInstalerFile, UpdateInstallerSettings settings)
        {
            try
            {
                // Only RestoreBackup and InstallUpdates raise a status here; the settings file is
                // written and the installer started in either case.
                switch (updateInstallationType)
                {
                    case UpdatesInstallationType.RestoreBackup:
                        DoOnUpdateStatusChanged(UpdateStatus.RestoringBackupStarted);
                        break;

                    case UpdatesInstallationType.InstallUpdates:
                        DoOnUpdateStatusChanged(UpdateStatus.InstallingUpdatesStarted);
                        break;
                }

                // The installer gets this JSON file's path as its only argument.
                File.WriteAllText(settingsFile, JsonConvert.SerializeObject(settings));
                RunUpdateInstaller(updatesInstalerFile, settingsFile);
            }
            catch (Exception exception)
            {
                // Launch failures are reported but not rethrown, so Start returns normally.
                DoOnUpdateFailed(exception);

                switch (updateInstallationType)
                {
                    case UpdatesInstallationType.RestoreBackup:
                        DoOnUpdateStatusChanged(UpdateStatus.RestoringBackupError);
                        break;

                    case UpdatesInstallationType.InstallUpdates:
                        DoOnUpdateStatusChanged(UpdateStatus.InstallingUpdatesError);
                        break;
                }
            }
        }

        private UpdateInfo CheckForUpdates(ManifestInfo currentVersionManifest, ManifestInfo latestVersionManifest)
        {
            return ManifestComparer.CheckForUpdates(currentVersionManifest, latestVersionManifest);
        }
            
        private ManifestInfo LoadCurrentVersionManifest(string currentManifestFilePath)
        {
            if (!File.Exists(currentManifestFilePath))
            {
                DoOnUpdateFailed(new FileNotFoundException($"File with manifest [{currentManifestFilePath}] does not exist."));
                return null;
            }

            try
            {
                return File.ReadAllText(currentManifestFilePath).DeserializeFromXml();
            }
            catch (Exception exception)
            {
                DoOnUpdateFailed(exception);
                return null;
            }
        }

        private ManifestInfo CreateCurrentVersionManifest(string appRootDir)
        {
            if (!Directory.Exists(appRootDir))
            {
                DoOnUpdateFailed(new DirectoryNotFoundException($"Application directory [{appRootDir}] does not exists."));
                return null;
            }

            try
            {
                var currentVersionManifestItemsInfo = FilesLoader.LoadFilesInfo(appRootDir, null);

                var currentVersionManifest = new ManifestInfo
                {
                    UpdateItems = currentVersionManifestItemsInfo
                };

                return currentVersionManifest;
            }
            catch (Exception exception)
            {
                DoOnUpdateFailed(exception);
                return null;
            }
        }

        private void DownloadUpdates(string updatesDestinationDirectory, UpdateInfo updateInfo)
        {
            // Deletions are not downloaded; the installer receives them as FilePathsToDelete.
            var itemsToLoad = new System.Collections.Generic.List<ManifestItemInfo>(updateInfo.ItemsToAdd);
            itemsToLoad.AddRange(updateInfo.ItemsToUpdate);
            
            // Set on the STA thread by the OnException handler and read after Wait, which orders
            // the write before the read.
            Exception downloadingException = null;

            // Shows the progress window on its own STA thread and blocks the caller until the
            // window closes; an exception thrown on that thread outside the window comes back from
            // Wait wrapped in an AggregateException.
            TaskManager.StartNewSTA(() =>
                {
                    // The window is given the download call to run; progress arrives through the
                    // downloader events wired below.
                    var progressWindow = new UpdateProgressWindow("Downloading updates ...", () => UpdatesDownloader.DownloadUpdates(itemsToLoad, updatesDestinationDirectory))
                    {
                        WindowStartupLocation = WindowStartupLocation.CenterScreen
                    };

                    Application application = null;

                    // A WPF host already owns an Application, and a process can have only one, so
                    // one is created here only for other hosts, giving this thread a dispatcher
                    // loop.
                    if (AppType != AppType.Wpf)
                    {
                        application = new Application();
                    }

                    Action<long> onDownloadingStarted = (maxValue) =>
                    {
                        progressWindow.SetProgressMaxValue(maxValue);
                    };

                    Action<long> onDownloadedSizeChanged = (value) =>
                    {
                        progressWindow.SetProgressValue(value);
                    };

                    Action<ManifestItemInfo> onItemProcessingStarted = (info) =>
                    {
                        progressWindow.SetStatus($"Downloading : {info.Name}");
                    };

                    // Closing the window, or shutting down the private Application, ends
                    // ShowDialog or Run and so releases the waiting caller.
                    Action onDownloadingCompleted = () =>
                    {
                        progressWindow.SetStatus(string.Empty);

                        if (AppType == AppType.Wpf)
                        {
                            progressWindow.Dispatcher.Invoke(progressWindow.Close);
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(application.Shutdown);
                        }
                    };

                    UpdatesDownloader.OnDownloadingUpdatesStarted += onDownloadingStarted;
                    UpdatesDownloader.OnDownloadedSizeChanged += onDownloadedSizeChanged;
                    UpdatesDownloader.OnItemProcessingStarted += onItemProcessingStarted;
                    UpdatesDownloader.OnDownloadingUpdatesCompleted += onDownloadingCompleted;

                    // A download error is captured for rethrow on the calling thread and closes
                    // the window the same way completion does.
                    progressWindow.OnException += (sender, exception) =>
                    {
                        downloadingException = exception;

                        if (AppType == AppType.Wpf)
                        {
                            progressWindow.Dispatcher.Invoke(progressWindow.Close);
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(application.Shutdown);
                        }
                    };

                    if (AppType == AppType.Wpf)
                    {
                        progressWindow.ShowDialog();
                    }
                    else
                    {
                        application.Run(progressWindow);
                    }

                    // Handlers are removed after the window closes so the downloader, which
                    // outlives this call, stops calling into the closed window.
                    UpdatesDownloader.OnDownloadingUpdatesStarted -= onDownloadingStarted;
                    UpdatesDownloader.OnDownloadedSizeChanged -= onDownloadedSizeChanged;
                    UpdatesDownloader.OnItemProcessingStarted -= onItemProcessingStarted;
                    UpdatesDownloader.OnDownloadingUpdatesCompleted -= onDownloadingCompleted;
                }).Wait();

            if (downloadingException != null)
            {
                // Rethrown here so DownloadUpdatesStep catches it and switches to restore mode.
                throw downloadingException;
            }
        }
            
        private static void RunUpdateInstaller(string updatesInstallerLocation, string updatesInstallerSettingsLocation)
        {
            // UseShellExecute with the runas verb asks Windows to start the installer elevated;
            // the settings path is quoted so a path with spaces stays one argument.
            Process.Start(new ProcessStartInfo
            {
                FileName = updatesInstallerLocation,
                UseShellExecute = true,
                Verb = "runas",
                Arguments = $"\"{updatesInstallerSettingsLocation}\"",
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }

        /// <summary>
        /// Only builds a path such as Backup_&lt;guid&gt;_&lt;guid&gt; under the temp folder and
        /// creates nothing; a null prefix gives a leading underscore.
        /// </summary>
        private static string CreateTempDirectoryPath(string prefix = null)
        {
            if (prefix == null)
            {
                prefix = string.Empty;
            }

            var tempDirName = $"{prefix}_{Guid.NewGuid()}_{Guid.NewGuid()}";

            return Path.Combine(Path.GetTempPath(), tempDirName);
        }

        private static bool IsInsideDirectory(string baseDirectoryPath, string path)
        {
            // A trailing separator is forced so a sibling such as C:\AppData does not pass as
            // inside C:\App; the base folder itself, lacking that separator, does not pass either.
            // Case is ignored.
            var basePath = Path.GetFullPath(baseDirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);

            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static string CreateTempSettingsFilePath()
        {
            // Unique per run; InstallUpdatesStep writes this file and the installer reads it.
            var tempFileName = $"UpdateSettings_{Guid.NewGuid()}.config";

            return Path.Combine(Path.GetTempPath(), tempFileName);
        }

        private void DoOnUpdateFailed(Exception exception)
        {
            OnUpdateFailed?.Invoke(this, exception);
        }

        private void DoOnUpdateStatusChanged(UpdateStatus newUpdateStatus)
        {
            OnUpdateStatusChanged?.Invoke(this, newUpdateStatus);
        }

        private void UpdateAvailable(CheckForUpdateStatus newAvailableStatus)
        {
            OnUpdateAvailable?.Invoke(this, newAvailableStatus);
        }
    }
}
