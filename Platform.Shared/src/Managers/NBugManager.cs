using System;
using System.IO;
using System.Reflection;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// Stands in for the program's NBug crash reporter (NBug, not served on NuGet): made at start, it
    /// writes a report of each unhandled exception (time, program version, exception) to a file of
    /// its own in the program's AppData folder. It sends nothing.
    /// </summary>
    public class NBugManager
    {
        #region Const

        private const string ReportsFileName = "CrashReports.txt";

        #endregion

        #region Constructors

        public NBugManager()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => WriteReport(args.ExceptionObject as Exception);
        }

        #endregion

        #region Methods

        private static void WriteReport(Exception exception)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DynamicTradingPlatform");
            Directory.CreateDirectory(folder);

            var version = Assembly.GetEntryAssembly()?.GetName().Version;
            File.AppendAllText(Path.Combine(folder, ReportsFileName),
                               $"{DateTime.Now:O} {version}{Environment.NewLine}{exception}{Environment.NewLine}");
        }

        #endregion
    }
}
