/*
 * Hosts DrawingsManagerViewModel in a fixed-size, non-resizable window that the control builds on
 * demand. MEF creates a new view per import and passes in the view model, which becomes both the
 * ViewModel property value and the binding source. Show swaps any earlier window for a new
 * modeless one, and Close shuts the current one.
 */
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization.Properties;
using Platform.ViewModels.Chart.ViewModels.DrawingTools;
using Platform.Wpf.Shared.Controls.Windows;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.DrawingTools
{
    [Export(typeof(IViewFor<DrawingsManagerViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DrawingManagerView : UserControl, IViewFor<DrawingsManagerViewModel>
    {
        /// <summary>
        /// Window size in device-independent units, kept fixed because Show sets
        /// ResizeMode.NoResize.
        /// </summary>
        private const int DEFAULT_WIDTH = 450;
        private const int DEFAULT_HEGHT = 350;

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(DrawingsManagerViewModel), typeof(DrawingManagerView), new PropertyMetadata(null));

        /// <summary>
        /// Window from the latest Show; null before the first Show, and Close does nothing while it
        /// is null.
        /// </summary>
        private CustomWindow _window;

        [ImportingConstructor]
        public DrawingManagerView(DrawingsManagerViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
        }

        public void Close()
        {
            _window?.Close();
        }

        public void Show()
        {
            // Closes any window from an earlier Show before building a new one, so at most one
            // window from this view is open at a time.
            _window?.Close();
            _window = new CustomWindow
            {
                Width = DEFAULT_WIDTH,
                Height = DEFAULT_HEGHT,
                ResizeMode = ResizeMode.NoResize,
                Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            _window.SetContent(this);
            _window.SetCaption(Platform.Localization.Properties.Resources.DrawingManagerWindow);
            _window.SetButtonsVisibility();
            // Modeless, so Show returns at once while the window stays open.
            _window.Show();
        }

        public DrawingsManagerViewModel ViewModel
        {
            get => (DrawingsManagerViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (DrawingsManagerViewModel)value!;
        }
    }
}
