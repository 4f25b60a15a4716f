/*
 * Property bag for the installer step, with no validation or defaults. Every property starts as
 * null, except InstallationType, which starts as RestoreBackup because that is the enum's zero
 * value.
 */
using System.Collections.Generic;
using DradaLix.Manifest.Common;
using DradaLix.Update.Common.Enums;

namespace DradaLix.Update.Common.Settings
{
    public class UpdateInstallerSettings
    {
        public string ProcessNameToShutDown { get; set; }
        public string FileToRunAfterUpdate { get; set; }
        public string AppDirPath { get; set; }
        public string BackupDirPath { get; set; }
        public string UpdatesDirPath { get; set; }
        public UpdatesInstallationType InstallationType { get; set; }
        public List<string> FilePathsToDelete { get; set; }
        public string UpdateManifestFilePath { get; set; }
        public ManifestInfo NewUpdateManifest { get; set; }
    }
}
