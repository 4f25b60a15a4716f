/*
 * Tests the installer's folder steps against a temporary tree. Each test instance gets its own
 * folder holding a.txt, old/gone.txt and keep/k.txt under app, plus a delete list naming gone.txt.
 * One test runs the install sequence of backup, copy, delete, prune and cleanup, and the other
 * runs backup, damage and restore. Contents and Folders give sorted relative listings with '/'
 * separators, so the expected arrays hold on any platform. Dispose deletes the whole tree
 * recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DradaLix.Update.Common;
using DradaLix.Update.Common.Settings;

using Xunit;

namespace Platform.Tests.Update
{
    /// <summary>
    /// The installer's folder steps, in the order its Program runs them for each installation type.
    /// </summary>
    public class DirectoryHelperTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format, 32 hex digits with no hyphens, makes the folder unique per test
        /// instance.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "installer-" + Guid.NewGuid().ToString("N"));
        private readonly UpdateInstallerSettings settings;

        public DirectoryHelperTests()
        {
            this.settings = new UpdateInstallerSettings
            {
                AppDirPath = Path.Combine(this.folder, "app"),
                BackupDirPath = Path.Combine(this.folder, "backup"),
                UpdatesDirPath = Path.Combine(this.folder, "updates")
            };
            this.Write(this.settings.AppDirPath, "a.txt", "old alpha");
            this.Write(this.settings.AppDirPath, Path.Combine("old", "gone.txt"), "gone");
            this.Write(this.settings.AppDirPath, Path.Combine("keep", "k.txt"), "kept");
            // The delete list holds absolute paths, which is why the install test can pass them
            // straight to File.Delete.
            this.settings.FilePathsToDelete = new List<string> { Path.Combine(this.settings.AppDirPath, "old", "gone.txt") };
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void InstallCopiesTheUpdatesDeletesTheListedFilesAndRemovesEmptyFolders()
        {
            DirectoryHelper.CreateBackup(this.settings.AppDirPath, this.settings.BackupDirPath);
            this.Write(this.settings.UpdatesDirPath, "a.txt", "new alpha");
            this.Write(this.settings.UpdatesDirPath, Path.Combine("sub", "deeper", "n.txt"), "new");
            // The nested empty folder checks that pruning removes whole chains: once nested goes,
            // empty is empty too and must also go.
            Directory.CreateDirectory(Path.Combine(this.settings.AppDirPath, "empty", "nested"));

            DirectoryHelper.CopyFiles(this.settings.UpdatesDirPath, this.settings.AppDirPath);
            this.settings.FilePathsToDelete.ForEach(File.Delete);
            DirectoryHelper.RemoveEmptyDirectories(this.settings.AppDirPath);
            DirectoryHelper.CleanUpAndDeleteDirectory(this.settings.UpdatesDirPath);
            DirectoryHelper.CleanUpAndDeleteDirectory(this.settings.BackupDirPath);

            // a.txt is overwritten by the update, keep/k.txt is untouched, the new file lands at
            // its relative path, and old/gone.txt is gone.
            Assert.Equal(new[] { "a.txt=new alpha", "keep/k.txt=kept", "sub/deeper/n.txt=new" }, this.Contents(this.settings.AppDirPath));
            // The folder old disappears because deleting gone.txt left it empty, and both empty
            // and empty/nested are pruned.
            Assert.Equal(new[] { "keep", "sub", "sub/deeper" }, this.Folders(this.settings.AppDirPath));
            Assert.False(Directory.Exists(this.settings.UpdatesDirPath));
            Assert.False(Directory.Exists(this.settings.BackupDirPath));
        }

        [Fact]
        public void RestoreBackupPutsTheApplicationFolderBackAsItWas()
        {
            DirectoryHelper.CreateBackup(this.settings.AppDirPath, this.settings.BackupDirPath);
            // A snapshot of the tree as backed up, before it is damaged below.
            var before = this.Contents(this.settings.AppDirPath);
            this.Write(this.settings.AppDirPath, "a.txt", "half installed");
            this.Write(this.settings.AppDirPath, Path.Combine("sub", "stray.txt"), "stray");
            File.Delete(Path.Combine(this.settings.AppDirPath, "keep", "k.txt"));

            DirectoryHelper.RestoreBackup(this.settings.AppDirPath, this.settings.BackupDirPath);

            Assert.Equal(before, this.Contents(this.settings.AppDirPath));
            // After the restore, old is back and the stray sub folder is gone, so the folder list
            // matches the backup too.
            Assert.Equal(new[] { "keep", "old" }, this.Folders(this.settings.AppDirPath));
            // The restore also removes the backup folder.
            Assert.False(Directory.Exists(this.settings.BackupDirPath));
        }

        private void Write(string root, string relativePath, string text)
        {
            var path = Path.Combine(root, relativePath);
            // Creates any missing parent folders first, so nested relative paths can be written in
            // one call.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private string[] Contents(string root)
        {
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .Select(path => Path.GetRelativePath(root, path).Replace(Path.DirectorySeparatorChar, '/') + "=" + File.ReadAllText(path))
                .OrderBy(entry => entry, StringComparer.Ordinal)
                .ToArray();
        }

        private string[] Folders(string root)
        {
            return Directory.GetDirectories(root, "*", SearchOption.AllDirectories)
                .Select(path => Path.GetRelativePath(root, path).Replace(Path.DirectorySeparatorChar, '/'))
                .OrderBy(entry => entry, StringComparer.Ordinal)
                .ToArray();
        }
    }
}
