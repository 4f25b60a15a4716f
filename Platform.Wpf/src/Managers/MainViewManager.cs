namespace Platform.Wpf.Managers
{
    /// <summary>
    /// The program's start-up windows as the application sees them: the loading view, and its
    /// status text while the sessions start. The windows themselves are the provider's.
    /// </summary>
    public class MainViewManager
    {
        #region Properties

        public static MainViewManager Instance { get; } = new MainViewManager();

        private MainWindowsProvider MainViewsProvider { get; set; }

        #endregion

        #region Methods

        public void SetMainViewsProvider(MainWindowsProvider mainViewsProvider)
        {
            MainViewsProvider = mainViewsProvider;
        }

        public void OpenLoadingView()
        {
            MainViewsProvider.OpenLoadingView();
        }

        public void UpdateLoadingStatus(string status)
        {
            MainViewsProvider.UpdateLoadingStatus(status);
        }

        #endregion
    }
}
