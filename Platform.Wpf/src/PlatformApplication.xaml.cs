/*
 * Starts and shuts down the WPF platform application. The constructor opens the loading view,
 * creates the user and trading sessions, subscribes to the user session's progress events, and
 * applies the saved language and default theme. OnStartup registers exception handlers that append
 * to a text log, then runs the setup steps one after another, mostly on thread-pool tasks, before
 * starting both sessions. While the user session initializes, its step messages update the loading
 * view, and its completion opens the login view. On exit the handlers are detached, the sessions
 * are stopped, hot keys are saved, and the process is killed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Data;
using Newtonsoft.Json;
using Platform.Localization;
using Platform.Shared.Interfaces;
using Platform.Shared.Managers;
using Platform.Shared.Services;
using Platform.Wpf.Managers;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.HotKeys;
using WPFLocalizeExtension.Engine;
using ExitEventArgs = System.Windows.ExitEventArgs;

namespace Platform.Wpf
{
    public partial class PlatformApplication
    {
        private readonly PlatformTradingSession _platformTradingSession;
        private readonly PlatformUserSession _platformUserSession;
        private readonly NBugManager _nBugManager;

        /// <summary>
        /// Stays null until InitializeUpdater runs during OnStartup.
        /// </summary>
        private IUpdaterService _updaterService;
        private MainWindowsProvider _mainWindowsProvider;

        public PlatformApplication()
        {
            // Runs first so that _mainWindowsProvider and the loading view exist before any
            // session event can try to use them.
            StartPlatformWindowsManager();

            _platformTradingSession = new PlatformTradingSession();
            _platformUserSession = new PlatformUserSession();
            // Subscribed here, before StartSession is called in OnStartup, so no step or
            // completion notification is missed; PlatformApplication_OnExit removes both handlers.
            _platformUserSession.InitializationStep += PlatformUserSessionOnInitializationStep;
            _platformUserSession.InitializationCompleted += PlatformUserSessionOnInitializationCompleted;
            _nBugManager = new NBugManager();

            UpdateLanguage();
            PlatformThemeManager.Current.InitializeDefault();
        }

        /// <summary>
        /// Each await finishes one step before the next starts, and the order matters: the AppData
        /// directory is created before hot keys are read or written there, and
        /// CompositionContainerManager.Initialize runs before InitializeUpdater resolves
        /// IUpdaterService from it.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            InstanceManager.CheckInstance(e.Args);

            // These handlers are registered before the setup steps, so failures during startup are
            // written to the log.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            // The same handler is attached to both the Application-level event and the Dispatcher
            // event.
            Current.DispatcherUnhandledException += DispatcherOnUnhandledException;
            Dispatcher.UnhandledException += DispatcherOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            ReactiveUI.RxApp.DefaultExceptionHandler = new ObservableExceptionHandler();

            await Task.Factory.StartNew(CreateShortcutInAppDataDir);
            await Task.Factory.StartNew(CreateMyDocumentsDirs);
            await Task.Factory.StartNew(CreateAppDataDirs);
            await Task.Factory.StartNew(InitializeCompanyNamesManager);
            await Task.Factory.StartNew(InitializeIndicatorsInfoManager);
            await Task.Factory.StartNew(HotKeyManager.Instance.InitializeHotKeys);
            await Task.Factory.StartNew(LoadHotKeysFromFile);
            await Task.Factory.StartNew(CompositionContainerManager.Initialize);
            // Unlike the surrounding steps, this one runs on the UI thread through the dispatcher
            // rather than on the thread pool.
            await Dispatcher.InvokeAsync(InitializeUpdater);
            await Task.Factory.StartNew(_platformUserSession.StartSession);
            await Task.Factory.StartNew(_platformTradingSession.StartSession);
        }

        /// <summary>
        /// Receives exceptions that ReactiveUI routes to RxApp.DefaultExceptionHandler and appends
        /// them to the log; completion is ignored.
        /// </summary>
        private class ObservableExceptionHandler : IObserver<Exception>
        {
            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
                WriteException(error);
            }

            public void OnNext(Exception value)
            {
                WriteException(value);
            }
        }

        private void DispatcherOnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running after it is logged.
            e.Handled = true;
            WriteException(e.Exception);
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // SetObserved marks the task's exception as observed, so the task scheduler does not
            // escalate it.
            e.SetObserved();
            WriteException(e.Exception);
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so it is cast to Exception before logging.
            WriteException(e.ExceptionObject as Exception);
        }

        private void LoadHotKeysFromFile()
        {
            string filePath = Path.Combine(PlatformConstants.PlatformAppDataPath, PlatformConstants.HotKeysFile);

            if (!File.Exists(filePath))
            {
                // The file handle is closed first so that the save can write the hot keys that
                // InitializeHotKeys set up in the previous step; the load that follows then reads
                // valid content.
                File.Create(filePath).Close();
                HotKeyManager.Instance.SaveHotKeysToFile(filePath);
            }

            HotKeyManager.Instance.LoadHotKeysFromFile(filePath);
        }

        private void PlatformApplication_OnExit(object sender, ExitEventArgs e)
        {
            _platformUserSession.InitializationStep -= PlatformUserSessionOnInitializationStep;
            _platformUserSession.InitializationCompleted -= PlatformUserSessionOnInitializationCompleted;

            // The trading session is stopped before the user session.
            _platformTradingSession.StopSession();
            _platformUserSession.StopSession();

            string hotKeysFilePath = Path.Combine(PlatformConstants.PlatformAppDataPath, PlatformConstants.HotKeysFile);

            if (!File.Exists(hotKeysFilePath))
            {
                File.Create(hotKeysFilePath).Close();
            }

            HotKeyManager.Instance.SaveHotKeysToFile(hotKeysFilePath);

            // Killing the process ends it immediately, so every cleanup step, including the
            // hot-key save, has to finish above this line.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.Kill();
        }

        private void StartPlatformWindowsManager()
        {
            _mainWindowsProvider = new MainWindowsProvider();
            MainViewManager.Instance.SetMainViewsProvider(_mainWindowsProvider);
            MainViewManager.Instance.OpenLoadingView();
        }

        private void UpdateLanguage()
        {
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            // The stored language string is mapped to a LanguagesEnum value and then to its
            // CultureInfo, and the same enum value is also pushed into the global language
            // settings.
            LanguagesEnum currentLanguage = Localization.Languages.GetEnumFromString(Platform.Wpf.Resources.Properties.Settings.Default.Language);
            CultureInfo currentCulture = Localization.Languages.Get(currentLanguage);

            LocalizeDictionary.Instance.Culture = currentCulture;

            GlobalSettingsManager.Instance.UpdateLanguageSettings(new Platform.Shared.Settings.Global.LanguageSettings { CurrentUiLanguage = currentLanguage });
        }

        private void CreateShortcutInAppDataDir()
        {
            ShellHelper.TryCreateShortcut("DynamicTradingPlatform", "DynamicTradingPlatform", null);
        }

        private static void CreateMyDocumentsDirs()
        {
            Directory.CreateDirectory(PlatformConstants.PlatformMyDocumentsPath);
        }

        private static void CreateAppDataDirs()
        {
            Directory.CreateDirectory(PlatformConstants.PlatformAppDataPath);
        }

        private static void InitializeCompanyNamesManager()
        {
            try
            {
                // The embedded resource bytes are treated as ISO-8859-1, re-encoded to UTF-8, and
                // parsed as a JSON object of string pairs. If any step fails, the exception only
                // goes to the console and the manager is left uninitialized.
                var utf8Data = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, Platform.Wpf.Resources.Properties.Resources.CompanyNamesList);
                Dictionary<string, string> symbolsWithCompanyName = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(utf8Data, 0, utf8Data.Length));
                CompanyNameManager.Current.Initialize(symbolsWithCompanyName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private static void InitializeIndicatorsInfoManager()
        {
            try
            {
                // This is the same decode-and-parse sequence as InitializeCompanyNamesManager,
                // applied to the indicators resource.
                var utf8Data = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, Platform.Wpf.Resources.Properties.Resources.IndicatorsInfoEnglish);
                Dictionary<string, string> symbolsWithCompanyName = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(utf8Data, 0, utf8Data.Length));
                IndicatorsInfoManager.Current.Initialize(symbolsWithCompanyName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private void InitializeUpdater()
        {
            _updaterService = CompositionContainerManager.Instance.GetExportedValue<IUpdaterService>();
            // Initialize is called before StartUpdater.
            _updaterService.Initialize();
            _updaterService.StartUpdater();
        }

        #region PlatformUserSessionEvents

        private void PlatformUserSessionOnInitializationStep(object sender, string e)
        {
            MainViewManager.Instance.UpdateLoadingStatus(e);
        }

        private void PlatformUserSessionOnInitializationCompleted(object sender, bool e)
        {
            // The bool argument is ignored, so the login view opens whatever value the session
            // reports.
            _mainWindowsProvider.OpenLoginView();
        }

        #endregion

        #region File logger

        private static void WriteException(Exception e)
        {
            // The second constructor argument makes the writer append, so each exception adds a
            // timestamped message line followed by its stack trace.
            using (var streamWriter = new StreamWriter(PlatformConstants.PlatformMyDocumentsPath + "\\ExceptionMessages.txt",
                true))
            {
                streamWriter.WriteLine(DateTime.Now + "-->" + e.Message);
                streamWriter.WriteLine(e.StackTrace);
            }
        }

        #endregion
    }
}
