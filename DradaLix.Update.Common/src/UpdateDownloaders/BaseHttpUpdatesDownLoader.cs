/*
 * Downloads a manifest and a set of update files through a response stream that each subclass
 * supplies, and writes every file under a destination folder. DownloadUpdates adds up all item
 * sizes, resets the running counter, and then handles items one at a time. For each item it raises
 * the item-start event, downloads the file, raises the item-completed event and reports the new
 * running total. An exception from any item ends the loop, so the completed event fires only after
 * every item has been written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DradaLix.Manifest.Common;
using DradaLix.Manifest.Common.Extensions;

namespace DradaLix.Update.Common.UpdateDownloaders
{
    public abstract class BaseHttpUpdatesDownLoader : IUpdatesDownloader
    {
        public ManifestInfo DownloadManifest(Uri manifestSource)
        {
            UriExtension.ValidateFileName(manifestSource);

            try
            {
                // When no stream is returned, the result is a null manifest rather than an
                // exception; DownloadItem treats the same case as an error.
                using (var responseStream = GetResponseStream(manifestSource))
                    return responseStream?.ConvertToString().DeserializeFromXml();
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged, so callers receive the original exception and
                // stack trace.
                throw;
            }
        }

        /// <summary>
        /// Subclasses decide how to open the request, for example with or without credentials; the
        /// base class disposes the returned stream.
        /// </summary>
        protected abstract Stream GetResponseStream(Uri sourceUri);

        public void DownloadUpdates(IList<ManifestItemInfo> updateItems, string destinationFolder)
        {
            if (updateItems == null)
                throw new ArgumentNullException(nameof(updateItems));

            // An empty list gives a total of 0, raises Started(0) and then Completed, and writes
            // nothing. A null item throws here, before any event is raised.
            TotalSize = updateItems.Sum(itemInfo => itemInfo.Size);
            CurrentDownloadedSize = 0L;
            OnDownloadingUpdatesStarted?.Invoke(TotalSize);
            foreach (var updateItem in updateItems)
            {
                OnItemProcessingStarted?.Invoke(updateItem);
                DownloadItem(updateItem, destinationFolder);
                OnItemProcessingCompleted?.Invoke(updateItem);
                // Progress advances once per whole file, using the size listed in the manifest.
                // Example: sizes 100 and 50 raise Started(150), then SizeChanged(100), then
                // SizeChanged(150).
                CurrentDownloadedSize += updateItem.Size;
                OnDownloadedSizeChanged?.Invoke(CurrentDownloadedSize);
            }
            OnDownloadingUpdatesCompleted?.Invoke();
        }

        private void DownloadItem(ManifestItemInfo itemInfo, string destinationFolder)
        {
            // Throws UriFormatException when Url is not an absolute URI, and ArgumentNullException
            // when Url is null.
            var uri = new Uri(itemInfo.Url);
            UriExtension.ValidateFileName(uri);

            try
            {
                using (var responseStream = GetResponseStream(uri))
                {
                    if (responseStream == null)
                        throw new InvalidOperationException($"No content was received for '{uri}'.");

                    // The target path is checked only after the stream has opened, so a path that
                    // escapes the folder still costs one request but never writes a file.
                    var path = GetPathInsideFolder(destinationFolder, itemInfo.RelativePath);
                    responseStream.WriteToFile(path);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static string GetPathInsideFolder(string folder, string relativePath)
        {
            // An empty or null folder means the current working directory.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                basePath += Path.DirectorySeparatorChar;

            var fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException($"The path '{relativePath}' is outside of the destination folder.");

            return fullPath;
        }

        public event Action<long> OnDownloadingUpdatesStarted;
        public event Action OnDownloadingUpdatesCompleted;
        public event Action<long> OnDownloadedSizeChanged;
        public event Action<ManifestItemInfo> OnItemProcessingStarted;
        public event Action<ManifestItemInfo> OnItemProcessingCompleted;

        /// <summary>
        /// These counters belong to the instance and are reset at the start of every
        /// DownloadUpdates call.
        /// </summary>
        private long CurrentDownloadedSize { get; set; }
        private long TotalSize { get; set; }
    }
}
