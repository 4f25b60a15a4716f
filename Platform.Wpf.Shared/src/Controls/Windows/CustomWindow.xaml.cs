/*
 * Backs a window that draws its own title bar: caption text, drag area and minimize, maximize and
 * close buttons live in its XAML and are wired to the handlers here. A ReactiveUI subscription
 * keeps MainGrid's margin in step with WindowState and is disposed on Closing or by the close
 * button.
 */
using System;
using System.CodeDom.Compiler;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ReactiveUI;
using System.Windows;

namespace Platform.Wpf.Shared.Controls.Windows;


public partial class CustomWindow
{
    private IDisposable Subscribtion { get; }

    private Thickness NormalStateMargin { get; } = new Thickness(0);

    private Thickness MaximizedStateMargin { get; } = new Thickness(7);

    public CustomWindow()
    {
        InitializeComponent();
        // WhenAnyValue also emits the current state on subscribe, so the margin is set at once. A
        // minimized state matches neither case and keeps the last margin.
        Subscribtion = this.WhenAnyValue(window => window.WindowState).Subscribe(
            (state) =>
            {
                switch (state)
                {
                    case WindowState.Normal:
                        MainGrid.Margin = NormalStateMargin;
                        break;
                    case WindowState.Maximized:
                        MainGrid.Margin = MaximizedStateMargin;
                        break;
                }
            });
        Closing += OnClosing; 
    }

    private void OnClosing(object? sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
        Closing -= OnClosing;
        Subscribtion?.Dispose();
    }

    private void MoveOnLeftMouseDown(object sender, MouseButtonEventArgs eventArgs)
    {
        // DragMove throws unless the left button is held, so other buttons return before it.
        // Marking the event handled stops it from bubbling further.
        if (eventArgs.ChangedButton != MouseButton.Left)
        {
            return;
        }

        eventArgs.Handled = true;
        DragMove();
    }

    public void SetContent(object content)
    {
        WindowContentPresenter.Content = content;
    }

    public void SetContentMargin(Thickness margin)
    {
        WindowContentPresenter.Margin = margin;
    }

    public void SetCaption(string caption)
    {
        Caption.Text = caption;
        // Title is set as well, so the taskbar shows the same text as the drawn caption.
        Title = caption;
    }


    /// <summary>
    /// Hides the buttons in the title bar
    /// </summary>
    public void SetButtonsVisibility()
    {
        // Only a NoResize window has its minimize and maximize buttons collapsed. Any other resize
        // mode leaves them as they are.
        if (ResizeMode != ResizeMode.NoResize)
        {
            return;
        }

        MinimizeButton.Visibility = Visibility.Collapsed;
        MaximixeButton.Visibility = Visibility.Collapsed;
    }

    private void CloseOnClick(object sender, System.Windows.RoutedEventArgs eventArgs)
    {
        Subscribtion?.Dispose();
        Close();
    }

    private void MinimizeOnClick(object sender, System.Windows.RoutedEventArgs eventArgs)
    {
        WindowState = WindowState.Minimized;
    }

    private void MaximizeOnClick(object sender, System.Windows.RoutedEventArgs eventArgs)
    {
        // Any state but Normal, Minimized included, goes to Normal; only Normal goes to Maximized.
        WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
    }
}
