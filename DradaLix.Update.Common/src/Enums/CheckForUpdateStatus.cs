/*
 * Result of comparing manifests, kept in one byte, where None is the default before any check has
 * been run.
 */
namespace DradaLix.Update.Common.Enums
{
    public enum CheckForUpdateStatus : byte
    {
        None = 0,
        /// <summary>
        /// Обнаружены обновления (и они доступны загрузке).
        /// </summary>
        UpdatesAvailable,

        /// <summary>
        /// Не обнаружено существенных обновлений.
        /// </summary>
        NoUpdatesAvailable,

        CheckingForUpdatesError
    }
}
