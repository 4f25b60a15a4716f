/*
 * Holds the fixed temp-folder path where Updater keeps a copy of the updates installer's
 * directory.
 */
using System.IO;

namespace DradaLix.Update.Common
{
    public static class Constants
    {
        private const string UpdatesInstallerBackupDirectoryName = "UpdateBackup";
        public static string UpdatesInstallerBackupDirectoryPath { get; } = Path.Combine(Path.GetTempPath(), UpdatesInstallerBackupDirectoryName);
    }
}
