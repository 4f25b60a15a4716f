using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using DradaLix.Platform.Models;
using DradaLix.Platform.Shared;
using DradaLix.Platform.Shared.Services;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Login
{
    [Export(typeof(ILoginViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LoginViewModel : ReactiveObject, ILoginViewModel
    {
        #region Constructors

        /// <summary>
        /// The sign-in goes through the program's authentication service (the feed's, when the
        /// feed is in the program).
        /// </summary>
        [ImportingConstructor]
        public LoginViewModel(IAuthenticationService authenticationService, ServersConfig serversConfig)
        {
            AuthenticationService = authenticationService;
            ServersConfig = serversConfig;
        }

        #endregion

        #region Events

        public event Action<bool, string, string> UpdateLoginDataInSettings;

        public event Action OnClearPassword;

        #endregion

        #region Properties

        public ServersConfig ServersConfig { get; }

        [Reactive]
        public bool RememberMe { get; set; }

        [Reactive]
        public string UserName { get; set; }

        /// <summary>
        /// The trading server as "host:port".
        /// </summary>
        [Reactive]
        public string Domain { get; set; }

        [Reactive]
        public bool IsPassNullOrZero { get; set; }

        [Reactive]
        public bool IsLogging { get; private set; }

        [Reactive]
        public AuthenticationResult AuthenticationResult { get; set; }

        private IAuthenticationService AuthenticationService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// With no remembered domain the servers' default host is shown.
        /// </summary>
        public void UpdateLoginData(bool rememberMe, string userName, string domain)
        {
            RememberMe = rememberMe;
            UserName = userName;
            Domain = string.IsNullOrEmpty(domain) ? ServersConfig.DefaultHost : domain;
        }

        /// <summary>
        /// Splits the domain into host and port and waits for the server's answer. A refusal or a
        /// failed connection leaves its message in AuthenticationResult.
        /// </summary>
        public async Task Login(string password)
        {
            if (IsLogging)
            {
                return;
            }

            IsLogging = true;
            AuthenticationResult = null;

            var domain = Domain ?? string.Empty;
            var separator = domain.LastIndexOf(':');
            var host = separator < 0 ? domain : domain.Substring(0, separator);
            int.TryParse(separator < 0 ? string.Empty : domain.Substring(separator + 1), out var port);

            AuthenticationResult result;
            try
            {
                result = await AuthenticationService.Login(UserName, password, host, port);
            }
            catch (Exception exception)
            {
                result = new AuthenticationResult(false, exception.Message);
            }

            AuthenticationResult = result;
            IsLogging = false;

            if (result.IsSuccess)
            {
                UpdateLoginDataInSettings?.Invoke(RememberMe, UserName, Domain);
            }
            else
            {
                OnClearPassword?.Invoke();
            }
        }

        /// <summary>
        /// The view model holds no subscription of its own.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
