/*
 * Stages of the whole update run, stored in one byte and defaulting to None; most stages have a
 * Started value followed by either an Error value or a SuccesfullyCompleted value.
 */
namespace DradaLix.Update.Common.Enums
{
    public enum UpdateStatus : byte
    {
        /// <summary>
        /// Отсутствует.
        /// </summary>
        None = 0,

        /// <summary>
        /// Values are grouped per stage in the order the stages run, so appending a value inside a
        /// group shifts the numeric value of every later member.
        /// </summary>
        LoadingCurrentVersionInfoStarted,
        LoadingCurrentVersionInfoError,
        LoadingCurrentVersionInfoSuccesfullyCompleted,

        DowloadingLatestVersionInfoStarted,
        DowloadingLatestVersionInfoError,
        DowloadingLatestVersionInfoSuccesfullyCompleted,

        CheckingForUpdatesStarted,
        CheckingForUpdatesError,
        CheckingForUpdatesSuccesfullyCompleted,
        NoUpdatesAvailable,
        UpdatesAvailable,

        CreatingBackupStarted,
        СreatingBackupError,
        CreatingBackupSuccesfullyCompleted,

        DownloadingUpdatesStarted,
        DownloadingUpdatesError,
        DownloadingUpdatesSuccesfullyCompleted,

        RestoringBackupStarted,
        RestoringBackupError,

        InstallingUpdatesStarted,
        InstallingUpdatesError
    }
}
