/*
 * Shared paths and resource URIs: the user's Personal and roaming ApplicationData folders, the
 * platform's own subfolders in them, the hotkeys file name, this library's folder and a file path
 * built from it, and pack URIs for grid menu icons.
 */
using System;
using System.IO;
using System.Reflection;

namespace Platform.Wpf.Shared.Constants
{
    public static class PlatformConstants
    {
        /// <summary>
        /// Both platform paths add a DynamicTradingPlatform subfolder to the same roots that
        /// MyDocumentsPath and AppDataPath return bare.
        /// </summary>
        public static string PlatformMyDocumentsPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"DynamicTradingPlatform");
        public static string PlatformAppDataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),"DynamicTradingPlatform");
        public static string MyDocumentsPath { get; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string AppDataPath { get; } = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        public static string HotKeysFile { get; } = "HotKeys.json";
        /// <summary>
        /// Recomputed on each read from the executing assembly, which is the one holding this code,
        /// so it gives this library's folder.
        /// </summary>
        public static string AssemblyDirectory {
            get {
                var codeBase = Assembly.GetExecutingAssembly().Location;
                var path = Path.GetDirectoryName(codeBase);

                return path;
            }
        }
        /// <summary>
        /// Computed once, when the type is initialized; a library folder X gives
        /// X\Content\CompanyNamesList.json.
        /// </summary>
        public static string CompanynamesFilePath { get; } = Path.Combine(AssemblyDirectory, @"Content\CompanyNamesList.json");
        /// <summary>
        /// Icons of the grid widgets' menus (settings, Excel export, filter editor), blank
        /// placeholders in this assembly's resources.
        /// </summary>
        public static string SettingsIconPath { get; } = "pack://application:,,,/Platform.Wpf.Shared;component/Resources/Images/settings.png";
        /// <summary>
        /// The pack URIs name the Platform.Wpf.Shared assembly, so they resolve here even when used
        /// from another assembly.
        /// </summary>
        public static string ExcelIconPath { get; } = "pack://application:,,,/Platform.Wpf.Shared;component/Resources/Images/excel.png";
        public static string GridFilterIconPath { get; } = "pack://application:,,,/Platform.Wpf.Shared;component/Resources/Images/grid_filter.png";
    }
}
