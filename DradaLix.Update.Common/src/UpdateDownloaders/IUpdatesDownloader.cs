/*
 * Contract for getting a manifest and the files it lists, with events that report progress.
 * Callers fetch the manifest first, compare it, and then pass the changed items to
 * DownloadUpdates. The events let a user interface follow the total size and each file.
 */
using System;
using System.Collections.Generic;
using DradaLix.Manifest.Common;

namespace DradaLix.Update.Common.UpdateDownloaders
{
    public interface IUpdatesDownloader
    {
        /// <summary>
        /// The base implementation checks the file name in the URI before any request and returns
        /// null when no response stream is obtained.
        /// </summary>
        ManifestInfo DownloadManifest(Uri manifestSource);

        /// <summary>
        /// Each item is written to destinationFolder combined with its RelativePath. Per item, the
        /// events fire in the order item started, item completed, then size changed, all between
        /// the overall started and completed events.
        /// </summary>
        void DownloadUpdates(IList<ManifestItemInfo> updateItems, string destinationFolder);

        /// <summary>
        /// Событие, вызываемое при начале загрузки обновлений.
        /// </summary>
        /// <remarks>
        /// Аргумент - суммарный размер загружаемых файлов; может быть использован для определения прогресса.
        /// </remarks>
        event Action<Int64> OnDownloadingUpdatesStarted;

        /// <summary>
        /// Событие, вызываемое при удачном завершении загрузки обновлений.
        /// </summary>
        event Action OnDownloadingUpdatesCompleted;

        /// <summary>
        /// Событие, вызываемое для оповещения об измении (увеличении) скачанных данных.
        /// </summary>
        /// <remarks>
        /// Аргумент - количество скачанных Байт.
        /// </remarks>
        event Action<Int64> OnDownloadedSizeChanged;

        /// <summary>
        /// Событие, вызываемое при начале загрузки очередного файла.
        /// </summary>
        event Action<ManifestItemInfo> OnItemProcessingStarted;

        /// <summary>
        /// Событие, вызываемое при окончании загрузки очередного файла.
        /// </summary>
        event Action<ManifestItemInfo> OnItemProcessingCompleted;
    }
}
