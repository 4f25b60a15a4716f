/*
 * Builds a flat list of ManifestItemInfo for every file under a root folder, with name, path
 * relative to the root, size, normalized version and MD5 checksum. LoadFilesInfo reads the root's
 * own files, then GetFilesInfoFromSubdirectories walks the tree and appends to the same list in
 * place. For each directory, the files of all its direct subdirectories are added before the walk
 * descends into any of them. When a load root URL is given, each item's Url joins that URL with
 * the relative path.
 */
namespace DradaLix.Manifest.Common
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using DradaLix.Manifest.Common.Extensions;

    /// <summary>
    /// Loads information about files from specified directory and all subdirectories.
    /// </summary>
    public static class FilesLoader
    {
        /// <summary>
        /// Gets the information about files.
        /// </summary>
        /// <param name="localRootDirPath">Path to the directory from which to get files' information.</param>
        /// <param name="loadRootUrl">Load root URL.</param>
        /// <returns>Information about files from specified directory and all subdirectories.</returns>
        public static List<ManifestItemInfo> LoadFilesInfo(string localRootDirPath, string loadRootUrl = null)
        {
            // An empty relative path stands for the root folder itself, both here and in the
            // recursive walk.
            var fileInfos = GetFilesInfoFromDirectory(localRootDirPath, string.Empty, loadRootUrl);
            GetFilesInfoFromSubdirectories(localRootDirPath, string.Empty, loadRootUrl, fileInfos);

            return fileInfos;
        }

        /// <summary>
        /// Gets the information about the files contained in the specified directory.
        /// </summary>
        /// <param name="localRootDir">Path to the directory from which to get files' information.</param>
        /// <param name="relativeDirPath">Relative path to the directory from the specified <paramref name="localRootDir"/>.</param>
        /// <param name="loadRootUrl">Load root URL.</param>
        /// <returns>Information about the files contained in the specified directory.</returns>
        private static List<ManifestItemInfo> GetFilesInfoFromDirectory(string localRootDir, string relativeDirPath, string loadRootUrl)
        {
            var fileInfos = new List<ManifestItemInfo>();

            // GetFiles lists only this directory's own files; nested folders are reached through
            // GetFilesInfoFromSubdirectories.
            foreach (var filePath in Directory.GetFiles(
                string.IsNullOrWhiteSpace(relativeDirPath)
                ? localRootDir
                : Path.Combine(localRootDir, relativeDirPath)))
            {
                var fileInfo = new FileInfo(filePath);
                var versionInfo = FileVersionInfo.GetVersionInfo(fileInfo.FullName);
                // For a file b.dll found under relative folder "sub\x" on Windows, this gives
                // "sub\x\b.dll"; at the root it is just "b.dll".
                var relativePath = string.IsNullOrWhiteSpace(relativeDirPath)
                    ? fileInfo.Name
                    : Path.Combine(relativeDirPath, fileInfo.Name);

                var manifestItemInfo = new ManifestItemInfo
                {
                    Name = fileInfo.Name,
                    RelativePath = relativePath,
                    Size = fileInfo.Length,
                    Version = versionInfo.GetVersion(),
                    Checksum = filePath.CalculateMD5Hash()
                };

                if (loadRootUrl != null)
                {
                    // Path.Combine joins with the platform directory separator rather than a URL
                    // slash, and keeps the relative path's own separators.
                    manifestItemInfo.Url = Path.Combine(loadRootUrl, relativePath);
                }

                fileInfos.Add(manifestItemInfo);
            }

            return fileInfos;
        }

        /// <summary>
        /// Gets the information about the files contained in the all subdirectories of the specified directory.
        /// </summary>
        /// <param name="localRootDir">Path to the directory from which to get files' information.</param>
        /// <param name="relativeDirPath">Relative path to the directory from the specified <paramref name="localRootDir"/>.</param>
        /// <param name="loadRootUrl">Load root URL.</param>
        /// <param name="fileInfos">Information about files from specified directory and all subdirectories.</param>
        private static void GetFilesInfoFromSubdirectories(string localRootDir, string relativeDirPath, string loadRootUrl, List<ManifestItemInfo> fileInfos)
        {
            var subDirRelativePaths = Directory.GetDirectories(
                    string.IsNullOrWhiteSpace(relativeDirPath)
                        ? localRootDir
                        : Path.Combine(localRootDir, relativeDirPath))
                .Select(subDirectoryPath =>
                {
                    var subDirectoryInfo = new DirectoryInfo(subDirectoryPath);
                    // Combining with an empty relativeDirPath returns just the folder name, so
                    // top-level folders get paths like "A" and deeper ones "A\B" on Windows.
                    return Path.Combine(relativeDirPath, subDirectoryInfo.Name);
                })
                .ToList();

            // Leaf directories end the recursion here; the loops below would do nothing for them
            // anyway.
            if (subDirRelativePaths.Count == 0)
            {
                return;
            }

            foreach (var subDirRelativePath in subDirRelativePaths)
            {
                // Files of all sibling subdirectories are appended first, so each level of a
                // branch stays grouped before the walk goes deeper.
                fileInfos.AddRange(GetFilesInfoFromDirectory(localRootDir, subDirRelativePath, loadRootUrl));
            }

            foreach (var subDirRelativePath in subDirRelativePaths)
            {
                // The recursion goes as deep as the folder nesting.
                GetFilesInfoFromSubdirectories(localRootDir, subDirRelativePath, loadRootUrl, fileInfos);
            }
        }
    }
}
