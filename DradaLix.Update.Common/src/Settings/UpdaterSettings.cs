/*
 * Property bag for the updater: the app folder, the local manifest path, the remote manifest Uri,
 * and the programs to stop and to start. Everything defaults to null.
 */
using System;

namespace DradaLix.Update.Common.Settings
{
    public class UpdaterSettings
    {
        public string AppDirectoryPath { get; set; }
        public string CurrentManifestLocationPath { get; set; }
        public Uri NewManifestLocationPath { get; set; }
        public string FileToRunAfterUpdate { get; set; }
        public string ProcessNameToKillBeforeUpdate { get; set; }
        public string UpdatesInstallerPath { get; set; }
    }
}
