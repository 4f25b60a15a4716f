using System;
using System.IO;

using DradaLix.Framework.Shared.Enums;
using DradaLix.Platform;
using DradaLix.Platform.Shared;
using DradaLix.Shared;

using Newtonsoft.Json;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The user side of the program's start, created by PlatformApplication. StartSession runs once
    /// the container is built: it readies what the login view needs, telling each step to the
    /// loading view (InitializationStep), then says it is done (InitializationCompleted), upon which
    /// the login view opens.
    /// </summary>
    public class PlatformUserSession
    {
        #region Const

        /// <summary>
        /// The trading servers (login list, default host) and the feeds' addresses, beside the
        /// program.
        /// </summary>
        private const string ServersFileName = "servers.json";

        #endregion

        #region Events

        public event EventHandler<string> InitializationStep;

        /// <summary>
        /// True when every step ran; false when one failed (its message was the last step).
        /// </summary>
        public event EventHandler<bool> InitializationCompleted;

        #endregion

        #region Methods

        public void StartSession()
        {
            try
            {
                // The login view's authentication service subscribes to the session when it is
                // made, so the session is initialized first.
                InitializationStep?.Invoke(this, "Initializing session...");
                CompositionContainerManager.Instance.GetExportedValue<SessionManager>()
                                           .Initialize(default(DeviceType), default(FrameworkInitializationStrategy));

                InitializationStep?.Invoke(this, "Loading servers...");
                LoadServersConfig(CompositionContainerManager.Instance.GetExportedValue<ServersConfig>());
            }
            catch (Exception exception)
            {
                InitializationStep?.Invoke(this, exception.Message);
                InitializationCompleted?.Invoke(this, false);
                return;
            }

            InitializationCompleted?.Invoke(this, true);
        }

        /// <summary>
        /// Ends the session's connection.
        /// </summary>
        public void StopSession()
        {
            CompositionContainerManager.Instance.GetExportedValue<SessionManager>().Session.Disconnect();
        }

        /// <summary>
        /// Fills the program's one ServersConfig from the servers file; without the file it stays
        /// as made.
        /// </summary>
        private static void LoadServersConfig(ServersConfig serversConfig)
        {
            var path = Path.Combine(AppContext.BaseDirectory, ServersFileName);
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), serversConfig);
            }
        }

        #endregion
    }
}
