/*
 * Copies, clears and removes directory trees for the updater's backup and restore, raising static
 * events with bare item names and running counts so a UI can show progress. CreateBackup and
 * RestoreBackup each empty or create the target with CleanUpOrCreateDirectory, then fill it with
 * CopyFiles; RestoreBackup also removes the backup afterward. The events are static and shared by
 * every caller, so one subscriber sees the progress of all copies in the process.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace DradaLix.Update.Common
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Receives only the last path segment, not the full path, as do the other name events.
        /// </summary>
        public static event Action<string> OnDirectoryCreating;
        public static event Action<string> OnDirectoryRemoving;
        public static event Action<string> OnFileCopying;
        /// <summary>
        /// Raised once per CopyFiles call with the number of directories plus files found, the
        /// total that OnCopiedItemsCountChanged counts up to.
        /// </summary>
        public static event Action<long> OnItemsToCopyCountChanged;
        public static event Action<long> OnCopiedItemsCountChanged;

        private const string DirectorySearchPattern = "*";
        private const string FileSearchPattern = "*.*";

        public static void CreateBackup(string sourceDirectoryPath, string backupDirectoryPath)
        {
            CleanUpOrCreateDirectory(backupDirectoryPath);

            CopyFiles(sourceDirectoryPath, backupDirectoryPath);
        }

        /// <summary>
        /// Wipes the destination before copying, so files added since the backup are gone
        /// afterward; the backup directory is deleted only if every copy succeeded, since an
        /// exception skips that last call.
        /// </summary>
        public static void RestoreBackup(string destinationDirectoryPath, string backupDirectoryPath)
        {
            CleanUpOrCreateDirectory(destinationDirectoryPath);

            CopyFiles(backupDirectoryPath, destinationDirectoryPath);
            CleanUpAndDeleteDirectory(backupDirectoryPath);
        }

        public static void CleanUpDirectory(string directoryPath)
        {
            var directoryInfo = new DirectoryInfo(directoryPath);
            // Files go first, then subdirectories recursively, while the directory itself is kept;
            // deletions run in parallel, so a failure surfaces as an AggregateException.
            Parallel.ForEach(directoryInfo.GetFiles(), fileInfo => fileInfo.Delete());
            Parallel.ForEach(directoryInfo.GetDirectories(), subdirectoryInfo => subdirectoryInfo.Delete(recursive: true));
        }

        public static void CleanUpOrCreateDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                CreateDirectory(directoryPath);
                return;
            }

            CleanUpDirectory(directoryPath);
        }

        public static void CleanUpAndDeleteDirectory(string directoryPath)
        {
            CleanUpDirectory(directoryPath);
            // DeleteDirectory is non-recursive, so emptying the directory first is what lets it
            // succeed.
            DeleteDirectory(directoryPath);
        }

        public static void CopyFiles(string sourceDirectoryPath, string destinationDirectoryPath)
        {
            // Both lists are collected up front, so the total reported below matches the work
            // done.
            var folders = Directory.GetDirectories(sourceDirectoryPath, DirectorySearchPattern, SearchOption.AllDirectories);
            var files = Directory.GetFiles(sourceDirectoryPath, FileSearchPattern, SearchOption.AllDirectories);

            OnItemsToCopyCountChanged?.Invoke(folders.Length + files.Length);

            long copiedFilesCount = 0;

            // Directories are created before files so every file's target folder exists, and empty
            // folders are copied too. Each target path swaps the source path text for the
            // destination path, e.g. C:\App\bin with source C:\App and destination C:\Temp\B
            // becomes C:\Temp\B\bin.
            foreach (string directory in folders)
            {
                CreateDirectory(directory.Replace(sourceDirectoryPath, destinationDirectoryPath));

                OnCopiedItemsCountChanged?.Invoke(++copiedFilesCount);
            }

            foreach (string fileName in files)
            {
                CopyFile(fileName, fileName.Replace(sourceDirectoryPath, destinationDirectoryPath));

                OnCopiedItemsCountChanged?.Invoke(++copiedFilesCount);
            }
        }

        /// <summary>
        /// Depth-first: children are pruned before their parent is tested, so a chain of empty
        /// folders disappears in one call; startLocation itself is never deleted, and a missing one
        /// is ignored.
        /// </summary>
        public static void RemoveEmptyDirectories(string startLocation)
        {
            if (!Directory.Exists(startLocation))
            {
                return;
            }

            foreach (var directory in Directory.GetDirectories(startLocation))
            {
                RemoveEmptyDirectories(directory);

                if (Directory.GetFiles(directory).Length == 0 && Directory.GetDirectories(directory).Length == 0)
                {
                    DeleteDirectory(directory);
                }
            }
        }

        private static void DeleteDirectory(string path)
        {
            var directoryName = new DirectoryInfo(path).Name;
            OnDirectoryRemoving?.Invoke(directoryName);

            // Non-recursive, so this throws if the directory still has contents.
            Directory.Delete(path, false);
        }

        private static void CreateDirectory(string path)
        {
            var directoryName = new DirectoryInfo(path).Name;
            OnDirectoryCreating?.Invoke(directoryName);

            Directory.CreateDirectory(path);
        }

        private static void CopyFile(string sourcePath, string destinationPath)
        {
            var obj = Path.GetFileName(sourcePath);
            OnFileCopying?.Invoke(obj);

            File.Copy(sourcePath, destinationPath, overwrite: true);
        }
    }
}
