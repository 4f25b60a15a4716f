/*
 * Shows a small borderless, transparent panel for editing the active drawing object, placed at the
 * top of a chart and centred across its width. The constructor builds one window and reuses it:
 * Show positions, sizes and shows it, and losing activation or pressing Delete only hides it.
 * Dispose detaches the handlers and closes the window. WPF cannot show a closed window again, so
 * Show must not be called after Dispose.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DradaLix.Chart.Common.Models.Instruments;
using Platform.ViewModels.Chart.ViewModels.DrawingTools;
using Platform.Wpf.Chart.CryptoView;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views.DrawingTools
{
    [Export(typeof(IViewFor<DrawingObjectEditingViewModel>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class DrawingObjectEditingView : IViewFor<DrawingObjectEditingViewModel>, IDisposable
    {
        /// <summary>
        /// Dependency property behind ViewModel, defaulting to null.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(DrawingObjectEditingViewModel), typeof(DrawingObjectEditingView), new PropertyMetadata(default(DrawingObjectEditingViewModel)));

        private Window Window { get; }

        [ImportingConstructor]
        public DrawingObjectEditingView(DrawingObjectEditingViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            // Keeps DataContext matching ViewModel whenever it is replaced, including through the
            // IViewFor setter.
            this.WhenAnyValue(x => x.ViewModel)
                .BindTo(this, x => x.DataContext);

            // The height is 92 when IsFill is set and 69 otherwise; Show later overrides both
            // width and height.
            Window = new Window
            {
                Content = this,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                Width = 300,
                Height = ViewModel.IsFill ? 92 : 69,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                AllowsTransparency = true,
                Background = Brushes.Transparent
            };

            Window.KeyDown += WindowOnKeyDown;
            Window.Deactivated += WindowOnDeactivated;
        }

        public void Show(ChartView chartView)
        {
            // The x value is half the chart width minus half this control's Width. For example, an
            // 800-wide chart and a control Width of 300 give 250. The point is then converted to
            // screen coordinates at the chart's top edge.
            Point viewPosition = chartView.ChartControl.PointToScreen(new Point(chartView.ChartControl.ActualWidth / 2 - Width / 2, 0));
            Show(viewPosition);
        }

        public void Show(CryptoChartView chartView)
        {
            // Same centring calculation as for ChartView, but for the crypto chart view.
            Point viewPosition = chartView.ChartControl.PointToScreen(new Point(chartView.ChartControl.ActualWidth / 2 - Width / 2, 0));
            Show(viewPosition);
        }

        private void Show(Point viewPosition)
        {
            Window.Left = viewPosition.X;
            Window.Top = viewPosition.Y;
            // Final size when shown: 320 wide, and 100 high with fill or 80 without.
            Window.Width = 320;
            Window.Height = ViewModel.IsFill ? 100 : 80;
            Window.Show();
        }

        private void WindowOnDeactivated(object sender, EventArgs eventArgs)
        {
            // The panel hides as soon as another window becomes active, for example when the user
            // clicks back on the chart.
            Hide();
        }

        public void Hide()
        {
            Window?.Hide();
        }
        
        public void Dispose()
        {
            // The null check makes Dispose do nothing when no window was built.
            if (Window == null) return;

            Window.Deactivated -= WindowOnDeactivated;
            Window.KeyDown -= WindowOnKeyDown;
            Window.Close();
        }

        public DrawingObjectEditingViewModel ViewModel
        {
            get { return (DrawingObjectEditingViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (DrawingObjectEditingViewModel) value;
        }

        private void WindowOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Delete removes the active drawing tool through the view model and hides the panel;
            // other keys are ignored.
            if (keyEventArgs.Key == Key.Delete)
            {
                ViewModel.RemoveActiveDrawingTool();
                Window.Hide();
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the borderless window be dragged. DragMove throws unless the left button is
            // held down, which is why both conditions are checked.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                Window.DragMove();
        }
    }
}
