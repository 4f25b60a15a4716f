/*
 * Shows a small borderless, transparent panel for editing a drawing's text, placed at the top of a
 * chart and centred across its width. The constructor builds one fixed 300 by 86 window; Show only
 * moves it and makes it visible. Losing activation or pressing Delete hides the window, so later
 * Show calls reuse it. Dispose detaches the handlers and closes the window, and WPF cannot show a
 * closed window again, so Show must not follow Dispose.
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
    [Export(typeof(IViewFor<DrawingTextEditingViewModel>))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class DrawingTextEditingView : IViewFor<DrawingTextEditingViewModel>, IDisposable
    {
        /// <summary>
        /// Dependency property behind ViewModel, defaulting to null.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(DrawingTextEditingViewModel), typeof(DrawingTextEditingView), new PropertyMetadata(default(DrawingTextEditingViewModel)));

        /// <summary>
        /// Set once in the constructor and never replaced, so every Show and Hide acts on the same
        /// window.
        /// </summary>
        private Window Window { get; }

        [ImportingConstructor]
        public DrawingTextEditingView(DrawingTextEditingViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;

            // Keeps DataContext matching ViewModel whenever it is replaced, including through the
            // IViewFor setter.
            this.WhenAnyValue(x => x.ViewModel)
                .BindTo(this, x => x.DataContext);

            // Unlike the object editing panel, this size is never changed later; Show leaves width
            // and height as set here.
            Window = new Window
                {
                    Content = this,
                    Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag),
                    Width = 300,
                    Height = 86,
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
            // The x value is half the chart width minus half this control's Width. For example, a
            // 900-wide chart and a control Width of 300 give 300. The point is then converted to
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

        /// <summary>
        /// Only the position changes, so a repeated Show moves the window that already exists.
        /// </summary>
        private void Show(Point viewPosition)
        {
            Window.Left = viewPosition.X;
            Window.Top = viewPosition.Y;
            Window.Show();
        }

        private void WindowOnDeactivated(object sender, EventArgs eventArgs)
        {
            // The panel hides whenever another window becomes active, for example when the user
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

            // Detaching before Close stops the Deactivated event that closing raises from calling
            // Hide on a window that is shutting down.
            Window.Deactivated -= WindowOnDeactivated;
            Window.KeyDown -= WindowOnKeyDown;
            Window.Close();
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (DrawingTextEditingViewModel) value;
        }

        public DrawingTextEditingViewModel ViewModel
        {
            get { return (DrawingTextEditingViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Delete hides the window here instead of closing it, so a later Show on this instance
        /// can reuse the window.
        /// </summary>
        private void WindowOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Delete)
            {
                ViewModel.RemoveActiveDrawingTool();
                Hide();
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
