/*
 * Hosts a chart component in a WPF control. The component draws through System.Drawing into a
 * bitmap that shares memory with a WriteableBitmap, which is shown in the Rendering element. A
 * DispatcherTimer paced by the component's MaxFrameRate drives OnRendering. Each tick updates the
 * component, redraws when needed and then lets Screenshot save the current frame as PNG. Size
 * changes rebuild both bitmaps after a 200 ms pause. Mouse events become button, cursor and zoom
 * state on the component's Control.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DradaLix.Chart.Arguments;
using DradaLix.Chart.Common.Arguments;
using DradaLix.Chart.Common.Extensions;
using DradaLix.Chart.Contents;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Interfaces;
using DradaLix.Chart.Models;
using DradaLix.Chart.SystemDrawing.Contents;
using DradaLix.Chart.SystemDrawing.Extensions;
using DradaLix.Chart.Themes.Oles.DarkBlue;
using DradaLix.Chart.Windows;
using DrawingBitmap = System.Drawing.Bitmap;
using DrawingGraphics = System.Drawing.Graphics;

namespace DradaLix.Chart.SystemDrawing.Wpf
{
    public partial class ChartControl : IChartControl
    {
        private const float BaseSystemDpi = 96.0f;
        private const int MinBitmapSizePx = 1;
        private const int DefaultSubjectBufferSize = 1;
        private const int MillisecondsInSecond = 1000;

        /// <summary>
        /// In the designer the constructor returns early, so _component, the timer and the bitmaps
        /// stay null; the overrides that reach rendering check this flag first.
        /// </summary>
        private readonly bool _designTime = DesignerProperties.GetIsInDesignMode(new DependencyObject());
        private readonly Screenshot _screenshot = new Screenshot();
        /// <summary>
        /// Because it replays the last value, subscribers that attach after the constructor still
        /// receive the component emitted there.
        /// </summary>
        private readonly ISubject<ComponentArgs> _componentInitialized = new ReplaySubject<ComponentArgs>(DefaultSubjectBufferSize);
        private readonly SysDrawingChartComponent _component;
        private readonly float _dpiX;
        private readonly float _dpiY;
        private readonly DispatcherTimer _dispatcherTimer;
        private readonly Stopwatch _timer;

        private IDisposable _timerDisposer;
        private WriteableBitmap _writeableBitmap;
        private DrawingBitmap _bitmap;

        /// <summary>
        /// Static, so every instance uses the one content object created by the first instance
        /// constructed outside the designer.
        /// </summary>
        private static IContent _content;

        private TimeSpan _timeDrawn;
        private bool _availableRendering;

        public ChartControl()
        {
            Focusable = true;
            Focus();
            InitializeComponent();
            if (_designTime)
            {
                return;
            }
            // Each DPI is 96 divided by the display scale. For example, a system DPI of 144 gives
            // a scale of 1.5 and a value of 64.
            using (var g = DrawingGraphics.FromHwnd(IntPtr.Zero))
            {
                _dpiX = BaseSystemDpi / (g.DpiX / BaseSystemDpi);
                _dpiY = BaseSystemDpi / (g.DpiY / BaseSystemDpi);
            }
            var dpi = ((_dpiX + _dpiY) / 2);
            if (_content == null)
            {
                _content = new Content();
            }
            var setting = new DarkBlueSetting();
            var info = setting.CheckValidationObject();
            // An invalid theme setting stops construction before any component or timer exists.
            if (info.IsRequired)
            {
                throw info.CreateSettingException();
            }
            _component = new SysDrawingChartComponent(_content, setting, dpi);
            // Layout has not run yet, so ActualWidth and ActualHeight are 0 and this first bitmap
            // is 1×1; the real size arrives through OnRenderSizeChanged.
            CreateBitmapGraphics();
            var milliseconds = GetMilliseconds(_component.Graphics.MaxFrameRate);
            _dispatcherTimer = new DispatcherTimer(
                new TimeSpan(0, 0, 0, 0, milliseconds),
                DispatcherPriority.Normal,
                OnRendering,
                Dispatcher.CurrentDispatcher);
            _timer = new Stopwatch();
            _timer.Start();
            _componentInitialized.OnNext(new ComponentArgs(_component));
            _component.Graphics.MaxFrameRateChanged.Subscribe(OnFrameRateChanged);
        }

        public IChartComponent Component => _component;

        public string ContentLocation { get; set; }

        public IScreenshot Screenshot => _screenshot;

        public IObservable<ComponentArgs> ComponentInitialized => _componentInitialized;

        /// <summary>
        /// Only raises a flag; the next tick draws even if the component reports no need to render.
        /// </summary>
        public void UpdateGraphics()
        {
            _availableRendering = true;
        }

        private void CreateBitmapGraphics()
        {
            var width = ActualWidth;
            var height = ActualHeight;
            // A zero dimension would give an empty bitmap, so both sides fall back to 1. Non-zero
            // sizes are truncated by the int cast, so 300.7 becomes 300.
            if (width == 0 || height == 0)
            {
                width = 1d;
                height = 1d;
            }
            _bitmap?.Dispose();
            _writeableBitmap = new WriteableBitmap(
                (int)width,
                (int)height,
                _dpiX,
                _dpiY,
                PixelFormats.Bgra32,
                null);
            // The GDI+ bitmap wraps the WriteableBitmap's back buffer with the same stride, so
            // drawing with System.Drawing writes straight into the pixels WPF shows. On
            // little-endian memory, Format32bppArgb and Bgra32 have the same byte layout.
            _bitmap = new DrawingBitmap(
                _writeableBitmap.PixelWidth,
                _writeableBitmap.PixelHeight,
                _writeableBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb,
                _writeableBitmap.BackBuffer);
            Rendering.Source = _writeableBitmap;
            // The component is handed the new bitmap so it stops drawing into the disposed one.
            _component?.ChangeBitmap(_bitmap);
        }

        /// <summary>
        /// Integer division: 60 fps gives 16 ms and 30 fps gives 33 ms. A rate of 0 raises
        /// DivideByZeroException.
        /// </summary>
        private static int GetMilliseconds(byte frameRate)
            => MillisecondsInSecond / frameRate;

        /// <summary>
        /// The argument is ignored; the rate is read again from the component.
        /// </summary>
        private void OnFrameRateChanged(FpsArgs args)
        {
            var milliseconds = GetMilliseconds(_component.Graphics.MaxFrameRate);
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, milliseconds);
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // _timeDrawn is the stopwatch time at which the previous tick ended, so elapsed is the
            // gap between ticks.
            var elapsed = _timer.Elapsed - _timeDrawn;
            var renderingTime = new RenderingTime(_timeDrawn, elapsed);
            var bitmapLocked = false;

            try
            {
                _component.UpdateData(renderingTime);
                _component.Update(renderingTime);
                // A redraw happens when the component asks for one or UpdateGraphics was called
                // since the last draw.
                if (_component.ShouldRender || _availableRendering)
                {
                    // The back buffer must stay locked while GDI+ writes into it; bitmapLocked
                    // makes sure Unlock runs only after a successful Lock.
                    _writeableBitmap.Lock();
                    bitmapLocked = true;
                    _component.Draw(renderingTime);
                    // The flag is cleared only after Draw returns, so a failed draw leaves the
                    // request pending for the next tick.
                    _availableRendering = false;
                    // Marking the whole bitmap dirty makes WPF copy the new frame to the screen on
                    // Unlock.
                    _writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, _bitmap.Width, _bitmap.Height));
                }
            }
            catch (Exception)
            {
                _dispatcherTimer.Start();
            }
            finally
            {
                if (bitmapLocked)
                {
                    _writeableBitmap.Unlock();
                }
                // Set even when the update throws, so the next elapsed value is measured from this
                // tick.
                _timeDrawn = _timer.Elapsed;
            }
            try
            {
                // Runs after drawing so a requested screenshot captures the frame just produced.
                _screenshot.TryCreateScreenshotPng(_writeableBitmap);
            }
            catch (Exception)
            {
                // A screenshot that cannot be written is dropped so the render loop keeps running.
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (_designTime)
            {
                return;
            }
            // Debounce: each size change cancels the pending rebuild, so bitmaps are recreated
            // once, 200 ms after the last change.
            _timerDisposer?.Dispose();
            _timerDisposer = Observable
                .Timer(TimeSpan.FromMilliseconds(200))
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(_ => CreateBitmapGraphics());
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (!IsFocused)
            {
                Focus();
            }
            // If both buttons are down, only the left one is recorded.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Component.Control.MainButton = ButtonState.Pressed;
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                Component.Control.AdditionalButton = ButtonState.Pressed;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // ChangedButton ensures only the button that was actually released is reset.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                Component.Control.MainButton = ButtonState.Released;
            }
            else if (e.ChangedButton == MouseButton.Right && e.RightButton == MouseButtonState.Released)
            {
                Component.Control.AdditionalButton = ButtonState.Released;
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            _component.ActiveCursor = false;
            // Buttons released outside the control produce no MouseUp here, so both are reset on
            // leave.
            Component.Control.MainButton = ButtonState.Released;
            Component.Control.AdditionalButton = ButtonState.Released;
            // Forces a redraw so drawing that depends on the cursor is refreshed after it leaves.
            UpdateGraphics();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            _component.ActiveCursor = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Component.Control.CursorPosition = e.GetPosition(this).ToPoint();
            base.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            var control = Component.Control;
            // Each event moves the zoom by exactly one step, whatever the delta: 120 gives +1 and
            // -240 gives -1.
            control.ZoomingValue += e.Delta > 0 ? 1 : -1;
            base.OnMouseWheel(e);
        }
    }
    /// <summary>
    /// Saves the current frame as a PNG file once per request. Create only arms the request, and
    /// the render loop carries it out on its next tick.
    /// </summary>
    public class Screenshot : IScreenshot
    {
        private readonly ISubject<EmptyArgs> _creating = new Subject<EmptyArgs>();
        private readonly ISubject<System.IO.FileStream> _created = new Subject<System.IO.FileStream>();

        private string _name;
        private bool _createScreenshotAllowed;

        public IObservable<EmptyArgs> Creating => _creating;

        public IObservable<System.IO.FileStream> Created => _created;

        public void Create(string fileName)
        {
            _name = fileName;
            _createScreenshotAllowed = true;
        }

        public void TryCreateScreenshotPng(WriteableBitmap writeableBitmap)
        {
            if (!_createScreenshotAllowed)
            {
                return;
            }
            // Cleared before writing, so a file that fails to save is not retried on later ticks.
            _createScreenshotAllowed = false;
            // FileMode.Create overwrites any existing file with the same name.
            using (var stream = new System.IO.FileStream(_name, System.IO.FileMode.Create))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(writeableBitmap));
                encoder.Save(stream);
                // The stream is still open during OnNext but is disposed right after, so
                // subscribers must use it synchronously.
                _created.OnNext(stream);
            }
        }
    }
}
