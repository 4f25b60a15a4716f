/*
 * Shows the chart data view model in a centred, non-resizable CustomWindow of fixed size. Each
 * import gets its own instance, built with the injected view model, which becomes the XAML's
 * DataContext. Show creates the window and Close shuts the current one.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;

using ReactiveUI;

using Platform.Wpf.Shared.Controls.Windows;
using Platform.Localization.Properties;
using Platform.ViewModels.Chart.ViewModels.ChartData;


namespace Platform.Wpf.Chart.Views.ChartData
{
    [Export(typeof(IViewFor<ChartDataViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ChartDataView : IViewFor<ChartDataViewModel>
    {
        private const int WHeight = 600;
        private const int WWidth = 800;

        /// <summary>
        /// Null until the first Show. Close leaves the reference in place.
        /// </summary>
        private CustomWindow Window { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ChartDataViewModel) value;
        }

        public ChartDataViewModel ViewModel { get; set; }

        [ImportingConstructor]
        public ChartDataView(ChartDataViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            // DataContext is set once here. ViewModel is a plain property, so a later assignment
            // through IViewFor does not rebind the XAML.
            DataContext = ViewModel;
        }

        /// <summary>
        /// Each call closes any earlier window and builds a fresh 800 by 600 one, so at most one
        /// data window per view is open.
        /// </summary>
        public void Show()
        {
            Window?.Close();

            Window = new CustomWindow
            {
                Width = WWidth,
                Height = WHeight,
                Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            // Content, caption and buttons are set through the custom window's own methods rather
            // than its Content property.
            Window.SetContent(this);
            Window.SetCaption(Platform.Localization.Properties.Resources.DataWindow);
            Window.SetButtonsVisibility();
            // Show is modeless and returns at once, unlike a dialog.
            Window.Show();
        }

        public void Close()
        {
            // Does nothing before the first Show.
            Window?.Close();
        }
    }
}
