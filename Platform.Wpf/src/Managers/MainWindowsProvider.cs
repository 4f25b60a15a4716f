using System;
using System.Reactive.Linq;
using System.Windows;

using DradaLix.Platform.Shared.Services;

using Platform.Shared.Managers;
using Platform.ViewModels.Shell;
using Platform.ViewModels.ViewModels.Login;
using Platform.Wpf.Loading;

using ReactiveUI;

namespace Platform.Wpf.Managers
{
    /// <summary>
    /// Opens the program's main windows in turn: the loading view at start, the login view when the
    /// user session is ready, and the shell once the server accepts the login. Each window is shown
    /// before the previous one closes, so the application always has a window open. The sessions
    /// call it from their own threads; the windows are made on the UI thread.
    /// </summary>
    public class MainWindowsProvider
    {
        #region Fields

        private IDisposable _loginSubscription;

        #endregion

        #region Properties

        private LoadingView LoadingView { get; set; }

        private Window LoginView { get; set; }

        #endregion

        #region Methods

        public void OpenLoadingView()
        {
            LoadingView = new LoadingView();
            LoadingView.Show();
        }

        public void UpdateLoadingStatus(string status)
        {
            Application.Current.Dispatcher.InvokeAsync(() => LoadingView?.SetStatus(status));
        }

        /// <summary>
        /// The shell opens on the first successful login.
        /// </summary>
        public void OpenLoginView()
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var authenticationService = CompositionContainerManager.Instance.GetExportedValue<IAuthenticationService>();
                _loginSubscription = authenticationService.AuthenticationSuccessResponse
                                                          .Take(1)
                                                          .Subscribe(_ => Application.Current.Dispatcher.InvokeAsync(OpenShellView));

                LoginView = (Window)CompositionContainerManager.Instance.GetExportedValue<IViewFor<ILoginViewModel>>();
                LoginView.Show();

                LoadingView.Close();
                LoadingView = null;
            });
        }

        private void OpenShellView()
        {
            _loginSubscription.Dispose();

            var shellView = (Window)CompositionContainerManager.Instance.GetExportedValue<IViewFor<IShellViewModel>>();
            Application.Current.MainWindow = shellView;
            shellView.Show();

            LoginView.Close();
            LoginView = null;
        }

        #endregion
    }
}
