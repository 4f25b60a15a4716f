using System;
using System.Windows;

namespace Platform.Wpf.Managers
{
    /// <summary>
    /// The program's look: the default theme is the shared style dictionary of Platform.Wpf.Shared,
    /// merged into the application's resources so every window finds its styles.
    /// </summary>
    public class PlatformThemeManager
    {
        #region Const

        private const string DefaultThemeSource = "/Platform.Wpf.Shared;component/Resources/Styles/Base.xaml";

        #endregion

        #region Properties

        public static PlatformThemeManager Current { get; } = new PlatformThemeManager();

        #endregion

        #region Methods

        public void InitializeDefault()
        {
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(DefaultThemeSource, UriKind.Relative) });
        }

        #endregion
    }
}
