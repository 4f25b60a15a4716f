/*
 * Chooses whether the installer restores the backup or installs updates.
 */
namespace DradaLix.Update.Common.Enums
{
    public enum UpdatesInstallationType : byte
    {
        RestoreBackup = 0,
        InstallUpdates,
    }
}
