/*
 * Reads a JSON settings file named by the first command-line argument, stops any running processes
 * with the configured name, then either restores a backup or installs updates, and finally
 * launches the configured file. The chosen operation runs inside a progress window on a separate
 * STA thread. DirectoryHelper events are relayed through private static events into that window.
 * The static CountOfProcessedItems holds the last reported progress value, so the manual steps
 * continue numbering from where the copy progress stopped. An error raised inside the window is
 * shown for a few seconds, then rethrown on the calling thread, where Main prints it and the app
 * is not started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DradaLix.Manifest.Common.Extensions;
using DradaLix.Update.Common;
using DradaLix.Update.Common.Enums;
using DradaLix.Update.Common.Settings;
using DradaLix.Update.UI;
using Newtonsoft.Json;

namespace DradaLix.Update.Installer
{
    public static class Program
    {
        /// <summary>
        /// Delay before the window closes after an installation error, leaving the error message
        /// visible in the status line.
        /// </summary>
        private const int SecondsToWaitOnException = 5;
        /// <summary>
        /// Each OnProcessedItemsCountChanged handler call overwrites this, including with counts
        /// reported by DirectoryHelper, so the ++ increments in the install actions continue from
        /// the copied-item count.
        /// </summary>
        private static long CountOfProcessedItems { get; set; }

        private static event Action<string> OnInstallationStatusChanged;
        private static event Action OnInstallationSuccessfullyCompleted;
        private static event Action<long> OnProcessedItemsCountChanged;

        /// <summary>
        /// Subscriptions go straight to DirectoryHelper, so subscribers receive the helper's
        /// item-to-copy totals directly.
        /// </summary>
        public static event Action<long> OnItemsToCopyCountChanged
        {
            add => DirectoryHelper.OnItemsToCopyCountChanged += value;
            remove => DirectoryHelper.OnItemsToCopyCountChanged -= value;
        }

        /// <summary>
        /// Hooks the helper events once, before any member is used, turning each file or directory
        /// action into a status text and each copied count into processed-item progress.
        /// </summary>
        static Program()
        {
            DirectoryHelper.OnFileCopying += DirectoryHelperOnFileCopying;
            DirectoryHelper.OnDirectoryCreating += DirectoryHelperOnDirectoryCreating;
            DirectoryHelper.OnDirectoryRemoving += DirectoryHelperOnDirectoryRemoving;
            DirectoryHelper.OnCopiedItemsCountChanged += DirectoryHelperOnCopiedItemsCountChanged;
        }

        private static void DirectoryHelperOnCopiedItemsCountChanged(long itemsCopied)
        {
            DoOnProcessedItemsCountChanged(itemsCopied);
        }

        private static void DirectoryHelperOnDirectoryRemoving(string directoryName)
        {
            DoOnInstallingStatusChanged($"Removing directory : {directoryName}");
        }

        private static void DirectoryHelperOnDirectoryCreating(string directoryName)
        {
            DoOnInstallingStatusChanged($"Creating directory : {directoryName}");
        }

        private static void DirectoryHelperOnFileCopying(string fileName)
        {
            DoOnInstallingStatusChanged($"Copying file : {fileName}");
        }

        private static void DoOnInstallingStatusChanged(string newStatus)
        {
            OnInstallationStatusChanged?.Invoke(newStatus);
        }

        private static void DoOnProcessedItemsCountChanged(long itemsCopied)
        {
            OnProcessedItemsCountChanged?.Invoke(itemsCopied);
        }

        private static void DoOnInstallingCompleted()
        {
            OnInstallationSuccessfullyCompleted?.Invoke();
        }

        [STAThread]
        public static void Main(string[] args)
        {
            // Without a settings path, or with a path that does not exist, the installer exits
            // without doing anything.
            if (args.Length == 0)
            {
                return;
            }

            string settingsFile = args[0];
            if (!File.Exists(settingsFile))
            {
                return;
            }

            try
            {
                // Deserialization sits inside the try, so malformed JSON is reported on the
                // console like any other failure.
                UpdateInstallerSettings installerSettings = JsonConvert.DeserializeObject<UpdateInstallerSettings>(File.ReadAllText(settingsFile));

                // Processes are stopped before files are touched, and the app is relaunched only
                // if processing returned without throwing.
                ShutdownApps(installerSettings.ProcessNameToShutDown);
                ProcessUpdateSettings(settingsFile, installerSettings);
                StartApp(installerSettings.FileToRunAfterUpdate);
            }
            catch (Exception exception)
            {
                // The error is only written out and not rethrown, so the process still ends
                // normally.
                Console.WriteLine(exception.GetType());
                Console.WriteLine(exception.Message);
                Console.WriteLine(exception.StackTrace);
            }
        }

        private static void ShutdownApps(string appProcessName)
        {
            if (string.IsNullOrWhiteSpace(appProcessName))
            {
                return;
            }

            try
            {
                // Failures while killing are ignored and the update goes on.
                Process.GetProcessesByName(appProcessName).ToList().ForEach(process => process.Kill());
            }
            catch (Exception)
            {
                // Ignored
            }
        }

        private static void StartApp(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            Process.Start(new ProcessStartInfo { FileName = filePath });
        }

        private static void ProcessUpdateSettings(string settingsFilePath, UpdateInstallerSettings installerSettings)
        {
            // Any other installation type does nothing here, and Main still starts the app
            // afterwards.
            switch (installerSettings.InstallationType)
            {
                case UpdatesInstallationType.RestoreBackup:
                    {
                        RestoreBackup(settingsFilePath, installerSettings);
                    }
                    break;
                case UpdatesInstallationType.InstallUpdates:
                    {
                        InstallUpdates(settingsFilePath, installerSettings);
                    }
                    break;
            }
        }

        private static void RestoreBackup(string settingsFilePath, UpdateInstallerSettings installerSettings)
        {
            // Handed to the progress window, which runs it. The settings file is deleted only
            // after the restore and cleanup succeed.
            Action installUpdate = () =>
            {
                DirectoryHelper.RestoreBackup(installerSettings.AppDirPath, installerSettings.BackupDirPath);
                DirectoryHelper.CleanUpAndDeleteDirectory(installerSettings.UpdatesDirPath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                File.Delete(settingsFilePath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                DoOnInstallingCompleted();
            };

            // Total is the helper's copy count plus the two manual steps below. For example, 10
            // items to copy gives a maximum of 12.
            Func<long, long> totalItemsToProcessCounter = itemsToCopy => itemsToCopy + 2;

            StartInstallation("Restoring backup ...", installUpdate, totalItemsToProcessCounter);
        }

        private static void InstallUpdates(string settingsFilePath, UpdateInstallerSettings installerSettings)
        {
             Action installUpdate = () =>
            {
                if (!Directory.Exists(installerSettings.AppDirPath))
                {
                    Directory.CreateDirectory(installerSettings.AppDirPath);
                }

                DirectoryHelper.CopyFiles(installerSettings.UpdatesDirPath, installerSettings.AppDirPath);

                // Each listed path advances progress by one whether or not the file existed, which
                // matches the Count term in the total.
                foreach (string filePathToDelete in installerSettings.FilePathsToDelete)
                {
                    if (File.Exists(filePathToDelete))
                    {
                        DoOnInstallingStatusChanged($"Removing file : {Path.GetFileName(filePathToDelete)}");
                        File.Delete(filePathToDelete);
                    }
                    DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                }

                // These four steps are the four manual operations added to the total below.
                DirectoryHelper.RemoveEmptyDirectories(installerSettings.AppDirPath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                DirectoryHelper.CleanUpAndDeleteDirectory(installerSettings.UpdatesDirPath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                DirectoryHelper.CleanUpAndDeleteDirectory(installerSettings.BackupDirPath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);
                File.Delete(settingsFilePath);
                DoOnProcessedItemsCountChanged(++CountOfProcessedItems);

                // The manifest is written only when both a path and a manifest are given, and this
                // step is not counted in progress.
                if (!string.IsNullOrWhiteSpace(installerSettings.UpdateManifestFilePath) && installerSettings.NewUpdateManifest != null)
                {
                    File.WriteAllText(installerSettings.UpdateManifestFilePath, installerSettings.NewUpdateManifest.SerializeToXml());
                }

                DoOnInstallingCompleted();
            };

            // For example, 10 items to copy and 3 paths to delete give 10 + 3 + 4 = 17.
            Func<long, long> totalItemsToProcessCounter = itemsToCopy =>
                itemsToCopy + installerSettings.FilePathsToDelete.Count + 4; // 4 operations to process manually

            StartInstallation("Installing updates ...", installUpdate, totalItemsToProcessCounter);
        }

        private static void StartInstallation(string header, Action install, Func<long, long> updateInitialItemsCount)
        {
            // Set from the window's error callback and read after Wait, carrying an error from the
            // STA thread back to the caller.
            Exception downloadingException = null;
            // The WPF Application and window run on their own STA thread. Wait blocks until
            // application.Run returns after a shutdown.
            TaskManager.StartNewSTA(() =>
            {
                UpdateProgressWindow updateProgressWindow = new UpdateProgressWindow(header, install)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };

                Application application = new Application();

                // These handlers are attached to static events before Run, so progress reported by
                // the install action reaches this window.
                OnItemsToCopyCountChanged += itemsToCopy =>
                {
                    long itemsToProcess = updateInitialItemsCount(itemsToCopy);
                    updateProgressWindow.SetProgressMaxValue(itemsToProcess);
                };

                OnProcessedItemsCountChanged += itemsProcessed =>
                {
                    // Keeps the shared counter in step with counts reported by the helper.
                    CountOfProcessedItems = itemsProcessed;
                    updateProgressWindow.SetProgressValue(itemsProcessed);
                };

                OnInstallationStatusChanged += newStatus => updateProgressWindow.SetStatus(newStatus);

                OnInstallationSuccessfullyCompleted += () =>
                {
                    updateProgressWindow.SetStatus(string.Empty);
                    // Shutdown goes through the dispatcher so it runs on the application's thread,
                    // whichever thread raised completion.
                    Application.Current.Dispatcher.Invoke(application.Shutdown);
                };

                updateProgressWindow.OnException += (sender, exception) =>
                {
                    updateProgressWindow.SetStatus(exception.Message);
                    // After the delay, the exception is stored before shutdown, so it is already
                    // set when Wait returns.
                    Task.Delay(TimeSpan.FromSeconds(SecondsToWaitOnException))
                        .ContinueWith(previousTask =>
                        {
                            downloadingException = exception;
                            Application.Current.Dispatcher.Invoke(application.Shutdown);
                        });
                };

                application.Run(updateProgressWindow);
            }).Wait();

            // Rethrowing sends the error to Main's catch, so StartApp is never reached after a
            // failed installation.
            if (downloadingException != null)
            {
                throw downloadingException;
            }
        }
    }
}
