/*
 * Shows product details read from ProductAboutInfo in an About page. The constructor fills the
 * text blocks, Show places the page in a fixed-size window in the centre of the screen, and
 * hyperlinks open outside the application.
 */
using System.Diagnostics;
using System.Reflection;
using Platform.Wpf.Shared.Controls.Windows;
using System.Windows.Navigation;
using Platform.Wpf.Shared.Helpers;
using Localization = Platform.Localization.Properties.Resources;

namespace Platform.Wpf.Views.Utility.AboutPage
{
    public partial class AboutPageView
    {
        private static readonly string Title = Localization.Properties.Resources.About;

        /// <summary>
        /// Null until Show is called. Each call creates a new window and replaces this reference,
        /// so Close only reaches the latest window.
        /// </summary>
        private SettingsWindow AboutWindow { get; set; }

        public AboutPageView()

        {
            InitializeComponent();

            ProductNameTextBlock.Text = AssemblyProduct;
            VersionTextBlock.Text = AssemblyVersion;
            CopyrightTextBlock.Text = AssemblyCopyright;
            CompanyNameTextBlock.Text = AssemblyCompany;
        }

        public void Show()
        {
            AboutWindow = new SettingsWindow
            {
                Width = 385,
                Height = 425,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = System.Windows.ResizeMode.NoResize,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch
            };

            AboutWindow.SetContent(this);
            AboutWindow.SetCaption(Title);
            AboutWindow.Show();
        }

        public void Close()
        {
            AboutWindow?.Close();
        }

        #region Assembly Attribute Accessors

        public string AssemblyVersion => ProductAboutInfo.AssemblyVersion;

        public string AssemblyDescription => ProductAboutInfo.AssemblyDescription;

        public string AssemblyProduct => ProductAboutInfo.AssemblyProduct;

        public string AssemblyCopyright => ProductAboutInfo.AssemblyCopyright;

        public string AssemblyCompany => ProductAboutInfo.AssemblyCompany;

        #endregion

        /// <summary>
        /// UseShellExecute hands the URI to the operating system's registered handler, and marking
        /// the event handled stops WPF from also trying to navigate.
        /// </summary>
        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
